/*
 * Callback taking a source object and a destination object and returning an object result.
 */
namespace SyviNia.Library
{
  public delegate object MergeCallback(object source, object destination);
}
