/*
 * Unit tests of TableBase rules that run on in-memory DataTables with no open database.
 * AsDetailTable subclasses TableBase for the aslist_d layout with three numeric keys and wraps its
 * protected validators. NewDetailTable builds the matching columns, and their order decides which
 * values Rows.Add fills. A validator returns false when a rule fails, and the tests read
 * LastInvalidErrCode, LastInvalidErrMessage and LastInvalidErrField right after each call.
 */
using System;
using System.Data;
using BelroRo;
using Xunit;
using ZalneVia.DB;

namespace ALLALOR.Tests
{
    // TableBase 의 규칙을 시험하기 위한 A/S 디테일 테이블 (midx, seq, subseq)
    internal class AsDetailTable : TableBase
    {
        /// <summary>
        /// The DbMySQL is never opened; the tests in this file only work on DataRows.
        /// </summary>
        public AsDetailTable() : base(new DbMySQL(), "aslist_d", "midx", true, "seq", true, "subseq", true)
        {
        }

        public bool Required(DataRow _row) { return IsValidCaseRequired("고객명", "cname", _row); }
        public bool RangeInt(DataRow _row) { return IsValidCaseRange("순번", "seq", _row, 1, 99); }
        public bool RangeDouble(DataRow _row) { return IsValidCaseRange("비용", "cost", _row, 0.0, 1000.0); }
        public bool MaxLength(DataRow _row) { return IsValidCaseMaxLength("고객명", "cname", _row, 3); }
        /// <summary>
        /// The format rule is the lambda: a value passes when it starts with 0.
        /// </summary>
        public bool Format(DataRow _row, bool _allowEmpty) { return IsValidFormat(v => v.StartsWith("0"), "연락처", "ctel", _row, _allowEmpty); }
        public bool Zipcode(DataRow _row) { return IsValidFormatZipcode("우편번호", "zipcode", _row, false); }
        public bool Email(DataRow _row) { return IsValidFormatEmail("이메일", "email", _row, true); }
        public bool SubCompSn(DataRow _row) { return IsValidFormatSubCompSn("종사업장", "subcomp", _row); }
        public bool Skip(string _field) { return IsSkipValidation(_field); }
    }

    public class TableBaseTests
    {
        /// <summary>
        /// Column order matters: Rows.Add(1, 1, 1, 2.0, 0, "홍길동") fills midx, seq, subseq, cost,
        /// asstat and cname, and leaves the later columns DBNull.
        /// </summary>
        private static DataTable NewDetailTable()
        {
            DataTable tbl = new DataTable("aslist_d");
            tbl.Columns.Add("midx", typeof(int));
            tbl.Columns.Add("seq", typeof(int));
            tbl.Columns.Add("subseq", typeof(int));
            tbl.Columns.Add("cost", typeof(double));
            tbl.Columns.Add("asstat", typeof(SByte));
            tbl.Columns.Add("cname", typeof(string));
            tbl.Columns.Add("ctel", typeof(string));
            tbl.Columns.Add("zipcode", typeof(string));
            tbl.Columns.Add("email", typeof(string));
            tbl.Columns.Add("subcomp", typeof(string));
            tbl.Columns.Add("dealdate", typeof(DateTime));
            return tbl;
        }

