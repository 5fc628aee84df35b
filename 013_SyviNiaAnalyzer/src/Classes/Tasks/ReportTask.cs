/*
 * Base class for report tasks. It holds the report generation settings and a template reference,
 * and it checks that both are configured before the task runs. It also builds readable
 * descriptions of what the report will produce, using HavingDescription and
 * HavingValueOpDescription. Open installs alias and profile resolvers as static state on
 * FilterUtils. The protected members give derived tasks date filtering, cover pages, missing-field
 * warnings and display values. Assign copies the template and settings from another task by
 * cloning them.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Library.Documents;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for reporting
	/// </summary>
	[Serializable]
	public abstract class ReportTask : Task
	{
        TemplateID templateID;
        /// <summary>
        /// NonSerialized fields are skipped when the task is serialized, so after deserialization
        /// they are null until set again.
        /// </summary>
        [NonSerialized]
        protected DateRangeCalculator dateRangeCalc;
        [NonSerialized]
        protected Filter executionFilterInstance;

		protected ReportGenerationSettings settings;

		protected ReportTask()
		{
		}

		protected ReportTask(ReportGenerationSettings settings) : this(settings, null)
		{
		}

		protected ReportTask(ReportGenerationSettings settings, TemplateID templateID)
		{
			this.settings = settings;
			this.templateID = templateID;
		}

        public override string ImageName
		{
			get
			{
				return "ModuleReports";
			}
		}

		[XmlIgnore]
		public string Title
		{
			get
			{
				return FormatDateParams(settings.Name);
			}
		}

		[XmlIgnore]
		public override bool IsConfigured
		{
			get
			{
				// Only the template is checked here; Validate also requires at least one storage.
				return (templateID != null);
			}
		}

		/// <summary>
		/// Generate a description for this page.
		/// </summary>
		public override string Description(string caption)
		{
			// The caption is compared by exact, case-sensitive equality, so any other caption
			// falls through to the storage-based description.
			if(caption == "Select template")
			{
				return (templateID != null ? "Template: " + templateID.DisplayName + "." : "Not configured.");
			}
			else if(settings.Storages.Count > 0)
			{
				// Make list of storages.
				string storage = "";
				foreach(string s in settings.Storages)
				{
					storage += ", " + Path.GetFileName(s);
				}
				// The loop leaves a leading ", ", which Trim removes. For example, storages
				// "a/x.db" and "b/y.db" give ", x.db, y.db", which becomes "x.db, y.db".
				storage = storage.Trim(new char[]{',', ' '});

				// Basic.
				string ret = "Generating " + (settings.PrefixDate ? "?d " : "") + settings.Name + " Report as " + settings.Formats + " from storages " + storage;

				// Advanced.
				if(settings.ParamColumn != null)
				{
					// When a having filter is set, text is added only for the Hits or Size
					// columns; any other column adds nothing.
					if(settings.ParamHaving != null)
					{
                        if (!String.IsNullOrEmpty(settings.ParamHaving.Column))
                        {
                            switch (settings.ParamHaving.Column)
                            {
                                case "Hits": ret += HavingDescription() + " hits"; break;
                                case "Size": ret += HavingDescription() + " size"; break;
                            }
                        }
					}
					else
					{
						if(!String.IsNullOrEmpty(settings.ParamAlias))
						{
							ret += " for " + settings.ParamAlias;
						}
						else if(!String.IsNullOrEmpty(settings.ParamColumn.Display))
						{
							ret += " for " + settings.ParamColumn.Display;
						}
					}
				}
				else if(!String.IsNullOrEmpty(settings.ParamAlias))
				{
					ret += " for all " + settings.ParamAlias;
				}
				// Inserting at Length appends the closing period.
				ret = ret.Insert(ret.Length, ".");

				return ret;
			}
			else
			{
				return "Not configured.";
			}
		}

		/// <summary>
		/// Generate a description for the selected filter criteria.
		/// </summary>
		string HavingDescription()
		{
			string ret = "";
			// The filter kind is picked from the ToString prefix, and the casts below rely on
			// "Top" and "Bottom" filters being HavingTopN instances.
			if(settings.ParamHaving.ToString().StartsWith("Top", StringComparison.Ordinal))
			{
				HavingTopN cmp = (HavingTopN)settings.ParamHaving;
				// Quantity 10 with alias "Pages" gives " for top 10 Pages by", and Description
				// then appends " hits" or " size".
				ret = " for top " + cmp.Quantity + " ";
				if(!String.IsNullOrEmpty(settings.ParamAlias))
				{
					ret += settings.ParamAlias + " by";
				}
				else
				{
					ret += settings.ParamColumn.Display + " by";
				}
			}
			else if(settings.ParamHaving.ToString().StartsWith("Bottom", StringComparison.Ordinal))
			{
				HavingTopN cmp = (HavingTopN)settings.ParamHaving;
				ret = " for bottom " + cmp.Quantity + " ";
				if(!String.IsNullOrEmpty(settings.ParamAlias))
				{
					ret += settings.ParamAlias + " by";
				}
				else
				{
					ret += settings.ParamColumn.Display + " by";
				}
			}
			else if(settings.ParamHaving.Column == "Hits")
			{
				// ret is still empty here, so the result is just the value-op text. For example,
				// alias "Pages", Greater and 100 give " for Pages with greater than 100", which
				// ends up as "... for Pages with greater than 100 hits."
				ret += HavingValueOpDescription(ret);				
			}
			else if(settings.ParamHaving.Column == "Size")
			{
				ret += HavingValueOpDescription(ret);				
			}
			return ret;
		}

		/// <summary>
		/// Generate a description for the selected filter criteria for hits or
		/// bytes.
		/// </summary>
		string HavingValueOpDescription(string description)
		{
			// The explicit cast throws if ParamHaving is not a HavingValueOp.
			HavingValueOp cmp = (HavingValueOp)settings.ParamHaving;
			if(cmp != null)
			{
				if(!String.IsNullOrEmpty(settings.ParamAlias))
				{
					description = " for " + settings.ParamAlias;
				}
				else
				{
					description = " for " + settings.ParamColumn.Display;
				}

				switch(cmp.Op)
				{
					case SyviNia.Common.Queries.ValueOp.Greater:
						description += " with greater than " + cmp.ValueAsString;
						break;
					case SyviNia.Common.Queries.ValueOp.GreaterEqual:
						description += " with greater than or equal to " + cmp.ValueAsString;
						break;
					case SyviNia.Common.Queries.ValueOp.Less:
						description += " with less than " + cmp.ValueAsString;
						break;
					case SyviNia.Common.Queries.ValueOp.LessEqual:
						description += " with less than or equal to " + cmp.ValueAsString;
						break;
					// Operators other than the four comparisons read like the top/bottom form,
					// ending with " by".
					default:
						description += " by";
						break;
				};
			}
			return description;
		}

		[XmlIgnore]
		public TemplateID TemplateID
		{
			get
			{
				return templateID;
			}

			set
			{
				templateID = value;
			}
		}

		protected void MissingMemberSynopsis(Storage[] storages, SyviNia.Common.Template template)
		{
			string missing = "";
            // Validate returns false when used template members are absent from the storages, and
            // it fills missing with their names.
            if (!MemberValidator.Validate(storages, template.Schema, template.GetUsedMembers(), out missing))
			{
				Synopsis.Add("The following fields used defaults values as they were missing from your storage data.\n\nMissing Fields: " + missing + "\n\nTo resolve this import your data into a new storage and ensure that the missing fields are selected for import.");
			}
		}

		/// <summary>
		/// Makes sure that we have all the configuration data we need to
		/// do our job.
		/// </summary>
		public override void Validate()
		{
			if(templateID == null)
			{
				throw new TaskConfigurationException(Strings.Localizer["ReportTask.NoTemplateSpecified"]);
			}
            // Null is checked first so that Count is never read on a null list.
            if (settings.Storages == null || settings.Storages.Count == 0)
			{
				throw new TaskConfigurationException(Strings.Localizer["ReportTask.NoStorageSpecified"]);
			}
		}
		
		public override void Open()
		{
			// These are static, so every task in the process shares the resolvers set by the most
			// recent Open.
			FilterUtils.Resolver = new AliasResolver(Analyzer.Aliases);
			FilterUtils.ProfileResolver = new FastProfiler(Analyzer.Profiles);
		}

		protected void DateRangeNeedDate(object o, ref DateTime date)
		{
			if(o is BaseSchema)
			{
				// Execute returns an object that is cast to bool. With no filter every record
				// passes, while records that fail the filter, or objects that are not BaseSchema,
				// get DateTime.MinValue instead of their date.
				if(executionFilterInstance == null || (bool)executionFilterInstance.Execute(o))
				{
					date = ((BaseSchema)o).DateTime;
				}
				else
				{
					date = DateTime.MinValue;
				}
			}
			else
			{
				date = DateTime.MinValue;
			}
		}

		protected void MakeCoverPage(Document document, string title, TemplateType templateType, Storage[] storages)
		{
			// The template description is passed only when a template is set, otherwise null.
			Analyzer.MakeCoverPage(document, templateType, storages, title, (TemplateID != null ? TemplateID.Description : null), dateRangeCalc);
		}

		[XmlIgnore]
		public ReportGenerationSettings Settings
		{
			get
			{
				return settings;
			}

			set
			{
				settings = value;
			}
		}

		protected void NeedDisplayValue(object sender, NeedDisplayValueEventArgs e)
		{
			Analyzer.NeedDisplayValue(sender, e);
		}

		internal static string FormatDateParams(string p)
		{
			// Date parameters are expanded against the current local time.
			return FormatDateParams(System.DateTime.Now, p);
		}
		internal static string FormatDateParams(System.DateTime dateTime, string p)
		{
			return ParamString.Format(dateTime, p);
		}

		public override void Assign(Task source)
		{
			// The cast throws if source is not a ReportTask. Null template or settings on the
			// source stay null here.
			ReportTask task = (ReportTask)source;
			this.templateID = (task.templateID != null ? (TemplateID)task.templateID.Clone() : null);
			this.settings = (task.settings != null ? (ReportGenerationSettings)task.settings.Clone() : null);
		}
	}
}
