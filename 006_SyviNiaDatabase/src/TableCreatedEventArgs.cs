/*
 * Carries the table a StorageImporter has just created to its TableCreated handlers.
 */
namespace SyviNia.Database
{
	public class TableCreatedEventArgs
	{
		public TableCreatedEventArgs(Table table)
		{
			this.table = table;
		}

		private Table table;
		
		public Table Table
		{
			get
			{
				return table;
			}
			set
			{
				table = value;
			}
		}
	}
}
