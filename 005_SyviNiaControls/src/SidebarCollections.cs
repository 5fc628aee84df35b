/*
 * Holds the sidebar's data model: typed collections of groups and actions built on CollectionBase,
 * where each group owns its own action list and each action stores text and an image index.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Add returns the new item's index, and the indexer casts the stored item back to Group.
	/// </summary>
	public class GroupCollection : CollectionBase
	{
		public int Add(Group group)
		{
			return List.Add(group);
		}

		public Group this[int index]
		{
			get { return (Group)List[index]; }
		}
	}

	[DesignTimeVisible(false), ToolboxItem(false)]
	public class Group : System.ComponentModel.Component
	{
		private string text;

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Content serialization makes the designer write out the contained actions.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ActionCollection Actions
		{
			get { return actions; }
			set { actions = value; }
		}

		private ActionCollection actions = new ActionCollection();
	}

	public class ActionCollection : CollectionBase
	{
		public int Add(Action action)
		{
			return List.Add(action);
		}

		public Action this[int index]
		{
			get { return (Action)List[index]; }
		}
	}

	[DesignTimeVisible(false), ToolboxItem(false)]
	public class Action : System.ComponentModel.Component
	{
		private string text;
		private int image;

		public Action()
		{
			// -1 means no image; Sidebar draws an image only for an index inside its ImageList.
			image = -1;
		}

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public int Image
		{
			get { return image; }
			set { image = value; }
		}
	}
}
