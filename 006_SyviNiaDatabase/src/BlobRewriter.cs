using System.IO;
using SyviNia.Library;

namespace SyviNia.Database
{
	/// <summary>
	/// Provide a mechanism for Storage entries to be rewritten altering
	/// the AppBlob.
	/// </summary>
	public sealed class BlobRewriter
	{
		public BlobRewriter(Storage storage, Table table)
		{
			this.storage	= storage;
			this.table		= table;
		}


		#region Fields /////////////////////////////////////////////////////////

		private Storage storage;
		private Table table;

		#endregion


		#region Methods ////////////////////////////////////////////////////////

		public void Execute(BlobRewriterCallback callback)
		{
			Execute(callback, null);
		}

		/// <summary>
		/// Does nothing without a callback or when the table stores no AppBlob.
		/// </summary>
		public void Execute(BlobRewriterCallback callback, object userData)
		{
			if(callback == null)
			{
				return;
			}

			if(table.AllowAppBlob == false)
			{
				return;
			}

			// Loop through every data group in the storage
			DataGroup temp = storage.GetTempDataGroup("blobrewritertemp");
			foreach(DataGroup dg in storage.GetDataGroups(this.table))
			{
				// Create a new blankness
				temp.Delete();

				Filer reader = new Filer(storage, this.table, dg, FileAccess.Read, StorageOptions.Original | StorageOptions.ApplicationBlob);
				Filer writer = new Filer(storage, this.table, temp, FileAccess.Write, StorageOptions.ApplicationBlob);

				try
				{
					object original;
					while((original = reader.Read()) != null)
					{
						// Deal with the AppBlob
						PropertyBag blob = reader.CurrentAppBlob;
						// The callback returns the new blob for each record; records come out in
						// the same order, so the app stream lines up with the data.
						PropertyBag rewritten = callback(userData, original, blob);

						writer.Write(rewritten);
					}
				}
				finally
				{
					writer.Close();
					reader.Close();
				}

				// Destroy the current app blob
				dg.Delete("app");

				// Move the written version of the datagroup into place
				File.Move(temp.GetStreamLocation("app"), dg.GetStreamLocation("app"));
			}
		}

		#endregion
	}
}
