/*
 * Describes a task whose Open, Process and Close do nothing. It holds storage names and a filter,
 * copies both from another instance in Assign, and writes itself as an empty storageMutator XML
 * element.
 */
using System.Xml;

using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class StorageMutatorTask : Task, ISyviNiaXml
	{
		private FilterDefinition filter;
		/// <summary>
		/// Starts as an empty array rather than null, so Storages yields zero items before anything
		/// is assigned.
		/// </summary>
		private string[] storages = new string[ 0 ];

		public StorageMutatorTask()
		{
		}

		public StorageMutatorTask( XmlReader reader )
			: this()
		{
			this.Read( reader );
		}

		public override string Name
		{
			get
			{
				return Strings.Localizer[ "StorageMutatorTask.Name" ];
			}
		}

		public override string CurrentAction
		{
			get
			{
				return null;
			}
		}

		public override void Assign(Task source)
		{
			// Only the array reference is copied, so both tasks share one storages array
			// afterwards; a source of another Task type makes the cast throw InvalidCastException.
			this.storages = ((StorageMutatorTask)source).storages;
			this.filter = ((StorageMutatorTask)source).filter;
		}

		public override void Open()
		{
		}

		public override void Process()
		{
		}

		public override void Close()
		{
		}

		public string[] Storages
		{
			get
			{
				return this.storages;
			}
			set
			{
				this.storages = value;
			}
		}

		public FilterDefinition Filter
		{
			get
			{
				return this.filter;
			}
			set
			{
				this.filter = value;
			}
		}

		#region ISyviNiaXml Members

		public void Write( XmlWriter writer )
		{
			writer.WriteStartElement( "storageMutator" );
			writer.WriteEndElement();
		}

		public void Read( XmlReader reader )
		{
			// If the reader sits on any other element, nothing is consumed and the fields keep
			// their values.
			if ( reader.Name == "storageMutator" )
			{
				if ( reader.IsEmptyElement )
				{
					reader.ReadElementString( "storageMutator" );
					return;
				}

				reader.ReadElementString( "storageMutator" );

				reader.ReadEndElement();
			}
		}

		#endregion
	}
}