        [Fact]
        public void IsValidDataType_ChecksTextAgainstColumnType()
        {
            DataTable tbl = NewDetailTable();
            tbl.Columns.Add("i16", typeof(Int16));
            tbl.Columns.Add("flag", typeof(bool));
            tbl.Columns.Add("amount", typeof(decimal));

            // Text is checked against the column's .NET type: 12a is not an int, 40000 is above
            // the Int16 maximum of 32767, and 200 is above the SByte maximum of 127.
            Assert.True(TableBase.IsValidDataType(tbl.Columns["midx"], "123"));
            Assert.False(TableBase.IsValidDataType(tbl.Columns["midx"], "12a"));
            Assert.False(TableBase.IsValidDataType(tbl.Columns["i16"], "40000"));
            Assert.False(TableBase.IsValidDataType(tbl.Columns["asstat"], "200"));
            // A bool column takes 1 or True but not 2.
            Assert.True(TableBase.IsValidDataType(tbl.Columns["flag"], "1"));
            Assert.True(TableBase.IsValidDataType(tbl.Columns["flag"], "True"));
            Assert.False(TableBase.IsValidDataType(tbl.Columns["flag"], "2"));
            Assert.True(TableBase.IsValidDataType(tbl.Columns["cost"], "1.5"));
            // The remaining cases: 일 is not a decimal, month 13 is not a date, any text fits a
            // string column, and null passes the int column.
            Assert.False(TableBase.IsValidDataType(tbl.Columns["amount"], "일"));
            Assert.True(TableBase.IsValidDataType(tbl.Columns["dealdate"], "2018-10-17"));
            Assert.False(TableBase.IsValidDataType(tbl.Columns["dealdate"], "2018-13-45"));
            Assert.True(TableBase.IsValidDataType(tbl.Columns["cname"], "아무거나"));
            Assert.True(TableBase.IsValidDataType(tbl.Columns["midx"], null));
        }

        [Fact]
        public void ChangedAssign_AssignsOnlyChangedValues()
        {
            DataRow row = NewDetailTable().Rows.Add(1, 1, 1, 2.0, 0, "홍길동");

            // Values are compared before assigning: the text 2 against the stored 2.0 counts as no
            // change and returns false, while 2.5 is assigned and returns true.
            Assert.False(TableBase.ChangedAssign(row, "cost", "2"));
            Assert.True(TableBase.ChangedAssign(row, "cost", 2.5));
            Assert.Equal(2.5, row["cost"]);
            Assert.False(TableBase.ChangedAssign(row, "cname", "홍길동"));
            // Setting DBNull is a change once; a second DBNull, or null on a cell that is already
            // DBNull, reports no change.
            Assert.True(TableBase.ChangedAssign(row, "cname", DBNull.Value));
            Assert.False(TableBase.ChangedAssign(row, "cname", DBNull.Value));
            Assert.True(TableBase.ChangedAssign(row, "cost", DBNull.Value));
            Assert.False(TableBase.ChangedAssign(row, "cname", null));
        }

        [Fact]
        public void IsModifiedRowItem_FollowsRowStateAndOriginalValue()
        {
            AsDetailTable table = new AsDetailTable();
            DataTable tbl = NewDetailTable();
            DataRow row = tbl.Rows.Add(1, 1, 1, 0.0, 0, "홍길동");

            // A freshly added row counts every column as modified. After AcceptChanges only
            // columns that differ from their original value count, so changing cost leaves cname
            // unmodified.
            Assert.True(table.IsModifiedRowItem(row, "cname"));
            tbl.AcceptChanges();
            Assert.False(table.IsModifiedRowItem(row, "cname"));

            row["cost"] = 5.0;
            Assert.True(table.IsModifiedRowItem(row, "cost"));
            Assert.False(table.IsModifiedRowItem(row, "cname"));
        }

        [Fact]
        public void GetNewRow_SetsDefaultsAndMidInsertKey()
        {
            AsDetailTable table = new AsDetailTable();
            DataTable tbl = NewDetailTable();

            // The new row is added to the table with midx left DBNull, seq 0, numeric and SByte
            // columns 0, text columns empty and dates DBNull.
            DataRow first = table.GetNewRow(tbl);
            Assert.Equal(DBNull.Value, first["midx"]);
            Assert.Equal(0, first["seq"]);
            Assert.Equal(0.0, first["cost"]);
            Assert.Equal((SByte)0, first["asstat"]);
            Assert.Equal(string.Empty, first["cname"]);
            Assert.Equal(DBNull.Value, first["dealdate"]);

            first["seq"] = 3;
            // With a position, the row goes in at that index and takes the negated seq of the row
            // that was there: first has 3, so mid gets -3.
            DataRow mid = table.GetNewRow(tbl, 0);
            Assert.Same(mid, tbl.Rows[0]);
            Assert.Equal(-3, mid["seq"]);
            Assert.Equal(2, tbl.Rows.Count);
        }

