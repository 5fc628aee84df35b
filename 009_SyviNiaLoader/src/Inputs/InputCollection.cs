/*
 * Ordered list of Input nodes belonging to one owning container, and the children list of the
 * input tree. Adding or inserting items sets each one's parent to the owner and marks the owner
 * Dirty. Aggregate getters sum the children's counters. Search, Merge and the XML Read/Write walk
 * the tree by recursing into container children's own collections. Remove only flags an item as
 * deleted, while RemoveforReal takes it out of the list.
 */
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Display;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Inputs
{
	[Serializable]
	public class InputCollection : CollectionBase, ISyviNiaXml,ICloneable
	{
		private bool rebuildTheTree=false;
		/// <summary>
		/// Container whose children these are; null for a root collection or a fresh Clone.
		/// </summary>
		private InputContainer owner;

		#region Public Constructors
		/// <summary>
		/// Create a new empty collection.
		/// </summary>
		public InputCollection()
		{
			// EMPTY
		}

		/// <summary>
		/// Create a collection from an XmlReader.
		/// </summary>
		/// <param name="reader">
		/// An XmlReader that should point to an element that contains inputs.
		/// </param>
		public InputCollection(XmlReader reader)
		{
			Read(reader);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Sets the parent before List.Add; OnInsert then sets it again and marks the owner Dirty.
		/// </summary>
		public int Add(Input item)
		{
			item.parent=owner;
			return List.Add(item);
		}

		public void Add(InputCollection inputs)
		{
			foreach(Input input in inputs)
			{
				Add(input);
			}
		}

		// IndexOf
		public void IndexOf(Input item)
		{      
			List.IndexOf(item);  
		}

		/// <summary>
		/// Only sets Deleted, which every descendant also reports through its Deleted getter; the
		/// item stays in the list.
		/// </summary>
		public void Remove(Input item)
		{
			item.Deleted=true;
		}

		public bool ContainsLocalMachine()
		{
			foreach(Input input in this)
			{
				// Case-insensitive comparison of direct children's names with this machine's name;
				// nested inputs are not checked.
				if(input.InputName.ToLower()==System.Environment.MachineName.ToLower())
				{
					return true;
				}
			}
			return false;
		}

		public void RemoveforReal(Input item)
		{
			List.Remove(item);
		}

		public void Insert(int index,Input item)
		{
			List.Insert(index,item);
		}

		//silly name, but thought may clash, with remove method above, although overloading...?
		public void RemoveInputs()
		{
			for(int i=Count-1;i>-1;i--)
			{
				Input testInput=this[i];

				if(testInput is InputContainer)
					if(testInput.Enabled)
						((InputContainer)testInput).Inputs.RemoveInputs();

				if(testInput.Enabled==false)
				{
					if(testInput.Parent!=null)
					{
						testInput.Parent.GetLatest=false;
					}
					Remove(testInput);
				}
			}
		}

		/// <summary>
		/// Counts leaf inputs through the whole tree; containers count only their children, so an
		/// empty container adds 0. Any exception gives 0.
		/// </summary>
		public long GetInputCount()
		{	
			try
			{
				long iCount=0;
				foreach(Input input in this)
				{
					if(input is InputContainer)
					{
						iCount=iCount+((InputContainer) input).Inputs.GetInputCount();
					}
					else
					{
						iCount++;
					}
				}	
				return (iCount);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// The sums below cover direct children only, using each child's own Position,
		/// TotalBytesUsed, Size or hit counters. Any exception returns 0 instead of a partial sum.
		/// </summary>
		public long GetPosition()
		{
			try
			{
				long iPosition=0;
				foreach(Input input in this)
				{
					iPosition+=input.Position;
				}
				return iPosition;
			}
			catch
			{
				return 0;
			}
		}

		public long GetTotalBytes()
		{
			try
			{
				long iTotalBytesUsed=0;
				foreach(Input input in this)
				{
					iTotalBytesUsed+=input.TotalBytesUsed;
				}
				return iTotalBytesUsed;
			}
			catch
			{
				return 0;
			}
		}

		public long GetTotalSize()
		{
			try
			{
				long iSize=0;
				foreach(Input input in this)
				{
					iSize+=input.Size;
				}
				return iSize;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Sums only direct children that are InputServerContainer; GetSizeNoSQL sums the rest, so
		/// the two add up to GetTotalSize.
		/// </summary>
		public long GetSQLSize()
		{
			try
			{
				long iSQLSize=0;
				foreach(Input input in this)
				{
					if(input is InputServerContainer)
					{
						iSQLSize+=input.Size;
					}
				}
				return iSQLSize;
			}
			catch
			{
				return 0;
			}
		}

		public long GetSizeNoSQL()
		{
			try
			{
				long iSize=0;
				foreach(Input input in this)
				{
					if(input is InputServerContainer == false)
					{
						iSize+=input.Size;
					}
				}
				return iSize;
			}
			catch
			{
				return 0;
			}
		}

		public long GetTotalHits()
		{
			try
			{
				long iTotalHits=0;
				foreach(Input input in this)
				{
					iTotalHits+=input.TotalHits;
				}
				return iTotalHits;
			}
			catch
			{
				return 0;
			}
		}

		public long GetTotalFilteredHits()
		{
			try
			{
				long iTotalFilteredHits=0;
				foreach(Input input in this)
				{
					iTotalFilteredHits+=input.TotalFilteredHits;
				}
				return iTotalFilteredHits;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Starts from the owner's own non-debug issue count, then adds leaf counts and recurses
		/// into containers. A nested container's own issues are counted only through its
		/// collection's Owner.
		/// </summary>
		public long GetTotalIssues()
		{
			try
			{
				long iTotalIssues=Owner != null ? Owner.Issues.TotalIssuesNoDebug : 0;
				foreach(Input input in this)
				{
					if(input is InputContainer)
					{
						iTotalIssues+=((InputContainer) input).Inputs.GetTotalIssues();
					}
					else
					{
						iTotalIssues+=input.Issues.TotalIssuesNoDebug;
					}
				}
				return iTotalIssues;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Recurses into containers but clears only leaf inputs' issues; a container's own Issues
		/// is left as it is.
		/// </summary>
		public void ClearAllIssues()
		{
			foreach(Input input in this)
			{
				if(input is InputContainer)
				{
					((InputContainer) input).Inputs.ClearAllIssues();
				}
				else
				{
					input.Issues.Clear();
				}
			}
		}

		public int GetContainerCount()
		{
			try
			{
				int iContainerCount=0;
				foreach(Input input in this)
				{
					if(input is InputContainer)
					{
						iContainerCount++;
					}
				}
				return iContainerCount;
			}
			catch
			{
				return 0;
			}
		}

		public bool RebuildTheTree
		{
			get{return rebuildTheTree;}
			set{rebuildTheTree=value;}
		}

		/// <summary>
		/// Resets a container's descendants before the container itself.
		/// </summary>
		public void ResetAll()
		{
			foreach(Input input in this)
			{
				if(input is InputContainer)
					((InputContainer) input).Inputs.ResetAll();

				input.Reset();
			}
		}

		/// <summary>
		/// Pushes the parent's values down the tree, so every child needs a non-null Parent. With
		/// all set, it first resets everything, then copies Enabled, Group, Format (cloned by the
		/// setter), DateTime and Offset. Otherwise it copies only Enabled, DateTime and Offset. The
		/// parent values read here are the inherited ones, so they are stored locally in each
		/// child.
		/// </summary>
		public void AlterInputs(bool all)
		{
			if(all==true)
			{
				ResetAll();
				foreach(Input input in this)
				{
					input.Enabled=input.Parent.Enabled;
					input.Group=input.Parent.Group;
					input.Format=input.Parent.Format;
					input.DateTime=input.Parent.DateTime;
					input.Offset=input.Parent.Offset;
					
					if(input is InputContainer)
					{
						((InputContainer) input).Inputs.AlterInputs(all);
					}
				}
			}
			else
			{
				foreach(Input input in this)
				{
					if(input.Enabled==false)
					{
						// For tables and server containers being re-enabled from a disabled state,
						// the SQL-existence fatals from before are dropped first.
						if (input is InputTable || input is InputServerContainer)
						{
							input.Issues.RemoveSQLExistFatals();
						}
					}
				
					input.Enabled=input.Parent.Enabled;
					input.DateTime=input.Parent.DateTime;
					input.Offset=input.Parent.Offset;
					
					if(input is InputContainer)
					{
						((InputContainer) input).Inputs.AlterInputs(all);
					}
				}
			}
		}

		/// <summary>
		/// True as soon as any direct child is a database-style input, an event PC container or
		/// session log, or an input whose connection string ends in ".evtx"; nested inputs are not
		/// examined.
		/// </summary>
		public bool ShowRecordsRatherThanSize()
		{
			foreach(Input input in this)
			{
				if (input is InputServerContainer || input is InputDatabaseContainer || input is InputTable) 
				{
					return true;
				}

				if ( input.GetConnectionString() != null && input.GetConnectionString().EndsWith(".evtx", StringComparison.Ordinal) )
				{
					return true;
				}

				if (input is InputEventPCContainer || input is InputEventSessionLog) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Every direct container child receives the same list instance, so changes to newlist show
		/// up in all of them.
		/// </summary>
		public void UpdateExcludesList(List<string> newlist)
		{
			foreach (Input input in this)
			{
				if(input is InputContainer)
				{
					((InputContainer) input).ExcludeList = newlist;
				}
			}
		}

		#endregion

		
		#region Public Properties
		public Input this[int index]
		{
			get{return (Input) List[index];}
			set{List[index]=value;}
		}

		/// <summary>
		/// Setting the owner re-parents every item already in the list, e.g. after Clone or Read
		/// into an ownerless collection.
		/// </summary>
		public InputContainer Owner
		{
			get{return owner;}
			set
			{
				owner=value;
		
				foreach(Input input in this)
				{
					input.parent=owner;
				}
			}
		}
		#endregion
		
		#region Search Methods
		/// <summary>
		/// Matches only objects whose exact type is InputContainer, not subclasses, using the
		/// container path as the name to compare.
		/// </summary>
		public InputContainer FindContainer(string container)
		{
			return (InputContainer) Find(typeof(InputContainer),container);
		}

		public Input Find(Type inputType,string inputName)
		{
			return Find(inputType,inputName,false);
		}

		/// <summary>
		/// Needs an exact runtime type match, not a subclass, and a case-insensitive name. With
		/// recurse it searches each container's children depth-first in list order and returns the
		/// first hit.
		/// </summary>
		public Input Find(Type inputType,string inputName,bool recurse)
		{
			foreach(Input input in this)
			{
				if(input.GetType()==inputType && input.EqualsName(inputName))
				{
					return input;
				}
				else if(input is InputContainer && recurse)
				{
					Input realInput=((InputContainer) input).Inputs.Find(inputType,inputName,true);
					if(realInput!=null)
					{
						return realInput;
					}
				}
			}
			return null;
		}
		#endregion

		#region List Events
		/// <summary>
		/// Runs for Add and Insert alike, so the parent link and the Dirty mark stay in step with
		/// the list.
		/// </summary>
		protected override void OnInsert(int index,Object value)
		{
			base.OnInsert(index,value);
				
			((Input) value).parent=owner;

			if (owner != null)
			{
				owner.InvalidatePropertyCache();
			}
		}

		protected override void OnRemove(int index, Object value)
		{
			base.OnRemove(index,value);

			if (owner != null)
			{
				owner.InvalidatePropertyCache();
			}
		}
		#endregion

		#region ISyviNiaXml Methods
		/// <summary>
		/// Folds another tree into this one. NtServer and InputEventContainer match by name and
		/// other containers by Path, and an existing match merges the children recursively. Tables
		/// are added only if absent. A matching leaf becomes enabled if either copy is: an existing
		/// disabled leaf merged with an enabled one ends up enabled. Unmatched items are added,
		/// which re-parents them to this owner.
		/// </summary>
		public void Merge(InputCollection collection)
		{
			foreach(Input child in collection)
			{
				if(child is NtServer)
				{
					NtServer exist=(NtServer) Find(typeof(NtServer),child.InputName);
					if(exist==null)
					{
						Add((NtServer) child);
					}
					else
					{
						exist.Inputs.Merge(((NtServer) child).Inputs);
					}
				}
				else if(child is InputEventContainer) 
				{
					InputEventContainer exist = (InputEventContainer) Find(typeof(InputEventContainer), child.InputName);
					if (exist == null) 
					{
						Add((InputEventContainer) child);
					} 
					else 
					{
						exist.Inputs.Merge(((InputEventContainer) child).Inputs);
					}
				}
				else if(child is InputContainer)
				{
					InputContainer exist=FindContainer(((InputContainer) child).Path);
					if(exist==null)
					{
						Add((InputContainer) child);
					}
					else
					{
						exist.Inputs.Merge(((InputContainer) child).Inputs);
					}
				}
				else if(child is InputTable)
				{
					InputTable exist=(InputTable) Find(typeof(InputTable),child.InputName);
					if(exist==null)
					{
						Add((InputTable) child);
					}
				}
				else
				{
					Input exist=Find(child.GetType(),child.InputName);
					if(exist==null)
					{
						Add(child);
					}
					else
					{
						exist.Enabled|=child.Enabled;
					}
				}
			}
		}

		/// <summary>
		/// Same matching rules as the collection overload, applied to a single container.
		/// </summary>
		public void Merge(InputContainer container)
		{
			if(container is NtServer)
			{
				NtServer exist=(NtServer) Find(typeof(NtServer),container.InputName);
				if(exist==null)
				{
					Add((NtServer) container);
				}
				else
				{
					exist.Inputs.Merge(((NtServer) container).Inputs);
				}
			}
			else if(container is InputEventContainer) 
			{
				InputEventContainer exist = (InputEventContainer) Find(typeof(InputEventContainer), container.InputName);
				if (exist == null) 
				{
					Add((InputEventContainer) container);
				} 
				else 
				{
					exist.Inputs.Merge(((InputEventContainer) container).Inputs);
				}
			}
			else
			{
				InputContainer exist=FindContainer(container.Path);
				if(exist==null)
				{
					Add(container);
				}
				else
				{
					exist.Inputs.Merge(container.Inputs);
				}
			}
		}

		/// <summary>
		/// Each child is written as an "input" element whose first child, "type", names its runtime
		/// type, which Read uses to construct it.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("inputs");
			foreach(Input input in this)
			{
				writer.WriteStartElement("input");
				writer.WriteElementString("type",XmlSupport.GetTypeString(input.GetType()));
				input.Write(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// An empty element is consumed without clearing, so existing items stay. Otherwise the
		/// list is cleared and each "input" is rebuilt from its "type". A type that can't be
		/// resolved has its remaining children skipped, so that input is dropped and reading goes
		/// on with the next.
		/// </summary>
		public void Read(XmlReader reader)
		{
			if(reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				return;
			}
			else
			{
				reader.ReadStartElement("inputs");
				Clear();
				while(reader.NodeType!=XmlNodeType.EndElement)
				{
					reader.ReadStartElement("input");

					Type type;
					try
					{
						type = XmlSupport.GetType(reader.ReadElementString("type"));
					}
					catch(TypeLoadException)
					{
						type = null;
					}
					if(type!=null)
					{
						Input newInput=(Input) Activator.CreateInstance(type);

						newInput.Read(reader);
						Add(newInput);
					}
					else
					{
						while(reader.NodeType!=XmlNodeType.EndElement && !reader.EOF)
						{
							reader.Skip();
						}
					}
					reader.ReadEndElement();
				}
				reader.ReadEndElement();
			}
		}

		#endregion

		#region ICloneable Methods
		/// <summary>
		/// Deep-copies each input, but the copy has no owner: Add resets each clone's parent to
		/// null until Owner is set.
		/// </summary>
		public Object Clone()
		{
			InputCollection copy=new InputCollection();

			copy.rebuildTheTree=rebuildTheTree;
			foreach(Input input in this)
			{
				copy.Add((Input) input.Clone());
			}

			return copy;
		}
		#endregion
	}
}
