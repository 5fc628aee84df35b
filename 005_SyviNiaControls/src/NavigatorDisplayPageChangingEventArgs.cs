/*
 * Serializable delegate type for handlers taking a sender and
 * NavigatorDisplayPageChangingEventArgs.
 */
using System;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void NavigatorDisplayPageChangingEventHandler(object sender, NavigatorDisplayPageChangingEventArgs e);
}
