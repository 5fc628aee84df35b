/*
 * Serves as a panel base that hosts an editor for a single Input object inside another window. It
 * reports a title based on the Input's runtime type and offers typed accessors for the container
 * kinds. It also defines virtual hooks (Restore, UpdateEditState, Commit, Validation,
 * CheckForChanges) that subclasses override, tracking edit, prompt, modified and delete flags
 * along the way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Display
{
	public class ParentForm : Frame, ILocalizable
	{
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// The object this panel shows. The type accessors and Title both read its runtime type,
		/// and it is assigned from within the assembly.
		/// </summary>
		internal Input input;
		
		private bool editing;
		private bool prompt;
		
		/// <summary>
		/// Starts false and is exposed read-only through DeleteData; it can only be changed from
		/// code inside the assembly.
		/// </summary>
		internal bool deleteRequired;
		private bool modified;
		
		public ParentForm()
		{
			// Turning off top-level status lets this form be added as a child control. The
			// transparent back color needs the SupportsTransparentBackColor style set first.
			SetTopLevel(false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			
			InitializeComponent();
			
			deleteRequired = false;
			editing = false;
			modified = false;
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ParentForm
			// 
			this.ClientSize = new System.Drawing.Size(280, 264);
			this.Name = "ParentForm";
			this.ResumeLayout(false);
		}
		#endregion
		
		#region Type accessors
		/// <summary>
		/// Each accessor returns input cast to its type, or null when input is a different type or
		/// null, so callers must check for null.
		/// </summary>
		internal InputContainer folder
		{
			get
			{
				if(input is InputContainer)
					return (InputContainer)input;
					
				return null;
			}
		}
		
		internal InputOnlineContainer container
		{
			get
			{
				if(input is InputOnlineContainer)
					return (InputOnlineContainer)input;
					
				return null;
			}
		}
		
		internal InputServerContainer server
		{
			get
			{
				if(input is InputServerContainer)
					return (InputServerContainer)input;
					
				return null;
			}
		}
		
		internal InputDatabaseContainer databaseTable
		{
			get
			{
				if(input is InputDatabaseContainer)
					return (InputDatabaseContainer)input;
					
				return null;
			}
		}
		
		internal InputEventContainer eventContainer
		{
			get
			{
				if(input is InputEventContainer)
					return (InputEventContainer)input;
					
				return null;
			}
		}

		internal InputEventPCContainer eventPCContainer
		{
			get
			{
				if (input is InputEventPCContainer)
					return (InputEventPCContainer)input;

				return null;
			}
		}
		#endregion
		
		#region Properties
		public bool Editing
		{
			get { return editing; }
			// UpdateEditState is called on every assignment, even when the value does not change.
			set
			{
				editing = value;
				UpdateEditState();
			}
		}
		
		public bool Prompt
		{
			get { return prompt; }
			set { prompt = value; }
		}
		
		public bool DeleteData
		{
			get { return deleteRequired; }
		}
		
		public bool Modified
		{
			get { return modified; }
			set {modified = value;}
		}

		/// <summary>
		/// The tests run in order and the first match wins, so a type caught by an earlier test
		/// never reaches a later one. If nothing matches, including when input is null, the result
		/// is an empty string.
		/// </summary>
		public override string Title
		{
			get
			{
				if(input is InputFile || input is InputZip || input is InputTar)
					return "File";
				
				if(input is InputTable)
					return "Table";
				
				if(input is InputDatabaseContainer)
					return "Database";

				if (input is InputServerContainer)
					return "Database Server";
				
				if(input is InputOnlineContainer)
				{
					if(container.ConnectionType == "sftp://")
						return "SFTP";
					else return "FTP";
				}
				
				if(input is InputZipContainer)
					return "ZIP";
				
				if(input is InputTarContainer)
					return "TAR";

                if (input is NtServer)
                    return "Windows Event logs";

                if (input is InputEventContainer)
                    return "Windows Event Server";

                if (input is InputEventPCContainer)
                    return "Windows Event Server";

                if (input is InputEventLog)
                    return "Event Log";

				if(input is InputEventSessionLog)
					return "Event Log";

				if(input is InputContainer)
					return "Folder";
				
				return "";
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Restores the control with 
		/// previously saved inputs.
		/// </summary>
		public virtual void Restore()
		{
			
		}
		
		public virtual void UpdateEditState()
		{
		
		}
		
		public virtual bool Commit()
		{
			return true;
		}
		
		/// <summary>
		/// Sets Modified from CheckForChanges, which returns false in this base class, and always
		/// passes. Subclasses can override either method.
		/// </summary>
		public virtual bool Validation()
		{
			Modified = CheckForChanges();
			return true;
		}
		
		public virtual bool CheckForChanges()
		{
			return false;
		}
		
		/// <summary>
		/// All three parameters are ignored; only this panel is passed to the loader's string
		/// localizer.
		/// </summary>
		public void Localize(SyviNia.Library.Localizer localizer, ContainerControl form, string name)
		{
			SyviNia.Loader.Resources.Strings.Localizer.Localize(this);
		}
		#endregion
	}
}
