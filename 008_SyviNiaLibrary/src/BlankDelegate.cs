/*
 * Callback type that takes no arguments and returns nothing, for plain notifications.
 */
namespace SyviNia.Library
{
  public delegate void BlankDelegate();
}
