/*
 * Delegate type for a callback that receives one TreeViewNode and returns nothing.
 */
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace SyviNia.Controls
{
	public delegate void	TreeViewNodeDelegate(TreeViewNode node);
}
