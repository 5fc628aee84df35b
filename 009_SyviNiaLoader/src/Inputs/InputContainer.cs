using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs
{
	/// <summary>
	/// The Container contains a set of Input objects. This will display itself as a Folder in
	/// an Explorer - style browser. The Input objects added are based on settings - should the
	/// search be Recursive, what path to search, and what mask to use when searching for files
	/// </summary>
	[Serializable()]
	public class InputContainer : AbstractContainer
	{
		private bool recursive = false;
		private bool getLatest = true;
		private string path;
		private string mask = "*";
		private bool saveLiteralMask;
		private string displayName;
		private InputCollection inputs;
		private bool expanded = true;

		// Private storage
		private bool dirty = true;
		private List<string> excludeList = new List<string>();

		/// <summary>
		/// Create an InputContainer
		/// </summary>
		public InputContainer()
		{
			inputs = new InputCollection();
			inputs.Owner = this;

			// Setup to exclude hash information
			excludeList.Add(".sha256");
		}

		/// <summary>
		/// Get connection string
		/// </summary>
		/// <returns></returns>
		public override string GetConnectionString()
		{
			return null;
		}

		/// <summary>
		/// Get the form that shows this input
		/// </summary>
		/// <returns>FolderForm</returns>
		public override ParentForm Form()
		{
			FolderForm form = new FolderForm();
			form.input = this;
			form.Restore();
			return form;
		}

		/// <summary>
		/// Get the display name
		/// </summary>
		/// <returns>The display name</returns>
		public override string GetDisplayName()
		{
			// An empty or null display name falls back to the Path as stored, not the full
			// resolved path.
			if (DisplayName != null && DisplayName != "")
				return DisplayName;
			else
				return this.Path;
		}

		/// <summary>
		/// Set / get the Recursive flag - determines if this input is a recursive or not
		/// </summary>
		public bool Recursive
		{
			get
			{
				return recursive;
			}
			set
			{
				recursive = value;
			}
		}

		/// <summary>
		/// Set / get the GetLatest flag - determines if this input should get latest on update
		/// </summary>
		public bool GetLatest
		{
			get
			{
				return getLatest;
			}
			set
			{
				getLatest = value;
			}
		}

		/// <summary>
		/// Set / get the Expanded flag - determines if this input should be expanded in the UI
		/// </summary>
		public bool Expanded
		{
			get
			{
				return expanded;
			}
			set
			{
				expanded = value;
			}
		}

		/// <summary>
		/// Set / get the Path property - the directory to search
		/// </summary>
		public virtual string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		/// <summary>
		/// Combine this directory with its parent if not rooted.
		/// </summary>
		/// <returns>The full path</returns>
		public string GetFullPath()
		{
			// A container with no parent returns its own path as is, even when that path is
			// relative or null.
			if (parent == null)
				return path;

			if (System.IO.Path.IsPathRooted(path))
				return path;
			else
			{
				if (path != null)
					return System.IO.Path.Combine(parent.GetFullPath(), path);
				else
					return parent.GetFullPath();
			}
		}

		/// <summary>
		/// Set / get the file mask property - this defines the mask for file searching
		/// </summary>
		public string Mask
		{
			get
			{
				return mask;
			}
			set
			{
				mask = value;
			}
		}


		/// <summary>
		/// Set/Get whether the literal mask is saved
		/// </summary>
		public bool SaveLiteralMask
		{
			get
			{
				return saveLiteralMask;
			}
			set
			{
				saveLiteralMask = value;
			}
		}


		/// <summary>
		/// Set / get the DisplayName property. This defines the display string for this container.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return displayName;
			}
			set
			{
				displayName = value;
			}
		}

		/// <summary>
		/// Set / get the dirty flag, only for internal class library use
		/// </summary>
		internal bool Dirty
		{
			get
			{
				return dirty;
			}
			set
			{
				dirty = value;
			}
		}

		/// <summary>
		/// Get / set the exclude list
		/// </summary>
		public List<string> ExcludeList
		{
			get
			{
				return excludeList;
			}

			set
			{
				excludeList = value;
			}
		}

		/// <summary>
		/// Check if the file should be excluded
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool IsExcluded(string filename)
		{
			bool exclude = false;
			foreach (string endsWith in ExcludeList)
			{
				// Matching is a case-insensitive suffix test on the whole path, so ".sha256"
				// excludes "a.SHA256" as well as any other name that merely ends with that text.
				if (filename.EndsWith(endsWith, StringComparison.OrdinalIgnoreCase))
				{
					exclude = true;
					break;
				}
			}
			return exclude;
		}

		/// <summary>
		/// Updates the cached property values
		/// </summary>
		private void UpdatePropertyCache()
		{
			// All five totals are read from Inputs in one pass and the dirty flag is cleared
			// afterwards; any change to Inputs must set Dirty again, or these getters go on
			// returning the old values.
			base.TotalBytesUsed = Inputs.GetTotalBytes();
			base.Size = Inputs.GetTotalSize();
			base.Position = Inputs.GetPosition();
			base.TotalHits = Inputs.GetTotalHits();
			base.TotalFilteredHits = Inputs.GetTotalFilteredHits();

			dirty = false;
		}

		public override long TotalBytesUsed
		{
			get
			{
				// The cached value is only refreshed when a getter finds the container dirty, so
				// reading any one total refreshes all of them.
				if (dirty)
					UpdatePropertyCache();
				return base.TotalBytesUsed;
			}
		}

		public override long Size
		{
			get
			{
				if (dirty)
					UpdatePropertyCache();
				return base.Size;
			}
		}

		public override long Position
		{
			get
			{
				if (dirty)
					UpdatePropertyCache();
				return base.Position;
			}
		}

		public override long TotalHits
		{
			get
			{
				if (dirty)
					UpdatePropertyCache();
				return base.TotalHits;
			}
		}

		public override long TotalFilteredHits
		{
			get
			{
				if (dirty)
					UpdatePropertyCache();
				return base.TotalFilteredHits;
			}
		}
		

		/// <summary>
		/// Get the collection of inputs
		/// </summary>
		public InputCollection Inputs
		{
			get
			{
				return inputs;
			}
		}

		/// <summary>
		/// Compare the path
		/// </summary>
		/// <param name="compareTo"></param>
		/// <returns></returns>
		public override bool EqualsName(string compareTo)
		{
			// The comparison lowers both sides with the current culture, and a null path or
			// compareTo throws.
			return (path.ToLower() == compareTo.ToLower());
		}

		/// <summary>
		/// Alter inputs based on interval
		/// </summary>
		/// <param name="changed"></param>
		public void AlterInputs(bool changed)
		{
			Inputs.AlterInputs(changed);
		}

		/// <summary>
		/// Update the input
		/// </summary>
		public override void Update()
		{
			try
			{
				if (this.Enabled)
				{
					ThreadTrace.Write("InputContainer.Update: Updating container '{0}'", GetDisplayPath());
					// Refresh status; done before the search, so a folder it finds missing stays
					// reported
					Issues.RemoveNotFoundIssues();

					// Add extra inputs
					if (GetLatest)
					{
						ThreadTrace.Write("InputContainer.Update: Getting latest for container '{0}'", GetDisplayPath());
						AddInputs();
					}
					else
					{
						ThreadTrace.Write("InputContainer.Update: Container '{0}' will not get latest", GetDisplayPath());
					}

					ThreadTrace.Write("InputContainer.Update: Container '{0}' updated", GetDisplayPath());
				}
				else
				{
					ThreadTrace.Write("InputContainer.Update: Container '{0}' is not enabled", GetDisplayPath());
				}
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputContainer.Update: Error while updating '{0}': {1}", GetDisplayPath(), ex.ToString());
				try
				{
					// A directory that still exists means the error came from elsewhere and is
					// reported as fatal; a missing directory, or a failure while checking, is
					// reported as not found instead.
					if (Directory.Exists(GetFullPath()))
					{
						Issues.AddFatal("Error while updating: " + ex.Message);
						Issues.RemoveNotFoundIssues();
					}
					else
					{
						Issues.AddNotFound(false);
					}
				}
				catch
				{
					Issues.AddNotFound(false);
				}
			}
		}

		/// <summary>
		/// Check the path
		/// </summary>
		/// <returns></returns>
		public virtual bool CheckPath()
		{
			try
			{
				// The path counts as valid only when a listing with the current mask succeeds; the
				// files returned are discarded.
				Directory.GetFiles(GetFullPath(), ParamString.Format(Mask));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Add a directory listing to the inputs list
		/// </summary>
		public virtual void AddInputs()
		{
			ThreadTrace.Write("InputContainer.Update: Container '{0}': Searching for new inputs", GetDisplayPath());
			try
			{
				// Add directories
				if (Recursive)
				{
					this.AddDirectories(Directory.GetDirectories(this.GetFullPath()));
				}

				// Add inputs
				this.AddInputs(Directory.GetFiles(this.GetFullPath(), ParamString.Format(Mask)));

				// Refresh status
				Issues.RemoveNotFoundIssues();

				ThreadTrace.Write("InputContainer.AddInputs: Finished searching '{0}'", GetDisplayPath());
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputContainer.AddInputs: Error while serching '{0}': {1}", GetDisplayPath(), ex);

				// Put up error notification
				try
				{
					if (Directory.Exists(GetFullPath()))
					{
						Issues.Add(new Issue(ex));
						Issues.RemoveNotFoundIssues();
					}
					else
					{
						Issues.AddNotFound(false);
					}
				}
				catch
				{
					Issues.AddNotFound(false);
				}
			}


		}

		/// <summary>
		/// Take a list of filenames for directories, and add the contained files to the filename list
		/// </summary>
		/// <param name="directories"></param>
		public virtual void AddDirectories(string[] directories)
		{
			// Do nothing for an empty list
			if (directories.Length == 0)
				return;

			// Add Files
			foreach (string dir in directories)
			{
				ThreadTrace.Write("InputContainer.AddDirectories: Container '{0}': Searching for new inputs in subdirectory '{1}'", GetDisplayPath(), dir);
				try
				{
					// Find or create the inputcontainer
					string name = System.IO.Path.GetFileName(dir);
					// Subfolders are found by their last path segment only, and a new one stores
					// that bare name as a relative Path; GetFullPath then combines it with this
					// container's full path.
					InputContainer subContainer = Inputs.FindContainer(name);
					if (subContainer == null)
					{
						subContainer = new InputContainer();
						subContainer.Path = name;
						subContainer.Group = Group;
						// Recursive, Mask, Group and Format are copied only when the sub-container
						// is first created; later changes here do not reach sub-containers that
						// already exist.
						subContainer.Recursive = Recursive;
						subContainer.Mask = Mask;
						if (this.Format != null)
							subContainer.Format = this.Format;
						Inputs.Add(subContainer);
					}

					// Search its subdirectories
					if (subContainer.Recursive)
					{
						subContainer.AddDirectories(Directory.GetDirectories(subContainer.GetFullPath()));
					}

					// Add files
					if (subContainer.GetLatest)
					{
						subContainer.AddInputs(Directory.GetFiles(subContainer.GetFullPath(), ParamString.Format(subContainer.Mask)));
					}

					// A subdirectory that yields no inputs, after its own subdirectories and files
					// are searched, is removed again, so empty folders never show in the tree; a
					// folder with GetLatest off is removed the same way because it never adds
					// files.
					if (subContainer.Inputs.Count == 0)
					{
						ThreadTrace.Write("InputContainer.AddDirectories: Subdirectory '{1}' in container '{0}' was empty, removing", GetDisplayPath(), dir);
						// remove empty directories
						Inputs.Remove(subContainer);
					}
					ThreadTrace.Write("InputContainer.AddDirectories: Container '{0}': Searching for new inputs in subdirectory '{1}'", GetDisplayPath(), dir);

				}
				catch (Exception ex)
				{
					ThreadTrace.Write("InputContainer.AddDirectories: Error while searching subdirectory '{1}' in '{0}': {2}", GetDisplayPath(), dir, ex.ToString());
					// A failure in one subdirectory is logged and raised as an issue, and the loop
					// carries on with the next directory.
					Issues.AddFatal("Error while searching for new inputs in subdirectory '" + dir + "': " + ex.Message);
				}

			}
		}

		/// <summary>
		/// Take a list of filenames, and add them to this container - filtering out invalid filenames
		/// </summary>
		/// <param name="filenames"></param>
		public virtual void AddInputs(string[] filenames)
		{
			ThreadTrace.Write("InputContainer.AddInputs: Adding inputs for '{0}'", GetDisplayPath());
			try
			{
				// Do nothing for empty list
				if (filenames.Length == 0)
					return;

				// Add Files
				foreach (string filename in filenames)
				{
					try
					{
						ThreadTrace.Write("InputContainer.AddInputs: Entry '{1}' in '{0}'", GetDisplayPath(), filename);

						// Not all filenames should be added
						if (IsExcluded(filename))
							continue;

						// Ignore protected/hidden files
						FileInfo fileInfo = new FileInfo(filename);
						// FileInfo reports all bits set, (FileAttributes)(-1), when the attributes
						// could not be read; such a file is not treated as hidden or system and
						// goes on to the name checks below.
						if (fileInfo.Attributes != (FileAttributes)(-1))
						{
							if ((fileInfo.Attributes & FileAttributes.System) == FileAttributes.System ||
								(fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
								continue;
						}

						// Get rid of junk files
						string shortname = System.IO.Path.GetFileName(filename);
						// This suffix test and the ".zip" and ".tar" tests below are ordinal and
						// case-sensitive, unlike IsExcluded; "LOG.ZIP" is added as a plain
						// InputFile rather than opened as an archive.
						if (shortname.EndsWith(".lnk", StringComparison.Ordinal))
							continue;

						else
						{
							// See if this is a Zip file
							if (shortname.EndsWith(".zip", StringComparison.Ordinal))
							{
								ThreadTrace.Write("InputContainer.AddInputs: Container '{0}': Found ZIP '{1}'", GetDisplayPath(), filename);
								// Find or create the zip
								InputZipContainer zipFile = (InputZipContainer)Inputs.Find(typeof(InputZipContainer), shortname);
								if (zipFile == null)
								{
									zipFile = new InputZipContainer();
									zipFile.InputName = shortname;
									zipFile.Path = shortname;
									zipFile.Group = Group;

									if (Format != null)
										zipFile.Format = this.Format;
									Inputs.Add(zipFile);
								}

								// Augment the collection with this zip file
								zipFile.AddInputs();
							}
								// See if this is a tarball
							else if (shortname.EndsWith(".tar", StringComparison.Ordinal))
							{
								ThreadTrace.Write("InputContainer.AddInputs: Container '{0}': Found TAR '{1}'", GetDisplayPath(), filename);
								// Find or create the tarball
								InputTarContainer tarFile = (InputTarContainer)Inputs.Find(typeof(InputTarContainer), shortname);
								if (tarFile == null)
								{
									tarFile = new InputTarContainer();
									tarFile.InputName = shortname;
									tarFile.Path = shortname;
									tarFile.Group = Group;

									if (Format != null)
										tarFile.Format = this.Format;
									Inputs.Add(tarFile);
								}

								// Augment the collection with this tarball
								tarFile.AddInputs();
							}
							else
							{
								ThreadTrace.Write("InputContainer.AddInputs: Container '{0}': Found input '{1}'", GetDisplayPath(), filename);
								// Add this input if it doesn't exist 
								InputFile inputFile = (InputFile)Inputs.Find(typeof(InputFile), shortname);
								if (inputFile == null)
								{
									inputFile = new InputFile();
									inputFile.InputName = shortname;
									inputFile.Group = Group;

									if (Format != null)
										inputFile.Format = this.Format;
									inputs.Add(inputFile);
								}
							}
						}
					}
					catch (Exception ex)
					{
						ThreadTrace.Write("InputContainer.AddInputs: Error while adding input '{2}' to '{0}': {1}", GetDisplayPath(), ex.ToString(), filename);
						// An issue is raised for each failing file and the loop carries on, so one
						// unreadable file does not stop the rest of the folder from being added.
						Issues.AddIssue("Error while adding input", filename, IssuePriority.None, ex.Message);
					}
				}


				ThreadTrace.Write("InputContainer.AddInputs: Finished searching '{0}'", GetDisplayPath());
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputContainer.AddInputs: Error while adding inputs to '{0}': {1}", GetDisplayPath(), ex.ToString());
				Issues.AddIssue("Error while adding inputs", "", IssuePriority.None, ex.Message);
			}
		}


		/// <summary>
		/// Write the parameters for this container to the configuration file stream specified
		/// </summary>
		/// <param name="writer">The stream to write to</param>
		public override void Write(XmlWriter writer)
		{
			writer.WriteElementString("recursive", this.recursive ? "1" : "0");
			writer.WriteElementString("getLatest", this.getLatest ? "1" : "0");
			writer.WriteElementString("expanded", this.expanded ? "1" : "0");
			writer.WriteElementString("path", path);
			writer.WriteElementString("mask", mask);
			// saveLiteralMask is written with bool.ToString, giving "True" or "False", while the
			// other flags are written as "1" or "0"; ReadOne reads it through
			// XmlSupport.ReadBoolean and the others by comparing with "1".
			writer.WriteElementString("saveLiteralMask", saveLiteralMask.ToString());
			writer.WriteElementString("displayName", displayName);

			// Write inputs
			inputs.Write(writer);

			base.Write(writer);
		}

		/// <summary>
		/// Read parameters for this container from the configuration document
		/// This version can read one setting only.
		/// </summary>
		/// <param name="reader">The reader from the configuration document</param>
		/// <returns> true if read, false if not (i.e. invalid elements)</returns>
		public override bool ReadOne(XmlReader reader)
		{
			// Known elements are read in a loop until the end element; the first unknown one is
			// passed to the base class and its result returned, so elements after it are left for
			// the caller.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "recursive":
						this.recursive = (reader.ReadElementString("recursive") == "1");
						break;
					case "getLatest":
						this.getLatest = (reader.ReadElementString("getLatest") == "1");
						break;
					case "expanded":
						this.expanded = (reader.ReadElementString("expanded") == "1");
						break;
					case "path":
						path = reader.ReadElementString("path");
						break;
					case "mask":
						mask = reader.ReadElementString("mask");
						break;
					case "saveLiteralMask":
						saveLiteralMask = XmlSupport.ReadBoolean(reader, false);
						break;
					case "displayName":
						displayName = reader.ReadElementString("displayName");
						break;
					case "inputs":
						// Reading "inputs" replaces the collection rather than merging into it,
						// and the new collection must be owned by this container before its
						// children are read.
						inputs = new InputCollection();
						inputs.Owner = this;
						inputs.Read(reader);
						break;
					default:
						return base.ReadOne(reader);
				}

			}
			return true;
		}

		/// <summary>
		/// Assign parameters from another source - this is used for cloning
		/// </summary>
		/// <param name="source">The object to set this one's parameters from</param>
		public override void Assign(Input source)
		{
			base.Assign(source);
			// The type check comes after base.Assign, so a source of the wrong type has already
			// had its base settings copied when the exception is thrown.
			if (!(source is InputContainer))
				throw new InvalidOperationException("Source must be InputContainer");

			InputContainer s = (InputContainer)source;
			this.getLatest = s.getLatest;
			this.path = s.path;
			this.mask = s.mask;
			this.saveLiteralMask = s.saveLiteralMask;
			this.recursive = s.recursive;
			this.displayName = s.displayName;
			// The child inputs are cloned rather than shared, and the clone's owner is reset to
			// this container so that it does not point back at the source.
			this.inputs = (InputCollection)s.inputs.Clone();
			this.expanded = s.expanded;
			this.inputs.Owner = this;
		}

	}
}
