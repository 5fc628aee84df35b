/*
 * Treats a TAR file on disk as a container of stream inputs, one per archive entry. AddInputs
 * opens the archive at the full path, collects and sorts every entry name, and passes the list to
 * AddInputs(string[]). That overload creates an InputTar child for each name not yet present.
 * Errors while reading the archive are logged and recorded as a fatal issue instead of
 * propagating.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Resources;
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs
{
	public class InputTarContainer : InputContainer
	{
		//*******************************************************************
		//
		//*******************************************************************
		public InputTarContainer()
		{
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override ParentForm Form()
		{
			// No TAR-specific fields are added to the base form.
			return base.Form();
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
		public override bool CheckPath()
		{
			// File.Exists is false for a directory, so the path must name the archive file itself.
			return File.Exists(GetFullPath());
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void AddInputs()
		{
			try
			{
				ThreadTrace.Write("InputTarContainer.AddInputs: Searching for inputs in '{0}'", GetDisplayPath());

				ThreadTrace.Write("InputTarContainer.AddInputs: Opening TAR file '{0}'", GetDisplayPath());
				TarArchive tar = new TarArchive(GetFullPath());
				List<string> files = new List<string>();
				// Every entry is taken here, with no size or exclusion filter, unlike the ZIP
				// container.
				foreach (TarEntry entry in tar.Entries)
				{
					ThreadTrace.Write("InputTarContainer.AddInputs: Found entry '{1}' in '{0}'", GetDisplayPath(), entry.Name);
					files.Add(entry.Name);
				}
				// Sorting gives newly created children an alphabetical order within Inputs.
				files.Sort();
				AddInputs(files.ToArray());

				ThreadTrace.Write("InputTarContainer.AddInputs: Finished searching '{0}'", GetDisplayPath());
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputTarContainer.AddInputs: Error while searching for inputs in '{0}': {1}", GetDisplayPath(), ex.ToString());
				Issues.AddFatal("Error while searching for inputs: " + ex.Message);
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void AddInputs(string[] filenames)
		{
            // Only names without an existing InputTar child get a new one. Children whose entries
            // have vanished from the archive stay in the list, because this method never removes
            // anything.
            if (filenames.Length > 0)
            {
                foreach (string filename in filenames)
                {
					ThreadTrace.Write("InputTarContainer.AddInputs: Adding input for '{1}' in '{0}'", GetDisplayPath(), filename);
                    // locate the object in a list already...
                    InputTar input = (InputTar)Inputs.Find(typeof(InputTar), filename);

                    // create it if it's not here already...
                    if (input == null)
                    {
                        input = new InputTar();
                        input.InputName = filename;
                        // New children inherit this container's Group and, when one is set, its
                        // Format.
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
