using System;
using System.Collections;

namespace SyviNia.Database
{
	/// <summary>
	/// Provides reading over a chain of storages.
	/// </summary>
	public class ReadChain : IEnumerable
	{
		#region Construction ///////////////////////////////////////////////////

		/// <summary>
		/// Storages are read in array order; the table is found by record type in each one.
		/// </summary>
		public ReadChain(Type table, Storage[] storages)
		{
			this.table		= table;
			this.storages	= storages;
			this.readers	= new TableReader[storages.Length];
		}


		#endregion

		#region Fields /////////////////////////////////////////////////////////

		private Type			table;
		private Storage[]		storages;
		private TableReader[]	readers;

		#endregion

		#region Methods ////////////////////////////////////////////////////////

		// Calls Close on all open readers - typically used to ensure the next
		// time enumeration begins it starts with the first table reader.
		public void Close()
		{
			for(int i = 0; i < readers.Length; i++)
			{
				if(readers[i] != null)
				{
					readers[i].Close();
					readers[i] = null;
				}
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return new ReadChainEnumerator(this);
		}
		#endregion

		#region ReadChainEnumerator ////////////////////////////////////////////

		private class ReadChainEnumerator : IEnumerator
		{
			/// <summary>
			/// Closes readers from any earlier enumeration so this one starts at the first storage.
			/// </summary>
			public ReadChainEnumerator(ReadChain chain)
			{
				this.chain = chain;

				chain.Close();
			}

			private ReadChain chain;
			private int		  readerIndex;
			private object	  currentItem;

			#region IEnumerator Members

			public void Reset()
			{
				readerIndex = 0;
				chain.Close();

				MoveReader();
			}

			public object Current
			{
				get
				{
					return currentItem;
				}
			}

			/// <summary>
			/// The first call opens the first storage that has the table; storages without it are
			/// skipped.
			/// </summary>
			public bool MoveNext()
			{
				// Past the end of the chain there is nothing left to read
				if(readerIndex >= chain.readers.Length)
				{
					return false;
				}

				// If the first reader is closed, no move can be made
				if(chain.readers[readerIndex] == null)
				{
					if(MoveReader() == false)
					{
						return false;
					}
				}

				currentItem = null;
				
				// Reading from the table reader can return null at any point - don't
				// assume the first reader will not return null - it will close and move
				// to the next if it does.
				while(currentItem == null)
				{
					currentItem = chain.readers[readerIndex].Read();

					if(currentItem == null)
					{
						if(MoveReader() == false)
						{
							return false;
						}
					}
				}

				return true;
			}

			/// <summary>
			/// Closes the current reader and moves on to the next storage that has the table;
			/// returns false past the end of the chain.
			/// </summary>
			private bool MoveReader()
			{
				if(chain.readers[readerIndex] != null)
				{
					chain.readers[readerIndex].Close();
					chain.readers[readerIndex] = null;
					readerIndex++;
				}

				while(readerIndex < chain.storages.Length)// Stop at the end of the chain
				{
					// Skip across storages until one Table[StorageInfo.Guid] has a valid table
					Table table = chain.storages[readerIndex].GetTable(chain.table);

					if(table != null)
					{
						chain.readers[readerIndex] = chain.storages[readerIndex].GetReader(table);
						return true;
					}
				
					readerIndex++;
				}

				return false;
			}
			#endregion
		}

		#endregion
	}
}