        [Fact]
        public void GetNewRow_Key3_ClearsTwoKeysAndSetsNegativeSubKey()
        {
            AsDetailTable table = new AsDetailTable();
            DataTable tbl = NewDetailTable();

            // With -1, both upper keys stay DBNull and subseq starts at 0.
            DataRow first = table.GetNewRow_Key3(tbl, -1);
            Assert.Equal(DBNull.Value, first["midx"]);
            Assert.Equal(DBNull.Value, first["seq"]);
            Assert.Equal(0, first["subseq"]);

            first["subseq"] = 2;
            // At index 0 the new row takes the negated subseq of first, so 2 gives -2.
            DataRow mid = table.GetNewRow_Key3(tbl, 0);
            Assert.Equal(-2, mid["subseq"]);
            Assert.Same(mid, tbl.Rows[0]);
        }

        [Fact]
        public void IsValidInput_EditOfUnchangedRowIsNotModified()
        {
            AsDetailTable table = new AsDetailTable();
            DataTable tbl = NewDetailTable();
            DataRow row = tbl.Rows.Add(1, 1, 1, 0.0, 0, "홍길동");
            tbl.AcceptChanges();

            // After AcceptChanges the row is Unchanged, so an EDIT save is rejected with
            // NOT_MODIFIED.
            Assert.False(table.IsValidInput(TableBase.SaveMode.EDIT, row));
            Assert.Equal(TableBase.InvalidErrorType.NOT_MODIFIED, table.LastInvalidErrCode);
            Assert.Equal("수정된 내용이 없습니다.", table.LastInvalidErrMessage);

            // The same row passes as ADDNEW, and a passing check resets the code to NONE and the
            // message to empty.
            Assert.True(table.IsValidInput(TableBase.SaveMode.ADDNEW, row));
            Assert.Equal(TableBase.InvalidErrorType.NONE, table.LastInvalidErrCode);
            Assert.Equal(string.Empty, table.LastInvalidErrMessage);
        }

        [Fact]
        public void IsValidCase_RulesSetErrorCodeMessageAndField()
        {
            AsDetailTable table = new AsDetailTable();
            // The row has seq 0, cost 1500 and an empty cname, and each of these breaks one rule
            // below.
            DataRow row = NewDetailTable().Rows.Add(1, 0, 1, 1500.0, 0, "");

            // An empty string counts as missing for a required field.
            Assert.False(table.Required(row));
            Assert.Equal(TableBase.InvalidErrorType.IS_EMPTY, table.LastInvalidErrCode);
            Assert.Equal("[고객명]은(는) 필수 입력사항입니다.", table.LastInvalidErrMessage);
            Assert.Equal("cname", table.LastInvalidErrField);

            Assert.False(table.RangeInt(row));
            Assert.Equal(TableBase.InvalidErrorType.OVER_RANGE, table.LastInvalidErrCode);
            Assert.Equal("seq", table.LastInvalidErrField);
            Assert.Equal("[순번]의 범위는 1 ~ 99까지입니다.\n현재 입력값: 0", table.LastInvalidErrMessage);
            // DBNull also fails the range check, while 99 passes, so the upper bound is inclusive.
            row["seq"] = DBNull.Value;
            Assert.False(table.RangeInt(row));
            row["seq"] = 99;
            Assert.True(table.RangeInt(row));

            Assert.False(table.RangeDouble(row));
            Assert.Equal("cost", table.LastInvalidErrField);
            // The expected text is formatted with n0 under the current culture instead of being
            // written out, because n0 output depends on that culture.
            Assert.Equal(string.Format("[비용]의 범위는 {0:n0} ~ {1:n0}까지입니다.\n현재 입력값: {2:n0}", 0.0, 1000.0, 1500.0), table.LastInvalidErrMessage);
            // 1000.0 equals the upper bound and passes.
            row["cost"] = 1000.0;
            Assert.True(table.RangeDouble(row));

            // 홍길동 has 3 characters, which is the limit; 홍길동전 has 4 and fails, and the message
            // reports both numbers.
            Assert.True(table.MaxLength(row));
            row["cname"] = "홍길동전";
            Assert.False(table.MaxLength(row));
            Assert.Equal(TableBase.InvalidErrorType.OVER_MAXLENGTH, table.LastInvalidErrCode);
            Assert.Equal("[고객명]는 최대 3글자까지 입력가능합니다.\n현재 입력된 내용은 4글자입니다.", table.LastInvalidErrMessage);
        }

