/*
 * Serializable delegate type for handlers taking a sender and
 * NavigatorDisplayPageChangedEventArgs.
 */
using System;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void NavigatorDisplayPageChangedEventHandler(object sender, NavigatorDisplayPageChangedEventArgs e);
}
