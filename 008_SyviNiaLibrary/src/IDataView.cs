/*
 * Read-only indexed list of rows with a Count, a settable Sort string and a Table.
 */
namespace SyviNia.Library
{
  public interface IDataView
  {
    IDataRow this[int i] { get; }
    int Count { get; }
    string Sort { get; set; }
    IDataTable Table { get; }
  }
}
