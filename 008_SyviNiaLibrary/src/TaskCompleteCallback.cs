/*
 * Callback type that receives a Task argument and returns nothing to the caller.
 */
namespace SyviNia.Library
{
  public delegate void TaskCompleteCallback(Task task);
}
