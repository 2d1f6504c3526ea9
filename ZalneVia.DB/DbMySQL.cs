/*
 * Adapts the shared Database base class to MySQL. It builds a utf8 connection string from host,
 * database, user, password and port, hands it to the base OpenDB, and supplies MySQL parameters,
 * adapters, LIMIT paging, backslash escaping and information_schema lookups. Every OpenDB overload
 * funnels into the eight-argument one, which records host, database and user before connecting.
 * Table, column and row checks all end in IsExistRow, which runs a one-row SELECT through
 * MakeSqlLimit and ExecuteScalar and takes an empty result string as no row.
 */
using System;
using System.Data;
using System.Data.Common;

using MySql.Data.MySqlClient;

namespace ZalneVia.DB
{
    public sealed class DbMySQL : Database
    {
        /// <summary>
        /// Kept as a string so it can stand in for an empty _port before UInt32.Parse; CheckOpenDB
        /// always uses it.
        /// </summary>
        public const string DEFAULT_PORT = "3306";

        public DbMySQL()
        {
            // Subscribing in the constructor makes the read-only session step run for every open
            // made through this instance.
            DbConnX = new MySqlConnection();
            m_eDbKind = DbTypes.MySQL;
            DbOpend += DbMySQL_DbOpend;
        }

        private string GetConnectionString(string _host, string _db, string _id, string _passwd, string _port)
        {
            MySqlConnectionStringBuilder connStrBuilder = new MySqlConnectionStringBuilder();
            connStrBuilder.Server = _host;
            connStrBuilder.Database = _db;
            connStrBuilder.UserID = _id;
            connStrBuilder.Password = _passwd;
            // A null or empty port falls back to 3306; other text must parse as an unsigned 32-bit
            // number, so "abc" throws FormatException and "-1" OverflowException.
            connStrBuilder.Port = UInt32.Parse(string.IsNullOrEmpty(_port) ? DEFAULT_PORT : _port);
            connStrBuilder.CharacterSet = "utf8";
            return connStrBuilder.ConnectionString;
        }

        public override bool CheckOpenDB(string _host, string _db, string _id, string _passwd)
        {
            // Tests credentials on a separate short-lived connection, leaving DbConnX untouched;
            // any exception, from a wrong password to an unreachable host, gives false.
            MySqlConnection connTest = new MySqlConnection(GetConnectionString(_host, _db, _id, _passwd, DEFAULT_PORT));
            try {
                connTest.Open();
                return true;
            }
            catch (Exception) {
                return false;
            }
            finally {
                // Runs whether Open succeeded or threw, so a half-opened test connection is still
                // closed.
                if (connTest.State != ConnectionState.Closed) {
                    connTest.Close();
                }
            }
        }

        public override bool OpenDB(string _host, string _db, string _id, string _passwd)
        {
            return OpenDB(_host, _db, _id, _passwd, false, string.Empty, false);
        }

        public override bool OpenDB(string _host, string _db, string _id, string _passwd, string _additionConnString)
        {
            return OpenDB(_host, _db, _id, _passwd, false, _additionConnString, false);
        }

        public override bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString)
        {
            return OpenDB(_host, _db, _id, _passwd, _isSilent, _additionConnString, false);
        }

