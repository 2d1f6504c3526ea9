/*
 * Builds SQL WHERE fragments from a search word, a match operator and one or more field names, and
 * checks a value for uniqueness with a prompt. FillFindOP fills a combo box with operator labels
 * whose code before the colon is what GetFilterSQL expects. GetFilterSQL validates the input, asks
 * GetOPSQL for an escaped operator suffix such as " LIKE '%x%'", and joins it onto every field
 * with OR. When asked to split on spaces, it does this once per word through GetOPSQL_SpaceCut and
 * joins the words with AND. Bad input shows a message box and yields "1 <> 1", a condition that
 * matches no row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

namespace ZalneVia.DB
{
    public static class DatabaseUI
    {
        #region 검색조건 처리
        /// <summary>
        /// Each label begins with the code that GetFilterSQL keeps, e.g. "*s*" or "=", and a
        /// default index at or beyond the item count leaves the selection unchanged.
        /// </summary>
        public static void FillFindOP(ComboBox cmb1, int defidx = 0)
        {
            cmb1.Items.Add("*s*: 검색어를 포함");
            cmb1.Items.Add("s* : 검색어로 시작");
            cmb1.Items.Add("*s : 검색어로 끝남");
            cmb1.Items.Add("=  : 검색어와 일치");

            if (defidx < cmb1.Items.Count) {
                cmb1.SelectedIndex = defidx;
            }
        }

        /// <summary>
        /// Binds key/value pairs so the combo shows each Value and reports the Key as its
        /// SelectedValue.
        /// </summary>
        public static void BindFindKeyCombo(ComboBox cmb1, List<KeyValuePair<string, string>> vdp1, int defidx)
        {
            cmb1.DisplayMemberPath = "Value";
            cmb1.SelectedValuePath = "Key";
            cmb1.ItemsSource = vdp1;

            if (defidx < cmb1.Items.Count) {
                cmb1.SelectedIndex = defidx;
            }

        }

        /// <summary>
        /// Returns a bracketed condition string. For example, fields "a,b", word "x" and opcode
        /// "s*" give "(a LIKE 'x%' OR b LIKE 'x%')".
        /// </summary>
        public static string GetFilterSQL(
            Database.DbTypes _dbType, string _fieldNames, string _findWord,
            string _opcode = "*s*", bool _isNumeric = false, bool _isShowErrorMessage = true,
            bool _isIgnoreSpace = false, bool _isSpaceCut = false
            )
        {
            string sql = "";

            String[] arys;
            int ipo = 0;

            string opsql = "";

            // Accepts a full combo label. For "=  : 검색어와 일치" the colon is at 3, so Substring gives
            // "=  " and Trim leaves "=". A colon at position 0 is not stripped.
            ipo = _opcode.IndexOf(":");
            if (ipo > 0) {
                _opcode = _opcode.Substring(0, ipo).Trim();
            }

            // 검색어가 없을 경우
            if (string.IsNullOrEmpty(_findWord)) {
                // An empty word is allowed only for "=" and "≠", where it means "field is empty or
                // NULL". Every other operator returns "1 <> 1".
                if (_opcode != "=" && _opcode != "≠") {
                    if (_isShowErrorMessage) {
                        MessageBox.Show(Properties.Resources.Str003);
                    }
                    return "1 <> 1";
                }
                else {
                    _findWord = "";
                }
            }

            // For numeric searches, thousands separators are dropped, e.g. "1,234" becomes "1234",
            // except with "IN", where commas separate values. An empty word becomes "0", and text
            // that double.TryParse rejects returns "1 <> 1".
            if (_isNumeric) {
                if (_opcode != "IN") {
                    _findWord = _findWord.Replace(",", "");
                }

                if (_opcode != "~" && _opcode != "IN") {
                    if (_findWord == "") {
                        _findWord = "0";
                    }
                    else {
                        double chk_nu;
                        if (!Double.TryParse(_findWord, out chk_nu)) {
                            if (_isShowErrorMessage) {
                                MessageBox.Show(string.Format(Properties.Resources.Str004, _findWord));
                            }
                            return "1 <> 1";
                        }
                    }
                }
            }

            // Splitting on spaces with RemoveEmptyEntries leaves the list empty for a word of only
            // spaces, so such a word falls through to the whole-word branch below.
            List<string> SpaceList = new List<string>();
            if (_isSpaceCut) {
                SpaceList = _findWord.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            // Each word becomes its own bracketed OR group. For example, fields "a,b" and word "x
            // y" with "s*" give "((a LIKE 'x%' OR b LIKE 'x%') AND (a LIKE 'y%' OR b LIKE 'y%'))".
            if (SpaceList.Count > 0) {
                sql = "(";
                for (int i = 0; i < SpaceList.Count; i++) {
                    if (!String.IsNullOrEmpty(SpaceList[i])) {
                        opsql = GetOPSQL(_dbType, _opcode, SpaceList[i], _isNumeric, _isIgnoreSpace);
                        // GetOPSQL returns "" for an operator it does not handle, and that aborts
                        // the whole filter.
                        if (opsql.Equals("")) {
                            return "1 <> 1";
                        }
                        int iIndex = _fieldNames.IndexOf(",");

                        sql += GetOPSQL_SpaceCut(opsql, iIndex, _findWord, _opcode, _fieldNames, ipo, _isIgnoreSpace);

                        if (i < SpaceList.Count - 1 && !String.IsNullOrEmpty(SpaceList[i + 1])) {
                            sql += " AND ";
                        }
                    }
                }
                sql += ")";
            }
            else {
                opsql = GetOPSQL(_dbType, _opcode, _findWord, _isNumeric, _isIgnoreSpace);
                if (opsql.Equals("")) {
                    return "1 <> 1";
                }

                // 필드이름을 한 개만 입력했을 때
                if (_fieldNames.IndexOf(",") == 0) {
                    if (_findWord.Equals("") && _opcode.Equals("=")) {
                        sql = "(" + _fieldNames + " = '' OR " + _fieldNames + " IS NULL)";
                    }
                    else {
                        sql = _fieldNames + opsql;
                    }
                }
                // 필드이름을 ',' 로 나누어 배열 변수에 대입한다
                else {
                    arys = _fieldNames.Split(',');

                    // REPLACE strips spaces from the column, and GetOPSQL strips them from the
                    // word, so "a b" matches a stored "ab".
                    if (_isIgnoreSpace) {
                        sql = "(REPLACE(" + arys[0] + ", ' ', '') " + opsql;
                        if (_findWord.Equals("") && _opcode.Equals("=")) {
                            // With an empty "=" search, each field also gets an IS NULL test, so
                            // empty and NULL columns both match.
                            sql = sql + " OR " + arys[0] + " IS NULL";
                        }

                        for (ipo = 1; ipo < arys.Length; ipo++) {
                            sql = sql + " OR REPLACE(" + arys[ipo] + ", ' ', '') " + opsql;
                            if (_findWord.Equals("") && _opcode.Equals("=")) {
                                sql = sql + " OR " + arys[ipo] + " IS NULL";
                            }
                        }
                    }
                    else {
                        // Without space-ignoring, the condition is "(a" + suffix + " OR b" +
                        // suffix + ")". The suffix already starts with a space.
                        sql = "(" + arys[0] + opsql;
                        if (_findWord.Equals("") && _opcode.Equals("=")) {
                            sql = sql + " OR " + arys[0] + " IS NULL";
                        }

                        for (ipo = 1; ipo < arys.Length; ipo++) {
                            sql = sql + " OR " + arys[ipo] + opsql;
                            if (_findWord.Equals("") && _opcode.Equals("=")) {
                                sql = sql + " OR " + arys[ipo] + " IS NULL";
                            }
                        }
                    }

                    sql += ")";
                }
            }

            return sql;
        }

        /// <summary>
        /// Builds the group for one word, the same way as GetFilterSQL's whole-word branch. The
        /// incoming value of i is never read, because i is reset as the loop counter.
        /// </summary>
        private static string GetOPSQL_SpaceCut(String opsql, int _iIndex, String _findWord, String _opcode, String _fieldNames, int i, bool _isIgnoreSpace)
        {
            string sql = "";
            if (_iIndex == 0) {
                if (_findWord.Equals("") && _opcode.Equals("=")) {
                    sql = sql + "(" + _fieldNames + " = '' OR " + _fieldNames + " IS NULL)";
                }
                else {
                    sql = sql + _fieldNames + opsql;
                }
            }

            // 필드이름을 ',' 로 나누어 배열 변수에 대입한다
            else {
                var arys = _fieldNames.Split(',');

                if (_isIgnoreSpace) {
                    sql = sql + "(REPLACE(" + arys[0] + ", ' ', '') " + opsql;
                    if (_findWord.Equals("") && _opcode.Equals("=")) {
                        sql = sql + " OR " + arys[0] + " IS NULL";
                    }

                    for (i = 1; i < arys.Length; i++) {
                        sql = sql + " OR REPLACE(" + arys[i] + ", ' ', '') " + opsql;
                        if (_findWord.Equals("") && _opcode.Equals("=")) {
                            sql = sql + " OR " + arys[i] + " IS NULL";
                        }
                    }
                }
                else {
                    sql = sql + "(" + arys[0] + opsql;
                    if (_findWord.Equals("") && _opcode.Equals("=")) {
                        sql = sql + " OR " + arys[0] + " IS NULL";
                    }

                    for (i = 1; i < arys.Length; i++) {
                        sql = sql + " OR " + arys[i] + opsql;
                        if (_findWord.Equals("") && _opcode.Equals("=")) {
                            sql = sql + " OR " + arys[i] + " IS NULL";
                        }
                    }
                }

                sql += ")";
            }

            return sql;
        }

        /// <summary>
        /// Returns an operator suffix beginning with a space, so it can be appended straight after
        /// a field name, or "" for an unknown operator.
        /// </summary>
        private static string GetOPSQL(Database.DbTypes _dbType, string opcode, string sData, bool isNumb = false, bool _isIgnoreSpace = false)
        {
            // LIKE '%원본필드%'

            // opcode : "*s*", "*s",  "s*",  "="

            Database db;
            // The Database object is created only for its AddSlashes quote escaping, so types that
            // escape the same way share DbSqlCe.
            switch (_dbType) {
                // 오라클과 MS SQL 쿼리는 동일하다.
                case Database.DbTypes.None:
                case Database.DbTypes.SQLite:
                case Database.DbTypes.MSSql:
                case Database.DbTypes.Oracle:
                    db = new DbSqlCe();     // ' 를 '' 로 바꾸는 방식은 같다.
                    break;
                case Database.DbTypes.MDB:
                    db = new DbMDB();
                    break;
                case Database.DbTypes.SqlCe:
                    db = new DbSqlCe();
                    break;
                case Database.DbTypes.MySQL:
                    db = new DbMySQL();
                    break;
                default:
                    db = null;
                    break;
            }

            var result = "";
            string findString, optype;
            if (_isIgnoreSpace) {
                // Spaces are removed after escaping, to match the REPLACE(field, ' ', '') that
                // GetFilterSQL puts on the column side.
                findString = db.AddSlashes(sData).Replace(" ", "");
            }
            else {
                findString = db.AddSlashes(sData);
            }

            if (_dbType == Database.DbTypes.MDB) {
                if (opcode.Contains("*")) {
                    // In an Access LIKE pattern "[" opens a character class, so it is escaped as
                    // "[[]". This is done only for the wildcard operators.
                    findString = findString.Replace("[", "[[]");    // Access에서 [사용시 문제발생
                }
            }
            else if (_dbType == Database.DbTypes.MySQL) {
                // Each backslash becomes four, because MySQL treats backslash as an escape both in
                // the string literal and in the LIKE pattern.
                findString = findString.Replace("\\", "\\\\\\\\");
            }

            // Only "=" uses optype, so a numeric 5 gives " = 5" and text gives " = '5'". The LIKE
            // forms are always quoted.
            if (isNumb) {
                optype = "";
            }
            else {
                optype = "'";
            }

            switch (opcode) {
                case "*s*":	// 검색어를 포함 / 부분 검색어 포함
                    result = " LIKE '%" + findString + "%'";
                    break;
                case "*s":	// "*s : 검색어로 끝남"
                    result = " LIKE '%" + findString + "'";
                    break;
                case "s*":	// s* : 검색어로 시작
                    result = " LIKE '" + findString + "%'";
                    break;
                case "=":	// =  : 검색어와 일치
                    result = " = " + optype + findString + optype;
                    break;
                // Any other operator shows a message and leaves result empty, which GetFilterSQL
                // turns into "1 <> 1".
                default:
                    MessageBox.Show("fixme");
                    break;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Code 테이블 전용
        /// </summary>
        /// <param name="db"></param>
        /// <param name="tablename"></param>
        /// <param name="fieldname"></param>
        /// <param name="data"></param>
        /// <param name="codeName"></param>
        /// <param name="codeValue"></param>
        /// <param name="sTitle"></param>
        /// <param name="bShowYesNoMsg">true:YesNo 메세지, false:Ok 메세지</param>
        /// <returns></returns>
        public static bool CheckUniq(Database db, string tablename, string fieldname, string data, string codeName, string codeValue, string sTitle, bool bShowYesNoMsg, string addWhere = null)
        {
            // Excludes the record being edited by its code. codeValue is inserted as is, so a text
            // code must arrive already quoted.
            string sWhere = codeName + " <> " + codeValue;
            if (!string.IsNullOrEmpty(addWhere)) {
                sWhere += " and " + addWhere;
            }

            // Returns true at once when no other row holds the escaped value.
            if (db.IsUniq(tablename, fieldname, db.AddSlashes(data), sWhere, false)) {
                return true;
            }

            if (bShowYesNoMsg) {
                // For a duplicate, the Yes/No prompt defaults to No. Answering Yes returns true
                // and accepts the duplicate.
                if (MessageBoxResult.Yes == MessageBox.Show(
                    string.Format(Properties.Resources.Str005 + "\n\n" + Properties.Resources.Str006
                    , data, sTitle)
                    , string.Format(Properties.Resources.Str007, sTitle)
                    , MessageBoxButton.YesNo
                    , MessageBoxImage.Question
                    , MessageBoxResult.No
                    )) {
                    return true;
                }
            }
            else {
                // The OK-only message always ends in false.
                MessageBox.Show(
                    string.Format(Properties.Resources.Str005, data, sTitle)
                    , string.Format(Properties.Resources.Str007, sTitle)
                    );
            }
            return false;
        }
    }
}
