/*
 * Serializable delegate type for handlers taking a sender and ExpandingEventArgs.
 */
using System;
using System.ComponentModel.Design;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void ExpandingEventHandler(object sender, ExpandingEventArgs e);
}
