using System;
using System.Data;
using SyviNia.Loader;
using SyviNia.Loader.Display;
using SyviNia.Loader.Resources;
using SyviNia.Library;

namespace SyviNia.Loader.Inputs
{
	[Serializable]
	public class InputTable : Input
	{
		//*******************************************************************
		//
		//*******************************************************************
		public InputTable()
		{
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
		public override ParentForm Form()
		{
			ParentForm form = new ParentForm() { input = this };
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
		public bool CheckIfTableExist()
		{
			// A disabled table counts as missing without a query or an issue, so Update then does
			// nothing.
			if (Enabled == false)
			{
				return false;
			}

			int count = 0;

			try
			{
				using (IDbConnection conn = new System.Data.OleDb.OleDbConnection(GetConnectionString().Split('|')[0].Remove(0, 9)))
				{
					IDbCommand command = conn.CreateCommand();
					command.CommandTimeout = SQLCommandTimeout;
					command.CommandText = "SELECT count(*) as IsExists FROM dbo.sysobjects where id = object_id(?)";
					IDbDataParameter nameParameter = command.CreateParameter();
					// The name is bracketed under dbo, so object_id only finds the table in the
					// dbo schema.
					nameParameter.Value = "[dbo].[" + InputName + "]";
					command.Parameters.Add(nameParameter);
					command.Connection = conn;
					// Errors here cannot tell whether the table exists, so it is taken as existing and
					// the format's own open reports the failure.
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
				// This is reached when the connection cannot even be constructed, and the result
				// of AddFatal is returned.
				return Issues.AddFatal("Connection Problem.");
			}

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
		public override void Update()
		{
			try
			{
				if (CheckIfTableExist())
				{
					if (Format != null)
					{
						ThreadTrace.Write("InputTable.Update: Updating '{0}'", GetDisplayPath());
						Format format = Format;
						// The format gets this table's packed connection string and is reset
						// before Open, so no state carries over from an earlier run.
						format.ConnectionString = GetConnectionString();
						try
						{
							format.Reset();
							// When Open returns false, the size step is skipped and Size keeps its
							// previous value.
							if (format.Open())
							{
								ThreadTrace.Write("InputTable.Update: Updating SQL Row Count and Size EST for '{0}'", GetDisplayPath());
								((SQLFormat)Format).TotalRowsandSize();
								// The format is cast to SQLFormat; an exception from the cast or
								// from counting lands in the catch below, which sets Size to 0.
								Size = ((SQLFormat)Format).Size;
							}
						}
						catch (Exception ex)
						{
							ThreadTrace.Write("InputTable.Update: Error while updating '{0}': {1}", GetDisplayPath(), ex.ToString());
							Size = 0;
							Issues.AddFatal(Strings.Localizer["Input.RetrieveRowCountFailed"] + " (" + ex.Message + ")");
						}
						finally
						{
							// Close runs whether Open succeeded, returned false or threw.
							format.Close();
						}
					}
					else
					{
						ThreadTrace.Write("InputTable.Update: No format assigned for '{0}', unable to update", GetDisplayPath());
						Size = 0;
					}
				}
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputTable.Update: Error while updating '{0}': {1}", GetDisplayPath(), ex.ToString());
				Issues.AddFatal("Error while updating: " + ex.Message);
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override string GetConnectionString()
		{
			return "MSSQL:///" + Parent.GetConnectionString() + "|" + InputName;
		}
	}
}
