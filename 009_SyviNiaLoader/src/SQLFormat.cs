/*
 * Reads the rows of one database table through OLE DB and hands each row to a subclass's Parse as
 * an object array. Reset, reached through Open, splits the connection string and estimates total
 * bytes and rows on a separate connection with MS SQL or MySQL queries. It then opens a SELECT *
 * reader that owns its own connection. More carries out any skip queued by a Position change, and
 * FoundHit reads the next row, fills the shared field buffer and credits the average record size
 * when Parse accepts it. As an alternative, InitialSetup, SetRecordSize and SetupCommandReader,
 * called in that order, build the same state on a connection the caller supplies, and Close hands
 * the reader to a background thread to close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Threading;
using System.Data.OleDb;

using SyviNia.Library;

namespace SyviNia.Loader
{
	[Serializable]
	[FormatUriScheme("MYSQL", "MSSQL")]
	public abstract class SQLFormat : Format
	{
		/// <summary>
		/// Count of rows read by FoundHit; outside FoundHit it changes only through the Position
		/// setter.
		/// </summary>
		private long position;
        /// <summary>
        /// Rows still to skip: the Position setter sets it, and More reads and discards that many
        /// rows. E.g. Position = 3 makes the next More read three rows and leave incPos at 0.
        /// </summary>
        private long incPos;
        private long totalSize = 0;
        private long totalRows = 0;
		/// <summary>
		/// Average bytes per row, totalSize / totalRows, added to BytesUsed for each accepted row;
		/// 0 when no row count is known.
		/// </summary>
		private long recordSize = 0;
		private long bytesUsed = 0;
        /// <summary>
        /// Whether rows may remain: it holds the last reader.Read result and is false after a
        /// failed Reset.
        /// </summary>
        public bool eof;

        private IDataReader reader = null;
        /// <summary>
        /// Command timeout in seconds, applied to every command this class creates.
        /// </summary>
        private int sqlTimeout = 35; 

        private string databaseConnection;
        protected string tableName;

        /// <summary>
        /// One buffer per opened reader, sized to its field count and refilled by GetValues for
        /// every row, so Parse sees the same array each time and its contents change on the next
        /// FoundHit.
        /// </summary>
        private object[] rawFields = null;

        /// <summary>
        /// Returns true when the row's values produced a hit; anything thrown is caught by FoundHit
        /// and recorded as an issue holding the row's values.
        /// </summary>
        protected abstract bool Parse(object[] fields);

        /// <summary>
        /// True selects bracket quoting and the sp_* size queries; false selects backticks and SHOW
        /// TABLE STATUS. It is set from the connection string prefix.
        /// </summary>
        private bool mssql = true;

		protected SQLFormat() : base()
		{
		}

        public int SQLTimeOut
        {
            get { return sqlTimeout; }
            set { sqlTimeout = value; }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through as null.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Quotes each dot-separated part of tableName with brackets for MS SQL or backticks for
        /// MySQL. A part that is already quoted is unwrapped first so it is not quoted twice, and
        /// closing quote characters inside a part are doubled. E.g. dbo.[Sales] becomes
        /// [dbo].[Sales].
        /// </summary>
        private string QuotedTableName()
        {
            string open = mssql ? "[" : "`";
            string close = mssql ? "]" : "`";
            string[] parts = tableName.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                if (part.Length >= 2 && part.StartsWith(open, StringComparison.Ordinal) && part.EndsWith(close, StringComparison.Ordinal))
                    part = part.Substring(1, part.Length - 2).Replace(close + close, close);
                parts[i] = open + part.Replace(close, close + close) + close;
            }
            return string.Join(".", parts);
        }

		/// <summary>
		/// Rebuilds all reading state from ConnectionString, read as a 9-character scheme prefix,
		/// the OLE DB connection string, a '|', then the table name. A failure inside the try logs
		/// a fatal issue and leaves reader null, so Open then returns false.
		/// </summary>
		public override void Reset()
		{

            // Close runs first so any previous reader is handed off before a new one replaces it.
            Close();

            ThreadTrace.Write("SQLFormat.Open: Opening loader for '{0}'", this.ConnectionString);

            // Going through the setter also zeroes incPos, so no pending skip carries over.
            this.Position = 0;

            mssql = this.ConnectionString.StartsWith("MSSQL:///", StringComparison.Ordinal);

            string[] connectionParts = this.ConnectionString.Split('|');
            databaseConnection = connectionParts[0].Remove(0, 9);

            ThreadTrace.Write("SQLFormat.Open: Creating connection for '{0}'", this.ConnectionString);

            OleDbConnection openConnection = new OleDbConnection(databaseConnection);

            try
            {
                ThreadTrace.Write("SQLFormat.Open: Opening connection for '{0}'", this.ConnectionString);
                openConnection.Open();

                // A connection string with no '|' throws here and lands in the catch below.
                tableName = connectionParts[1];

                // Runs on its own connection, so the one just opened stays free for the SELECT.
                TotalRowsandSize();

                ThreadTrace.Write("SQLFormat.Open: Got size ({1:n0}) and total rows ({2:n0}) for '{0}'", this.ConnectionString, totalSize, totalRows);

                // E.g. 1,000,000 bytes over 4,000 rows gives 250 bytes per row; zero rows gives 0
                // rather than a division by zero.
                this.recordSize = (this.totalRows > 0) ? (this.totalSize / this.totalRows) : 0;
                            
                ThreadTrace.Write("SQLFormat.Open: Opening data for '{0}'", this.ConnectionString);

                IDbCommand command = new OleDbCommand("SELECT * FROM " + QuotedTableName(), openConnection);
                command.CommandTimeout = SQLTimeOut;
                // CloseConnection ties the connection to the reader, so closing the reader in
                // Close also closes openConnection.
                this.reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                this.rawFields = new object[reader.FieldCount];

                ThreadTrace.Write("SQLFormat.Open: Data opened for '{0}', returning", this.ConnectionString);

                // Marks data as available so that More returns true before the first row is read;
                // FoundHit does the actual reading.
                eof = true;
            }
            catch (Exception ex)
            {
                ThreadTrace.Write("SQLFormat.Open: Error while opening '{0}': {1}", this.ConnectionString, ex.ToString());
                Issues.AddFatal(Loader.Resources.Strings.Localizer["SQLFormat.ConnectFailed"] + ": " + ex.Message);
                // Only the failure path disposes the connection here; on success the reader owns
                // it.
                openConnection.Dispose();
                eof = false;
            }

		}

		/// <summary>
		/// Setting the position also queues that many rows to skip; see incPos.
		/// </summary>
		public override long Position
		{
			get { return position; }
			set
			{
                ThreadTrace.Write("SQLFormat.Position/set: Setting position to {1} for '{0}'", ConnectionString, value);
                incPos = value;
                position = value;
			}
		}

        /// <summary>
        /// Fills totalSize in bytes and totalRows for tableName using a new connection. Every
        /// failure path leaves both at 0, and failures inside the inner try also add a fatal issue.
        /// </summary>
        public void TotalRowsandSize()
        {
            ThreadTrace.Write("SQLFormat.TotalRows (rows and size): Start '{0}' ", this.ConnectionString);
            totalSize = 0;
            totalRows = 0;
            try
            {
                ThreadTrace.Write("SQLFormat.TotalRows: Creating connection for '{0}'", this.ConnectionString);

                using (OleDbConnection sqlConnection = new OleDbConnection(databaseConnection))
                {
                    try
                    {
                        ThreadTrace.Write("SQLFormat.TotalRows: Opening connection for '{0}'", this.ConnectionString);
                        sqlConnection.Open();

                        IDbCommand command = sqlConnection.CreateCommand();
                        command.CommandTimeout = SQLTimeOut;

                        if (mssql)
                        {
                            #region MS SQL
                            ThreadTrace.Write("SQLFormat.TotalRows: Requesting sp_tables for '{0}'", this.ConnectionString);

                            // sp_tables returns a row for a matching table or view, and its
                            // TABLE_TYPE decides how the size and row count are obtained.
                            command.CommandText = "exec sp_tables '" + SqlLiteral(tableName) + "'";
                            using (IDataReader rd = command.ExecuteReader())
                                if (rd.Read())
                                {
                                    if ((string)rd["TABLE_TYPE"] == "VIEW")
                                    {
                                        // has to calculate size and row count because sp_spaceused doesn't return that for views
                                        ThreadTrace.Write("SQLFormat.TotalRows: Counting rows for view '{1}' in '{0}'", this.ConnectionString, (string)rd["TABLE_NAME"]);
                                        // The open reader is closed before the same command is
                                        // reused for another query on this connection.
                                        rd.Close();
                                        command.CommandText = "SELECT COUNT(*) AS rows FROM " + QuotedTableName();
                                        this.totalRows = CastSupport.UnboxInt64(command.ExecuteScalar());

                                        string columnType;
                                        command.CommandText = "exec sp_columns '" + SqlLiteral(tableName) + "'";
                                        using (IDataReader columns = command.ExecuteReader())
                                            try
                                            {
                                                while (columns.Read())
                                                {
                                                    columnType = (string)columns["TYPE_NAME"];
                                                    // Character columns count as 20 bytes each; other
                                                    // columns use LENGTH. E.g. one varchar plus columns
                                                    // with LENGTH 4 and 8 gives 32 bytes per row, and
                                                    // 1,000 rows give a totalSize of 32,000.
                                                    if (columnType == "varchar" || columnType == "char" || columnType == "nchar" || columnType == "nvarchar")
                                                    {
                                                        this.totalSize += 20; // guessing a size on char/string fields is the best I can do here since there's NO size indication
                                                    }
                                                    else
                                                    {
                                                        this.totalSize += CastSupport.UnboxInt64(columns["LENGTH"]);
                                                    }
                                                }
                                                this.totalSize *= this.totalRows;
                                            }
                                            catch
                                            {
                                                // A failure while reading column metadata drops the
                                                // size estimate but keeps the row count.
                                                this.totalSize = 0;
                                            }
                                    }
                                    else
                                    {
                                        ThreadTrace.Write("SQLFormat.TotalRows: Counting rows for table '{1}' in '{0}'", this.ConnectionString, (string)rd["TABLE_NAME"]);
                                        rd.Close();
                                        command.CommandText = "exec sp_spaceused '" + SqlLiteral(tableName) + "'";
                                        using (IDataReader spaceUsed = command.ExecuteReader())
                                            try
                                            {
                                                if (spaceUsed.Read())
                                                {
                                                    // The data column is text such as "1234 KB": the
                                                    // part before the first space is parsed and
                                                    // multiplied by 1024, giving 1,263,616 bytes.
                                                    this.totalSize = long.Parse(((string)spaceUsed["data"]).Trim().Substring(0, ((string)spaceUsed["data"]).Trim().IndexOf(' '))) * 1024;
                                                    this.totalRows = long.Parse((string)spaceUsed["rows"]);
                                                }
                                                else
                                                {
                                                    this.totalSize = 0;
                                                    this.totalRows = 0;
                                                }
                                            }
                                            catch (Exception x)
                                            {
                                                Issues.AddFatal(x.Message);
                                                this.totalSize = 0;
                                                this.totalRows = 0;
                                            }
                                    }
                                }
                                else
                                {
                                    // No matching table or view, so both totals stay 0.
                                    this.totalSize = 0;
                                    this.totalRows = 0;
                                }
                            #endregion
                            // The MS SQL case is fully handled here; the code below runs only for
                            // MySQL.
                            return;
                        }

                        ThreadTrace.Write("SQLFormat.TotalRows: Counting rows from MySQL table in '{0}'", this.ConnectionString);

                        // The second element that LoaderSupport.ExtractStrings returns for the
                        // DATABASE= key is used as the schema name for SHOW TABLE STATUS.
                        string database = LoaderSupport.ExtractStrings(this.databaseConnection, "DATABASE=")[1];
                        command.CommandText = "SHOW TABLE STATUS FROM `" + database.Replace("`", "``") + "` LIKE '" + SqlLiteral(tableName) + "'";
                        using (IDataReader rd = command.ExecuteReader())
                            if (rd.Read())
                            {
                                // Data_length and Rows come from the table status row; if no row
                                // matches the name, both stay 0.
                                this.totalSize = CastSupport.UnboxInt64(rd["Data_length"]);
                                this.totalRows = CastSupport.UnboxInt64(rd["Rows"]);
                            }
                            else
                            {
                                this.totalSize = 0;
                                this.totalRows = 0;
                            }

                    }
                    catch (Exception ex)
                    {
                        ThreadTrace.Write("SQLFormat.TotalRows: Error while retrieving total rows for '{0}': {1}", this.ConnectionString, ex.ToString());
                        Issues.AddFatal("Error while retrieving total rows: " + ex.Message);
                        this.totalSize = 0;
                        this.totalRows = 0;
                    }
                    finally
                    {
                        // Closed in finally so the counting connection is released whether or not
                        // the queries succeed.
                        sqlConnection.Close();
                        ThreadTrace.Write("SQLFormat.TotalRows: Done '{0}'", this.ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner try, such as constructing the connection;
                // these are only traced, not added as issues.
                ThreadTrace.Write("SQLFormat.TotalRows: Error in '{0}': {1}", this.ConnectionString, ex);
                this.totalSize = 0;
                this.totalRows = 0;
            }
        }

        /// <summary>
        /// Size is reported in rows, not bytes, so it matches Position, which also counts rows.
        /// </summary>
        public override long Size
        {
            get { return totalRows; }
            set { }
        }

		/// <summary>
		/// Lets a subclass set the byte count for the current row. FoundHit resets bytesUsed to 0
		/// at the start of every call and adds recordSize only after Parse returns true.
		/// </summary>
		protected void SetBytesUsed(long amount)
		{
			bytesUsed = amount;
		}

		public override long BytesUsed
		{
			get { return bytesUsed; }
		}

		/// <summary>
		/// Reports whether reading can go on without consuming a row, unless a skip is pending.
		/// With incPos 3 and enough rows, three rows are read and discarded. If the rows run out
		/// first, eof becomes false and Position is set to the skip count remaining after the
		/// failed read.
		/// </summary>
		public override bool More()
		{
            if (incPos > 0)
            {
                while (eof && incPos > 0)
                {
                    eof = reader.Read();
                    incPos--;
                    if (!eof)
                        Position = incPos;
                }
            }

            return eof;
		}

		/// <summary>
		/// Reads the next row and returns false at end of data or when Parse rejects the row or
		/// throws. position counts every row read here, whether accepted or not.
		/// </summary>
		public override bool FoundHit()
		{
			bytesUsed = 0;

            eof = reader.Read();
            if (eof)
            {
                position++;
                // Copies the row's values into the shared rawFields buffer.
                reader.GetValues(rawFields);

                try
                {
                    if (Parse(rawFields))
                    {
                        bytesUsed += recordSize;
                        return true;
                    }
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    ThreadTrace.Write("SQLFormat.FoundHit: Error in '{0}': {1}", this.ConnectionString, ex);

                    // Builds the row text for the issue as quoted values joined by ", ". E.g. the
                    // values 1 and x give "1", "x" once the trailing separator is cut; zero fields
                    // leave the text empty.
                    StringBuilder rawFields2 = new StringBuilder();
                    for (int i = 0; i < rawFields.Length; i++)
                        rawFields2.AppendFormat("\"{0}\", ", rawFields[i]);
                    if (rawFields2.Length > 0) // Trim off last separator
                        rawFields2.Length -= 2;

                    Issues.Add(new Issue(ex, rawFields2.ToString()));

                    return false;
                }
            }
            else
                return eof;
		}

        /// <summary>
        /// Exposes the live reader to subclasses; it is null after Close or a failed Reset.
        /// </summary>
        protected internal IDataReader Reader
        {
            get { return reader; }
        }

		/// <summary>
		/// Reset runs only when no reader exists, so a reader set up by SetupCommandReader is kept
		/// as is.
		/// </summary>
		public override bool Open()
		{
            if (reader == null)
                Reset();
            return reader != null;
		}

		/// <summary>
		/// The reader is closed on a background thread so Close returns at once even when the
		/// reader is busy; reader is cleared at once and the old one is closed on that thread.
		/// </summary>
		public override void Close()
		{
            ThreadTrace.Write("SQLFormat.Close: Closing loader for '{0}'", this.ConnectionString);

            ThreadTrace.Write("SQLFormat.Close: Starting reader closing thread for '{0}'", this.ConnectionString);
            // Copying the reference and clearing the field first lets a new Reset create a fresh
            // reader while the old one is still closing.
            IDataReader closingReader = reader;
            reader = null;
            this.recordSize = 0;
            Thread thd = new Thread(new ThreadStart(delegate() { ReaderClosingThread(closingReader); }));
            thd.IsBackground = true; // let the process end and let garbage be collected elsewhere
            thd.Start();
		}

        private void ReaderClosingThread(IDataReader closingReader)
        {
            // Runs on the background thread started by Close; exceptions are only traced, because
            // nothing waits for this thread.
            try
            {
                if (closingReader != null)
                {
                    lock (closingReader)
                    {
                        closingReader.Close();
                        ThreadTrace.Write("SQLFormat.Close: Disposing of data reader for '{0}'", this.ConnectionString);
                        closingReader.Dispose();
                    }
                }

                ThreadTrace.Write("SQLFormat.Close: Finished reader thread for '{0}'", this.ConnectionString);
                ThreadTrace.Write("SQLFormat.Close: Closed loader for '{0}'", this.ConnectionString);
            }
            catch (Exception ex)
            {
                ThreadTrace.Write("SQLFormat.Close: Exception : '{0}'", ex);
            }
        }

        public override bool Detect()
        {
            return false;
        }

        /// <summary>
        /// First step of the caller-driven setup that bypasses Reset: stores the OLE DB connection
        /// string and table name directly and zeroes position and any pending skip. The MS SQL
        /// choice still comes from the ConnectionString prefix, so ConnectionString must be set
        /// beforehand.
        /// </summary>
        public void InitialSetup(string dbConnection, string tblname)
        {
            this.Position = 0;
            mssql = this.ConnectionString.StartsWith("MSSQL:///", StringComparison.Ordinal);
            databaseConnection = dbConnection;
            tableName = tblname;
        }

        /// <summary>
        /// Second step: takes totals the caller already knows instead of running TotalRowsandSize,
        /// and derives recordSize the same way Reset does.
        /// </summary>
        public void SetRecordSize(long tSize, long tRows)
        {
            this.totalRows = tRows;
            this.totalSize = tSize;
            
            ThreadTrace.Write("SQLFormat.Open: Got size ({1:n0}) and total rows ({2:n0}) for '{0}'", this.ConnectionString, totalSize, totalRows);

            this.recordSize = (this.totalRows > 0) ? (this.totalSize / this.totalRows) : 0;
        }

        /// <summary>
        /// Last step: opens the SELECT * reader on the caller's connection without CloseConnection,
        /// so the caller still owns that connection. Open then finds a reader and skips Reset; the
        /// return value and eof both report whether the reader opened.
        /// </summary>
        public bool SetupCommandReader(OleDbConnection connection)
        {
            try
            {
                IDbCommand command = new OleDbCommand("SELECT * FROM " + QuotedTableName(), connection);
                command.CommandTimeout = SQLTimeOut;
                this.reader = command.ExecuteReader();
                this.rawFields = new object[reader.FieldCount];

                ThreadTrace.Write("SQLFormat.Open: Data opened for '{0}', returning", this.ConnectionString);

                Open();
                return this.eof = true;
            }
            catch
            {
                return this.eof = false;
            }
        }
    }
}
