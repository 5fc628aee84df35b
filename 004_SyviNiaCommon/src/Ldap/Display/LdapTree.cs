using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.DirectoryServices;
using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Common.Ldap.Display
{
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode]
	public class LdapTree : SyviNia.Controls.TreeView
	{
		private ImageListResourceManager icons;
		
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;
		
		public LdapTree()
		{
			// Images
			icons = new ImageListResourceManager(GetType().FullName, GetType().Assembly, new Size(16, 16));
			
			// Set up the tree
			Images = icons.ImageList;
		}
		
		DirectoryAdapter adapter;
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DirectoryAdapter Adapter
		{
			get
			{
				return adapter;
			}
			set
			{
				adapter = value;
				Rebuild();
			}
		}

		private void Rebuild()
		{
			// Clear nodes
			Nodes.Clear();
			
			// If no adapter is specified, just do nothing.
			if (adapter == null)
			{
				return;
			}
			
			// Make sure the adapter is open
			if (!adapter.IsOpen)
			{
				adapter.Open();
			}
			
			LoadNode(Nodes, adapter.RootDistinguishedName);
		}
		
		private string AsString(object[] v)
		{
			string s = "";
			
			foreach (object o in v)
			{
				s += o.ToString() + ", ";
			}
			
			if (s.Length > 0)
			{
				s = s.Substring(0, s.Length - 2);
			}
			
			return s;
		}
		
		private string IconName(DirectoryEntity entity)
		{
			if (!entity.Properties.ContainsKey("objectclass"))
			{
				return "Page";
			}
			
			// We know it has an object class
			string objectClass = AsString(entity.Properties["objectclass"]);
			if (objectClass.Contains("organizationalUnit"))
			{
				return "FolderFile";
			}
			
			if (objectClass.Contains("computer"))
			{
				return "Computer";
			}
			
			if (objectClass.Contains("person"))
			{
				return "User";
			}

			if (objectClass.Contains("group"))
			{
				return "Department";
			}

			if (objectClass.Contains("container"))
			{
				return "Folder";
			}

			if (objectClass.Contains("user"))
			{
				return "User";
			}
			
			return "Page";
		}
		
		private string DisplayName(DirectoryEntity entity)
		{
			if (entity.Properties.ContainsKey("cn"))
			{
				return AsString(entity.Properties["cn"]);
			}
			
			if (entity.Properties.ContainsKey("ou"))
			{
				return AsString(entity.Properties["ou"]);
			}
			
			if (entity.Properties.ContainsKey("name"))
			{
				return AsString(entity.Properties["name"]);
			}
			
			return entity.DistinguishedName;
		}
		
		public DirectoryEntity EntityByNode(TreeViewNode node)
		{
			if (!(node.UserData is DirectoryEntity))
			{
				return null;
			}
			
			return (DirectoryEntity)node.UserData;
		}
		
		private bool LoadNode(TreeViewNode node, string dn)
		{
			// Set the cursor.
			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				// Clear the node
				node.Clear();

				// Connect
				object connectInfo = adapter.ConnectInfo;
				
				if (!adapter.IsOpen)
				{
					adapter.Open();
				}
				
				// Retrieve child.
				
				// Figure out the distinguished name to search for. If
				// we're at the beginning, we'll use the root distinguished
				// name. Otherwise, we'll get the DN out of the node data.
				string distinguishedName = (node.UserData is DirectoryEntity) ? ((DirectoryEntity)node.UserData).DistinguishedName : adapter.RootDistinguishedName;
				
				DirectoryEntity root = adapter.Retrieve(distinguishedName);
				DirectoryEntity[] list = adapter.Retrieve(root);
				
				foreach (DirectoryEntity entity in list)
				{
					node.Add(DisplayName(entity), icons[IconName(entity)], entity).Add("-");
				}

				node.Sort();
				
				return true;
			}
			catch (Exception e)
			{
				// Clear the node
				node.Clear();
				
				// Mark the node to show the plus
				node.Add("-");

				MessageBox.Show(e.ToString());
				
				return false;
			}
			finally
			{
				// Restore the cursor
				Cursor.Current = Cursors.Default;
			}
		}

		protected override void OnExpanding(object sender, ExpandingEventArgs e)
		{
			base.OnExpanding(sender, e);
			e.Cancel = !LoadNode(e.Node, (e.Node.UserData is DirectoryEntity) ? ((DirectoryEntity)e.Node.UserData).DistinguishedName : adapter.RootDistinguishedName);
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("SyviNia.Common.Ldap.Display.LdapTree", typeof(LdapTree).Assembly);
				}
				return resourceMan;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		internal static Bitmap Computer
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("Computer", resourceCulture);
			}
		}
		
		internal static Bitmap Department
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("Department", resourceCulture);
			}
		}
		
		internal static Bitmap Folder
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("Folder", resourceCulture);
			}
		}
		
		internal static Bitmap FolderFile
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("FolderFile", resourceCulture);
			}
		}
		
		internal static Bitmap Page
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("Page", resourceCulture);
			}
		}
		
		internal static Bitmap User
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("User", resourceCulture);
			}
		}
	}
}
