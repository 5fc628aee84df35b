/*
 * Builds a checkable tree view from a collection of inputs and keeps the check marks and the
 * inputs' Enabled flags in step. AddTreeViewNodes clears a node and adds one child per input,
 * recursing into containers through AddParentNode; each node's UserData holds its Input.
 * UpdateCheckTree pushes a check up to all ancestors and each input's Enabled down to its
 * children, while RecurseSetEnabled copies a node's check state into every descendant's input.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Loader;
using SyviNia.Loader.Inputs;

namespace SyviNia.Analyzer.Display
{
	public class InputTreeBuilder
	{
		public InputTreeBuilder()
		{
		}

		/// <summary>
		/// Walks up to the root, so a checked node never sits under an unchecked one; ancestors
		/// with null UserData are checked without touching an input.
		/// </summary>
		private void UpdateParentCheckTree(CheckTreeViewNode node)
		{
			if (node.Parent != null)
			{
				((CheckTreeViewNode)node.Parent).Checked = true;
				if (((Input)((CheckTreeViewNode)node.Parent).UserData) != null)
					((Input)((CheckTreeViewNode)node.Parent).UserData).Enabled = true;
				UpdateParentCheckTree((CheckTreeViewNode)node.Parent);
			}
		}

		public void UpdateCheckTree(CheckTreeViewNode node)
		{
			if (node.Checked)
				UpdateParentCheckTree(node);

			foreach (CheckTreeViewNode child in node)
			{
				// Requires node.UserData to hold an Input whenever the node has children.
				child.Checked = ((Input)node.UserData).Enabled;
				UpdateCheckTree(child);
			}
		}

		public void RecurseSetEnabled(CheckTreeViewNode node)
		{
			foreach (CheckTreeViewNode child in node)
			{
				((Input)child.UserData).Enabled = node.Checked;			
				RecurseSetEnabled(child);
			}

		}


		public static string NameByInput(Input input)
		{
			return input.GetDisplayName();
		}

		/// <summary>
		/// The first matching test wins, so Deleted takes precedence over any type.
		/// </summary>
		public static string ImageNameByInput(Input input)
		{
			if (input.Deleted)
				return "Delete";
			if (input is NtServer)
				return "EventLogFolder";
			if (input is InputEventContainer)
				return "Computer";
			if (input is InputEventPCContainer)
				return "Computer";
			if (input is InputDatabaseContainer)
				return "DataCylinder";
			if (input is InputServerContainer)
				return "Computer";
			if (input is InputOnlineContainer)
				return "FolderNetwork";
			if (input is InputZipContainer)
				return "Zip";
			if (input is InputContainer)
				return "Folder";
			if (input is InputTable)
				return "DataTable";
			if (input is InputEventLog)
				return "EventLog";
			if (input is InputEventSessionLog)
				return "EventLog";
			return "Page";
		}
			
		private void AddParentNode(TreeViewNode parent, InputContainer input, bool hide)
		{
			TreeViewNode newParent =
				parent.Add(NameByInput(input), Icons.Toolbar[ImageNameByInput(input)]);

			if (newParent is CheckTreeViewNode)
				((CheckTreeViewNode)newParent).Checked = input.Enabled;
			
			newParent.Expanded = input.Expanded;
			newParent.UserData = input;

			AddTreeViewNodes(newParent, input.Inputs, hide);
		}

		/// <summary>
		/// True when the input has issues, unless the most recent issue reports a missing file or
		/// folder.
		/// </summary>
		private bool IssueCheck(Input input)
		{
			if (input.Issues.Count > 0)
			{
				string lastIssue = input.Issues[input.Issues.Count - 1].Message;
				if ((lastIssue.Contains("File not found") | lastIssue.Contains("Folder not found")))
					return false;
			}
			return input.Issues.Count > 0;
		}

		public void AddTreeViewNodes(TreeViewNode parent, InputCollection inputs, bool hide)
		{
			parent.Clear();

			bool addInput = true;
			foreach (Input input in inputs)
			{
				// With hide true, an input is shown only if it is not deleted, enabled and has no
				// not-found issue; with hide false every input is shown.
				addInput = input.Deleted == false && input.Enabled;
				if (input.Issues.NotFoundIssueExists())
					addInput = false;

				if (input is InputContainer)
				{
					InputContainer container = (InputContainer)input;
					if (hide)
					{
						if (addInput == true)
							AddParentNode(parent, container, hide);
					}
					else
						AddParentNode(parent, container, hide);
				}
				else
				{
					if ((hide == false) | addInput)
					{
						TreeViewNode newParent =
							parent.Add(NameByInput(input), Icons.Toolbar[ImageNameByInput(input)]);

						if (newParent is CheckTreeViewNode)
							((CheckTreeViewNode)newParent).Checked = input.Enabled;

						newParent.UserData = input;
					}
				}
			}
		}

		/// <summary>
		/// Adds the container itself as the single child, passing hide false so deleted and
		/// disabled inputs still appear.
		/// </summary>
		public void AddTreeViewNodes(TreeViewNode parent, InputContainer container)
		{
			parent.Clear();
			AddParentNode(parent, container, false);
		}

	}
}
