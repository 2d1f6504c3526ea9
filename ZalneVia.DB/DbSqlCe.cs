/*
 * Adapts the shared Database base class to SQL Server Compact .sdf files, where the host argument
 * is the file path. Only that path, the password and an optional read-only Mode go into the
 * connection string; database name and user are just recorded and the port is dropped. All OpenDB
 * overloads end in the seven-argument one. Row checks count rows through the base GetRowCount, and
 * MySQL-style SQL is partly rewritten by ConvertSqlSyntax. Where the engine has no counterpart,
 * members give fixed results: DbPing true, GetConnectionID 0, and GetConnectUsersCount 1 or 0 by
 * IsOpenedDB.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;

namespace ZalneVia.DB
{
    public sealed class DbSqlCe : Database
    {
        public DbSqlCe()
        {
            DbConnX = new SqlCeConnection();
            m_eDbKind = DbTypes.SqlCe;
        }

        /// <summary>
        /// DbConnectionStringBuilder quotes values where needed, so a path containing ';' stays one
        /// value.
        /// </summary>
        private string GetConnectionString(string _host, string _passwd, bool _isReadOnly)
        {
            DbConnectionStringBuilder connStrBuilder = new DbConnectionStringBuilder();
            connStrBuilder["Data Source"] = _host;
            connStrBuilder["Password"] = _passwd;
            if (_isReadOnly) {
                // Read-only is enforced by the engine's file mode here, where the MySQL class uses
                // a session statement.
                connStrBuilder["Mode"] = "Read Only";
            }
            return connStrBuilder.ConnectionString;
        }

        public override bool CheckOpenDB(string _host, string _db, string _id, string _passwd)
        {
            // The test opens without read-only mode; only the path and password affect it.
            SqlCeConnection connTest = new SqlCeConnection(GetConnectionString(_host, _passwd, false));
            try {
                connTest.Open();
                return true;
            }
            catch (Exception) {
                return false;
            }
            finally {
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
            this.DbHost = _host;
            this.DbName = _db;
            this.DbUser = _id;

            // Extra options follow with one ';' separator after trimming any leading ';', and
            // _isReadOnly goes both into Mode and to the base.
            return base.OpenDB(GetConnectionString(_host, _passwd, _isReadOnly) + (string.IsNullOrEmpty(_additionConnString) ? string.Empty : ";" + _additionConnString.TrimStart(';')), _isSilent, _isReadOnly);
        }

        // .sdf 파일에는 포트가 없다.
        public override bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString, bool _isReadOnly, string _port)
        {
            return OpenDB(_host, _db, _id, _passwd, _isSilent, _additionConnString, _isReadOnly);
        }

        /// <summary>
        /// Left empty, so clearing the pool has no effect for .sdf files.
        /// </summary>
        public override void DbClearPool()
        {
        }

        public override string MakeSqlLimit(string _sql, int _limit)
        {
            // Finds the first SELECT, ignoring case; the anchored regex then measures SELECT plus
            // an optional DISTINCT, and subtracting 6 lets Insert(ipo + 6) land right after that
            // match. For "select distinct a from t" with 5: match length 15, ipo 0+15-6 = 9,
            // insert at 15, giving "select distinct TOP (5) a from t". SQL without SELECT comes
            // back unchanged.
            var ipo = _sql.IndexOf("SELECT", StringComparison.InvariantCultureIgnoreCase);
            if (ipo == -1) return _sql;
            ipo += System.Text.RegularExpressions.Regex.Match(_sql.Substring(ipo), @"^SELECT(\s+DISTINCT\b)?", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length - 6;   // TOP 은 DISTINCT 뒤에 온다.
            return _sql.Insert(ipo + 6, " TOP (" + _limit.ToString() + ")");
        }

        public override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        public override DbParameter CreateDbParameter(string name, object value)
        {
            return new SqlCeParameter(name, value);
        }

        public override DbParameter CreateDbParameter(string _parameterName, CommonDbType _dbType)
        {
            SqlCeParameter param = new SqlCeParameter();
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
            return new SqlCeDataAdapter(sSQL, (SqlCeConnection)this.DbConnX);
        }

        public override int GetLastInsertID()
        {
            // @@IDENTITY is the last identity value made on this connection; an empty result gives
            // 0.
            string value = ExecuteScalar("SELECT @@IDENTITY");

            if (value == string.Empty) {
                return 0;
            }
            return Convert.ToInt32(value);
        }

        public override bool AddColumn(bool _checkExist, string _tableName, string _columnName, string _columnType, bool _allowNull, string _defaultValue, string _comment)
        {
            if (_checkExist) {
                if (IsExistColumn(_tableName, _columnName)) return true;
            }

            // SQL Server Compact 는 컬럼 COMMENT 를 지원하지 않는다.
            string query = string.Format("ALTER TABLE [{0}] ADD [{1}] {2} {3}",
                                         _tableName, _columnName, _columnType, _allowNull ? "NULL" : "NOT NULL");

            if (_defaultValue != string.Empty) {
                query += " DEFAULT " + _defaultValue;
            }

            // Only a negative count means failure, as in the MySQL class.
            if (this.ExecuteNonQuery(query) < 0) return false;

            return true;
        }

        public override bool IsExistTable(string _tableName)
        {
            // Matches by table name alone, with no schema filter as in the MySQL query.
            return IsExistRow("INFORMATION_SCHEMA.TABLES", string.Format("TABLE_NAME = '{0}'", AddSlashes(_tableName)));
        }

        public override bool IsExistColumn(string _tableName, string _columnName)
        {
            return IsExistRow("INFORMATION_SCHEMA.COLUMNS",
                string.Format("TABLE_NAME = '{0}' AND COLUMN_NAME = '{1}'", AddSlashes(_tableName), AddSlashes(_columnName)));
        }

        /// <summary>
        /// '을 ''로 변경합니다.
        /// </summary>
        /// <param name="sData"></param>
        /// <returns></returns>
        public override string AddSlashes(string sData)
        {
            if (string.IsNullOrEmpty(sData)) return string.Empty;

            // Doubling quotes is the T-SQL escape inside '...' literals, so "it's" becomes
            // "it''s"; backslashes are left as they are.
            return sData.Replace("'", "''");
        }

        public override bool DbPing()
        {
            // 로컬 파일 DB 이므로 통신이 끊기지 않는다.
            return true;
        }

        public override bool IsExistRow(string _table)
        {
            // Any row count above zero means a row exists.
            return GetRowCount(_table, "", false) > 0;
        }

        public override bool IsExistRow(string _table, string _sqlWhere)
        {
            return GetRowCount(_table, _sqlWhere, false) > 0;
        }

        public override bool IsExistRow(string _table, string fieldName, string fieldValue, bool isNumeric)
        {
            if (isNumeric) {
                // A numeric value goes in unquoted and unescaped, so it must already be valid SQL
                // number text.
                return IsExistRow(_table, string.Format("{0} = {1}", fieldName, fieldValue));
            }
            return IsExistRow(_table, string.Format("{0} = '{1}'", fieldName, AddSlashes(fieldValue)));
        }

        public override int GetConnectUsersCount(int _aliveSleepTime, bool _bCheckRalnetia = true)
        {
            // .sdf 파일은 이 프로세스만 연다.
            return IsOpenedDB ? 1 : 0;
        }

        public override string ConvertSqlSyntax(string _sql)
        {
            // MySQL 함수를 SQL Server Compact(T-SQL) 함수로 바꾼다.
            string strResult = System.Text.RegularExpressions.Regex.Replace(_sql, "IFNULL\\(", "ISNULL(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Matches only a name directly followed by '(', ignoring case: "ifnull(a, 0) +
            // length(b)" becomes "ISNULL(a, 0) + LEN(b)".
            strResult = System.Text.RegularExpressions.Regex.Replace(strResult, "LENGTH\\(", "LEN(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            return strResult;
        }

        public override int GetConnectionID()
        {
            // Gives 0 whether or not the file is open, where the MySQL class gives -1 when closed.
            return 0;
        }
    }
}
