/*
 * Row contract whose cells are read and written either by integer position or by string key.
 */
namespace SyviNia.Library
{
  public interface IDataRow
  {
    object this[int index] { get; set; }
    object this[string index] { get; set; }
  }
}
