/*
 * Integration tests of DbMySQL and TableBase against the MariaDB that build.sh starts, with
 * connection settings read from ALLALOR_TEST_DB_ environment variables. Each test gets its own
 * connection from the field initializer and closes it in Dispose. Rows a test inserts are removed
 * in finally blocks, and the TableBase tests use TEMPORARY tables. SubDetailTable and TextKeyTable
 * are small TableBase subclasses that make protected helpers callable from the tests.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using BelroRo;
using Xunit;
using ZalneVia.DB;

namespace ALLALOR.Tests
{
    // build.sh 가 띄운 테스트용 MariaDB 의 테스트. 접속 수를 세는 테스트가 있어 다른 테스트와 겹치지 않게 차례로 실행한다.
    [CollectionDefinition("MariaDB", DisableParallelization = true)]
    public class MariaDbCollection
    {
    }

    // 첫 키는 숫자, 둘째 키는 문자인 3단 키 테이블 (GetNewDtlSeq_Key3 의 WHERE 를 시험)
    internal class SubDetailTable : TableBase
    {
        /// <summary>
        /// Each key column is followed by a flag: true for the numeric midx and subseq, false for
        /// the text code. This matches the test_sub table the Key3 test creates.
        /// </summary>
        public SubDetailTable(Database _db) : base(_db, "test_sub", "midx", true, "code", false, "subseq", true)
        {
        }

        /// <summary>
        /// Exposes the protected GetNewDtlSeq_Key3; the Key3 test traces its result.
        /// </summary>
        public int NewSubSeq(DataRow _row) { return GetNewDtlSeq_Key3(_row); }
    }

    // 마스터 키가 문자인 2단 키 테이블 (code, seq)
    internal class TextKeyTable : TableBase
    {
        public TextKeyTable(Database _db) : base(_db, "test_code", "code", false, "seq", true)
        {
        }

        /// <summary>
        /// Fails when another row already holds the name, as the test shows with a name taken from
        /// code A01.
        /// </summary>
        public bool Uniq(DataRow _row) { return IsValidCaseUniq("이름", "name", _row, false, false, SaveMode.EDIT); }
        public int NewCode(DataRow _row) { return GetNewCode(_row, 999999999); }
        public bool MidRow(int _insertSeq, DataRow _row) { return InsertMidRow(_insertSeq, _row); }
    }

    [Collection("MariaDB")]
    public class MariaDbTests : IDisposable
    {
        // 접속 정보는 build.sh 가 환경변수로 넘긴다.
        internal static string GetSetting(string _name)
        {
            // For example, HOST reads ALLALOR_TEST_DB_HOST; a missing or empty variable throws
            // instead of falling back to a default.
            string value = Environment.GetEnvironmentVariable("ALLALOR_TEST_DB_" + _name);
            if (string.IsNullOrEmpty(value))
                throw new InvalidOperationException("ALLALOR_TEST_DB_" + _name + " 가 없습니다. 테스트는 build.sh 로 실행하십시오.");
            return value;
        }

        // App.OpenDatabase 와 같은 방법으로 연다.
        internal static DbMySQL OpenTestDb(string _password = null)
        {
            DbMySQL db = new DbMySQL();
            // The password can be overridden so a test can try a wrong one; any failure of OpenDB
            // makes this return null.
            if (!db.OpenDB(GetSetting("HOST"), GetSetting("NAME"), GetSetting("USER"), _password ?? GetSetting("PASSWORD"),
                           false, string.Empty, false, GetSetting("PORT")))
                return null;
            return db;
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so each test opens its own connection here
        /// and closes it in Dispose.
        /// </summary>
        readonly DbMySQL m_db = OpenTestDb();

        public void Dispose()
        {
            m_db.CloseDB(true);
        }

        [Fact]
        public void OpenDB_OpensWithAppSettingsAndFailsOnWrongPassword()
        {
            Assert.True(m_db.IsOpenedDB);
            Assert.Equal(GetSetting("USER"), m_db.DbUser);
            Assert.Null(OpenTestDb("wrong-password"));
        }

        [Fact]
        public void ExecuteNonQuery_WithParametersAndRolledBackTransaction()
        {
            // The parameter binds 901 to @code, and the return value is the affected row count.
            Assert.Equal(1, m_db.ExecuteNonQuery("INSERT INTO customers (code) VALUES (@code)",
                new[] { m_db.CreateDbParameter("@code", 901) }));
            try
            {
                var tx = m_db.BeginTransaction();
                Assert.Equal(1, m_db.ExecuteNonQuery("DELETE FROM customers WHERE code = 901", tx));
                tx.Rollback();
                // The rollback undoes the delete made inside the transaction, so the row still
                // counts once; ExecuteScalar's result is compared as the text "1".
                Assert.Equal("1", m_db.ExecuteScalar("SELECT COUNT(*) FROM customers WHERE code = 901"));
            }
            finally
            {
                // Runs whether or not the asserts pass, removing the row that the rollback kept.
                m_db.ExecuteNonQuery("DELETE FROM customers WHERE code = 901");
            }
        }

        [Fact]
        public void GetDataTable_MainWindowListWithSearchCondition()
        {
            m_db.ExecuteNonQuery("INSERT INTO customers (code) VALUES (902)");
            // INSERT IGNORE skips a row instead of failing when a row with that key already
            // exists, so repeated runs do not break here.
            m_db.ExecuteNonQuery("INSERT IGNORE INTO offices (code) VALUES (1)");
            m_db.ExecuteNonQuery("INSERT IGNORE INTO employees (code) VALUES (0)");
            m_db.ExecuteNonQuery("INSERT INTO aslist_m (dealdate, plandate, ccode, remarks, data_created) VALUES"
                               + " ('2018-10-17', '2018-10-20', 902, '액정 수리', NOW()), ('2018-10-18', '2018-10-21', 902, '배터리 교체', NOW())");
            try
            {
                // 검색 상자(SearchManageBox.GetSQL)가 [비고]를 '*s*' 방식으로 찾을 때 만드는 조건
                string sql = "SELECT midx, dealdate, plandate, ccode, charge_code, remarks FROM aslist_m WHERE "
                           + "remarks LIKE '%수리%'" + " ORDER BY midx DESC";
                // Only the first of the two inserted rows has 수리 in remarks, so one row comes
                // back.
                DataTable table = m_db.GetDataTable(sql);

                Assert.Equal(1, table.Rows.Count);
                Assert.Equal("액정 수리", table.Rows[0]["remarks"]);
                Assert.Equal(new DateTime(2018, 10, 17), table.Rows[0]["dealdate"]);
                // The insert gives no charge_code, so this 0 comes from the table itself.
                Assert.Equal(0, table.Rows[0]["charge_code"]);

                // 쿼리가 실패하면 (오류를 보인 뒤) 빈 행도 없다.
                Assert.Null(m_db.GetNewDataRow("no_such_table"));
            }
            finally
            {
                m_db.ExecuteNonQuery("DELETE FROM aslist_m WHERE ccode = 902");
                m_db.ExecuteNonQuery("DELETE FROM customers WHERE code = 902");
            }
        }

        [Fact]
        public void SchemaHelpers_FindAndAddColumnsAndCountConnections()
        {
            Assert.True(m_db.IsExistTable("aslist_m"));
            Assert.False(m_db.IsExistTable("approval_x"));
            Assert.True(m_db.IsExistColumn("aslist_m", "remarks"));
            Assert.False(m_db.IsExistColumn("employees", "test_memo"));

            try
            {
                // Adding test_memo a second time still returns true, so AddColumn accepts a column
                // that already exists; the comment 메모 is then read back from information_schema.
                Assert.True(m_db.AddColumn(true, "employees", "test_memo", "VARCHAR(20)", false, "''", "메모"));
                Assert.True(m_db.IsExistColumn("employees", "test_memo"));
                Assert.True(m_db.AddColumn(true, "employees", "test_memo", "VARCHAR(20)", false, "''", "메모"));
                Assert.Equal("메모", m_db.ExecuteScalar("SELECT COLUMN_COMMENT FROM information_schema.COLUMNS"
                    + " WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'employees' AND COLUMN_NAME = 'test_memo'"));
            }
            finally
            {
                // Drops the column even after a failed assert, so the employees table keeps its
                // shape for other tests.
                m_db.ExecuteNonQuery("ALTER TABLE employees DROP COLUMN IF EXISTS test_memo");
            }

            // Counts this connection alone, then two once another is opened; 180 is passed as
            // given.
            Assert.Equal(1, m_db.GetConnectUsersCount(180));
            DbMySQL other = OpenTestDb();
            Assert.Equal(2, m_db.GetConnectUsersCount(180));
            other.CloseDB(true);
        }

        [Fact]
        public void InitLogWriter_WritesModifyingSqlToTheUsersLogFile()
        {
            // The log file is DBS/SqlLog/SqlLog_{user}_{yyyyMMdd}.log under the base directory,
            // for today's date. It is deleted first so that only this test's lines are read.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBS", "SqlLog",
                string.Format("SqlLog_{0}_{1:yyyyMMdd}.log", GetSetting("USER"), DateTime.Now));
            File.Delete(path);

            // In ModifiedSql mode the SELECT below is not written but the UPDATE is, followed by "
            // => " and its affected row count of 1, as the single-line assertions show.
            m_db.InitLogWriter(SqlLogWriteType.ModifiedSql, 0, false);
            m_db.GetDataTable("SELECT code FROM db_version");
            m_db.ExecuteNonQuery("UPDATE db_version SET ver = ver WHERE code = 'main'");

            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            Assert.Single(lines);
            Assert.EndsWith("UPDATE db_version SET ver = ver WHERE code = 'main' => 1", lines[0]);
            File.Delete(path);
        }

        [Fact]
        public void GetNewDtlSeq_Key3_QuotesTheTextSecondKey()
        {
            // A TEMPORARY table exists only on this connection and goes away when it closes, so no
            // cleanup follows.
            m_db.ExecuteNonQuery("CREATE TEMPORARY TABLE test_sub (midx INT, code VARCHAR(10), subseq INT)");
            m_db.ExecuteNonQuery("INSERT INTO test_sub VALUES (1, 'A', 1), (1, 'A', 2), (1, 'B', 5)");
            DataTable tbl = m_db.GetDataTable("SELECT midx, code, subseq FROM test_sub WHERE 1 <> 1");

            // For midx 1 and code A the highest subseq is 2, so the next is 3. Had the text key
            // been left out of the lookup, the B row with 5 would have given 6.
            Assert.Equal(3, new SubDetailTable(m_db).NewSubSeq(tbl.Rows.Add(1, "A", 0)));
        }

        [Fact]
        public void TableBase_TextMasterKey_UniqCheckMidRowAndCode()
        {
            m_db.ExecuteNonQuery("CREATE TEMPORARY TABLE test_code (code VARCHAR(10), seq INT, name VARCHAR(20), data_updated DATETIME)");
            m_db.ExecuteNonQuery("INSERT INTO test_code (code, seq, name) VALUES ('A01', 1, '홍길동'), ('A02', 1, '김철수'), ('A02', 2, '이영희')");
            TextKeyTable table = new TextKeyTable(m_db);
            // tbl holds the code A02 rows in seq order: seq 1 (김철수), then seq 2 (이영희).
            DataTable tbl = m_db.GetDataTable("SELECT code, seq, name FROM test_code WHERE code = 'A02' ORDER BY seq");

            // 수정: 다른 코드에 이미 있는 이름
            tbl.Rows[0]["name"] = "홍길동";
            // 홍길동 already exists under code A01, so changing the A02 row to that name fails with
            // NOT_UNIQ.
            Assert.False(table.Uniq(tbl.Rows[0]));
            Assert.Equal(TableBase.InvalidErrorType.NOT_UNIQ, table.LastInvalidErrCode);
            tbl.Rows[0]["name"] = "박영수";
            Assert.True(table.Uniq(tbl.Rows[0]));

            // 중간 삽입: 같은 코드의 2번 이후 순번을 하나씩 민다.
            Assert.True(table.MidRow(2, tbl.Rows[0]));
            Assert.Equal("3", m_db.ExecuteScalar("SELECT seq FROM test_code WHERE name = '이영희'"));
            Assert.Equal(3, tbl.Rows[1]["seq"]);

            // The row added here carries code 000000123, and the returned code is 123.
            Assert.Equal(123, table.NewCode(tbl.Rows.Add("000000123", 0)));
        }
    }
}
