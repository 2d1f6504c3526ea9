using System;
using System.Data;
using System.IO;
using System.Text;
using MySql.Data.MySqlClient;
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

            db.InsertAppendN(sb, 123);
            db.InsertAppendA(sb, "홍길동's \"A\\B\"");
            db.InsertAppendA(sb, DBNull.Value);
            db.InsertAppendN(sb, null);
            db.InsertAppendD(sb, new DateTime(2018, 10, 17, 13, 5, 0));
            db.InsertAppendD(sb, "2018-03-21");
            db.InsertAppendD(sb, "날짜아님");

            Assert.Equal("123,'홍길동\\'s \\\"A\\\\B\\\"',null,null,'2018-10-17','2018-03-21',null", sb.ToString());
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
            db.UpdateAppendA(sb, "remarks", "a'b");
            db.UpdateAppendN(sb, "ocode", null);
            db.UpdateAppendD(sb, "plandate", new DateTime(2021, 12, 31));
            db.UpdateAppendD(sb, "enddate", DBNull.Value);
            db.UpdateAppendA(sb, row, "name");
            db.UpdateAppendA(sb, row, "remarks2", "memo");
            db.UpdateAppendN(sb, row, "qty");
            db.UpdateAppendN(sb, row, "cnt", "qty");
            db.UpdateAppendD(sb, row, "dealdate");

            Assert.Equal("remarks='a\\'b',ocode=null,plandate='2021-12-31',enddate=null,name='it\\'s',remarks2=null,qty=2.5,cnt=2.5,dealdate='2020-01-02'", sb.ToString());
        }

        [Fact]
        public void DbMySQL_EscapesLimitsAndMapsParameterTypes()
        {
            DbMySQL db = new DbMySQL();

            Assert.Equal("a\\'b\\\"c\\\\d", db.AddSlashes("a'b\"c\\d"));
            Assert.Equal(string.Empty, db.AddSlashes((object)null));
            Assert.Equal("SELECT * FROM aslist_m LIMIT 10", db.MakeSqlLimit("SELECT * FROM aslist_m", 10));
            Assert.Equal("SELECT 1", db.ConvertSqlSyntax("SELECT 1"));

            Assert.Equal(MySqlDbType.VarChar, ((MySqlParameter)db.CreateDbParameter("@a", Database.CommonDbType.VarChar)).MySqlDbType);
            Assert.Equal(MySqlDbType.Int32, ((MySqlParameter)db.CreateDbParameter("@a", Database.CommonDbType.Int32)).MySqlDbType);
            Assert.Equal(MySqlDbType.Blob, ((MySqlParameter)db.CreateDbParameter("@a", Database.CommonDbType.Binary)).MySqlDbType);

            var sized = db.CreateDbParameter("@name", Database.CommonDbType.VarChar, 100);
            Assert.Equal("@name", sized.ParameterName);
            Assert.Equal(100, sized.Size);
        }

        [Fact]
        public void DbSqlCe_DoublesQuotes()
        {
            Database db = new DbSqlCe();

            Assert.Equal("it''s \\", db.AddSlashes("it's \\"));
            Assert.Equal("SELECT TOP (5) * FROM t", db.MakeSqlLimit("SELECT * FROM t", 5));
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

            db.JoinTwoTables(master, customers, "ccode", new[] { "name" });

            Assert.Equal("code", customers.PrimaryKey[0].ColumnName);
            Assert.Equal("알라로상사", master.Rows[0]["name"]);
            Assert.Equal(DBNull.Value, master.Rows[1]["name"]);
        }

        [Fact]
        public void DbSqlLogWriter_WritesByLogType()
        {
            string user = "test" + Guid.NewGuid().ToString("N");
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBS", "SqlLog",
                string.Format("SqlLog_{0}_{1:yyyyMMdd}.log", user, DateTime.Now));
            DbSqlLogWriter writer = new DbSqlLogWriter();

            writer.Write("SELECT 0", "before init", TimeSpan.Zero, true);
            Assert.False(File.Exists(path));

            writer.Init(SqlLogWriteType.None, 0, false, user);
            writer.Write("SELECT 0", "none", TimeSpan.Zero, true);
            Assert.False(File.Exists(path));

            writer.Init(SqlLogWriteType.ModifiedSql, 0, false, user);
            writer.Write("SELECT 1", "read", TimeSpan.Zero, false);
            writer.Write("UPDATE aslist_m\r\nSET remarks=''", "1", TimeSpan.FromMilliseconds(20), true);

            writer.Init(SqlLogWriteType.SlowSql, 2, false, user);
            writer.Write("SELECT 2", "fast", TimeSpan.FromSeconds(1), false);
            writer.Write("SELECT 3", "slow", TimeSpan.FromSeconds(3), false);

            writer.Init(SqlLogWriteType.All, 0, false, user);
            writer.Write("SELECT 4", "all", TimeSpan.Zero, false);

            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            Assert.Equal(3, lines.Length);
            Assert.EndsWith("(0.020s) UPDATE aslist_m  SET remarks='' => 1", lines[0]);
            Assert.EndsWith("(3.000s) SELECT 3 => slow", lines[1]);
            Assert.EndsWith("SELECT 4 => all", lines[2]);

            writer.Init(SqlLogWriteType.All, 0, true, user);
            writer.Write("SELECT 5", "암호화", TimeSpan.Zero, false);
            string last = File.ReadAllLines(path, Encoding.UTF8)[3];
            Assert.DoesNotContain("SELECT", last);
            Assert.EndsWith("SELECT 5 => 암호화", Crypto.DecryptAES128(last, DbSqlLogWriter.LOG_CRYPTO_KEY));
            File.Delete(path);
        }
    }
}
