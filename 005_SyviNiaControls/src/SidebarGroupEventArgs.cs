/*
 * Serializable delegate type for handlers taking a sender and SidebarGroupEventArgs.
 */
using System;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void SidebarGroupEventHandler(object sender, SidebarGroupEventArgs e);
}
