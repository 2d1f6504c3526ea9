/*
 * Wraps one shared ADO.NET DbConnection, held in DbConnX and supplied by a subclass, with helpers
 * that run SQL text, log each statement through a DbSqlLogWriter, and report failures in WPF
 * message boxes. Every query helper first calls KeepDbConn. It pings when more than three minutes
 * have passed since the previous check, and reopens through OpenDbCore when the link is gone. On a
 * MySQL error whose message starts with "Fatal error encountered", the helper waits in one-second
 * steps until KeepDbConn succeeds and then reruns the statement. StringBuilder helpers build
 * INSERT value lists and UPDATE SET lists, and DataTable helpers find, overwrite, delete and join
 * rows by primary key. A DispatcherTimer started by StartAutoDbPing pings or closes an idle
 * connection, while escaping, pinging and connection ids are left abstract.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Text;
using System.Data.Common;
using System.Data;

namespace ZalneVia.DB
{
    /// <summary>
    /// Base for engine-specific subclasses. A subclass must assign DbConnX before anything here is
    /// called, because nearly every member uses the connection without a null check. It should also
    /// set m_eDbKind, since the MySQL retry path depends on that value.
    /// </summary>
    public abstract class Database
    {
        // Events
        public delegate void DbOpendEventHandler(object sender, DbOpendEventArgs e);
        /// <summary>
        /// Raised by OpenDbCore after each successful open, both explicit opens and the automatic
        /// reopens from KeepDbConn. A handler that sets Cancel makes OpenDbCore close the
        /// connection, clear the pool and report failure.
        /// </summary>
        public event DbOpendEventHandler DbOpend;

        /// <summary>
        /// Carries the connection ids from before and after an open. OldConnectionID is -1 on the
        /// first open, because LastConnectionID starts at -1 and is copied into PreConnectionID
        /// just before the new id is read.
        /// </summary>
        public class DbOpendEventArgs : CancelEventArgs
        {
            public Int32 OldConnectionID { get; set; }
            public Int32 NewConnectionID { get; set; }
        }

        //
        // 속성
        //

        public String DbHost { get; protected set; }
        public String DbName { get; protected set; }
        public String DbUser { get; protected set; }

        /// <summary>
        /// Set by QueryAfter after each successful statement and by OpenDbCore at the start of
        /// every open attempt. The ping timer measures idle time from it. DateTime.MinValue means
        /// nothing has run yet, and the timer then does nothing.
        /// </summary>
        public DateTime LastQueryTime { get; protected set; }
        /// <summary>
        /// Copy of LastConnectionID taken just before each successful open, so after a reconnect it
        /// holds the id of the connection that was replaced.
        /// </summary>
        public Int32 PreConnectionID { get; protected set; }

        /// <summary>
        /// Set on every call of OpenDB(connString, ...). When true, a failed ExecuteNonQuery shows
        /// the read-only message and returns -1 without trying the MySQL retry, and
        /// ExecuteNonQuerySilent returns -1 with no message at all.
        /// </summary>
        public bool IsReadOnly { get; protected set; }

        /// <summary>
        /// Does not create DbConnX; the subclass must. Both connection ids start at -1, which is
        /// what the first DbOpend event reports as OldConnectionID.
        /// </summary>
        public Database()
        {
            LastQueryTime = DateTime.MinValue;
            PreConnectionID = -1;
            LastConnectionID = -1;
            IsReadOnly = false;
        }

        /// <summary>
        /// A null value becomes an empty string without calling the engine escaper. Any other value
        /// goes through ToString and then the abstract string overload, so DBNull.Value, whose
        /// ToString is empty, also ends up escaping an empty string. The quoting helpers below use
        /// this overload, which is why a null value given to ExecuteDeleteA compares the field with
        /// ''.
        /// </summary>
        public string AddSlashes(Object obj)
        {
            if (obj == null)
                return String.Empty;

            return AddSlashes(obj.ToString());
        }

        /// <summary>
        /// Kind of engine behind the subclass. In this class only MySQL changes query behavior, by
        /// enabling the reconnect-and-retry path. MDB is used by InitLogWriter to choose the log
        /// name.
        /// </summary>
        public enum DbTypes
        {
            None,
            SQLite,
            MDB,
            SqlCe,
            MySQL,
            MSSql,
            Oracle
        }


        /// <summary>
        /// Not assigned anywhere in this class, so it stays None unless the subclass sets it. With
        /// None, every query helper gives up after its first failure.
        /// </summary>
        protected DbTypes m_eDbKind;
        public DbTypes DataBaseKind
        {
            get { return m_eDbKind; }
        }

        /// <summary>
        /// The one connection every helper uses. Commands are created from it per call, and OpenDB
        /// and CloseDB change its state in place rather than replacing the object.
        /// </summary>
        protected DbConnection DbConnX { get; set; }

        /// <summary>
        /// Throws if DbConnX was never assigned. It tests only for the Open state, so Connecting,
        /// Executing, Fetching or Broken all read as not open.
        /// </summary>
        public bool IsOpenedDB
        {
            get
            {
                if (DbConnX.State == ConnectionState.Open)
                    return true;

                return false;
            }
        }


        //
        // 멤버변수
        //
        DbSqlLogWriter m_logWriter = new DbSqlLogWriter();

        /// <summary>
        /// Created by the first StartAutoDbPing call and reused afterwards, so its Tick handler is
        /// attached only once.
        /// </summary>
        protected DispatcherTimer m_pingTimer;
        /// <summary>
        /// Idle time after which the ping timer closes the connection instead of pinging it.
        /// TimeSpan.Zero or a negative value turns the closing off.
        /// </summary>
        protected TimeSpan m_waitTimeOut;

        /// <summary>
        /// Time of the previous KeepDbConn call, not of the previous query. It starts at
        /// construction and is overwritten on every call, even when the connection was found
        /// closed.
        /// </summary>
        DateTime m_lastKeepDbCheck = DateTime.Now;
        /// <summary>
        /// Server-side id of the current connection, taken from GetConnectionID after each
        /// successful open; -1 until the first open.
        /// </summary>
        protected Int32 LastConnectionID = -1;

        /// <summary>
        /// Gate called before each query. Because m_lastKeepDbCheck is rewritten on every call, the
        /// three-minute window counts from the previous check: a call two minutes after the last
        /// one returns true at once, while a call four minutes after it pings first. A failed ping
        /// closes the connection with pool clearing and then reopens it. A connection not in the
        /// Open state goes straight to reopening. _isSilent only suppresses the open-error message
        /// box in OpenDbCore.
        /// </summary>
        bool KeepDbConn(bool _isSilent = false)
        {
            TimeSpan diffTime = DateTime.Now - m_lastKeepDbCheck;
            m_lastKeepDbCheck = DateTime.Now;

            if (this.DbConnX.State == ConnectionState.Open)
            {
                // Query 한지 3분이내이면 Ping 하지 않음.
                if (diffTime.TotalMinutes <= 3)
                    return true;

                // Query 한지 3분이 넘었으면, Ping 한번해서 체크.
                if (DbPing())
                    return true;

                // 연결이 끊겨진 상태이면 기존 연결 Close
                CloseDB(true);
            }

            // Database 재연결
            return OpenDbCore(true, _isSilent);
        }

        /// <summary>
        /// Called only after a statement succeeds. It stamps LastQueryTime, which restarts the ping
        /// timer's idle clock, and writes the statement with its result text and duration. The last
        /// argument is true for statements run through the ExecuteNonQuery family and false for
        /// reads.
        /// </summary>
        void QueryAfter(DateTime startTime, string _sql, string _result, TimeSpan elapsedTime, bool _isModifiedSql)
        {
            LastQueryTime = DateTime.Now;
            this.m_logWriter.Write(_sql, _result, elapsedTime, _isModifiedSql);

        }

        /// <summary>
        /// Returns the first column of the first row as text. The result is an empty string when
        /// the value is null, when the connection cannot be restored, or when the statement fails
        /// and is not retried. A NULL cell comes back as DBNull.Value, whose ToString is also
        /// empty, so it cannot be told apart from an empty value. isSilentYn suppresses the error
        /// box here and the open-error box during reconnects.
        /// </summary>
        public string ExecuteScalar(string _sql, bool isSilentYn = false)
        {
            string result = String.Empty;
            if (false == KeepDbConn(isSilentYn))
            {
                this.m_logWriter.Write(_sql, "[ERR]disconnected", TimeSpan.Zero, false);
                return result;
            }

            object value;
            DbCommand SelectDbComm = null;
            DateTime exeStart;
            TimeSpan exeTime;
            // Retry loop. Each pass builds a fresh command, and the finally block disposes it
            // whether the pass returned or threw. The loop only repeats when the catch block falls
            // through after a successful reconnect.
            while (true)
            {
                try
                {
                    SelectDbComm = this.DbConnX.CreateCommand();
                    SelectDbComm.CommandText = _sql;

                    exeStart = DateTime.Now;
                    value = SelectDbComm.ExecuteScalar();
                    exeTime = DateTime.Now - exeStart;

                    if (value != null)
                        result = value.ToString();

                    QueryAfter(exeStart, _sql, result, exeTime, false);

                    return result;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(_sql, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    // The "Fatal error encountered" prefix is the one failure treated as a lost
                    // connection. It gets no message box because the statement is about to be
                    // retried; any other error is shown unless isSilentYn is set.
                    if (isSilentYn == false && exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + _sql, "ExecuteScalar Error");

                    // Non-MySQL kinds never retry, and MySQL retries only for the fatal prefix. In
                    // both break cases control leaves the loop and returns the empty result.
                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    // Blocks the calling thread, checking once per second with no upper limit,
                    // until KeepDbConn reports an open connection. If the connection still reads
                    // Open and the last check was within three minutes, KeepDbConn returns true
                    // without pinging, so the retry happens at once. On the UI thread the
                    // dispatcher, and with it the ping timer, cannot run during this wait.
                    while (true)
                    {
                        if (KeepDbConn(isSilentYn))
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (SelectDbComm != null)
                        SelectDbComm.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Same flow as ExecuteScalar but returns the raw object: null when there is no row and
        /// DBNull.Value for a NULL cell. There is no silent switch, so every error without the
        /// fatal prefix shows a box. A disconnect or a failure that is not retried returns null.
        /// </summary>
        public object ExecuteScalarObject(string _sql)
        {
            object result = null;
            if (false == KeepDbConn())
            {
                this.m_logWriter.Write(_sql, "[ERR]disconnected", TimeSpan.Zero, false);
                return null;
            }

            DbCommand SelectDbComm = null;
            DateTime exeStart;
            TimeSpan exeTime;
            String strValue;
            while (true)
            {
                try
                {
                    SelectDbComm = this.DbConnX.CreateCommand();
                    SelectDbComm.CommandText = _sql;

                    exeStart = DateTime.Now;
                    result = SelectDbComm.ExecuteScalar();
                    exeTime = DateTime.Now - exeStart;

                    // The log needs text, so the value is turned into a string only for
                    // QueryAfter; the caller still gets the original object.
                    strValue = String.Empty;
                    if (result != null)
                        strValue = result.ToString();

                    QueryAfter(exeStart, _sql, strValue, exeTime, false);

                    return result;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(_sql, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + _sql, "ExecuteScalarObject Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn())
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (SelectDbComm != null)
                        SelectDbComm.Dispose();
                }
            }

            return null;
        }

        /// <summary>
        /// Runs a query and hands back an open reader through sdr. The caller owns the reader and
        /// must close it. The method returns false with sdr set to null on disconnect or failure.
        /// Syntax conversion runs first unless the instance is a DbMySQL or the caller passes
        /// false, so the log shows the converted SQL.
        /// </summary>
        public bool ExecuteReader(string sSQL, out DbDataReader sdr, bool isConvertSqlSyntax = true)
        {
            if (isConvertSqlSyntax == true && this is DbMySQL == false)
                sSQL = ConvertSqlSyntax(sSQL);


            if (false == KeepDbConn())
            {
                this.m_logWriter.Write(sSQL, "[ERR]disconnected", TimeSpan.Zero, false);
                sdr = null;
                return false;
            }

            // Unlike the scalar helpers, one command is created before the loop and reused for
            // every retry. It is disposed only on the failure path at the end; when a reader is
            // returned, the command is left undisposed.
            DbCommand cmd = this.DbConnX.CreateCommand();
            cmd.CommandText = sSQL;

            DateTime exeStart;
            TimeSpan exeTime;
            while (true)
            {
                try
                {
                    exeStart = DateTime.Now;
                    sdr = cmd.ExecuteReader();
                    exeTime = DateTime.Now - exeStart;
                    QueryAfter(exeStart, sSQL, "[reader]", exeTime, false);
                    return true;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(sSQL, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + sSQL, "ExecuteReader Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn())
                            break;

                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }

            cmd.Dispose();
            sdr = null;
            return false;
        }

        /// <summary>
        /// Regex replace, ignoring case, of every occurrence of "TRUNCATE " with "DELETE FROM ".
        /// The pattern has no regex metacharacters, so it acts as a plain text replacement anywhere
        /// in the statement.
        /// </summary>
        private string ConvertTruncToDel(string _sql)
        {
            // TRUNCATE TABLE xxx 와 같은 명령어를
            // DELETE FROM xxx 로 변경
            // MDB 에서 사용
            return System.Text.RegularExpressions.Regex.Replace(
                _sql, "TRUNCATE ", "DELETE FROM ",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Variant of ExecuteNonQuery with no message box on any path and silent reconnects. In
        /// read-only mode it returns -1 right after logging. Otherwise it returns the provider's
        /// affected-row count, or -1 on disconnect or a failure that is not retried.
        /// </summary>
        public Int32 ExecuteNonQuerySilent(string sSQL)
        {
            Int32 ret = -1;

            // The statement is rewritten only for the MDB subclass, and only when the text
            // contains "TRUNCATE " in any letter case. The rewrite happens before logging, so the
            // log shows the rewritten SQL.
            if (this is DbMDB && sSQL.IndexOf("TRUNCATE ", StringComparison.InvariantCultureIgnoreCase) >= 0)
                sSQL = ConvertTruncToDel(sSQL);

            if (false == KeepDbConn(true))
            {
                this.m_logWriter.Write(sSQL, "[ERR]disconnected", TimeSpan.Zero, true);
                return ret;
            }

            DbCommand cmd = null;
            DateTime exeStart;
            TimeSpan exeTime;

            while (true)
            {
                try
                {
                    cmd = this.DbConnX.CreateCommand();
                    cmd.CommandText = sSQL;

                    exeStart = DateTime.Now;
                    ret = cmd.ExecuteNonQuery();
                    exeTime = DateTime.Now - exeStart;

                    QueryAfter(exeStart, sSQL, ret.ToString(), exeTime, true);

                    return ret;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(sSQL, "[ERR]" + exp.Message, TimeSpan.Zero, true);
                    // Read-only mode skips the retry decision entirely, so even a MySQL fatal
                    // error is not retried here.
                    if (IsReadOnly)
                    {
                        return ret;
                    }

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn(true))
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            return ret;
        }

        //
        // SQL
        //
        public Int32 ExecuteNonQuery(string sSQL)
        {
            // Returns the affected-row count, or -1 when the connection cannot be restored or the
            // statement fails without a retry. A call with only a string binds to this overload. A
            // string plus a DbParameter[] or a DbTransaction binds to those overloads rather than
            // to the params object[] one.
            Int32 ret = -1;

            if (this is DbMDB && sSQL.IndexOf("TRUNCATE ", StringComparison.InvariantCultureIgnoreCase) >= 0)
                sSQL = ConvertTruncToDel(sSQL);

            if (false == KeepDbConn(false))
            {
                this.m_logWriter.Write(sSQL, "[ERR]disconnected", TimeSpan.Zero, true);
                return ret;
            }

            DbCommand cmd = null;
            DateTime exeStart;
            TimeSpan exeTime;

            while (true)
            {
                try
                {
                    cmd = this.DbConnX.CreateCommand();
                    cmd.CommandText = sSQL;

                    exeStart = DateTime.Now;
                    ret = cmd.ExecuteNonQuery();
                    exeTime = DateTime.Now - exeStart;

                    QueryAfter(exeStart, sSQL, ret.ToString(), exeTime, true);

                    return ret;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(sSQL, "[ERR]" + exp.Message, TimeSpan.Zero, true);
                    // In read-only mode the failure is shown with the read-only text plus the
                    // provider message and SQL, and the method returns -1 without checking for the
                    // fatal prefix.
                    if (IsReadOnly)
                    {
                        MessageBox.Show("읽기 전용으로 DB가 열렸기 때문에 쓰기를 할 수 없습니다.\n\n[세부 내용]\n" + exp.Message + "\r\n" + sSQL, "ExecuteNonQuery Error");
                        return ret;
                    }

                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + sSQL, "ExecuteNonQuery Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn(false))
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            return ret;
        }

        //
        // SQL
        // 
        // DbParameter[] dbParmas = new DbParameter[1];
        // dbParmas[0] = CreateDbParameter();
        // dbParmas[0].ParameterName = "@SeqNum";
        // dbParmas[0].Value = 123;
        // ExecuteNonQuery(sql, dbParmas);
        // 
        public Int32 ExecuteNonQuery(string sSQL, DbParameter[] _dbParameters)
        {
            // Adds each caller-supplied parameter to the new command before executing. Their names
            // must match the placeholders in sSQL in the provider's syntax. A null array throws
            // inside the try, so it is logged and shown like a statement error. The reconnect wait
            // uses KeepDbConn() with its default, which is also non-silent.
            Int32 ret = -1;

            if (this is DbMDB && sSQL.IndexOf("TRUNCATE ", StringComparison.InvariantCultureIgnoreCase) >= 0)
                sSQL = ConvertTruncToDel(sSQL);

            if (false == KeepDbConn(false))
            {
                this.m_logWriter.Write(sSQL, "[ERR]disconnected", TimeSpan.Zero, true);
                return ret;
            }

            DbCommand cmd = null;
            DateTime exeStart;
            TimeSpan exeTime;

            while (true)
            {
                try
                {
                    cmd = this.DbConnX.CreateCommand();
                    cmd.CommandText = sSQL;
                    for (int i = 0; i < _dbParameters.Length; i++)
                        cmd.Parameters.Add(_dbParameters[i]);

                    exeStart = DateTime.Now;
                    ret = cmd.ExecuteNonQuery();
                    exeTime = DateTime.Now - exeStart;

                    QueryAfter(exeStart, sSQL, ret.ToString(), exeTime, true);

                    return ret;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(sSQL, "[ERR]" + exp.Message, TimeSpan.Zero, true);
                    if (IsReadOnly)
                    {
                        MessageBox.Show("읽기 전용으로 DB가 열렸기 때문에 쓰기를 할 수 없습니다.\n\n[세부 내용]\n" + exp.Message + "\r\n" + sSQL, "ExecuteNonQuery Error");
                        return ret;
                    }

                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + sSQL, "ExecuteNonQuery Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn())
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            return ret;
        }

        public Int32 ExecuteNonQuery(string sSQL, DbTransaction _tx)
        {
            // Enlists the command in _tx, which must be a pending transaction begun on DbConnX.
            // Apart from that it follows ExecuteNonQuery(string): the same MDB rewrite, read-only
            // handling, logging and MySQL retry.
            Int32 ret = -1;

            if (this is DbMDB && sSQL.IndexOf("TRUNCATE ", StringComparison.InvariantCultureIgnoreCase) >= 0)
                sSQL = ConvertTruncToDel(sSQL);

            if (false == KeepDbConn(false))
            {
                this.m_logWriter.Write(sSQL, "[ERR]disconnected", TimeSpan.Zero, true);
                return ret;
            }

            DbCommand cmd = null;
            DateTime exeStart;
            TimeSpan exeTime;

            while (true)
            {
                try
                {
                    cmd = this.DbConnX.CreateCommand();
                    cmd.Transaction = _tx;
                    cmd.CommandText = sSQL;

                    exeStart = DateTime.Now;
                    ret = cmd.ExecuteNonQuery();
                    exeTime = DateTime.Now - exeStart;
                    QueryAfter(exeStart, sSQL, ret.ToString(), exeTime, true);

                    return ret;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(sSQL, "[ERR]" + exp.Message, TimeSpan.Zero, true);
                    if (IsReadOnly)
                    {
                        MessageBox.Show("읽기 전용으로 DB가 열렸기 때문에 쓰기를 할 수 없습니다.\n\n[세부 내용]\n" + exp.Message + "\r\n" + sSQL, "ExecuteNonQuery Error");
                        return ret;
                    }

                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + sSQL, "ExecuteNonQuery Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn(false))
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }

            return ret;
        }

        public Int32 ExecuteNonQuery(string format, params object[] args)
        {
            // Builds the SQL with String.Format and runs it through ExecuteNonQuery(string), so
            // the same rewrite, logging and retry apply. Arguments are inserted as given, without
            // escaping, and literal braces in the SQL must be doubled. For example, ("DELETE FROM
            // T WHERE id={0}", 5) runs DELETE FROM T WHERE id=5.
            return this.ExecuteNonQuery(String.Format(format, args));
        }

        //
        // SQL
        //

        public Int32 ExecuteDeleteA(string _tableName, string _fieldName, object _fieldValue)
        {
            // Quoted form for text keys: the value is escaped with AddSlashes and wrapped in
            // single quotes. For example, ("T", "code", "A1") compares code with 'A1' after
            // escaping. Table and field names are inserted as they are. Returns the
            // ExecuteNonQuery result.
            return this.ExecuteNonQuery(
                string.Format("DELETE FROM {0} WHERE {1} = '{2}'", _tableName, _fieldName, this.AddSlashes(_fieldValue)));
        }

        public Int32 ExecuteDeleteA(string _tableName, string _fieldName, object _fieldValue,
            string _sqlWhere)
        {
            // _sqlWhere is appended after AND exactly as given, so it must be a complete,
            // non-empty SQL condition.
            return this.ExecuteNonQuery(
                string.Format("DELETE FROM {0} WHERE {1} = '{2}' AND {3}", _tableName, _fieldName, this.AddSlashes(_fieldValue), _sqlWhere));
        }

        public Int32 ExecuteDeleteN(string _tableName, string _fieldName, object _fieldValue)
        {
            // Numeric form: the value is written through String.Format without quotes or escaping,
            // so its ToString must already be valid SQL literal text. A null value formats as an
            // empty string, so it must not be null.
            return this.ExecuteNonQuery(
                string.Format("DELETE FROM {0} WHERE {1} = {2}", _tableName, _fieldName, _fieldValue));
        }

        public Int32 ExecuteDeleteN(string _tableName, string _fieldName, object _fieldValue,
            string _fieldName2, object _fieldValue2)
        {
            // Two-column numeric form; both values are inserted unquoted, in the same way as the
            // single-column overload.
            return this.ExecuteNonQuery(
                string.Format("DELETE FROM {0} WHERE {1} = {2} AND {3} = {4}",
                    _tableName, _fieldName, _fieldValue, _fieldName2, _fieldValue2));
        }

        public Int32 ExecuteDeleteN(string _tableName, string _fieldName, object _fieldValue,
            string _fieldName2, object _fieldValue2, string _fieldName3, object _fieldValue3)
        {
            // Three-column numeric form; every condition is joined with AND and every value is
            // inserted unquoted.
            return this.ExecuteNonQuery(
                string.Format("DELETE FROM {0} WHERE {1} = {2} AND {3} = {4} AND {5} = {6}",
                    _tableName, _fieldName, _fieldValue, _fieldName2, _fieldValue2, _fieldName3, _fieldValue3));
        }

        public Int32 ExecuteDeleteN(string _tableName, string _fieldName, object _fieldValue,
            string _sqlWhere)
        {
            // Numeric key plus a caller-supplied condition that is appended after AND as given.
            return this.ExecuteNonQuery(
                string.Format("DELETE FROM {0} WHERE {1} = {2} AND {3}", _tableName, _fieldName, _fieldValue, _sqlWhere));
        }

        // ------------------------------------------------------------
        //
        // 갑을 Insert 할때 유용한 기능
        //
        // ------------------------------------------------------------

        // 쓰는법
        // StringBuilder sb = new StringBuilder();
        // sb.Append("INSERT INTO xxx");
        // sb.Append(" (a, b, c)");
        // sb.Append(" VALUES( ");
        // sb = db.InsertAppendN(sb, 123);
        // sb = db.InsertAppendA(sb, "aaaa");
        // sb = db.InsertAppendN(sb, null);
        // sb.Append(" )");

        // '문자형' 값이거나, null을 처리하지 못하는 Insert에 사용
        public StringBuilder InsertAppendA(StringBuilder _sb, object _value)
        {
            // Appends one quoted, escaped value to a VALUES list; null and DBNull.Value become the
            // bare word null. The comma depends only on whether the builder already holds any
            // text: an empty builder gets no leading comma, anything else gets one. Starting from
            // an empty builder, "a" then 5 gives 'a','5'. The number is quoted too, because this
            // overload quotes everything it receives.
            if (_sb.Length == 0)
            {
                if (_value == null || _value == DBNull.Value)
                    return _sb.Append("null");
                else
                    return _sb.AppendFormat("'{0}'", this.AddSlashes(_value));
            }
            else
            {
                if (_value == null || _value == DBNull.Value)
                    return _sb.Append(",null");
                else
                    return _sb.AppendFormat(",'{0}'", this.AddSlashes(_value));
            }
        }

        // DateTime 형식의 Insert에 사용, Nullable로 처리
        public StringBuilder InsertAppendD(StringBuilder _sb, object _value)
        {
            // Turns the input into a nullable DateTime. DateTime values are used directly;
            // anything else is parsed from its string form with DateTime.TryParse under the
            // current culture, and unparsable text becomes null rather than an error. Only the
            // date is written, as 'yyyy-MM-dd', so any time of day is dropped.
            DateTime? value;

            if (_value == null || _value == DBNull.Value)
                value = null;
            else if (_value is DateTime)
                value = (DateTime)_value;
            else
            {
                DateTime temp;
                if (DateTime.TryParse(_value.ToString(), out temp))
                    value = temp;
                else
                    value = null;
            }

            if (_sb.Length == 0)
            {
                if (value == null)
                    return _sb.Append("null");
                else
                    return _sb.AppendFormat("'{0}'", value.Value.ToString("yyyy-MM-dd"));
            }
            else
            {
                if (value == null)
                    return _sb.Append(",null");
                else
                    return _sb.AppendFormat(",'{0}'", value.Value.ToString("yyyy-MM-dd"));
            }
        }

        // '숫자형' 값이거나, 빈값이면 null을 처리하는 Insert에 사용
        public StringBuilder InsertAppendN(StringBuilder _sb, object _value)
        {
            // Writes the value through ToString, formatted by the current culture, without quotes
            // or escaping; null and DBNull become null. Starting from an empty builder, 12 then
            // null gives 12,null.
            if (_sb.Length == 0)
            {
                if (_value == null || _value == DBNull.Value)
                    return _sb.Append("null");
                else
                    return _sb.AppendFormat("{0}", _value);
            }
            else
            {
                if (_value == null || _value == DBNull.Value)
                    return _sb.Append(",null");
                else
                    return _sb.AppendFormat(",{0}", _value);
            }
        }

        // 
        // 쓰는법 UpdateAppendA()
        // StringBuilder sb = new StringBuilder();
        // sb.Append("UPDATE xxx SET ");
        // sb = db.UpdateAppendA(sb, "FieldName1", 123);
        // sb = db.UpdateAppendA(sb, "FieldName2", "aaaa");
        // sb = db.UpdateAppendA(sb, "FieldName3", null);
        // sb.Append(" WHERE FieldName4='bbbb'");
        //

        public StringBuilder UpdateAppendA(StringBuilder _sb, string _fieldName, Object _fieldValue)
        {
            // Appends field='value' for a SET list, with null or DBNull written as field=null. The
            // leading comma is added whenever the builder is non-empty, whatever text it already
            // holds.
            if (_sb.Length == 0)
            {
                if (_fieldValue == null || _fieldValue == DBNull.Value)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}='{1}'", _fieldName, this.AddSlashes(_fieldValue));
            }
            else
            {
                if (_fieldValue == null || _fieldValue == DBNull.Value)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}='{1}'", _fieldName, this.AddSlashes(_fieldValue));
            }
        }

        public StringBuilder UpdateAppendN(StringBuilder _sb, string _fieldName, Object _fieldValue)
        {
            // Unquoted SET pair: the value goes in through ToString without escaping, so for a
            // number 5 the output is field=5 or ,field=5.
            if (_sb.Length == 0)
            {
                if (_fieldValue == null || _fieldValue == DBNull.Value)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}={1}", _fieldName, _fieldValue);
            }
            else
            {
                if (_fieldValue == null || _fieldValue == DBNull.Value)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}={1}", _fieldName, _fieldValue);
            }
        }

        public StringBuilder UpdateAppendA(StringBuilder _sb, DataRow _dataRow, string _fieldName)
        {
            // Reads the value from the row's column with the same name as the SET field. DataRow's
            // indexer throws if that column is missing, and a NULL cell reads as DBNull.Value,
            // which becomes field=null.
            if (_sb.Length == 0)
            {
                if (_dataRow[_fieldName] == null || _dataRow[_fieldName] == DBNull.Value)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}='{1}'", _fieldName, this.AddSlashes(_dataRow[_fieldName]));
            }
            else
            {
                if (_dataRow[_fieldName] == null || _dataRow[_fieldName] == DBNull.Value)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}='{1}'", _fieldName, this.AddSlashes(_dataRow[_fieldName]));
            }
        }

        public StringBuilder UpdateAppendA(StringBuilder _sb, DataRow _dataRow, string _fieldName, string _dtRowfidName)
        {
            // Writes to _fieldName but reads the value from column _dtRowfidName, for rows whose
            // column names differ from the target table's. For example, (sb, row, "Name",
            // "CustName") writes Name= with the escaped value of row["CustName"].
            if (_sb.Length == 0)
            {
                if (_dataRow[_dtRowfidName] == null || _dataRow[_dtRowfidName] == DBNull.Value)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}='{1}'", _fieldName, this.AddSlashes(_dataRow[_dtRowfidName]));
            }
            else
            {
                if (_dataRow[_dtRowfidName] == null || _dataRow[_dtRowfidName] == DBNull.Value)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}='{1}'", _fieldName, this.AddSlashes(_dataRow[_dtRowfidName]));
            }
        }

        public StringBuilder UpdateAppendD(StringBuilder _sb, DataRow _dataRow, string _fieldName)
        {
            DateTime? value;

            // Only DBNull.Value is tested as missing. A cell whose exact type is DateTime is used
            // directly; anything else goes through TryParse, and a failure is written as
            // field=null. Dates are written as 'yyyy-MM-dd'.
            if (_dataRow[_fieldName] == DBNull.Value)
                value = null;
            else if (_dataRow[_fieldName].GetType() == typeof(DateTime))
                value = (DateTime)_dataRow[_fieldName];
            else
            {
                DateTime temp;
                if (DateTime.TryParse(_dataRow[_fieldName].ToString(), out temp))
                    value = temp;
                else
                    value = null;
            }

            if (_sb.Length == 0)
            {
                if (value == null)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}='{1}'", _fieldName, value.Value.ToString("yyyy-MM-dd"));
            }
            else
            {
                if (value == null)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}='{1}'", _fieldName, value.Value.ToString("yyyy-MM-dd"));
            }
        }

        public StringBuilder UpdateAppendD(StringBuilder _sb, string _fieldName, object _fieldValue)
        {
            DateTime? value;

            // Same date handling as InsertAppendD, but it produces field=value pairs. Unparsable
            // values become field=null instead of throwing.
            if (_fieldValue == null || _fieldValue == DBNull.Value)
                value = null;
            else if (_fieldValue is DateTime)
                value = (DateTime)_fieldValue;
            else
            {
                DateTime temp;
                if (DateTime.TryParse(_fieldValue.ToString(), out temp))
                    value = temp;
                else
                    value = null;
            }

            if (_sb.Length == 0)
            {
                if (value == null)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}='{1}'", _fieldName, value.Value.ToString("yyyy-MM-dd"));
            }
            else
            {
                if (value == null)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}='{1}'", _fieldName, value.Value.ToString("yyyy-MM-dd"));
            }
        }

        public StringBuilder UpdateAppendN(StringBuilder _sb, DataRow _dataRow, string _fieldName)
        {
            // Unquoted SET pair taken from the same-named row column; the cell's ToString is
            // written as it is.
            if (_sb.Length == 0)
            {
                if (_dataRow[_fieldName] == null || _dataRow[_fieldName] == DBNull.Value)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}={1}", _fieldName, _dataRow[_fieldName]);
            }
            else
            {
                if (_dataRow[_fieldName] == null || _dataRow[_fieldName] == DBNull.Value)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}={1}", _fieldName, _dataRow[_fieldName]);
            }
        }

        public StringBuilder UpdateAppendN(StringBuilder _sb, DataRow _dataRow, string _fieldName, string _dtRowfidName)
        {
            // Unquoted SET pair written to _fieldName with the value read from column
            // _dtRowfidName.
            if (_sb.Length == 0)
            {
                if (_dataRow[_dtRowfidName] == null || _dataRow[_dtRowfidName] == DBNull.Value)
                    return _sb.AppendFormat("{0}=null", _fieldName);
                else
                    return _sb.AppendFormat("{0}={1}", _fieldName, _dataRow[_dtRowfidName]);
            }
            else
            {
                if (_dataRow[_dtRowfidName] == null || _dataRow[_dtRowfidName] == DBNull.Value)
                    return _sb.AppendFormat(",{0}=null", _fieldName);
                else
                    return _sb.AppendFormat(",{0}={1}", _fieldName, _dataRow[_dtRowfidName]);
            }
        }

        // SELECT * FROM SetCode WHERE SetCode = 'AAA'
        public DataTable GetDataTable(string sSQL, bool isConvertSqlSyntax = true, bool isSilentYn = false)
        {
            // Returns a filled DataTable, or null when the connection cannot be restored or the
            // query fails without a retry. An empty result is a table with zero rows, not null.
            // Syntax conversion runs first unless this is a DbMySQL instance or the caller opts
            // out. The adapter comes from the subclass's CreateDataAdapter.
            if (isConvertSqlSyntax == true && this is DbMySQL == false)
                sSQL = ConvertSqlSyntax(sSQL);

            if (false == KeepDbConn(isSilentYn))
            {
                this.m_logWriter.Write(sSQL, "[ERR]disconnected", TimeSpan.Zero, false);
                return null;
            }

            DbDataAdapter dapt = CreateDataAdapter(sSQL);
            DataTable dtbl = new DataTable();

            DateTime exeStart;
            TimeSpan exeTime;
            while (true)
            {
                try
                {
                    // Clearing before every attempt keeps rows from a failed partial fill out of
                    // the retried result. Clear removes only rows, so columns created by an
                    // earlier attempt stay.
                    dtbl.Clear();

                    exeStart = DateTime.Now;
                    dapt.Fill(dtbl);
                    exeTime = DateTime.Now - exeStart;

                    // The log's result text is the row count, for example "12 Rows".
                    QueryAfter(exeStart, sSQL, string.Format("{0} Rows", dtbl.Rows.Count), exeTime, false);

                    return dtbl;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(sSQL, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    if (isSilentYn == false && exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + sSQL, "GetDataTable Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn(isSilentYn))
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }

            return null;
        }

        public DataTable GetEmptyDataTable(string _tableName)
        {
            // The condition 1<0 is always false, so the result has the table's columns and no
            // rows. Returns null under the same conditions as GetDataTable.
            string sSQL = string.Format("SELECT * FROM {0} WHERE 1<0", _tableName);
            return GetDataTable(sSQL);
        }

        public DataRow GetNewDataRow(string _tableName)
        {
            // NewRow gives a row with the table's columns and defaults that is not in any Rows
            // collection. The caller must add it to a table to keep it, and nothing is written to
            // the database here.
            string sSQL = string.Format("SELECT * FROM {0} WHERE 1<0", _tableName);
            DataTable table = GetDataTable(sSQL);
            if (table == null)
                return null;
            return table.NewRow();
        }

        public DataRow GetDataRow(string sSQL)
        {
            // Returns only the first row and ignores the rest. It returns null both when the query
            // failed and when it found nothing.
            DataTable dtbl = GetDataTable(sSQL);
            if (dtbl == null || dtbl.Rows.Count < 1)
                return null;

            return dtbl.Rows[0];
        }

        public DataRow GetDataRow(string table,
            string keyField, string keyData, bool isNumeric)
        {
            // Numeric keys go in as given; text keys are escaped and quoted. With ("T", "id", "7",
            // true) the query is SELECT * FROM T WHERE id = 7; with false it compares id with '7'.
            string kData = isNumeric ? keyData : String.Format("'{0}'", AddSlashes(keyData));
            string sql =
                String.Format("SELECT * FROM {0} WHERE {1} = {2}", table, keyField, kData);

            return GetDataRow(sql);
        }

        public DataRow GetDataRow(string table,
            string mastKeyField, string mastKeyData, bool isNumericMast,
            string detKeyField, string detKeyData, bool isNumericDet)
        {
            // Each key has its own numeric flag, so a numeric master key and a text detail key can
            // be mixed in one query, for example m = 3 AND d = 'X'.
            string m_kData = isNumericMast ? mastKeyData : String.Format("'{0}'", AddSlashes(mastKeyData));
            string d_kData = isNumericDet ? detKeyData : String.Format("'{0}'", AddSlashes(detKeyData));

            string sql =
                String.Format("SELECT * FROM {0} WHERE {1} = {2} AND {3} = {4}",
                    table, mastKeyField, m_kData, detKeyField, d_kData);

            return GetDataRow(sql);
        }

        public DataRow GetDataRow(string table,
            string mastKeyField, string mastKeyData, bool isNumericMast,
            string detKeyField, string detKeyData, bool isNumericDet,
            string subDetKeyField, string subDetKeyData, bool isNumericSubDet)
        {
            // Three-key form; each key follows its own flag, and all three conditions are joined
            // with AND.
            string m_kData = isNumericMast ? mastKeyData : String.Format("'{0}'", AddSlashes(mastKeyData));
            string d_kData = isNumericDet ? detKeyData : String.Format("'{0}'", AddSlashes(detKeyData));
            string sub_d_kData = isNumericSubDet ? subDetKeyData : String.Format("'{0}'", AddSlashes(subDetKeyData));

            string sql =
                String.Format("SELECT * FROM {0} WHERE {1} = {2} AND {3} = {4} AND {5} = {6}",
                    table, mastKeyField, m_kData, detKeyField, d_kData, subDetKeyField, sub_d_kData);

            return GetDataRow(sql);
        }

        public Int32 GetRowCount(
            String table,
            String sWHERE = "",
            bool isSilentYn = false)
        {
            // Returns -1 on disconnect or failure, 0 when COUNT comes back as null or DBNull, and
            // the count otherwise. sWHERE is compared with "" outside any try block, so a null
            // sWHERE throws to the caller. An empty sWHERE omits the WHERE clause.
            Int32 result = -1;
            string querySql = "SELECT COUNT(*) FROM " + table;
            if (!sWHERE.Equals(""))
                querySql += " WHERE " + sWHERE;

            if (false == KeepDbConn(isSilentYn))
            {
                this.m_logWriter.Write(querySql, "[ERR]disconnected", TimeSpan.Zero, false);
                return result;
            }

            object value;
            DbCommand SelectDbComm = null;
            DateTime exeStart;
            TimeSpan exeTime;
            while (true)
            {
                try
                {
                    SelectDbComm = this.DbConnX.CreateCommand();
                    SelectDbComm.CommandText = querySql;

                    exeStart = DateTime.Now;
                    value = SelectDbComm.ExecuteScalar();
                    exeTime = DateTime.Now - exeStart;

                    // Convert.ToInt32 accepts whatever numeric type the provider returns for
                    // COUNT(*). A count above Int32.MaxValue throws inside the try and is handled
                    // as a query error.
                    if (value == null || value == DBNull.Value)
                        result = 0;
                    else
                        result = Convert.ToInt32(value);

                    QueryAfter(exeStart, querySql, result.ToString(), exeTime, false);

                    return result;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(querySql, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    // This box ignores isSilentYn, which here only affects the open-error boxes
                    // during reconnects.
                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + querySql, "GetRowCount Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn(isSilentYn))
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (SelectDbComm != null)
                        SelectDbComm.Dispose();
                }
            }

            return result;
        }

        public Int32 GetNextSeq(string sTBL, string sField, string sWHERE = "", Int32 limitNum = -1)
        {
            // Computes MAX(sField)+1 as the next sequence number; with no rows, MAX is NULL and
            // the result is 1. A limitNum of -1 means no limit; otherwise the current maximum must
            // be below limitNum. With a maximum of 99 and a limit of 100 it returns 100. With a
            // maximum of 100 and a limit of 100 it logs, shows the resource message and returns
            // -1. Disconnects and failures also return -1.
            Int32 result = -1;
            string querySql = "SELECT MAX(" + sField + ") FROM " + sTBL;
            if (!sWHERE.Equals(""))
                querySql += " WHERE " + sWHERE;

            if (false == KeepDbConn())
            {
                this.m_logWriter.Write(querySql, "[ERR]disconnected", TimeSpan.Zero, false);
                return result;
            }

            object value;
            DbCommand SelectDbComm = null;
            DateTime exeStart;
            TimeSpan exeTime;
            while (true)
            {
                try
                {
                    SelectDbComm = this.DbConnX.CreateCommand();
                    SelectDbComm.CommandText = querySql;

                    exeStart = DateTime.Now;
                    value = SelectDbComm.ExecuteScalar();
                    exeTime = DateTime.Now - exeStart;
                    // The log gets the raw value before the null check, with "(null)" for a null
                    // reference.
                    QueryAfter(exeStart, querySql, value == null ? "(null)" : value.ToString(), exeTime, false);

                    if (value == null || value == DBNull.Value)
                    {
                        result = 1;
                    }
                    else
                    {
                        int CurSeq = Convert.ToInt32(value);
                        if (limitNum == -1 || CurSeq < limitNum)
                        {
                            result = ++CurSeq;
                        }
                        else
                        {
                            this.m_logWriter.Write(querySql, "[ERR] 최대값 한계초과", TimeSpan.Zero, false);
                            MessageBox.Show(Properties.Resources.Str001 + sTBL + "." + sField + ")");
                        }
                    }

                    return result;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(querySql, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + querySql, "GetNextSeq Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn())
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (SelectDbComm != null)
                        SelectDbComm.Dispose();
                }
            }

            return result;
        }


        public string GetNextCodeNum(string sTBL, string sField, Int32 iCodeLen, string sWHERE = "")
        {
            // Finds the largest all-digit code of exactly iCodeLen characters and returns the next
            // one, zero-padded to that length. MySQL filters with LENGTH and a digits-only REGEXP;
            // other engines use LEN and ISNUMERIC. sWHERE is appended with AND because the query
            // already has a WHERE. With iCodeLen 4, a maximum of "0042" converts to 42, which is
            // below 9999, so D4 formatting gives "0043".
            string querySql;
            if (this is DbMySQL)
                querySql = "SELECT MAX(" + sField + ") FROM " + sTBL + " WHERE LENGTH(" + sField + ")=" + iCodeLen.ToString() + " AND " + sField + " REGEXP '^[0-9]+$'";
            else
                querySql = "SELECT MAX(" + sField + ") FROM " + sTBL + " WHERE LEN(" + sField + ")=" + iCodeLen.ToString() + " AND ISNUMERIC(" + sField + ") <> 0";

            if (!sWHERE.Equals(""))
                querySql += " AND " + sWHERE;

            if (false == KeepDbConn())
            {
                this.m_logWriter.Write(querySql, "[ERR]disconnected", TimeSpan.Zero, false);
                return String.Empty;
            }

            object value;
            DbCommand SelectDbComm = null;
            DateTime exeStart;
            TimeSpan exeTime;
            while (true)
            {
                try
                {
                    SelectDbComm = this.DbConnX.CreateCommand();
                    SelectDbComm.CommandText = querySql;

                    exeStart = DateTime.Now;
                    value = SelectDbComm.ExecuteScalar();
                    exeTime = DateTime.Now - exeStart;
                    QueryAfter(exeStart, querySql, value == null ? "(null)" : value.ToString(), exeTime, false);

                    // With no matching code it returns the result of ElvevanFunc.StrDup(iCodeLen -
                    // 1, "0") followed by "1".
                    if (value == null || value == DBNull.Value)
                    {
                        return ElvevanFunc.StrDup(iCodeLen - 1, "0") + "1";
                    }
                    else
                    {
                        int CurSeq = Convert.ToInt32(value);
                        // The bound is the largest number that fits in iCodeLen digits,
                        // 10^iCodeLen - 1. At 9999 for length 4 the method logs, shows the
                        // resource message and returns an empty string instead of a five-digit
                        // code.
                        if (CurSeq < Math.Pow(10, iCodeLen) - 1)
                        {
                            return string.Format("{0:D" + iCodeLen.ToString() + "}", CurSeq + 1);
                        }
                        else
                        {
                            this.m_logWriter.Write(querySql, "[ERR] 최대값 한계초과", TimeSpan.Zero, false);
                            MessageBox.Show(Properties.Resources.Str002 + sTBL + "." + sField + ")");
                        }
                    }

                    return String.Empty;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(querySql, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    if (exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + querySql, "GetNextCodeNum Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn())
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (SelectDbComm != null)
                        SelectDbComm.Dispose();
                }
            }

            return String.Empty;
        }

        public String GetMaxData(string sTBL, string sField, string sWHERE = "", bool isSilentYn = false)
        {
            // Returns MAX(sField) as text. The result is an empty string on NULL, no rows,
            // disconnect or failure, so an empty result does not tell these apart. The value comes
            // from ToString under the current culture, so a date column's text follows that
            // culture.
            string result = string.Empty;
            string querySql = "SELECT MAX(" + sField + ") FROM " + sTBL;
            if (!sWHERE.Equals(""))
                querySql += " WHERE " + sWHERE;

            if (false == KeepDbConn(isSilentYn))
            {
                this.m_logWriter.Write(querySql, "[ERR]disconnected", TimeSpan.Zero, false);
                return result;
            }

            object value;
            DbCommand SelectDbComm = null;
            DateTime exeStart;
            TimeSpan exeTime;

            while (true)
            {
                try
                {
                    SelectDbComm = this.DbConnX.CreateCommand();
                    SelectDbComm.CommandText = querySql;

                    exeStart = DateTime.Now;
                    value = SelectDbComm.ExecuteScalar();
                    exeTime = DateTime.Now - exeStart;

                    if (value == null || value == DBNull.Value)
                        result = string.Empty;
                    else
                        result = value.ToString();

                    QueryAfter(exeStart, querySql, result, exeTime, false);

                    return result;
                }
                catch (Exception exp)
                {
                    this.m_logWriter.Write(querySql, "[ERR]" + exp.Message, TimeSpan.Zero, false);
                    if (isSilentYn == false && exp.Message.StartsWith("Fatal error encountered") == false)
                        MessageBox.Show(exp.Message + "\r\n" + querySql, "GetMaxData Error");

                    if (this.DataBaseKind != DbTypes.MySQL)
                        break;
                    if (!exp.Message.StartsWith("Fatal error encountered"))
                        break;

                    while (true)
                    {
                        if (KeepDbConn(isSilentYn))
                            break;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                finally
                {
                    if (SelectDbComm != null)
                        SelectDbComm.Dispose();
                }
            }

            return result;
        }

        private int GetNextPrefixCode(string sTBL, string sField, Int32 iCodeLen, String sPreFix = "", String sWHERE = "")
        {
            return 0;
        }

        public bool IsUniq(string table, string fieldName, string fieldValue, String sqlWhere, bool IsNumericfield = false)
        {
            // Returns true without a query when fieldValue is null or empty. Otherwise it builds
            // "field = value", escaped and quoted unless IsNumericfield is set, and adds sqlWhere
            // with AND when sqlWhere has non-blank text. The value is unique when IsExistRow finds
            // no row. For example, ("T", "code", "A1", "id <> 5") checks code = 'A1' AND id <> 5.
            if (String.IsNullOrEmpty(fieldValue) == true)
                return true;

            string sqlSel;
            if (IsNumericfield)
                sqlSel = fieldName + " = " + fieldValue;
            else
                sqlSel = fieldName + " = '" + AddSlashes(fieldValue) + "'";

            if (String.IsNullOrWhiteSpace(sqlWhere) == false)
                sqlSel += " AND " + sqlWhere;

            if (this.IsExistRow(table, sqlSel))
                return false;

            return true;
        }

        public bool OpenDB(string connString)
        {
            // Opens with message boxes enabled and read-only mode off.
            return OpenDB(connString, false, false);
        }

        public bool OpenDB(string connString, bool _isSilent, bool _isReadOnly)
        {
            // Assigned before the early return, so a second call with the same string still
            // changes the read-only flag.
            this.IsReadOnly = _isReadOnly;
            // If the connection is already open with the same string, it returns true without
            // reopening. No DbOpend event fires and the connection id stays the same.
            if (this.DbConnX.State == ConnectionState.Open &&
                this.DbConnX.ConnectionString == connString)
                return true;

            // Any state other than Closed, including Open with a different string, is closed with
            // pool clearing first. The connection string is only changed on a closed connection.
            if (this.DbConnX.State != ConnectionState.Closed)
                CloseDB(true);

            this.DbConnX.ConnectionString = connString;
            // Passing false marks this as an explicit open, so its log lines have no "(KEEP)" tag.
            return OpenDbCore(false, _isSilent);
        }

        /// <summary>
        /// Used by both explicit opens and KeepDbConn reopens; _isAutoOpen adds "(KEEP)" to the log
        /// lines. LastQueryTime is stamped before the attempt, so even a failed open restarts the
        /// ping timer's idle clock and lifts it off MinValue.
        /// </summary>
        bool OpenDbCore(bool _isAutoOpen, bool _isSilent)
        {
            LastQueryTime = DateTime.Now;
            string sOpenFlag = _isAutoOpen ? "(KEEP)" : string.Empty;
            try
            {
                this.DbConnX.Open();
            }
            catch (Exception exp)
            {
                if (!_isSilent)
                    MessageBox.Show(exp.Message, "DB Connect Error");

                MsgLogWrite(string.Format("[ERR] DB OPEN{0} 실패: {1}", sOpenFlag, exp.Message));
                return false;
            }

            // The ids shift only after Open succeeds. GetConnectionID runs on the new connection,
            // so the event sees the old and new ids, with -1 as the old id on the first open.
            this.PreConnectionID = LastConnectionID;
            this.LastConnectionID = GetConnectionID();

            MsgLogWrite(string.Format("[DB OPEN{0}] PID:{1}", sOpenFlag, LastConnectionID));
            // Handlers run on the calling thread before the method returns. Cancelling closes the
            // connection with pool clearing and reports failure. Inside a query's fatal-error wait
            // loop, the open is tried again each second, so the event can fire many times.
            if (DbOpend != null)
            {
                DbOpendEventArgs e = new DbOpendEventArgs();
                e.OldConnectionID = PreConnectionID;
                e.NewConnectionID = LastConnectionID;

                DbOpend(this, e);
                if (e.Cancel)
                {
                    CloseDB(true);
                    return false;
                }
            }

            return true;
        }

        public void CloseDB(bool bClearPool = true)
        {
            // The id is read before closing so the log can name the session being closed.
            if (this.DbConnX.State != ConnectionState.Closed)
            {
                Int32 pid = GetConnectionID();
                this.DbConnX.Close();
                MsgLogWrite(string.Format("[DB Close] PID:{0}", pid));
            }

            // Pool clearing runs even when the connection was already closed, so CloseDB() on a
            // closed connection still clears the pool.
            if (bClearPool)
            {
                DbClearPool();
                MsgLogWrite("[DB ClearPool]");
            }
        }

        // ------------------------------------------------------------
        // KeyField 지정
        // ------------------------------------------------------------
        public void CreateTablePrimaryKey(DataTable tbl, params string[] primaryKeys)
        {
            // The order of the names sets the order in which Rows.Find expects key values for a
            // compound key.
            DataColumn[] colPKeys = new DataColumn[primaryKeys.Length];
            for (int i = 0; i < primaryKeys.Length; i++)
                colPKeys[i] = tbl.Columns[primaryKeys[i]];

            tbl.PrimaryKey = colPKeys;
        }

        // ------------------------------------------------------------
        // Primary Key의 갯수에 따라서 단일키/복합키로 찾아 덮어쓰는 메소드
        // ------------------------------------------------------------
        public DataRow DataRowOverwrite(DataRow newRow, DataTable table)
        {
            // Finds the row in table with the same primary key as newRow, copies every differing
            // column into it and returns that row. It returns null when there is no match, or when
            // the table has no primary key, after a message box. newRow is read by column position
            // for each of table's columns, so it needs at least as many columns, in the same
            // order. Changed values mark an Unchanged row as Modified.
            bool isCompoundKey = false;
            DataRow oldRow = null;

            if (table.PrimaryKey.Length == 0)
            {
                MessageBox.Show("DataTable에 PrimaryKey가 설정되지 않아 해당 기능을 처리할 수 없습니다.(DataRowOverwrite)");
                return null;
            }

            if (table.PrimaryKey.Length >= 2)
                isCompoundKey = true;

            if (isCompoundKey)
            {
                // For two or more key columns, the key values are passed to Rows.Find as their
                // ToString forms, in PrimaryKey order.
                string[] key = new string[table.PrimaryKey.Length];
                for (int i = 0; i < table.PrimaryKey.Length; i++)
                    key[i] = newRow[table.PrimaryKey[i].ColumnName].ToString();

                oldRow = table.Rows.Find(key);
            }
            else
            {
                // A single key column is looked up with newRow's raw value.
                string strKey = table.PrimaryKey[0].ColumnName;
                oldRow = table.Rows.Find(newRow[strKey]);
            }


            if (oldRow == null)
                return null;

            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Equals compares the boxed values, so DBNull against DBNull counts as equal and
                // is not rewritten.
                if (!oldRow[i].Equals(newRow[i]))
                    oldRow[i] = newRow[i];
            }

            return oldRow;
        }

        public bool DataRowDelete(DataTable table, object key)
        {
            // Uses Rows.Remove rather than Delete, so no Deleted row is left for a DataAdapter
            // update; only the in-memory table changes. Returns false when there is no primary
            // key, after a message box, or when no row matches.
            if (table.PrimaryKey.Length == 0)
            {
                MessageBox.Show("DataTable에 PrimaryKey가 설정되지 않아 해당 기능을 처리할 수 없습니다.(DataRowDelete)"); return false;
            }
            DataRow oldRow = table.Rows.Find(key);
            if (oldRow == null)
                return false;

            table.Rows.Remove(oldRow);

            return true;
        }

        public bool DataRowDelete(DataTable table, object[] keys)
        {
            // Compound-key form; keys must follow the table's PrimaryKey column order.
            if (table.PrimaryKey.Length == 0)
            {
                MessageBox.Show("DataTable에 PrimaryKey가 설정되지 않아 해당 기능을 처리할 수 없습니다.(DataRowDelete)"); return false;
            }
            DataRow oldRow = table.Rows.Find(keys);
            if (oldRow == null)
                return false;

            table.Rows.Remove(oldRow);

            return true;
        }

        public DbConnection GetDbConnection()
        {
            // Exposes the shared connection. Commands run on it directly skip KeepDbConn, logging
            // and the retry loop.
            return this.DbConnX;
        }

        public DbCommand CreateCommand()
        {
            // Creates a command on the shared connection but does not run or log it here; the
            // caller owns and disposes it.
            return this.DbConnX.CreateCommand();
        }

        public DbTransaction BeginTransaction()
        {
            try
            {
                // Nothing calls KeepDbConn first, so a closed connection makes the provider throw.
                // The error is shown and null is returned.
                return this.DbConnX.BeginTransaction();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "BeginTransaction() Error");
            }

            return null;
        }

        // ------------------------------------------------------------
        // '두 DataTable을 Join'해서 _t1 에 Column을 추가할 때 사용
        // 
        // _t1 : 기본이 되는 DataTable
        // _t2 : _t1 에 Join할 DataTable (PrimaryKey로 검색)
        // _key1 : _t1 의 Join Field Name
        // _joinColumns : _t2 에서 가져오는 Column 목록 
        // ------------------------------------------------------------
        public void JoinTwoTables(DataTable _t1, DataTable _t2, string _key1, string[] _joinColumns)
        {
            // Adds each join column to _t1 with _t2's data type, then for each _t1 row looks up
            // _t2 by the value in _key1 and copies those columns. _t2 needs a primary key for
            // Rows.Find, and a join column already present in _t1 makes Columns.Add throw.
            // Unmatched rows keep DBNull in the new columns. For example, joining orders on CustId
            // with customers keyed by Id and {"Name"} adds Name to every order that has a matching
            // customer.
            for (int i = 0; i < _joinColumns.Length; i++)
                _t1.Columns.Add(_joinColumns[i], _t2.Columns[_joinColumns[i]].DataType);

            DataRow sr;
            foreach (DataRow dr in _t1.Rows)
            {
                sr = _t2.Rows.Find(dr[_key1]);

                if (sr != null)
                {
                    for (int i = 0; i < _joinColumns.Length; i++)
                        dr[_joinColumns[i]] = sr[_joinColumns[i]];
                }
            }
        }

        // 데이터 통신 로그 파일을 만들 준비를 한다.
        public void InitLogWriter(SqlLogWriteType _logType, Int32 _slowTimeSec, bool _isEncrypt, string _cryptoKey = "")
        {
            // 로그파일에 DB User 를 붙이기 위한 처리
            string DbUserOrFileName = string.Empty;
            // The name given to the log writer is DbUser when it is not the empty string.
            // Otherwise, for MDB, it is DbHost's file name without its extension, with DbHost
            // treated as a file path; in all other cases it is an empty string.
            if (DbUser != string.Empty)
            {
                DbUserOrFileName = DbUser;
            }
            else if (this.m_eDbKind == DbTypes.MDB)
            {
                DbUserOrFileName = System.IO.Path.GetFileNameWithoutExtension(this.DbHost);
            }

            this.m_logWriter.Init(_logType, _slowTimeSec, _isEncrypt, DbUserOrFileName, _cryptoKey);
        }

        public abstract bool CheckOpenDB(string _host, string _db, string _id, string _passwd);

        public abstract bool OpenDB(string _host, string _db, string _id, string _passwd);

        public abstract bool OpenDB(string _host, string _db, string _id, string _passwd, string _additionConnString);

        public abstract bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString);

        public abstract bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString, bool _isReadOnly);

        public abstract bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString, bool _isReadOnly, string _port);

        /// <summary>
        /// Returns String.Empty for string columns, 0.0 for Double, and DBNull.Value for every
        /// other type, including other numeric types such as Int32 or Decimal.
        /// </summary>
        public Object GetDbNotNullValue(Type _columnDataType)
        {
            if (_columnDataType == typeof(String))
                return String.Empty;
            else if (_columnDataType == typeof(Double))
                return 0.0d;
            else
                return DBNull.Value;
        }

        public void MsgLogWrite(string msg)
        {
            // Writes a plain message through the SQL log writer, with an empty result, zero
            // duration and the non-modifying flag.
            this.m_logWriter.Write(msg, string.Empty, TimeSpan.Zero, false);
        }

        public DataTable GetDbSchema(string _collectionName, string _tableName)
        {
            // The table name goes in the third restriction slot and the others are left null. What
            // each slot means is defined per collection by the provider.
            string[] restrictions = { null, null, _tableName, null };
            return this.DbConnX.GetSchema(_collectionName, restrictions);
        }

        public DataTable GetDbSchema(string _collectionName)
        {
            return this.DbConnX.GetSchema(_collectionName);
        }

        public bool AddColumn(bool _checkExist, string _tableName, string _columnName, string _columnType)
        {
            // Defaults to allowing NULLs, with no default value and no comment; the abstract
            // overload does the work.
            return this.AddColumn(_checkExist, _tableName, _columnName, _columnType, true, String.Empty, String.Empty);
        }

        public bool AddColumn(bool _checkExist, string _tableName, string _columnName, string _columnType, string _defaultValue)
        {
            // Same defaults as above, except that the given default value is passed through.
            return this.AddColumn(_checkExist, _tableName, _columnName, _columnType, true, _defaultValue, String.Empty);
        }

        // 자동 Ping 기능 시작
        // DB 커넥션이 연결돼 있을 경우 마지막 SQL 실행 시간에서 60초 경과하면 DbPing을 요청
        // _pingInterval : Ping Timer가 Tick 되는 간격
        // _waitTimeOut : 통신시간 초과로 간주돼 DB와의 연결을 끊는 기준이 되는 시간 [Zero 값이면 무시]
        public void StartAutoDbPing(TimeSpan _pingInterval, TimeSpan _waitTimeOut)
        {
            // Stored before the timer restarts, so the next tick already uses the new limit.
            this.m_waitTimeOut = _waitTimeOut;

            // The handler is attached only when the timer is created; later calls stop, retime and
            // restart the same timer. A DispatcherTimer ticks on the dispatcher of the thread that
            // created it, so any ping or close it causes runs on that thread.
            if (this.m_pingTimer == null)
            {
                this.m_pingTimer = new DispatcherTimer();
                this.m_pingTimer.Tick += new EventHandler(pingTimer_Tick);
            }
            else
            {
                this.m_pingTimer.Stop();
            }

            this.m_pingTimer.Interval = _pingInterval;
            this.m_pingTimer.Start();
        }

        void pingTimer_Tick(object sender, EventArgs e)
        {
            // Checks run in order: nothing run yet, no connection, not open, or idle 60 seconds or
            // less; any of these skips the tick. With a 30-second interval and a ten-minute limit,
            // idle 45 seconds does nothing, idle 90 seconds pings, and idle ten minutes or more
            // closes with pool clearing.
            if (LastQueryTime == DateTime.MinValue)
                return;

            if (DbConnX == null)
                return;

            if (DbConnX.State != ConnectionState.Open)
                return;

            TimeSpan diff = DateTime.Now - LastQueryTime;
            if (diff.TotalSeconds <= 60)
                return;

            if (this.m_waitTimeOut > TimeSpan.Zero && this.m_waitTimeOut <= diff)
            {
                // After closing, later ticks stop at the state check until something reopens the
                // connection, which the next query does through KeepDbConn.
                CloseDB();
                return;
            }

            // The ping's result is not checked here.
            DbPing();
        }

        // 자동 Ping 기능 정지
        public void StopAutoDbPing()
        {
            // Only stops the timer; the handler and the wait limit stay, so StartAutoDbPing can
            // restart it.
            if (this.m_pingTimer == null)
                return;

            this.m_pingTimer.Stop();
        }



        // ==INHERITANCE METHOD==
        //
        // 특별하게 Database 클래스에서 반드시 하위속성으로 만들어서 구현해야하는 메소드.
        //


        // 특수 SQL(MsSQL의 SELECT TOP) 을 확장 SQL으로 변환
        public abstract string MakeSqlLimit(string sSQL, int nLimit);

        // Pool 되어있는 커넥션을 강제로 초기화
        public abstract void DbClearPool();

        public abstract DbParameter CreateDbParameter();

        public abstract DbParameter CreateDbParameter(string _parameterName, object value);

        /// <summary>
        /// Provider-neutral parameter types passed to CreateDbParameter. The members have explicit,
        /// non-consecutive numbers, so renumbering or reordering them changes the values subclasses
        /// receive.
        /// </summary>
        public enum CommonDbType
        {
            VarChar = 0,
            Binary = 1,
            Decimal = 7,
            Byte = 2,
            Date = 5,
            DateTime = 6,
            Double = 8,
            Int16 = 10,
            Int32 = 11,
            Int64 = 12,
            Single = 15,
            Time = 17
        }

        public abstract DbParameter CreateDbParameter(string _parameterName, CommonDbType _dbType);

        public abstract DbParameter CreateDbParameter(string _parameterName, CommonDbType _dbType, int size);

        /// <summary>
        /// GetDataTable fills the adapter returned here, creating a new one for each call with the
        /// SQL it was given.
        /// </summary>
        public abstract DbDataAdapter CreateDataAdapter(string sSQL);

        public abstract int GetLastInsertID();

        public abstract bool AddColumn(bool _checkExist, string _tableName, string _columnName, string _columnType, bool _allowNull, string _defaultValue, string _comment);

        // 해당 Table의 존재여부 확인
        public abstract bool IsExistTable(string _tableName);

        // 해당 Column의 존재여부 확인
        public abstract bool IsExistColumn(string _tableName, string _columnName);

        // SQL엔진에 적합한 Escape Sequence 처리기능
        public abstract string AddSlashes(string sData);

        // DB와 통신 시 사용되는 ping 함수
        public abstract bool DbPing();

        // 해당 Table에 Row가 1개 이상 있는지 체크함
        public abstract bool IsExistRow(string _table);

        /// <summary>
        /// IsUniq calls this overload with a condition that already holds the field comparison and
        /// any extra filter.
        /// </summary>
        public abstract bool IsExistRow(string _table, string _sqlWhere);

        public abstract bool IsExistRow(string _table, string fieldName, string fieldValue, bool isNumeric);

        // PROCESS LIST에 있는 모든 유저의 숫자
        // _aliveSleepTime : 기준이 되는 Busy한 유저의 SLEEP 시간 
        // _bCheckRalnetia : MajiNote용 Mjsoft의 IP가 존재하는지 체크
        public abstract Int32 GetConnectUsersCount(Int32 _aliveSleepTime, bool _bCheckRalnetia = true);

        // 현재 DB가 사용하는 SQL 규칙을 다른 DB의 규칙으로 자동 변환
        public abstract string ConvertSqlSyntax(string _sql);

        // 현재 DB의 CONNECTION ID 알아낸다.
        public abstract Int32 GetConnectionID();
    }
}