        [Fact]
        public void IsValidFormat_RulesAllowEmptyAndReportFormatError()
        {
            AsDetailTable table = new AsDetailTable();
            DataRow row = NewDetailTable().Rows.Add(1, 1, 1, 0.0, 0, "홍길동", "", "", "", "");

            // With allowEmpty an empty ctel passes, and without it the empty value fails. 1234
            // fails the leading-zero rule even when empty is allowed, while 02-123-4567 passes.
            Assert.True(table.Format(row, true));
            Assert.False(table.Format(row, false));
            row["ctel"] = "1234";
            Assert.False(table.Format(row, true));
            Assert.Equal(TableBase.InvalidErrorType.FORMAT_ERROR, table.LastInvalidErrCode);
            Assert.Equal("[연락처] 형식이 잘못되었습니다.", table.LastInvalidErrMessage);
            Assert.Equal("ctel", table.LastInvalidErrField);
            row["ctel"] = "02-123-4567";
            Assert.True(table.Format(row, false));

            // Zipcode is called with allowEmpty false, so the empty zipcode fails, as does 12-34가;
            // 123-456 passes.
            Assert.False(table.Zipcode(row));
            row["zipcode"] = "12-34가";
            Assert.False(table.Zipcode(row));
            Assert.Equal("zipcode", table.LastInvalidErrField);
            row["zipcode"] = "123-456";
            Assert.True(table.Zipcode(row));

            // Email allows empty, so the empty value passes and abc@ does not.
            Assert.True(table.Email(row));
            row["email"] = "abc@";
            Assert.False(table.Email(row));
            Assert.Equal("[이메일] 형식이 잘못되었습니다.", table.LastInvalidErrMessage);

            // An empty subcomp passes; 123 fails and 0001 passes.
            Assert.True(table.SubCompSn(row));
            row["subcomp"] = "123";
            Assert.False(table.SubCompSn(row));
            Assert.Equal("subcomp", table.LastInvalidErrField);
            row["subcomp"] = "0001";
            Assert.True(table.SubCompSn(row));
        }

        [Fact]
        public void IsSkipValidation_LooksUpSkippedFields()
        {
            AsDetailTable table = new AsDetailTable();

            // No field is skipped until SkipValidations is set; after that, only the listed names
            // are.
            Assert.False(table.Skip("cname"));
            table.SkipValidations = new[] { "cname", "ctel" };
            Assert.True(table.Skip("ctel"));
            Assert.False(table.Skip("cost"));
        }

        [Fact]
        public void DataRowDelete_RemovesRowByPrimaryKey()
        {
            DataTable tbl = NewDetailTable();
            // DataRowDelete looks the row up by this primary key on midx. Key 2 is removed, and
            // the absent key 3 returns false, leaving only the midx 1 row.
            tbl.PrimaryKey = new[] { tbl.Columns["midx"] };
            tbl.Rows.Add(1, 1, 1);
            tbl.Rows.Add(2, 1, 1);

            Assert.True(TableBase.DataRowDelete(tbl, 2));
            Assert.False(TableBase.DataRowDelete(tbl, 3));
            Assert.Equal(1, tbl.Rows.Count);
            Assert.Equal(1, tbl.Rows[0]["midx"]);
        }
    }
}
