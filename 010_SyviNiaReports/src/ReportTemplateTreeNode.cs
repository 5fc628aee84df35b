/*
 * A template tree node that carries a name, a description, a hit filter and a Guid identity. It
 * plugs into the base TreeNode XML hooks to read and write those as attributes and as a
 * filterDefinition child element. Equality and hashing use only the Guid.
 */
using System;
using System.Xml;

using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	[Serializable]
	public class ReportTemplateTreeNode : TreeNode
	{
		string					name;
		string					description;

		protected FilterDefinition	hitFilter;

		/// <summary>
		/// id is the node's identity for Equals and GetHashCode. Every constructor path assigns a
		/// new Guid.
		/// </summary>
		System.Guid					id;
		
		public string					Name
		{
			set
			{
				name				= value;
			}
			get
			{
				return name;
			}
		}
		public string					Description
		{
			set
			{
				description			= value;
			}
			get
			{
				return description;
			}
		}

		public FilterDefinition			HitFilter
		{
			set
			{
				hitFilter			= value;
			}
			get
			{
				return hitFilter;
			}
		}

		public System.Guid					ID
		{
			set
			{
				id					= value;
			}
			get
			{
				return id;
			}
		}

		public ReportTemplateTreeNode(TreeNode parent) : this(parent, "")
		{
		}

		public ReportTemplateTreeNode(TreeNode parent, string name) : this(parent, name, null)
		{
		}

		/// <summary>
		/// Passes UInt32.MaxValue as maxChildren to the base constructor.
		/// </summary>
		public ReportTemplateTreeNode(TreeNode parent, string name, FilterDefinition hitFilter) : this(parent, name, hitFilter, UInt32.MaxValue)
		{
		}

		public ReportTemplateTreeNode(TreeNode parent, string name, FilterDefinition hitFilter, uint maxChildren) : base(parent, maxChildren)
		{
			// A null filter is replaced by an empty FilterDefinition because WriteElements calls
			// Write on hitFilter without checking for null.
			this.hitFilter = (hitFilter == null) ? new FilterDefinition() : hitFilter;
			this.name = name;
			id = System.Guid.NewGuid();
		}

		public ReportTemplateTreeNode(XmlReader reader) : this()
		{
			Read(reader);
		}

		/// <summary>
		/// Leaves hitFilter null. GetFilterExpression copes with that by returning an empty string.
		/// </summary>
		public ReportTemplateTreeNode()
		{
			id = System.Guid.NewGuid();
		}

		public string GetFilterExpression()
		{
			return hitFilter == null ? "" : hitFilter.GetExpression();
		}

		protected override Type NodeType
		{
			get { return typeof(ReportTemplateTreeNode); }
		}

		public override string XmlElement
		{
			get
			{
				return "node";
			}
		}

		/// <summary>
		/// Resets fields before reading so that values from earlier content don't survive when an
		/// attribute is absent. The fresh Guid is overwritten if an id attribute is present.
		/// </summary>
		public override void XmlPreRead()
		{
			base.XmlPreRead();
			name = "";
			id = System.Guid.NewGuid();
			hitFilter = null;
		}

		public override void XmlPostRead()
		{
			base.XmlPostRead();
			// Restores the non-null filter invariant when no filterDefinition element was read.
			if(hitFilter == null)
				hitFilter = new FilterDefinition();
		}

		public override void ReadAttribute(XmlReader reader)
		{
			switch (reader.Name)
			{
				case "name":
					name = reader.Value;
					return;
				case "id":
					// The Guid constructor throws FormatException on a malformed id.
					id = new System.Guid(reader.Value);
					return;
				case "description":
					description = reader.Value;
					return;
				// unitOfMemory is accepted and ignored, so it never reaches the base class.
				case "unitOfMemory":
					return;
				default:
					base.ReadAttribute(reader);
					return;
			}
		}

		public override void ReadElement(XmlReader reader)
		{
			switch (reader.Name)
			{
				case "filterDefinition":
					hitFilter = new FilterDefinition(reader);
					return;
				default:
					base.ReadElement(reader);
					return;
			}
		}

		public override void WriteAttributes(XmlWriter writer)
		{
			base.WriteAttributes(writer);
			writer.WriteAttributeString("name", name);
			writer.WriteAttributeString("id",id.ToString());
			writer.WriteAttributeString("description",description);
		}

		public override void WriteElements(XmlWriter writer)
		{
			base.WriteElements(writer);
			hitFilter.Write(writer);
		}

		public override void Assign(object source)
		{
			ReportTemplateTreeNode node = (ReportTemplateTreeNode)source;
			name				= node.Name;
			description			= node.Description;
			hitFilter			= node.HitFilter==null?null:(FilterDefinition)node.HitFilter.Clone();
			// Rebuilding the Guid from its string gives the same value, so the assigned node
			// Equals its source.
			id					= new System.Guid(node.ID.ToString());
			base.Assign(node);
		}

		public override bool Equals(Object obj) 
		{ 
			// The argument is cast directly: null throws NullReferenceException, and a different
			// type throws InvalidCastException.
			return ((ReportTemplateTreeNode)obj).ID.Equals(id);
		} 

		public override int GetHashCode() 
		{ 
			return id.GetHashCode();
		}
	}
}