        public override bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString, bool _isReadOnly)
        {
            return OpenDB(_host, _db, _id, _passwd, _isSilent, _additionConnString, _isReadOnly, DEFAULT_PORT);
        }

        public override bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString, bool _isReadOnly, string _port)
        {
            this.DbHost = _host;
            this.DbName = _db;
            this.DbUser = _id;

            // Extra options follow the built string with exactly one separator, since a leading
            // ';' is trimmed: "Pooling=false" and ";Pooling=false" both give "...;Pooling=false".
            string connString = GetConnectionString(_host, _db, _id, _passwd, _port);
            if (!string.IsNullOrEmpty(_additionConnString)) {
                connString += ";" + _additionConnString.TrimStart(';');
            }

            // The password goes only into the connection string; unlike host, database and user it
            // is not stored on the instance here.
            return base.OpenDB(connString, _isSilent, _isReadOnly);
        }

        // 연결이 열릴 때마다(자동 재연결 포함) 읽기 전용이면 이 세션에서 쓰기를 막는다.
        private void DbMySQL_DbOpend(object sender, DbOpendEventArgs e)
        {
            if (IsReadOnly) {
                // Sets the access mode for later transactions in this session, so writes on this
                // connection are rejected by the server.
                ExecuteNonQuerySilent("SET SESSION TRANSACTION READ ONLY");
            }
        }

        public override void DbClearPool()
        {
            // Clears only the pool that this connection's string belongs to.
            MySqlConnection.ClearPool((MySqlConnection)this.DbConnX);
        }

        public override string MakeSqlLimit(string _sql, int _limit)
        {
            // Appends the clause, so _sql must end where LIMIT may follow: "SELECT 1 FROM t" with
            // 1 gives "SELECT 1 FROM t LIMIT 1".
            return _sql + " LIMIT " + _limit.ToString();
        }

        public override DbParameter CreateDbParameter()
        {
            return new MySqlParameter();
        }

        public override DbParameter CreateDbParameter(string name, object value)
        {
            return new MySqlParameter(name, value);
        }

        public override DbParameter CreateDbParameter(string _parameterName, CommonDbType _dbType)
        {
            MySqlParameter param = new MySqlParameter();
            param.ParameterName = _parameterName;
            param.DbType = (DbType)_dbType;     // CommonDbType 은 System.Data.DbType 과 같은 번호

            return param;
        }

        public override DbParameter CreateDbParameter(string _parameterName, CommonDbType _dbType, int _size)
        {
            DbParameter param = CreateDbParameter(_parameterName, _dbType);
            param.Size = _size;

            return param;
        }

        public override DbDataAdapter CreateDataAdapter(string sSQL)
        {
            return new MySqlDataAdapter(sSQL, (MySqlConnection)this.DbConnX);
        }

        public override int GetLastInsertID()
        {
            // MySQL keeps LAST_INSERT_ID per connection, so this reflects the last insert on this
            // connection; an empty result gives 0.
            string value = ExecuteScalar("SELECT LAST_INSERT_ID()");

            if (value == string.Empty) {
                return 0;
            }
            return Convert.ToInt32(value);
        }

        public override bool AddColumn(bool _checkExist, string _tableName, string _columnName, string _columnType, bool _allowNull, string _defaultValue, string _comment)
        {
            // With _checkExist an existing column counts as success and no ALTER runs; without it
            // the server rejects the duplicate column.
            if (_checkExist) {
                if (IsExistColumn(_tableName, _columnName)) return true;
            }

            // Names are wrapped in backticks, while the type and default go in as given, so a text
            // default must carry its own quotes: "'N'" yields DEFAULT 'N'.
            string query = string.Format("ALTER TABLE `{0}` ADD COLUMN `{1}` {2} {3}",
                                         _tableName, _columnName, _columnType, _allowNull ? "NULL" : "NOT NULL");

            if (_defaultValue != string.Empty) {
                query += " DEFAULT " + _defaultValue;
            }

            if (_comment != string.Empty) {
                // The comment text is escaped so quotes inside it stay within the literal.
                query += string.Format(" COMMENT '{0}'", AddSlashes(_comment));
            }

            // Only a negative count from ExecuteNonQuery means failure; zero or more counts as
            // success.
            if (this.ExecuteNonQuery(query) < 0) return false;

            return true;
        }

        public override bool IsExistTable(string _tableName)
        {
            // DATABASE() limits the search to the schema of the current connection, so a
            // same-named table elsewhere does not count.
            return IsExistRow("information_schema.TABLES",
                string.Format("TABLE_SCHEMA = DATABASE() AND TABLE_NAME = '{0}'", AddSlashes(_tableName)));
        }

        public override bool IsExistColumn(string _tableName, string _columnName)
        {
            return IsExistRow("information_schema.COLUMNS",
                string.Format("TABLE_SCHEMA = DATABASE() AND TABLE_NAME = '{0}' AND COLUMN_NAME = '{1}'", AddSlashes(_tableName), AddSlashes(_columnName)));
        }

        /// <summary>
        /// MySQL 문자열 안에서 특수문자(', ", \ 등) 앞에 \ 를 붙입니다.
        /// </summary>
        /// <param name="sData"></param>
        /// <returns></returns>
        public override string AddSlashes(string sData)
        {
            if (string.IsNullOrEmpty(sData)) return string.Empty;

            // Null and empty both give string.Empty, so callers can embed the result straight into
            // a quoted literal.
            return MySqlHelper.EscapeString(sData);
        }

        public override bool DbPing()
        {
            return ((MySqlConnection)this.DbConnX).Ping();
        }

        public override bool IsExistRow(string _table)
        {
            // 1=1 matches every row, so this asks whether the table has any row at all.
            return IsExistRow(_table, "1=1");
        }

        public override bool IsExistRow(string _table, string _sqlWhere)
        {
            // For table "t" and "id = 5" this builds "SELECT 1 FROM t WHERE id = 5 LIMIT 1", so at
            // most one row is fetched.
            string sql = MakeSqlLimit(string.Format("SELECT 1 FROM {0} WHERE {1}", _table, _sqlWhere), 1);

            return ExecuteScalar(sql) != string.Empty;
        }

        public override bool IsExistRow(string _table, string fieldName, string fieldValue, bool isNumeric)
        {
            string sWhere;
            if (isNumeric) {
                // A numeric value goes in unquoted and unescaped, so it must already be valid SQL
                // number text.
                sWhere = string.Format("{0} = {1}", fieldName, fieldValue);
            }
            else {
                sWhere = string.Format("{0} = '{1}'", fieldName, AddSlashes(fieldValue));
            }

            return IsExistRow(_table, sWhere);
        }

        // 이 DB에 접속된 프로세스 수 (SLEEP 상태로 _aliveSleepTime 초를 넘긴 프로세스는 살아있지 않은 것으로 본다)
        public override int GetConnectUsersCount(int _aliveSleepTime, bool _bCheckRalnetia = true)
        {
            // A process counts when it is running a command or has been idle at most
            // _aliveSleepTime seconds: with 60, one sleeping 45 s counts and one sleeping 90 s
            // does not.
            string sql = string.Format(
                "SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE DB = DATABASE() AND (COMMAND <> 'Sleep' OR TIME <= {0})",
                _aliveSleepTime);

            string value = ExecuteScalar(sql);
            if (value == string.Empty) {
                return 0;
            }
            return Convert.ToInt32(value);
        }

        public override string ConvertSqlSyntax(string _sql)
        {
            // 프로그램의 SQL은 MySQL 문법으로 작성되어 있으므로 변환하지 않는다.
            return _sql;
        }

        public override int GetConnectionID()
        {
            MySqlConnection conn = (MySqlConnection)this.DbConnX;
            // Gives -1 while closed; otherwise the server thread id of this session, the value
            // CONNECTION_ID() returns.
            if (conn.State != ConnectionState.Open) {
                return -1;
            }
            return conn.ServerThread;
        }
    }
}
