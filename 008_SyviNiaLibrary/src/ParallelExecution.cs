/*
 * Generic callback handed an item of type T together with its integer index.
 */
namespace SyviNia.Library
{
  public delegate void ParallelCallback<T>(int index, T item);
}
