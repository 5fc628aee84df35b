/*
 * Abstract record that Filer creates per table, opens, fills via CopyFrom, empties via CopyTo, and
 * closes.
 */
namespace SyviNia.Database
{
	public abstract class Item
	{
	    public abstract void CopyTo(object target);
	    public abstract void CopyFrom(object source);

	    public abstract void Open();

	    public abstract void Close();

	    /// <summary>
	    /// Filer's Activator call passes the storage's Normalisation into this constructor.
	    /// </summary>
	    public Item(Normalisation normalisation)
	    {
        }
	}
}
