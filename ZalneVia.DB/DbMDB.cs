/*
 * Adapts the shared Database base to Access .mdb files through OLE DB with the Jet 4.0 provider.
 * The connection is created unopened in the constructor; the OpenDB overloads all funnel into one
 * that builds the connection string, records DbHost (the file path) and calls base.OpenDB. Other
 * overrides supply parameters, adapters, schema checks, quote escaping and the last identity
 * value, and GetConnectUsersCount counts users of the file through a native library using that
 * stored path. ConvertSqlSyntax rewrites MySQL-style SELECT text into Access syntax, renaming
 * functions and then turning CONCAT into & and nesting multiple JOINs in parentheses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using System.Windows;

using System.Runtime.InteropServices;

namespace ZalneVia.DB
{
    public sealed class DbMDB : Database
    {
        // https://support.microsoft.com/en-us/kb/300651?wa=wsignin1.0
        // OLE DB Jet 사용해서 MDB 파일 사용중인 PC 목록 조회하기
        [DllImport("msldbusr.dll", CharSet = CharSet.Ansi)]
        static extern int LDBUser_GetUsers(
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] ref string[] users,
            String file, int options);

        /// <summary>
        /// The connection has no connection string until OpenDB runs.
        /// </summary>
        public DbMDB()
        {
            DbConnX = new OleDbConnection();
            m_eDbKind = DbTypes.MDB;
        }

        /// <summary>
        /// Opens a throwaway connection only to test the path and password, and closes it in
        /// finally. _db and _id are ignored, and DbConnX is not touched.
        /// </summary>
        public override bool CheckOpenDB(string _host, string _db, string _id, string _passwd)
        {
            OleDbConnectionStringBuilder connStrBuilder = new OleDbConnectionStringBuilder();
            connStrBuilder["Provider"] = "Microsoft.Jet.OLEDB.4.0";
            connStrBuilder["Data Source"] = _host;
            connStrBuilder["Jet OLEDB:Database Password"] = _passwd;

            OleDbConnection connTest = new OleDbConnection(connStrBuilder.ConnectionString);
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

        /// <summary>
        /// Shorter overloads default to not silent, no extra connection text and not read-only.
        /// </summary>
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

        /// <summary>
        /// _host is the .mdb file path. Extra text is appended after one ";" with its own leading
        /// semicolons trimmed, so ";;X=1" becomes ";X=1". DbHost is set here because
        /// GetConnectUsersCount reads it later.
        /// </summary>
        public override bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString, bool _isReadOnly)
        {
            OleDbConnectionStringBuilder connStrBuilder = new OleDbConnectionStringBuilder();
            connStrBuilder["Provider"] = "Microsoft.Jet.OLEDB.4.0";
            connStrBuilder["Data Source"] = _host;
            connStrBuilder["Jet OLEDB:Database Password"] = _passwd;
            if (_isReadOnly) {
                connStrBuilder["Mode"] = "Read";
            }

            this.DbHost = _host;
            this.DbName = _db;
            this.DbUser = _id;

            return base.OpenDB(connStrBuilder.ConnectionString + (string.IsNullOrEmpty(_additionConnString) ? string.Empty : ";" + _additionConnString.TrimStart(';')), _isSilent, _isReadOnly);
        }

        // .mdb 파일에는 포트가 없다.
        public override bool OpenDB(string _host, string _db, string _id, string _passwd, bool _isSilent, string _additionConnString, bool _isReadOnly, string _port)
        {
            // The port is dropped.
            return OpenDB(_host, _db, _id, _passwd, _isSilent, _additionConnString, _isReadOnly);
        }

        /// <summary>
        /// Left empty, so clearing the pool does nothing for this type.
        /// </summary>
        public override void DbClearPool()
        {
        }

        /// <summary>
        /// Access has no LIMIT, so TOP n goes after SELECT, or after its DISTINCT or DISTINCTROW.
        /// For example, "SELECT DISTINCT a FROM t" with 10: the regex matches 15 characters, ipo
        /// becomes 0+15-6=9, and insertion at 15 gives "SELECT DISTINCT TOP 10 a FROM t". Only the
        /// first SELECT is changed, and text with no SELECT is returned unchanged.
        /// </summary>
        public override string MakeSqlLimit(string _sql, int _limit)
        {
            var ipo = _sql.IndexOf("SELECT", StringComparison.InvariantCultureIgnoreCase);
            if (ipo == -1) return _sql;
            ipo += System.Text.RegularExpressions.Regex.Match(_sql.Substring(ipo), @"^SELECT(\s+DISTINCT(ROW)?\b)?", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length - 6;   // TOP 은 DISTINCT 뒤에 온다.
            return _sql.Insert(ipo + 6, " TOP " + _limit.ToString());
        }

        public override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        public override DbParameter CreateDbParameter(string name, object value)
        {
            return new OleDbParameter(name, value);
        }

        public override DbParameter CreateDbParameter(string _parameterName, CommonDbType _dbType)
        {
            OleDbType oleDbType = GetDbTypeConvert(_dbType);

            return new OleDbParameter(_parameterName, oleDbType);
        }

        public override DbParameter CreateDbParameter(string _parameterName, CommonDbType _dbType, int _size)
        {
            OleDbType oleDbType = GetDbTypeConvert(_dbType);

            return new OleDbParameter(_parameterName, oleDbType, _size);
        }

        /// <summary>
        /// Unlisted types fall back to VarChar. DateTime maps to OleDbType.Date, while Date and
        /// Time map to DBDate and DBTime.
        /// </summary>
        private OleDbType GetDbTypeConvert(CommonDbType _dbType)
        {
            OleDbType oleDbType = OleDbType.VarChar;

            switch (_dbType) {
                case CommonDbType.Decimal:
                    oleDbType = OleDbType.Decimal;
                    break;
                case CommonDbType.Byte:
                    oleDbType = OleDbType.TinyInt;
                    break;
                case CommonDbType.Int16:
                    oleDbType = OleDbType.SmallInt;
                    break;
                case CommonDbType.Int32:
                    oleDbType = OleDbType.Integer;
                    break;
                case CommonDbType.Double:
                    oleDbType = OleDbType.Double;
                    break;
                case CommonDbType.Int64:
                    oleDbType = OleDbType.BigInt;
                    break;
                case CommonDbType.Date:
                    oleDbType = OleDbType.DBDate;
                    break;
                case CommonDbType.Time:
                    oleDbType = OleDbType.DBTime;
                    break;
                case CommonDbType.DateTime:
                    oleDbType = OleDbType.Date;
                    break;
                case CommonDbType.Binary:
                    oleDbType = OleDbType.Binary;
                    break;
                case CommonDbType.VarChar:
                    oleDbType = OleDbType.VarChar;
                    break;
            }

            return oleDbType;
        }

        public override DbDataAdapter CreateDataAdapter(string sSQL)
        {
            // The adapter runs on this instance's connection, which must be open before it fills.
            return new OleDbDataAdapter(sSQL, (OleDbConnection)this.DbConnX);
        }

        public override bool AddColumn(bool _checkExist, string _tableName, string _columnName, string _columnType, bool _allowNull, string _defaultValue, string _comment)
        {
            string query, allowNull;
            string defaultClause = string.Empty;

            // An existing column counts as success.
            if (_checkExist) {
                if (IsExistColumn(_tableName, _columnName)) return true;
            }

            allowNull = (_allowNull) ? "NULL" : "NOT NULL";

            if (_defaultValue == string.Empty) {
                defaultClause = " DEFAULT ''";
            }
            else {
                // Single quotes in the default are turned into double quotes, e.g. 'abc' becomes
                // "abc", before it goes into the DDL.
                defaultClause = " DEFAULT " + _defaultValue.Replace('\'', '"');
            }

            query = string.Format("ALTER TABLE `{0}` ADD COLUMN `{1}` {2} {3}{4}",
                                                        _tableName, _columnName, _columnType, allowNull, defaultClause);

            // A negative result from ExecuteNonQuery is treated as failure.
            if (this.ExecuteNonQuery(query) < 0) return false;

            // evevn table에서 모든 index를 제거하였을 때 defalut 설정된 값이 null로 수정됨.
            if (_defaultValue != string.Empty && _defaultValue != "NULL") {
                // Writes the default, with its original quotes, into rows where the new column is
                // NULL. This runs only when a non-empty default other than "NULL" was given.
                query = string.Format("UPDATE `{0}` SET `{1}` = {2} WHERE `{1}` IS NULL", _tableName, _columnName, _defaultValue);
                this.ExecuteNonQuery(query);
            }

            return true;
        }

        /// <summary>
        /// zzz_history에 특수문자를 사용하여 수정함
        /// </summary>
        /// <param name="_tableName"></param>
        /// <returns></returns>
        public override bool IsExistTable(string _tableName)
        {
            // The third restriction slot is the table name, so any returned row means the table
            // exists.
            DataTable schema = DbConnX.GetSchema("Tables", new string[] { null, null, _tableName, null });

            bool result = schema.Rows.Count > 0;
            schema.Dispose();

            return result;
        }

        public override bool IsExistColumn(string _tableName, string _columnName)
        {
            DataTable schema = this.DbConnX.GetSchema("Columns", new string[] { null, null, _tableName, null });

            // Filters the Columns schema rows in memory by the column name.
            bool result = schema.Select(string.Format("COLUMN_NAME='{0}'", _columnName)).Length > 0;
            schema.Dispose();

            return result;
        }

        /// <summary>
        /// '을 ''로 변경합니다.
        /// </summary>
        /// <param name="sData"></param>
        /// <returns></returns>
        public override string AddSlashes(string sData)
        {
            // Null or empty input yields "".
            if (string.IsNullOrEmpty(sData)) return string.Empty;

            // Cuts the text at the first NUL, but only when it is not at position 0.
            if (sData.IndexOf('\0') > 0) {
                sData = sData.Substring(0, sData.IndexOf('\0'));
            }

            // For example, "a'b" becomes "a''b" for use inside a quoted SQL literal.
            sData = sData.Replace("'", "''");
            
            return sData;
        }

        public override int GetLastInsertID()
        {
            // Insert 하기 전에 같은 커넥션으로 다른 SQL이 실행된 경우에는 사용하면 안됨.

            object objID;

            // @@Identity is read on the same connection, so it reflects the last insert made
            // through it.
            DbCommand objCommand = this.DbConnX.CreateCommand();
            string strSQL = "SELECT @@Identity";
            objCommand.CommandText = strSQL;

            try {
                objID = objCommand.ExecuteScalar();

                // No identity gives 0, and so does any error, after a message box is shown.
                if (objID == null || objID == DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToInt32(objID);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message + "\r\n" + strSQL, "GetLastInsertID Error");
                return 0;
            }
            finally {
                objCommand.Dispose();
            }
        }

        public override bool DbPing()
        {
            // Reports success without contacting the file.
            return true;
        }

        public override bool IsExistRow(string _table)
        {
            // Counts rows through GetRowCount with an empty condition and tests for more than
            // zero.
            if (GetRowCount(_table, "", false) > 0) return true;
            return false;
        }

        public override bool IsExistRow(string _table, string _sqlWhere)
        {
            if (GetRowCount(_table, _sqlWhere, false) > 0) return true;
            return false;
        }

        public override bool IsExistRow(string _table, string fieldName, string fieldValue, bool isNumeric)
        {
            string sWhere;
            // Numeric values are inserted bare. Text is escaped and quoted, e.g. ("code", "A'1")
            // gives "code = 'A''1'".
            if (isNumeric) {
                sWhere = string.Format("{0} = {1}", fieldName, fieldValue);
            }
            else {
                sWhere = string.Format("{0} = '{1}'", fieldName, AddSlashes(fieldValue));
            }

            if (GetRowCount(_table, sWhere, false) > 0) return true;
            return false;
        }

        public override int GetConnectUsersCount(int _aliveSleepTime, bool _bCheckRalnetia = true)
        {
            // Both arguments are ignored, and the count comes from the file path stored by OpenDB.
            return GetCountLdbUsers(DbHost);
        }

        public static string[] GetLdbUsers(string _mdbFilePath)
        {
            // The native call fills at most 255 names; option 2 is passed unchanged.
            string[] usersFound = new string[255];
            int result = LDBUser_GetUsers(ref usersFound, _mdbFilePath, 2);

            // A result of zero or below gives null, not an empty array.
            if (result <= 0) {
                return null;
            }

            // The array is trimmed to the number of names returned.
            Array.Resize<string>(ref usersFound, result);

            for (int i = 0; i < result; i++) {
                // Each name's UTF-16 bytes are reread in the system default code page.
                byte[] sz = Encoding.Unicode.GetBytes(usersFound[i]);
                usersFound[i] = Encoding.Default.GetString(sz);
            }

            return usersFound;
        }

        public static int GetCountLdbUsers(string _mdbFilePath)
        {
            string[] users = GetLdbUsers(_mdbFilePath);

            // A null list from GetLdbUsers counts as 0 users.
            if (users == null) {
                return 0;
            }
            else {
                return users.Length;
            }
        }

        public override string ConvertSqlSyntax(string _sql)
        {
            //http://support.microsoft.com/kb/269241/ko
            // ACCESS DB에서는 연산자가 지원되지 않습니다

            if (_sql.IndexOf("SELECT", StringComparison.InvariantCultureIgnoreCase) == -1) {
                return _sql;
            }

            // If any of these constructs appears, a message is shown and the SQL is returned
            // unchanged.
            string[] notSupport = new string[] { " WHEN ", "CAST(", "IFNULL", "RIGHT JOIN", "REGEXP" };
            for (int i = 0; i < notSupport.Length; i++) {
                if (_sql.IndexOf(notSupport[i], StringComparison.InvariantCultureIgnoreCase) >= 0) {
                    MessageBox.Show(string.Format("MDB용 SQL 자동변환 불가!\n'{0}' 문이 포함된 SQL은 변환할 수 없습니다.\n\n{1}", notSupport[i], _sql), "SQL 자동변환 불가");
                    return _sql;
                }
            }

            string strResult = _sql;

            // " IF(" needs a leading space, so an IF right after "(" is not renamed.
            strResult = System.Text.RegularExpressions.Regex.Replace(strResult, " IF\\(", " IIF(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            strResult = System.Text.RegularExpressions.Regex.Replace(strResult, "SUBSTRING\\(", "MID(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            strResult = System.Text.RegularExpressions.Regex.Replace(strResult, "LENGTH\\(", "LEN(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // CONCAT runs before JOIN nesting, and both work on the already-renamed text.
            strResult = ReplaceSqlSyntax_CONCAT(strResult);
            strResult = ReplaceSqlSyntax_JOIN(strResult);

            return strResult;
        }

        // 괄호에 해당하는 끝 인덱스를 구한다.
        private int GetEndBraceIndex(string _text, int startIndex)
        {
            // startIndex must point at the opening parenthesis. For "CONCAT(a,(b))" starting at 6:
            // the count is 1, "(" at 9 makes it 2, ")" at 11 drops it to 1, and ")" at 12 is
            // returned. Parentheses inside quotes are skipped, and -1 means no match.
            bool isInString = false;
            int bracketCount = 0;

            for (int i = startIndex; i < _text.Length; i++) {
                if (_text[i] == '\'') {
                    isInString = !isInString;
                }
                else {
                    if (isInString == false) {
                        if (_text[i] == '(') {
                            bracketCount++;
                        }
                        else if (_text[i] == ')') {
                            if (bracketCount <= 1) {
                                return i;
                            }
                            else {
                                bracketCount--;
                            }
                        }
                    }
                }
            }

            return -1;
        }

        // ACCESS는 IF와 IFNULL 문을 사용하려면 쿼리를 바꾸어야 한다.
        // http://support.microsoft.com/kb/269241/ko
        private string ReplaceSqlSyntax_IF(string _sql)
        {
            return System.Text.RegularExpressions.Regex.Replace(_sql, "IF\\(", "IIF(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        //https://support.microsoft.com/ko-kr/kb/208845
        //CONCAT를 쓰지 않고, & 문으로 바꾸어준다.
        private string ReplaceSqlSyntax_CONCAT(string _sql)
        {
            // For example, "CONCAT(a,'x,y',b)" becomes "a & 'x,y' & b". The outer search restarts
            // at the same index, so a nested CONCAT is converted on the next pass.
            string result = _sql;

            int index = 0;
            while ((index = result.IndexOf("CONCAT(", index, StringComparison.InvariantCultureIgnoreCase)) != -1) {
                // Starts at the "(" of "CONCAT(", whose length minus one points at it.
                int endIndex = GetEndBraceIndex(result, index + "CONCAT(".Length - 1);

                // An unmatched parenthesis stops the conversion, leaving any earlier CONCATs
                // converted.
                if (endIndex == -1) return result;

                // CONCAT() 가 들어있는 것이므로 ) 를 사전에 미리 없앤다.
                result = result.Remove(endIndex, 1);
                // The ")" was removed first, so index still points at "CONCAT(". endIndex then
                // shifts back by those 7 characters.
                result = result.Remove(index, "CONCAT(".Length);
                endIndex -= "CONCAT(".Length;

                // 텍스트 내의 모든 ,를 & 로 바꾸어 준다.
                bool isInString = false;
                int offset = 0;
                int depth = 0;      // 안쪽 함수 괄호의 깊이: 그 안의 , 는 바꾸지 않는다.
                // Only top-level commas outside quotes change. Commas inside nested calls such as
                // MID(a,1,2) are kept by depth.
                for (int i = index; i < endIndex + offset; i++) {
                    if (result[i] == '\'') {
                        isInString = !isInString;
                    }
                    else if (isInString == false) {
                        if (result[i] == '(' || result[i] == ')') {
                            depth += (result[i] == '(') ? 1 : -1;
                        }
                        else if (result[i] == ',' && depth == 0) {
                            // Inserting " & " pushes the comma to i+3, where it is removed. Each
                            // replacement lengthens the range by two, which offset tracks.
                            result = result.Insert(i, " & ");
                            result = result.Remove(i + 3, 1);
                            offset += 2;
                            i += 2; // 두 글자가 증가하였으므로 다음 검색은 그 두 글자 다음이어야 한다 
                        }
                    }
                }
            }
            return result;
        }

        //ACCESS는 INNER JOIN, LEFT JOIN 문의 사용 방법이 다르다.
        //SELECT * FROM a INNER LEFT JOIN b ON a.key = b.key LEFT JOIN c am a.key = c.key;
        //SELECT * FROM ((a INNER LEFT JOIN b ON a.key = b.key) LEFT JOIN c am a.key = c.key);

        //Join 문을 쪼개서 순서와 수를 파악한다.
        //FROM 자리에 디비 수만큼 '(' 를 추가한다. 
        //두번째 Join 에서 ')' 를 입력하고, 세번째 Join 에서 ')' 를 입력한다... 마지막을 제외하고 ')' 를 하나씩 뒤로 미룬다.
        private string ReplaceSqlSyntax_JOIN(string _sql)
        {
            // Access needs each join after the first to be bracketed. The rewrite runs only with
            // exactly one " FROM ", so text with subqueries or no FROM is unchanged.
            List<int> fromStr = new List<int>();
            string strFrom = " FROM ";

            int nowIndex = 0;
            while ((nowIndex = _sql.IndexOf(strFrom, nowIndex, StringComparison.InvariantCultureIgnoreCase)) != -1) {
                fromStr.Add(nowIndex);
                nowIndex += strFrom.Length;
            }

            if (fromStr.Count != 1) {
                return _sql;
            }

            List<int> joinList = new List<int>();
            string[] joinWord = new string[] { "INNER JOIN", "LEFT JOIN" };
            for (int i = 0; i < joinWord.Length; i++) {
                nowIndex = 0;
                while ((nowIndex = _sql.IndexOf(joinWord[i], nowIndex, StringComparison.InvariantCultureIgnoreCase)) != -1) {
                    joinList.Add(nowIndex);
                    nowIndex += joinWord[i].Length;
                }
            }

            // With fewer than two INNER or LEFT JOINs there is nothing to nest.
            if (joinList.Count <= 1) {
                return _sql;
            }

            joinList.Sort();

            // Opens one "(" per join after the first, right after FROM. For "... FROM a INNER JOIN
            // b ON x LEFT JOIN c ON y" this gives "FROM (a INNER JOIN b ON x) LEFT JOIN c ON y".
            string result = _sql.Insert(fromStr[0] + strFrom.Length, new string('(', joinList.Count - 1));

            int offset = joinList.Count - 1;
            for (int i = 1; i < joinList.Count; i++) {
                // Each ")" goes before the character preceding the join keyword, normally a space.
                // offset counts every character already inserted ahead of it.
                result = result.Insert(joinList[i] - 1 + offset, ")");
                offset++;
            }

            return result;
        }
        public override int GetConnectionID()
        {
            // Always 0 for this type.
            return 0; 
        }
    }
}
