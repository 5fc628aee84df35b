/*
 * Serializable delegate type for handlers taking a sender and TreeViewNeedDataEventArgs.
 */
using System;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void TreeViewNeedDataEventHandler(object sender, TreeViewNeedDataEventArgs e);
}
