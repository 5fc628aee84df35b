/*
 * Callback type that takes one string argument and returns nothing to the caller.
 */
namespace SyviNia.Library
{
  public delegate void StringDelegate(string x);
}
