/*
 * Abstract base for report templates. It pairs the base Template identity with a Tree that
 * describes the report structure.
 */
using System;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Reports
{
	/// <summary>
	/// The abstract base class for all Report templates.
	/// </summary>
	[Serializable]
	public abstract class ReportTemplate: Template
	{
		Tree				tree;					// Report structure

		public Tree			Tree
		{
			get { return tree; }
            set { tree = value; }
		}

        public ReportTemplate(string name, Tree tree) : base(name)
        {
            this.tree = tree;
        }

        public ReportTemplate(TemplateID id, Tree tree) : base(id)
		{
            this.tree = tree;
		}

        public override void Assign(object source)
        {
            base.Assign(source);
            ReportTemplate srcTemplate = (ReportTemplate)source;
            // Assign stores the result of Clone on the source's tree rather than the source's own
            // Tree reference. A source with a null Tree throws NullReferenceException.
            Tree = (Tree)srcTemplate.Tree.Clone();
        }
	}
}
