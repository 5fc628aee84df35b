/*
 * Callback type that is handed a TreeNode and returns a bool to the caller.
 */
namespace SyviNia.Library
{
  public delegate bool TreeNodeCallback(TreeNode node);
}
