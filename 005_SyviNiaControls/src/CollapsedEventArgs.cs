/*
 * Declares a serializable delegate type for handlers taking a sender object and
 * CollapsingEventArgs.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void	CollapsingEventHandler(object sender, CollapsingEventArgs e);
}
