using System;
using System.Configuration;
using System.Windows;
using ZalneVia;
using ZalneVia.DB;

namespace ALLALOR
{
    /// <summary>
    /// 프로그램 시작: 설정(App.config)의 DB 를 열고, DB 구조를 최신으로 맞춘 뒤 주 창을 띄운다.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Startup runs in three gated steps; any failure ends the process before a main window
        /// exists.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // 주 창을 띄우기 전에는 (DB 업데이트 대기 창이 닫혀도) 프로그램이 끝나지 않게 한다.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // 1. DB 열기
            if (!OpenDatabase())
            {
                // Needed because ShutdownMode is OnExplicitShutdown at this point; without it the
                // process would keep running with no window.
                Shutdown();
                return;
            }

            // 2. DB 구조 버전 확인 및 패치
            if (!CheckDBpatch())
            {
                // 사용자가 최신 버전으로 재설치하기로 했으면 홈페이지를 연다.
                if (AppDbPatch.IsAppUpgrading || AppOffDbPatch.IsAppUpgrading)
                    ElvevanFunc.GoHomePage();

                Shutdown();
                return;
            }

            // 3. 주 창
            MainWindow mainWindow = new MainWindow();
            this.MainWindow = mainWindow;
            // Switched only after MainWindow is assigned, so from here on closing the main window
            // ends the program.
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
            mainWindow.Show();
        }

        private static string GetSetting(string _key, string _default)
        {
            // A missing key and an empty value both fall back to the default.
            string value = ConfigurationManager.AppSettings[_key];
            return string.IsNullOrEmpty(value) ? _default : value;
        }

        private bool OpenDatabase()
        {
            string dbType = GetSetting("DbType", "MySQL");
            string host = GetSetting("DbHost", "localhost");
            string dbName = GetSetting("DbName", string.Empty);
            string user = GetSetting("DbUser", string.Empty);
            string password = GetSetting("DbPassword", string.Empty);
            bool opened;

            // Only "MDB" in any letter case selects DbMDB; every other DbType, including a
            // misspelling, opens MySQL.
            if (dbType.Equals("MDB", StringComparison.OrdinalIgnoreCase))
            {
                GVar.Db = new DbMDB();
                opened = GVar.Db.OpenDB(host, dbName, user, password);
            }
            else
            {
                GVar.Db = new DbMySQL();
                opened = GVar.Db.OpenDB(host, dbName, user, password, false, string.Empty, false, GetSetting("DbPort", DbMySQL.DEFAULT_PORT));
            }

            // 열지 못했으면 OpenDB 가 이미 오류를 보여 주었다.
            if (!opened)
                return false;

            SqlLogWriteType logType;
            if (!Enum.TryParse(GetSetting("SqlLogType", "None"), true, out logType))
                logType = SqlLogWriteType.None;

            // Unlike SqlLogType above, a non-numeric SqlLogSlowSec or a non-boolean SqlLogEncrypt
            // throws here instead of falling back to a default.
            GVar.Db.InitLogWriter(logType, Int32.Parse(GetSetting("SqlLogSlowSec", "3")), Boolean.Parse(GetSetting("SqlLogEncrypt", "false")), GetSetting("SqlLogCryptoKey", string.Empty));

            // 60초마다 확인해서, 60초 넘게 쿼리가 없으면 Ping 으로 연결을 유지한다.
            GVar.Db.StartAutoDbPing(TimeSpan.FromSeconds(60), TimeSpan.Zero);

            return true;
        }

        private bool CheckDBpatch()
        {
            // MDB databases are patched by AppOffDbPatch, all others by AppDbPatch.
            if (GVar.Db.DataBaseKind == Database.DbTypes.MDB)
                return new AppOffDbPatch().CheckDBpatch(GVar.Db);

            return new AppDbPatch().CheckDBpatch(GVar.Db);
        }
    }
}
