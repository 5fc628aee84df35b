/*
 * Signature for handlers of the StorageImporter TableCreated event.
 */
namespace SyviNia.Database
{
	public delegate void TableCreatedEventHandler(object sender, TableCreatedEventArgs e);
}
