/*
 * Filter control with one drop-down per organisation level alias. The chosen group names form
 * SelectedPath, which is kept in view state. Filter keeps the items whose entity lies under that
 * path. The lists are rebuilt on every load; a change in any list posts back, recomputes the path
 * and refreshes the lists. A "clear" postback empties the path.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
	/// <summary>
	/// Returns the qualified name that Organization.ByQualified resolves for one item.
	/// </summary>
	public delegate string OrganizationFilterNeedAttributionDelegate<T>(T item);
}

namespace SyviNia.Vantage.WebModule.Controls
{
	public class OrganizationFilter : System.Web.UI.UserControl, IPostBackEventHandler
	{
		protected Label Label1;
		protected Panel filterPanel;
		protected Panel groupingPanel;

		/// <summary>
		/// Filled by BuildControls in alias order. Index i corresponds to GroupAliases[i] in
		/// UpdateControls and in the change handler.
		/// </summary>
		private List<DropDownList> dropdowns = new List<DropDownList>();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Building the lists on every load means they exist before postback change events are
			// raised.
			BuildControls();

			VantageWeb.Localize(this);
		}
			
		protected bool IsFiltering()
		{
			return SelectedPath.Length != 0;
		}

		protected void RenderClearLink()
		{
			// The link appears only while a path is selected. It posts back with argument "clear".
			if (IsFiltering())
			{
				Response.Write("(<a href=\"javascript:" + Page.ClientScript.GetPostBackEventReference(this, "clear") + "\">" + VantageWeb.Localize("OrgFilter.Clear") + "</a>)");
			}
		}

		private void BuildControls()
		{
			groupingPanel.Controls.Clear();		

			if (VantageWeb.Organization.GroupAliases.Length == 0)
			{
				groupingPanel.Controls.Add(new LiteralControl(VantageWeb.Localize("OrgFilter.NoLevels")));
			}
			else
			{
				for (int i = 0; i < VantageWeb.Organization.GroupAliases.Length; i++)
				{
					string label = VantageWeb.Organization.GroupAliases[i];
					DropDownList list = new DropDownList();
					list.AutoPostBack = true;
					
					list.SelectedIndexChanged += new EventHandler(this.levelList_SelectedIndexChanged);
				
					groupingPanel.Controls.Add(new LiteralControl(label + " "));
					groupingPanel.Controls.Add(list);
					dropdowns.Add(list);
					groupingPanel.Controls.Add(new LiteralControl("<br />"));
				}
			}

			UpdateControls();
		}

		/// <summary>
		/// Walks the tree in step with SelectedPath: list i shows the children of the level i-1
		/// choice, sorted, after a "*" show-all item. A list is enabled only up to one level past
		/// the path. Example: path ["Sales"] with three aliases gives list 0 the top groups with
		/// Sales selected, list 1 enabled showing Sales' children on "*", and list 2 disabled with
		/// only "*".
		/// </summary>
		private void UpdateControls()
		{
			Group group = VantageWeb.Organization.Groups;

			for (int i = 0; i < VantageWeb.Organization.GroupAliases.Length; i++)
			{
				string label = VantageWeb.Organization.GroupAliases[i];
				DropDownList list = dropdowns[i];

				list.Enabled = i < SelectedPath.Length + 1;
				list.Items.Clear();

				ListItem showAllGroupsItem = new ListItem(VantageWeb.Localize("OrgFilter.ShowAll"), "*");
				list.Items.Add(showAllGroupsItem);

				if (group != null)
				{				
					List<string> groupNames = new List<string>();

					foreach (Group subgroup in group)
					{
						groupNames.Add(subgroup.Name);
					}

					groupNames.Sort();

					foreach (string subgroup in groupNames)
					{
						list.Items.Add(new ListItem(subgroup, subgroup));
					}
	
					// Moves to the chosen child, or to null past the end of the path. From then
					// on, deeper lists get only "*".
					group = (i < SelectedPath.Length) ? group.Find(SelectedPath[i]) : null;
				}

				ListItem selectedItem = group != null ? list.Items.FindByValue(group.Name) : showAllGroupsItem;
				// A selected name that is not in the list falls back to "*".
				if (selectedItem == null)
					selectedItem = showAllGroupsItem;
				list.SelectedIndex = list.Items.IndexOf(selectedItem);
			}
		}

		public string[] SelectedPath
		{
			get
			{
				// When view state holds nothing, this returns an empty array.
				return (string[])(this.ViewState["SelectedOrganizationFilter"] ?? new string[0]);
			}
			set
			{
				this.ViewState["SelectedOrganizationFilter"] = value;
			}
		}
		
		private void levelList_SelectedIndexChanged(object sender, EventArgs e)
		{
			List<string> newSelectedGroups = new List<string>();

			// The path stops at the first list set to "*" or empty, or at the list that was changed,
			// so any choices in deeper lists are dropped.
			for (int i = 0; i < dropdowns.Count; i++)
			{
				if ((dropdowns[i].SelectedValue == "") || (dropdowns[i].SelectedValue == "*"))
					break;

				newSelectedGroups.Add(dropdowns[i].SelectedValue);

				if (dropdowns[i] == sender)
					break;
			}

			SelectedPath = newSelectedGroups.ToArray();
			UpdateControls();
		}

		/// <summary>
		/// Returns the input unchanged when no path is set or when the path does not resolve to a
		/// group.
		/// </summary>
		public T[] Filter<T>(T[] input, OrganizationFilterNeedAttributionDelegate<T> func)
		{
			string[] path = this.SelectedPath;

			if (path.Length == 0)
			{
				return input;
			}

			// Check the path is a valid one
			
			Group filterOn = path.Length == 0 ? null : VantageWeb.Organization.Groups.ByPath(path);
			if (filterOn == null) return input;

			List<T> output = new List<T>();
			
			foreach (T item in input)
			{
				string who = func(item);
				Entity entity = VantageWeb.Organization.ByQualified(who);
				// A group uses its own path and a person uses its group path. Any other entity, or
				// one not found, gets an empty path.
				string[] whosPath = 
					(entity is Group ? ((Group)entity).Path : 
					(entity is Person ? ((Person)entity).GroupPath : 
					new string[] {} ));

				// An item is kept when StringArrayComparer.IsEqualPartial accepts the selected
				// path against the entity's path.
				if (StringArrayComparer.IsEqualPartial(path, whosPath))
				{
					output.Add(item);
				}
			}

			return output.ToArray();
		}

		#region IPostBackEventHandler Members

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{						
			// Only "clear" is handled. Any other argument is ignored.
			if (eventArgument == "clear")
			{
				SelectedPath = new string[] {};
				UpdateControls();
			}
			
		}

		#endregion
	}
}
