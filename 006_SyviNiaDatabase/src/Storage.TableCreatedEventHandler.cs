/*
 * Event handler signature taking the sender and a TableCreatedEventArgs.
 */
namespace SyviNia.Database
{
	public delegate void TableCreatedEventHandler(object sender, TableCreatedEventArgs e);
}
