using System;
using System.Collections;
using System.IO;

using SyviNia.Database.Resources;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Database 
{
	#region Filer

	/// <summary>
	/// Summary description for Filer.
	/// </summary>
	public sealed class Filer:IEnumerable,IDisposable
	{
		private Storage storage;
		private Table table;
		private DataGroup dataGroup;
		private FileAccess access;
		private StorageOptions options;

		private Stream appStream;
		private PropertyBag currentAppBlob;
		private Hashtable streams = new Hashtable();
		private Serializer serializer;
        private SerializerHelper helper = new SerializerHelper();

		private object originalItem;
		private Item internalItem;


		/// <summary>
		/// Constructor so that a table can interact with a storage object
		/// </summary>
		/// <param name="storage"></param>
		/// <param name="table"></param>
		/// <param name="access"></param>
		public Filer(Storage storage, Table table, DataGroup dataGroup, FileAccess access, StorageOptions options)
		{
			//save access type
			this.storage = storage ;
			this.table = table;
			this.dataGroup = dataGroup;
			this.access = access;
			this.options = options;

			//check that the filer was not opened with both read and write access
			if((access & FileAccess.ReadWrite) == FileAccess.ReadWrite)
				throw new ArgumentException("Filer can not be opened with both read and write access - Must be opened with only one type of access", "access");			

			//open streams
			if((options & StorageOptions.Data)==StorageOptions.Data)
			{
                internalItem = (Item)Activator.CreateInstance(table.GetInternalType(), storage.Normalisation);
                originalItem = Activator.CreateInstance (table.OriginType);

				internalItem.Open();
				serializer = SerializerBuilder.GetSerializer(table);

				//open the read streams
				if((access & FileAccess.Read) == FileAccess.Read)
				{
					foreach(string streamName in serializer.GetSupportedStreams())
					{
						//test which streams we should open
						bool testCond =  false;
						// Only the three data streams are filtered by options; any other stream
						// the serializer supports is always opened when present.
						switch(streamName)
						{
							case "fixed":
								testCond = (options & StorageOptions.Fixed) == StorageOptions.Fixed;
								break;
							case "variable":
								testCond = (options & StorageOptions.Variable) == StorageOptions.Variable;
								break;
							case "content":
								testCond = (options & StorageOptions.Content) == StorageOptions.Content;
								break;
							default:
								testCond = true;
								break;
						}

						//open stream if needed
						if(testCond)
						{
							//try to open a stream for reading, if one is available
							Stream openStream = dataGroup.Exists(streamName) ? dataGroup.GetReadStream(streamName) : null;
								
							//if we could open the stream, add it to the stream collection
							if(openStream != null)
								streams[streamName] = openStream;
						}
					}
							
					//if 0 streams could be opened, serialise will fail
					//throw this exception so the higher layers of the api can react
					if(streams.Count == 0)
						throw new InvalidOperationException("None of the requested streams for " + dataGroup.Filename + " were available");
				}
				//open write streams
				else if((access & FileAccess.Write) == FileAccess.Write)
				{
					foreach(string streamName in serializer.GetSupportedStreams())
					{					
						// Writing opens every supported stream regardless of the Fixed, Variable
						// or Content options, so records stay aligned across all streams.
						streams[streamName] = dataGroup.GetWriteStream(streamName);
					}
				}
				else
					throw new InvalidOperationException("Unsupported FileAccess passed to Filer constructor");
			}

			// The app stream is used only when the table allows it and the option is set; a
			// missing app stream on read leaves appStream null and blobs unread.
			if(table.AllowAppBlob && (options & StorageOptions.ApplicationBlob) == StorageOptions.ApplicationBlob)
			{
				//no used to open, if they do not need to read or
				if((access & FileAccess.Read) == FileAccess.Read)
					appStream = dataGroup.Exists("app") ? dataGroup.GetReadStream("app") : null;					
				else if((access & FileAccess.Write) == FileAccess.Write)
					appStream = dataGroup.GetWriteStream("app");	
				else
					throw new InvalidOperationException("Unsupported FileAccess passed to Filer constructor");
			}

			//save the app stream in the stream collection
			if(appStream != null)
				streams["app"] = appStream;			

			//configure the serialiser
			if(serializer != null)				
				serializer.SetStreams(streams);
		}

		/// <summary>
		/// Closes all streams associated with this filer
		/// </summary>
		public void Close()
		{
			//close all streams
			foreach(Stream stream in streams.Values)
				stream.Close();

			//free memory
			streams.Clear();			

			if(internalItem != null)
			{
				internalItem.Close();
				internalItem = null;
			}
		}

		/// <summary>
		/// Frees resources and streams, uses IDisposable to add scope support to filer, safety measure to release resources
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		public DataGroup DataGroup
		{
			get {return dataGroup;}
		}

		/// <summary>
		/// Gets a stream from the filer
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public Stream GetStream(string stream)
		{
			return (Stream)streams[stream];
		}

		/// <summary>
		/// Resets the position of this filer, ready to read again
		/// </summary>
		public void Reset()
		{
			foreach(Stream stream in streams.Values)
				stream.Seek(0,SeekOrigin.Begin);
		}

		#region Read
		/// <summary>
		/// Reads a single item from the filer
		/// </summary>
		/// <returns>Returns null when end of file (no more items)</returns>
		public object Read()
		{
			lock(this)
			{
				//check access
				if((access & FileAccess.Read) != FileAccess.Read)
					throw new InvalidOperationException("Filer does not have read access");

				//check for and read application blob
				if((options & StorageOptions.ApplicationBlob) == StorageOptions.ApplicationBlob && appStream != null)
                    currentAppBlob = helper.ReadPropertyBag(appStream);

				//read data
				if((options & StorageOptions.Data)==StorageOptions.Data && serializer.Read(internalItem))
				{
					//if we are getting returned the SyviNia.Database.Item as reference
					if((options & StorageOptions.InternalType)==StorageOptions.InternalType)
						return internalItem;

					//copy to the original object
					internalItem.CopyTo(originalItem);

					//return data
					return originalItem;
				}
				return null;
			}
		}
		#endregion

		#region Write
		/// <summary>
		/// Writes an item to a filer and optionally inserts an application blob for
		/// the item stored
		/// </summary>
		/// <param name="item"></param>
		/// <param name="appBlob"></param>
		public void Write(object item,PropertyBag appBlob)
		{
			lock(this)
			{
				//check access
				if((access & FileAccess.Write) != FileAccess.Write)
					throw new InvalidOperationException("Filer does not have write access");

				//check internal item being inserted is being serialised
				//and that the item is not null
				if((options & StorageOptions.Data) == StorageOptions.Data && item != null)
				{
					internalItem.CopyFrom(item);

					serializer.Write(internalItem);
				}

				//write application blob
				if((options & StorageOptions.ApplicationBlob) == StorageOptions.ApplicationBlob && appStream != null)
					helper.WritePropertyBag(appStream, appBlob);
			}
		}

		/// <summary>
		/// Writes an item to a filer
		/// </summary>
		/// <param name="item"></param>
		public void Write(object item)
		{
			Write (item, null);
		}

		/// <summary>
		/// Writes an application blob to a filer
		/// </summary>
		/// <param name="blob"></param>
		public void Write(PropertyBag blob)
		{
			Write (null, blob);
		}
		#endregion

		/// <summary>
		/// Gets the application blob associated with the current record
		/// </summary>
		public PropertyBag CurrentAppBlob
		{
			get {return currentAppBlob;}
		}

		public IEnumerator GetEnumerator()
		{
			return new FilerEnumerator(this);
		}					

		private class FilerEnumerator:IEnumerator,IDisposable
		{						
			private Filer filer;

			private object currentItem;

			public FilerEnumerator(Filer filer)
			{
				this.filer = filer;
			}

			public void Reset()
			{
				filer.Reset();
			}

			public object Current
			{
				get{return currentItem;}
			}

			public bool MoveNext()
			{
				// End of data is signalled by Read returning null, so a null item can never be
				// enumerated.
				return (currentItem = filer.Read()) != null;
			}

			public void Dispose()
			{
				// Disposing the enumerator closes the whole filer, so a filer cannot be enumerated
				// again after a foreach completes.
				filer.Close();
			}
		}
	}
	#endregion
}
