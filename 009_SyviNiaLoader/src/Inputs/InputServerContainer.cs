using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Xml;

using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs
{
	/// <summary>
	/// A SQL Server whose databases matching the mask are database containers; Path is the server
	/// name (optionally "server\instance"), TableMask the mask of tables within each database.
	/// </summary>
	[Serializable]
	public class InputServerContainer : InputOnlineContainer
	{
		private string tableMask = "*";

		public InputServerContainer()
		{
			ConnectionType = "MSSQL:///";
			Port = 1433;
		}

		/// <summary>The mask of the tables that become inputs in each database.</summary>
		public string TableMask
		{
			get { return this.tableMask; }
			set { this.tableMask = value; }
		}

		public override ParentForm Form()
		{
			ServerForm form = new ServerForm();
			form.input = this;
			form.Restore();
			return form;
		}

		public override string GetDataType()
		{
			return "SQL";
		}

		/// <summary>
		/// The OLE DB connection string of the server, with the Windows account or the stored
		/// login.
		/// </summary>
		public override string GetConnectionString()
		{
			OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
			builder.Provider = "SQLOLEDB";
			builder["Data Source"] = (Port != 0 && Port != 1433) ? Path + "," + Port : Path;
			if (WindowsLogin)
				builder["Integrated Security"] = "SSPI";
			else
			{
				builder["User ID"] = Username ?? "";
				builder["Password"] = Password ?? "";
			}
			return builder.ConnectionString;
		}

		public override bool CheckPath()
		{
			try
			{
				using (IDbConnection conn = new OleDbConnection(GetConnectionString()))
					conn.Open();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Adds a database container for each database whose name matches the mask.</summary>
		public override void AddInputs()
		{
			try
			{
				ThreadTrace.Write("InputServerContainer.AddInputs: Searching for databases on '{0}'", GetDisplayPath());
				List<string> databases = new List<string>();
				using (IDbConnection conn = new OleDbConnection(GetConnectionString()))
				{
					conn.Open();
					IDbCommand command = conn.CreateCommand();
					command.CommandTimeout = SQLCommandTimeout;
					command.CommandText = "SELECT name FROM sys.databases WHERE database_id > 4 ORDER BY name";
					Regex mask = GlobCompiler.Compile(ParamString.Format(Mask));
					using (IDataReader reader = command.ExecuteReader())
						while (reader.Read())
						{
							string name = reader.GetString(0);
							if (mask.IsMatch(name))
								databases.Add(name);
						}
				}
				AddInputs(databases.ToArray());
				Issues.RemoveNotFoundIssues();
				ThreadTrace.Write("InputServerContainer.AddInputs: Finished searching '{0}'", GetDisplayPath());
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputServerContainer.AddInputs: Error while searching '{0}': {1}", GetDisplayPath(), ex.ToString());
				Issues.AddFatal("Error while searching for inputs: " + ex.Message);
			}
		}

		/// <summary>Adds a database container (with its tables) for each database name.</summary>
		public override void AddInputs(string[] databases)
		{
			foreach (string database in databases)
			{
				InputDatabaseContainer db = (InputDatabaseContainer)Inputs.Find(typeof(InputDatabaseContainer), database);
				if (db == null)
				{
					db = new InputDatabaseContainer();
					db.InputName = database;
					db.Path = database;
					db.Mask = this.tableMask;
					db.Group = Group;
					if (Format != null)
						db.Format = Format;
					Inputs.Add(db);
				}
				db.AddInputs();
			}
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteElementString("tableMask", this.tableMask);
			base.Write(writer);
		}

		public override bool ReadOne(XmlReader reader)
		{
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.Name == "tableMask")
					this.tableMask = reader.ReadElementString("tableMask");
				else
					return base.ReadOne(reader);
			}
			return true;
		}

		public override void Assign(Input source)
		{
			base.Assign(source);
			if (source is InputServerContainer)
				this.tableMask = ((InputServerContainer)source).tableMask;
		}
	}
}
