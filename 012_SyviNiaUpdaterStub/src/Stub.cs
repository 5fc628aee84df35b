/*
 * Applies a packaged update to an installed application, then starts that application again. Three
 * command-line arguments name the extraction folder, the install folder and the application
 * executable. The code reads an XML script of copy and execute actions from the extraction folder
 * and waits for the running application to exit. It then applies each action in order with
 * retries, rolls back the completed ones if the user cancels, deletes the extraction folder and
 * relaunches the executable. The static fields hold the arguments so the nested action classes and
 * variable substitution can read them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace SyviNia.Updater.Stub
{
    public class Stub
    {
        /// <summary>
        /// Set once in Main from the arguments before any action is built, because CopyAction and
        /// ApplyVars read them through the properties.
        /// </summary>
        private static string extractLoc;
        private static string appFolder;
        private static string appExePath;

        private Stub()
        {
        }

        public static string ExtractLoc
        {
            get { return extractLoc; }
        }

        public static string AppFolder
        {
            get { return appFolder; }
        }

        public static string AppExePath
        {
            get { return appExePath; }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            // Exactly three arguments are required; any other count only shows the usage text and
            // exits.
            if (args.Length != 3)
            {
                MessageBox.Show("Syntax:\n  " + Path.GetFileName(typeof(Stub).Assembly.Location) + " <extractLoc> <appFolder> <appExePath>", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string appProcessName = null;
            List<UpdateAction> updateActions = new List<UpdateAction>();
            // The progress form is shown and DoEvents pumps pending messages so it can paint
            // before the blocking work below starts.
            InstallForm progress = new InstallForm();
            progress.Show();
            Application.DoEvents();
            try
            {
                extractLoc = args[0];
                appFolder = args[1];
                appExePath = args[2];
                appProcessName = appExePath;

                #region Parse update description
                using (XmlTextReader reader = new XmlTextReader(Path.Combine(extractLoc, "_update.xml")))
                {
                    // A null resolver stops the reader from fetching external DTDs or entities
                    // referenced by the script.
                    reader.XmlResolver = null;
                    if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "update")
                    {
                        reader.ReadStartElement("update");
                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                        // Each child of the root is one action; the loop ends at the closing
                        // update tag, and element names other than copy and execute are skipped
                        // without effect.
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            string actionType = reader.Name;
                            // One dictionary is reused for every element, which works because the
                            // action constructors copy the values they need into their own fields.
                            parameters.Clear();
                            reader.MoveToFirstAttribute();
                            do
                            {
                                // Every attribute value passes through ApplyVars, so %target% may
                                // appear in any attribute.
                                parameters[reader.Name] = ApplyVars(reader.Value);
                            } while (reader.MoveToNextAttribute());
                            reader.MoveToElement();
                            // Skip moves past the whole element, including any content, to the
                            // next sibling or the root's end tag.
                            reader.Skip();
                            switch (actionType)
                            {
                                case "copy":
                                    updateActions.Add(new CopyAction(parameters));
                                    break;
                                case "execute":
                                    updateActions.Add(new ExecuteAction(parameters));
                                    break;
                            }
                        }

                        reader.ReadEndElement();
                    }
                    else
                    {
                        throw new InvalidOperationException("Update script is invalid");
                    }
                }
                #endregion

                #region Wait for application to terminate
                // Processes are matched by executable name without folder or extension, so
                // "C:\App\Foo.exe" waits on every process named "Foo".
                foreach (var process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(appProcessName)))
                {
                    process.WaitForExit();
                }
                #endregion

                #region Apply update actions
                bool error = false;
                foreach (var action in updateActions)
                {
                    bool success = false;
                    // An action gets ten attempts 500 ms apart; ten failures mean nine sleeps,
                    // about 4.5 seconds, before the user is asked to retry or cancel.
                    int count = 10;
                    while (!success)
                    {
                        try
                        {
                            action.Apply();
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            success = false;
                            --count;
                            if (count == 0)
                            {
                                if (MessageBox.Show(progress, "The updater is unable to perform one of the required actions (" + action.Name + ") due to an error (" + ex.Message + "). Possible causes include the application still running, or insufficient write priveleges. Please check that the application is not running and click OK to try again. Click Cancel to abort the update.", "Information", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                                {
                                    // OK resets the counter, giving another ten attempts before
                                    // the next prompt.
                                    count = 10;
                                }
                                else
                                {
                                    error = true;
                                    // This break only leaves the retry loop; the check after it
                                    // also leaves the action loop.
                                    break;
                                }
                            }
                            else
                            {
                                Thread.Sleep(500);
                            }
                        }
                    }
                    if (error) break;
                    // Done is set only after Apply succeeds, so rollback touches only actions that
                    // completed.
                    action.Done = true;
                }
                #endregion

                #region Rollback if there was an error
                if (error)
                {
                    foreach (var action in updateActions)
                    {
                        // Rollback runs in the same order the actions were applied.
                        if (action.Done) action.Rollback();
                    }
                }
                #endregion

                #region Delete extraction folder
                try
                {
                    // Recursive delete of the extraction folder; a failure here leaves the folder
                    // behind without stopping the restart.
                    Directory.Delete(extractLoc, true);
                }
                catch
                {
                    //No access to delete...
                }
                #endregion

                #region Restart the application
                // The application is restarted whether the update succeeded or was rolled back.
                Process.Start(appExePath);
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from parsing, waiting or restarting ends up here with its full
                // text shown.
                MessageBox.Show(progress, "Update installation failed;\n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing in finally removes the progress form on every path.
                progress.Close();
            }
        }

        /// <summary>
        /// Replaces each "%target%" with the install folder, e.g. "%target%\app.dll" with folder
        /// "C:\App" becomes "C:\App\app.dll".
        /// </summary>
        private static string ApplyVars(string value)
        {
            return value.Replace("%target%", AppFolder);
        }

        private abstract class UpdateAction
        {
            private bool done;

            public abstract string Name { get; }
            public abstract void Apply();
            public abstract void Rollback();
            public bool Done
            {
                get { return done; }
                set { done = value; }
            }
        }

        private class CopyAction : UpdateAction
        {
            private string source, target;

            public CopyAction(Dictionary<string, string> parameters)
            {
                // The source is relative to the extraction folder, while the target is used as
                // given after substitution.
                source = Path.Combine(Stub.ExtractLoc, parameters["source"]);
                target = parameters["target"];
            }

            public override string Name
            {
                get { return "Copy " + Path.GetFileName(source); }
            }

            /// <summary>
            /// An existing target is first saved as target plus ".backup", overwriting any older
            /// backup, and the source is deleted once copied.
            /// </summary>
            public override void Apply()
            {
                if (File.Exists(target))
                {
                    File.Copy(target, target + ".backup", true);
                }
                File.Copy(source, target, true);
                File.Delete(source);
            }

            /// <summary>
            /// Restores the state before Apply by removing the new file and moving the backup back
            /// when one exists.
            /// </summary>
            public override void Rollback()
            {
                File.Delete(target);
                if (File.Exists(target + ".backup"))
                {
                    File.Move(target + ".backup", target);
                }
            }
        }

        private class ExecuteAction : UpdateAction
        {
            private string target, args;

            public ExecuteAction(Dictionary<string, string> parameters)
            {
                target = parameters["target"];
                // The args attribute is optional and defaults to an empty string.
                args = parameters.ContainsKey("args") ? parameters["args"] : "";
            }

            public override string Name
            {
                get { return "Execute " + Path.GetFileName(target); }
            }

            public override void Apply()
            {
                // Starts the program without waiting for it to finish.
                Process.Start(target, args);
            }

            /// <summary>
            /// A started process cannot be undone, so rolling back this action does nothing.
            /// </summary>
            public override void Rollback()
            {
            }
        }
    }
}
