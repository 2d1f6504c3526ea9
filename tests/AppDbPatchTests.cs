/*
 * Tests run AppDbPatch.CheckDBpatch against the test MariaDB, on a connection the field
 * initializer opens for each test. The constructor points GVar.Db at that connection. Dispose puts
 * the main version back to 20 and clears GVar.Db, GVar.DbVer and IsAppUpgrading, so the next test
 * starts from the same state. The first test rolls the schema back to version 19 and patches
 * again; the second sets a newer version than the patch knows.
 */
using System;
using System.Data;
using Xunit;
using ZalneVia.DB;

namespace ALLALOR.Tests
{
    // 시작할 때의 DB 구조 패치 (App.CheckDBpatch 가 부르는 AppDbPatch). 패치는 GVar.Db 로 접속 수를 센다.
    [Collection("MariaDB")]
    public class AppDbPatchTests : IDisposable
    {
        readonly DbMySQL m_db = MariaDbTests.OpenTestDb();

        public AppDbPatchTests()
        {
            GVar.Db = m_db;
        }

        public void Dispose()
        {
            // The first test can stop at 19 and the second sets 21, so this reset runs even when
            // an assertion has failed.
            m_db.ExecuteNonQuery("UPDATE db_version SET ver = 20 WHERE code = 'main'");
            m_db.CloseDB(true);
            GVar.Db = null;
            GVar.DbVer = string.Empty;
            AppDbPatch.IsAppUpgrading = false;
        }

        [Fact]
        public void CheckDBpatch_NewDbOpensAndVersion19IsPatchedTo20()
        {
            // Brings the test database up to the current version first, so the rollback below
            // starts from a fully patched schema.
            Assert.True(new AppDbPatch().CheckDBpatch(m_db));

            // 버전 19 로 되돌린다: v20 패치가 만드는 것을 지운다.
            m_db.ExecuteNonQuery("UPDATE db_version SET ver = 19 WHERE code = 'main'");
            m_db.ExecuteNonQuery("DELETE FROM db_version_history WHERE ver = 20");
            m_db.ExecuteNonQuery("DROP TABLE IF EXISTS approval_details");
            m_db.ExecuteNonQuery("ALTER TABLE customers DROP COLUMN IF EXISTS cms_bankcode, DROP COLUMN IF EXISTS cms_acntnumber, DROP COLUMN IF EXISTS cms_accountholder");

            // 패치 문장이 실패하면 (이미 있는 열) 패치는 실패하고 버전은 그대로이다.
            m_db.ExecuteNonQuery("ALTER TABLE customers ADD COLUMN cms_bankcode VARCHAR(3)");
            // The pre-added cms_bankcode makes the v20 ALTER fail, so CheckDBpatch returns false;
            // the next two checks show the version stayed 19 and approval_details was not created.
            Assert.False(new AppDbPatch().CheckDBpatch(m_db));
            Assert.Equal("19", m_db.ExecuteScalar("SELECT ver FROM db_version WHERE code = 'main'"));
            Assert.False(m_db.IsExistTable("approval_details"));
            m_db.ExecuteNonQuery("ALTER TABLE customers DROP COLUMN cms_bankcode");
            // Clears any v20 history row the failed run may have left, so GetDataRow below reads
            // only the row of the successful run.
            m_db.ExecuteNonQuery("DELETE FROM db_version_history WHERE ver = 20");

            Assert.True(new AppDbPatch().CheckDBpatch(m_db));

            Assert.Equal("20", GVar.DbVer);
            Assert.Equal("20", m_db.ExecuteScalar("SELECT ver FROM db_version WHERE code = 'main'"));
            DataRow history = m_db.GetDataRow("SELECT code, ver_name FROM db_version_history WHERE ver = 20");
            Assert.Equal("main", history["code"]);
            Assert.Equal("18.10.17", history["ver_name"]);
            Assert.True(m_db.IsExistColumn("customers", "cms_bankcode"));
            Assert.True(m_db.IsExistColumn("customers", "cms_acntnumber"));
            Assert.True(m_db.IsExistColumn("customers", "cms_accountholder"));
            Assert.True(m_db.IsExistTable("approval_details"));
        }

        [Fact]
        public void CheckDBpatch_NewerDbStopsAndMarksReinstallOnYes()
        {
            m_db.ExecuteNonQuery("UPDATE db_version SET ver = 21 WHERE code = 'main'");

            // The test MessageBox answers any Yes/No question with Yes; after that answer
            // CheckDBpatch returns false and IsAppUpgrading is left set.
            Assert.False(new AppDbPatch().CheckDBpatch(m_db));
            Assert.True(AppDbPatch.IsAppUpgrading);
        }
    }
}
