/*
 * Treats a ZIP file on disk as a container of stream inputs. AddInputs enumerates the archive
 * through SharpZipLib and keeps the names of entries that hold data and have no InputZip child
 * yet. It passes them to AddInputs(string[]), which drops excluded names and creates a child for
 * each remaining one. Errors while opening or reading the archive are logged and recorded as a
 * fatal issue.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using SyviNia.Loader;
using SyviNia.Loader.Resources;
using SyviNia.Loader.Display;
using SyviNia.Library;

namespace SyviNia.Loader.Inputs
{
	public class InputZipContainer : InputContainer
	{
		//*******************************************************************
		//
		//*******************************************************************
		public InputZipContainer()
		{
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override ParentForm Form()
		{
			return base.Form();
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override bool CheckPath()
		{
			// The path must name the archive file itself, not a folder.
			return File.Exists(GetFullPath());
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override string GetDataType()
		{
			return "STREAM";
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void AddInputs()
		{
			try
			{
				ThreadTrace.Write("InputZipContainer.AddInputs: Searching for inputs in '{0}'", GetDisplayPath());
				
				ThreadTrace.Write("InputZipContainer.AddInputs: Opening ZIP file '{0}'", GetDisplayPath());
				ZipFile zip = new ZipFile(GetFullPath());

				List<string> files = new List<string>();

				foreach (ZipEntry entry in zip)
				{
					ThreadTrace.Write("InputZipContainer.AddInputs: Found ZIP entry '{1}' in '{0}'", GetDisplayPath(), entry.Name);
					// Entries of size 0, such as folder entries and empty files, are skipped.
					// Names that already have a child are filtered here, before the overload
					// checks again.
					if (entry.Size > 0 && Inputs.Find(typeof(InputZip), entry.Name) == null)
					{
						files.Add(entry.Name);
					}
				}

				// Unlike the TAR container, names are passed in archive order without sorting.
				AddInputs(files.ToArray());

				ThreadTrace.Write("InputZipContainer.AddInputs: Finished searching '{0}'", GetDisplayPath());
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputZipContainer.AddInputs: Error while searching for inputs in '{0}': {1}", GetDisplayPath(), ex.ToString());
				Issues.AddFatal("Error while searching for inputs: " + ex.Message);
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void AddInputs(string[] filenames)
		{
			if (filenames.Length > 0)
			{
				foreach (string filename in filenames)
				{
					// Excluded names are skipped before any lookup, both for scanned entries and
					// for names passed in directly.
					if (IsExcluded(filename) == false)
					{
						ThreadTrace.Write("InputZipContainer.AddInputs: Adding input '{1}' to '{0}'", GetDisplayPath(), filename);
						// locate the object in a list already...
						InputZip input = (InputZip)Inputs.Find(typeof(InputZip), filename);

						// create it if it's not here already...
						if (input == null)
						{
							input = new InputZip();
							input.InputName = filename;
							input.Group = Group;
							if (Format != null)
							{
								input.Format = Format;
							}
							Inputs.Add(input);
						}
					}
				}
			}
		}
	}
}
