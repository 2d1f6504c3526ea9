/*
 * Exercises the database helpers through their MySQL and SQL CE classes: value and SET-list
 * builders that append to a shared StringBuilder, a primary-key join of two DataTables, search
 * filter SQL, TOP insertion and connection text, and the SQL log writer. Only the log test touches
 * disk, and it deletes the day's log file before and after.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Xunit;
using ZalneVia;
using ZalneVia.DB;

namespace ALLALOR.Tests
{
    public class ZalneViaDBTests
    {
        [Fact]
        public void InsertAppend_BuildsValuesListWithEscapesNullsAndDates()
        {
            Database db = new DbMySQL();
            StringBuilder sb = new StringBuilder();

            // After the first value, each append adds a leading comma. Numbers stay bare, strings
            // are single-quoted with ', " and \ escaped by a backslash, and null or DBNull becomes
            // the word null.
            db.InsertAppendN(sb, 123);
            db.InsertAppendA(sb, "홍길동's \"A\\B\"");
            db.InsertAppendA(sb, DBNull.Value);
            db.InsertAppendN(sb, null);
            // Dates keep only yyyy-MM-dd. A string that parses as a date is kept, and one that
            // does not, like the last call, becomes null instead of failing.
            db.InsertAppendD(sb, new DateTime(2018, 10, 17, 13, 5, 0));
            db.InsertAppendD(sb, "2018-03-21");
            db.InsertAppendD(sb, "날짜아님");

            Assert.Equal("123,'홍길동\\'s \\\"A\\\\B\\\"',null,null,'2018-10-17','2018-03-21',null", sb.ToString());
            // InsertAppendA returns its builder, so this reads a lone null with no comma.
            Assert.Equal("null", db.InsertAppendA(new StringBuilder(), null).ToString());
        }

        [Fact]
        public void UpdateAppend_BuildsSetListFromValuesAndRows()
        {
            Database db = new DbMySQL();
            DataTable tbl = new DataTable();
            tbl.Columns.Add("name", typeof(string));
            tbl.Columns.Add("qty", typeof(double));
            tbl.Columns.Add("dealdate", typeof(DateTime));
            tbl.Columns.Add("memo", typeof(string));
            DataRow row = tbl.Rows.Add("it's", 2.5, new DateTime(2020, 1, 2), DBNull.Value);

            StringBuilder sb = new StringBuilder();
            // Each call appends column=value, comma-separated, under the same quoting and null
            // rules as the insert builders.
            db.UpdateAppendA(sb, "remarks", "a'b");
            db.UpdateAppendN(sb, "ocode", null);
            db.UpdateAppendD(sb, "plandate", new DateTime(2021, 12, 31));
            db.UpdateAppendD(sb, "enddate", DBNull.Value);
            // Row overloads read the cell named by the last argument, so remarks2 takes memo's
            // DBNull and cnt takes qty's 2.5.
            db.UpdateAppendA(sb, row, "name");
            db.UpdateAppendA(sb, row, "remarks2", "memo");
            db.UpdateAppendN(sb, row, "qty");
            db.UpdateAppendN(sb, row, "cnt", "qty");
            db.UpdateAppendD(sb, row, "dealdate");

            Assert.Equal("remarks='a\\'b',ocode=null,plandate='2021-12-31',enddate=null,name='it\\'s',remarks2=null,qty=2.5,cnt=2.5,dealdate='2020-01-02'", sb.ToString());
        }

        [Fact]
        public void CreateTablePrimaryKey_AndJoinTwoTables()
        {
            Database db = new DbMySQL();
            DataTable master = new DataTable();
            master.Columns.Add("midx", typeof(int));
            master.Columns.Add("ccode", typeof(int));
            master.Rows.Add(1, 10);
            master.Rows.Add(2, 99);

            DataTable customers = new DataTable();
            customers.Columns.Add("code", typeof(int));
            customers.Columns.Add("name", typeof(string));
            customers.Rows.Add(10, "알라로상사");
            db.CreateTablePrimaryKey(customers, "code");

            // Row 1 (ccode 10) gets the customer name, while row 2 (ccode 99) has no match and is
            // left with DBNull.
            db.JoinTwoTables(master, customers, "ccode", new[] { "name" });

            Assert.Equal("code", customers.PrimaryKey[0].ColumnName);
            Assert.Equal("알라로상사", master.Rows[0]["name"]);
            Assert.Equal(DBNull.Value, master.Rows[1]["name"]);
        }

        [Fact]
        public void GetFilterSQL_LaterFieldsTakeNullsOnlyForAnEmptyEqualSearch()
        {
            // DatabaseUI 는 MessageBox 를 부르므로 테스트 전용 PresentationFramework 가 있어야 읽힌다.
            Assert.Equal("(name LIKE '%kim%' OR tel LIKE '%kim%')",
                DatabaseUI.GetFilterSQL(Database.DbTypes.MySQL, "name,tel", "kim"));
            // With = and an empty search, each field matches either an empty string or NULL, all
            // joined by OR.
            Assert.Equal("(name = '' OR name IS NULL OR tel = '' OR tel IS NULL)",
                DatabaseUI.GetFilterSQL(Database.DbTypes.MySQL, "name,tel", "", "="));
            // s* makes a prefix LIKE, and MSSql doubles the apostrophe instead of escaping it with
            // a backslash.
            Assert.Equal("(name LIKE 'O''Neil%')", DatabaseUI.GetFilterSQL(Database.DbTypes.MSSql, "name", "O'Neil", "s*"));
        }

        [Fact]
        public void DbSqlCe_TopAfterDistinctAndExtraConnectionText()
        {
            DbSqlCe db = new DbSqlCe();

            // TOP (n) goes after SELECT, or after DISTINCT when present, which is where SQL Server
            // syntax requires it.
            Assert.Equal("SELECT TOP (5) name FROM t", db.MakeSqlLimit("SELECT name FROM t", 5));
            Assert.Equal("SELECT DISTINCT TOP (5) name FROM t", db.MakeSqlLimit("SELECT DISTINCT name FROM t", 5));

            // 엔진이 없어 열리지는 않지만, 덧붙인 연결 문자열은 따로 떨어져 있어야 한다.
            Assert.False(db.OpenDB("a.sdf", "", "", "pw", true, "Max Database Size=256", false));
            // The string is built even though opening fails: source, then password, then the extra
            // text as its own segment.
            Assert.Equal("Data Source=a.sdf;Password=pw;Max Database Size=256", db.GetDbConnection().ConnectionString);
        }

        [Fact]
        public void InitLogWriter_WritesMessagesByLogType()
        {
            // 새 Database 는 DB User 가 없으므로 로그 파일 이름은 SqlLog_날짜.log 이다.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBS", "SqlLog",
                string.Format("SqlLog_{0:yyyyMMdd}.log", DateTime.Now));
            // Starting without the file lets the existence check and line indexes below see only
            // this test's writes.
            File.Delete(path);
            Database db = new DbMySQL();

            // No line may be written before InitLogWriter, under None, under ModifiedSql for a
            // message that modifies nothing, or under SlowSql with threshold 2 for an untimed
            // message.
            db.MsgLogWrite("before init");
            db.InitLogWriter(SqlLogWriteType.None, 0, false);
            db.MsgLogWrite("none");
            db.InitLogWriter(SqlLogWriteType.ModifiedSql, 0, false);
            db.MsgLogWrite("not modified");
            db.InitLogWriter(SqlLogWriteType.SlowSql, 2, false);
            db.MsgLogWrite("fast");
            Assert.False(File.Exists(path));

            db.InitLogWriter(SqlLogWriteType.All, 0, false);
            db.MsgLogWrite("[DB OPEN] PID:1");
            // Under All, a line ends with the elapsed time, the message and an arrow with nothing
            // after it.
            Assert.EndsWith("(0.000s) [DB OPEN] PID:1 => ", File.ReadAllLines(path, Encoding.UTF8)[0]);

            db.InitLogWriter(SqlLogWriteType.All, 0, true, "site-key-1");
            db.MsgLogWrite("암호화");
            // With a key, the second line is cipher text that the same key decrypts.
            string last = File.ReadAllLines(path, Encoding.UTF8)[1];
            Assert.DoesNotContain("암호화", last);
            Assert.EndsWith("암호화 => ", Crypto.DecryptAES128(last, "site-key-1"));

            // 암호화 키가 없으면 평문으로 남기지 않는다.
            db.InitLogWriter(SqlLogWriteType.All, 0, true);
            db.MsgLogWrite("키 없음");
            // Still two lines, so the keyless encrypted message was not written at all.
            Assert.Equal(2, File.ReadAllLines(path, Encoding.UTF8).Length);
            File.Delete(path);
        }
    }
}
