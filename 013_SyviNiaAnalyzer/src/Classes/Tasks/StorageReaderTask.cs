/*
 * Reads through one table of a storage record by record to drive progress, as a task that runs
 * once. Process picks a table and sets Size to its record count and Position to zero. It then
 * advances Position for each record read, until the reader runs out or the task leaves the Running
 * state. Open, Close and Assign do nothing.
 */
using System;
using SyviNia.Common;
using SyviNia.Database;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class StorageReaderTask : Task
	{
		Storage storage;

		public StorageReaderTask( Storage storage )
		{
			this.storage = storage;
		}

		public override string Name
		{
			get { return "Storage Reader"; }
		}

		public override bool IsOneShot
		{
			get { return true; }
		}
		#region Progress

		long position;
		protected override long Position
		{
			get { return position; }
		}

		long size;
		protected override long Size
		{
			get { return size; }
		}

		#endregion Progress		

		public override void Assign(Task source)
		{
		}

		public override void Open()
		{
		}

		public override void Process()
		{
			// This picks the first table that has records, skipping suspended-analysis tables; if
			// none matches, table is null and there is nothing to read.
			var table = Array.Find(
				this.storage.GetTables( false ),
				t => t.Records > 0 && t.OriginType != typeof( SuspendedAnalysisRecord )
			);

			position = 0;
			if ( table == null )
			{
				size = 0;
				return;
			}
			size = table.Records;

			using ( var reader = this.storage.GetReader( table ) )
			{
				// State is checked before each record, so any state other than Running stops the
				// scan between records.
				while ( State == TaskState.Running && reader.Read() != null )
				{
					position++;
				}
			}
		}

		public override void Close()
		{
		}
	}
}
