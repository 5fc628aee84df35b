using System;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Database
{
	/// <summary>
	/// Rewrites, updates or drops each record in place; it is refused for partitioned tables
	/// because an updated record could belong in another partition.
	/// </summary>
	public sealed class TableRewriter
	{
		#region Construction ///////////////////////////////////////////////////

		public TableRewriter(Storage storage, Table table)
		{
			this.storage	= storage;
			this.table		= table;

			if(table.Partition.Length > 0)
			{
				throw new NotSupportedException("TableRewriter can not be executed on a table with a partition definition");
			}
		}

		#endregion

		#region Fields /////////////////////////////////////////////////////////

		private Storage storage;
		private Table table;

		#endregion

		#region Methods ////////////////////////////////////////////////////////

		public void Execute(TableRewriterCallback callback)
		{
			Execute(callback, null);
		}

		public void Execute(TableRewriterCallback callback, object userData)
		{
			if(callback == null)
			{
				return;
			}

			// Loop through every data group in the storage
			DataGroup temp = storage.GetTempDataGroup("tablerewritertemp");
			foreach(DataGroup dg in storage.GetDataGroups(this.table))
			{
				// Create a new blankness
				temp.Delete();

				StorageOptions options = StorageOptions.Content | 
					StorageOptions.Data | 
					StorageOptions.Fixed |
					StorageOptions.Variable | 
					StorageOptions.ApplicationBlob;

				Filer reader = new Filer(storage, this.table, dg, FileAccess.Read, options);
				Filer writer = new Filer(storage, this.table, temp, FileAccess.Write, StorageOptions.All);

				try
				{
					object original;
					while((original = reader.Read()) != null)
					{
						// Deal with the AppBlob
						PropertyBag blob = reader.CurrentAppBlob;
						RewriteAction action = RewriteAction.Keep;
						object updated = null;

						callback(userData, original, ref action, ref updated);

						switch(action)
						{
							case RewriteAction.Keep:
							case RewriteAction.Continue:
								writer.Write(original, blob);
								break;

							case RewriteAction.Update:
								writer.Write(updated, blob);
								break;

							// Any action other than Keep, Continue or Update drops the record and
							// lowers the table and group counts.
							default:
								table.Records--;
								dg.Records--;
								break;
						}
					}
				}
				finally
				{
					writer.Close();
					reader.Close();
				}

				// Destroy the current data group
				dg.Delete();

				// Move the written version of the datagroup into place
				foreach(string stream in temp.GetAvailableStreams())
				{
					File.Move(temp.GetStreamLocation(stream), dg.GetStreamLocation(stream));
				}
			}

			// Commit the changes to the index.
			storage.Commit();
		}

		#endregion
	}
}
