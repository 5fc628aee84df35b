/*
 * Serializable delegate type for handlers taking a sender and SidebarActionEventArgs.
 */
using System;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void SidebarActionEventHandler(object sender, SidebarActionEventArgs e);
}
