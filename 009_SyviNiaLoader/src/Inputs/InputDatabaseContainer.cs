/*
 * Treats one SQL Server database as a container of table inputs. AddInputs first calls
 * CheckIfDatabaseExist to confirm the database through OLE DB. It then reads the provider's table
 * schema, drops system objects, filters the remaining names with the container's glob mask and
 * passes both the matching and the full lists to AddTables. AddTables keeps one InputTable child
 * per matching table and flags children whose table has gone. The database name held in Path
 * becomes the Initial Catalog of the parent server's connection string, and problems are recorded
 * through Issues rather than rethrown.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections;
using System.Data;
using SyviNia.Loader;
using SyviNia.Loader.Resources;
using SyviNia.Loader.Display;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Inputs
{
	[Serializable]
	public class InputDatabaseContainer : InputServerContainer
	{
		//*******************************************************************
		//
		//*******************************************************************
		public InputDatabaseContainer()
		{
			ConnectionType = "MSSQL:///";
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override ParentForm Form()
		{
			// input is set before Restore is called, so Restore runs with this container already
			// attached to the form.
			DatabaseForm form = new DatabaseForm() { input = this };
			form.Restore();
			return form;
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override string GetDataType()
		{
			return "SQL";
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override InputSizeType SizeType
		{
			get
			{
				return InputSizeType.Records;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override string GetConnectionString()
		{
			// Example: a parent string "Provider=P;Data Source=S" with Path "Sales" gives
			// "Provider=P;Data Source=S;Initial Catalog=Sales", which each table input then builds
			// on.
			return Parent.GetConnectionString() + ";Initial Catalog=" + Path;
		}

		//*******************************************************************
		//
		//*******************************************************************
		public bool CheckIfDatabaseExist()
		{
			// A disabled container counts as missing without contacting the server and without
			// recording an issue.
			if (Enabled == false)
			{
				return false;
			}
            
			int count = 0;
            
			try
			{
				using (IDbConnection conn = new System.Data.OleDb.OleDbConnection(GetConnectionString()))
				{
					IDbCommand command = conn.CreateCommand();
					command.CommandTimeout = SQLCommandTimeout;
					// The name is passed as a positional OLE DB parameter instead of being pasted
					// into the SQL text.
					command.CommandText = "SELECT database_id FROM sys.databases WHERE Name = ?";
					IDbDataParameter nameParameter = command.CreateParameter();
					// A null Path is sent as DBNull so the parameter always carries a value.
					nameParameter.Value = (object)Path ?? DBNull.Value;
					command.Parameters.Add(nameParameter);
					command.Connection = conn;
					// Failures inside this block cannot tell whether the database exists, so it is
					// taken as existing, as for a table.
					try
					{
						conn.Open();
						count = (int)command.ExecuteScalar();
					}
					catch
					{
						// User is has no access to database, can't check, 
						// probably still exists.
						count = 1;
					}
				}
			}
			catch
			{
				// Errors outside the inner try, such as building the connection from the string,
				// end here, and the method returns whatever Issues.AddFatal returns.
				return Issues.AddFatal("Connection problem.");
			}

			// A database_id of 1 or more, or the 1 assumed by the inner catch, counts as existing;
			// any other count records a fatal issue and returns its result.
			if (count >= 1)
			{
				return true;
			}
			else
			{
				return Issues.AddFatal("Input does not exist.");
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void AddInputs()
		{
			try
			{
				// The search is skipped when the check fails, which includes a disabled container.
				if (CheckIfDatabaseExist())
				{
					ThreadTrace.Write("InputDatabaseContainer.AddInputs: Searching for inputs in '{0}'", GetDisplayPath());
					// string.Format with an empty argument replaces any {0} placeholder in the
					// connection string with nothing before the connection is opened.
					using (IDbConnection conn = new System.Data.OleDb.OleDbConnection(string.Format(GetConnectionString(), "")))
					{
						ThreadTrace.Write("InputDatabaseContainer.AddInputs: Opening database connection for '{0}'", GetDisplayPath());
						conn.Open();

						ThreadTrace.Write("InputDatabaseContainer.AddInputs: Requesting tables for '{0}'", GetDisplayPath());
						// The Tables schema is requested with no restrictions, so system tables
						// and views come back too and are filtered in the loop below.
						System.Data.DataTable dataTable = ((System.Data.OleDb.OleDbConnection)conn).GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);

						// tables collects the names that match the mask, while fullList collects
						// every non-system name, so AddTables can tell a table filtered out by the
						// mask from one that was dropped.
						ArrayList tables = new ArrayList();
						ArrayList fullList = new ArrayList();

						// Mask is first expanded by ParamString.Format and then compiled from glob
						// syntax into a Regex.
						Regex mask = GlobCompiler.Compile(ParamString.Format(Mask));

						foreach (DataRow row in dataTable.Rows)
						{
							ThreadTrace.Write("InputDatabaseContainer.AddInputs: Found table '{1}' in '{0}'", GetDisplayPath(), (string)row["TABLE_NAME"]);

							// Rows typed SYSTEM TABLE and rows in the INFORMATION_SCHEMA or sys
							// schemas are skipped, and the next check skips three more names
							// listed by hand.
							if ((string)row["TABLE_TYPE"] == "SYSTEM TABLE" || (string)row["TABLE_SCHEMA"] == "INFORMATION_SCHEMA" || (string)row["TABLE_SCHEMA"] == "sys") continue;
							string tableName = (string)row["TABLE_NAME"];
							if (tableName == "sysconstraints" || tableName == "syssegments" || tableName == "sysdiagrams") continue;

							if (mask.IsMatch(tableName))
							{
								ThreadTrace.Write("InputDatabaseContainer.AddInputs: Table '{1}' in '{0}' matches mask, adding", GetDisplayPath(), (string)row["TABLE_NAME"]);
								tables.Add(tableName);
							}
							fullList.Add(tableName);
						}

						// ArrayList.ToArray(typeof(string)) returns an Array whose runtime type is
						// string[], which allows the cast.
						AddTables((string[])tables.ToArray(typeof(string)), (string[])fullList.ToArray(typeof(string)));
					}
					ThreadTrace.Write("InputDatabaseContainer.AddInputs: Finished searching '{0}'", GetDisplayPath());
				}
			}
			catch (Exception ex)
			{
				// Any exception during the search, including a failed Open, is logged with its
				// full trace and recorded as a fatal issue.
				ThreadTrace.Write("InputDatabaseContainer.AddInputs: Error while searching '{0}': {1}", GetDisplayPath(), ex.ToString());
				Issues.AddFatal("Error while searching for inputs: " + ex.Message);
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public void AddTables(string[] Tables, string[] fullList)
		{
			// An InputTable is created only for names that have no child of that type and name, so
			// existing children keep their settings across a rescan.
			if (Tables.Length > 0)
			{
				foreach (string table in Tables)
				{
					ThreadTrace.Write("InputDatabaseContainer.AddInputs: Adding input for table '{1}' in '{0}'", GetDisplayPath(), table);
					// locate teh object ina list already...
					InputTable input = (InputTable)Inputs.Find(typeof(InputTable), table);

					// create it if it's not here already...
					if (input == null)
					{
						input = new InputTable();
						input.InputName = table;
						// New children take this container's Group and, when one is set, its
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

			// Remove inputs we no longer need
			if (Inputs.Count != Tables.Length)
			{
				// This block runs only when the child count differs from Tables.Length. Example:
				// three children and Tables {"A","B"} give 3 != 2, so the child not named A or B
				// is flagged.
				bool found = false;
				// Children absent from Tables stay in Inputs and are only flagged; nothing is
				// removed here.
				foreach (Input child in Inputs)
				{
					found = false;
					foreach (string name in Tables)
					{
						if (child.InputName == name)
						{
							found = true;
						}
					}
					if (found == false)
					{
						// table no longer exists
						if (child.Parent.Mask != "*")
						{
							// previously selected a mask to import, db object has changed - not found
							// because it's used to be matched by the table filter.
							if (fullList != null
								&& fullList.Contains(child.InputName))
							{
								// The table still exists but no longer passes the mask, so the
								// child is disabled as well as flagged. This branch needs
								// fullList, so it is never taken when AddInputs(string[]) passes
								// null.
								child.Enabled = false;
								child.Issues.AddFatal("Input no longer matches the import filter.");
							}
							else
							{
								// Under a narrowing mask, a name missing from fullList (or any
								// name when fullList is null) is reported as gone from the
								// database.
								child.Issues.AddFatal("Input does not exist.");
							}
						}
						else
						{
							// table no longer exists in database.
							child.Issues.AddFatal("Input does not exist");
						}
					}
				}
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void AddInputs(string[] Tables)
		{
			// No full list is passed, so a child missing from Tables is reported as not existing
			// and is never disabled as filtered out.
			AddTables(Tables, null);
		}
    }
}
