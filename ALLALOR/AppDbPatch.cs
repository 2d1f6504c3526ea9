/*
 * Brings the application's database schema up to the version number this build expects.
 * CheckDBpatch reads the stored version from db_version, compares it with LAST_DB_VER_NO and,
 * after a confirmation dialog, passes a lower version to DbPatchStart. DbPatchStart waits until
 * this program's connection is the only live one and records a 'main_' marker row in
 * db_version_history. It then runs each Patch_vN whose number is above the stored version, in
 * ascending order, and stops at the first step that reports failure. Every patch runs on the
 * Database held in m_db, and only after all of them succeed does CheckDBpatch write the new
 * version and rename the marker row to 'main'.
 */
using System;
using ZalneVia.DB;
using System.Data;
using System.Windows;

namespace ALLALOR
{
    /// <summary>
    /// Holds the target schema version and the Database the patch steps use. An instance carries
    /// state because CheckDBpatch assigns m_db, which every Patch_vN method reads.
    /// </summary>
    class AppDbPatch
    {
        /// <summary>
        /// Column type strings handed to Database.AddColumn as the SQL type text.
        /// </summary>
        private const string DB_TYPE_TINYINT = "TINYINT";
        private const string DB_TYPE_TINYINT1 = "TINYINT(1)";

        /// <summary>
        /// Set to true only inside CheckDBpatch, when the server database is newer than this build
        /// and the user answers Yes to reinstalling. CheckDBpatch returns false in that case as
        /// well, so the return value alone does not tell a reinstall request apart from a plain
        /// refusal; this flag does.
        /// </summary>
        public static bool IsAppUpgrading = false;

        /// <summary>
        /// Target schema version. It is compared with db_version.ver, copied to GVar.DbVer, written
        /// back after patching, and used as the bound in the last test of the patch chain in
        /// DbPatchStart.
        /// </summary>
        public const int LAST_DB_VER_NO = 20;
        /// <summary>
        /// Display name of the target version. It appears in both version dialogs and is stored as
        /// ver_name in the marker row that DbPatchStart inserts.
        /// </summary>
        private const string LAST_DB_VER_NAME = "18.10.17";

        /// <summary>
        /// Database the patch steps run against. It is assigned at the start of CheckDBpatch, so
        /// the Patch_vN methods depend on CheckDBpatch having run first.
        /// </summary>
        private Database m_db;

        /// <summary>
        /// Returns true when the database ends at LAST_DB_VER_NO, either because it already was or
        /// because patching succeeded. Every other outcome returns false: unreadable version, newer
        /// database, user declines, another computer holds the marker, or a patch step fails.
        /// Example: stored ver 17 and a Yes answer run Patch_v18, v19 and v20, then store 20 and
        /// return true.
        /// </summary>
        public bool CheckDBpatch(Database _db)
        {
            string sql;

            int curVer = 0;
            string curVerName = string.Empty;

            // Assigned before any check, so GVar.DbVer holds this build's target version even when
            // the method later returns false.
            GVar.DbVer = LAST_DB_VER_NO.ToString();

            m_db = _db;

            // The LEFT JOIN keeps the version row even when db_version_history has no entry with
            // the same code and ver. In that case ver_name comes back as DBNull, which the lines
            // below handle.
            sql = "SELECT a.ver, b.ver_name FROM db_version a LEFT JOIN db_version_history b ON a.code = b.code AND a.ver = b.ver WHERE a.code='main'";
            DataRow dr = _db.GetDataRow(sql);
            // Without a 'main' row in db_version the schema version cannot be determined, so
            // nothing is patched and the caller gets false.
            if (dr == null)
            {
                MessageBox.Show("데이터베이스의 버전을 알 수 없습니다.");
                return false;
            }

            // The direct cast requires the ver column to arrive as a boxed int.
            curVer = (int)dr["ver"];
            // Example: ver 17 with no history row for version 17 gives curVerName "(UNKNOWN)". The
            // name is used only in dialog text.
            curVerName = dr["ver_name"] == DBNull.Value ? "(UNKNOWN)" : dr["ver_name"].ToString();

            // There are three outcomes. Equal means there is nothing to do. Greater means the
            // database is newer than this build and cannot be patched down. Less falls through to
            // the upgrade prompt below.
            if (curVer == LAST_DB_VER_NO)
            {
                return true;
            }
            else if (curVer > LAST_DB_VER_NO)
            {
                // The dialog offers to reinstall the program. The answer only decides
                // IsAppUpgrading; the method returns false either way.
                if (MessageBox.Show("지금 접속중인 제품의 버전이 최신 버전보다 낮습니다.\n" +
                                                   "최신 버전으로 재설치 후 접속이 가능합니다." + "\n\n" +
                                                   string.Format("▶서버 DB버전: {0} ({1})\n", curVerName, curVer) +
                                                   string.Format("▶현재 DB버전: {0} ({1})\n\n", LAST_DB_VER_NAME, LAST_DB_VER_NO) +
                                                   "지금 재설치 하시겠습니까?", "프로그램 업데이트", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    IsAppUpgrading = true;
                }

                return false;
            }

            // Reached only when curVer is below LAST_DB_VER_NO. Answering No leaves the database
            // untouched and returns false.
            if (MessageBox.Show("▣▣▣ DB구조 업데이트 ▣▣▣\n\n" +
                                "서버 DB보다 높은 버전의 프로그램을 실행하였습니다.\n\nDB를 업데이트하거나, 호환되는 하위버전 프로그램을 재설치하셔야 합니다.\n\n" +
                                string.Format("▶서버 DB버전: {0} ({1})\n", curVerName, curVer) +
                                string.Format("▶현재 DB버전: {0} ({1})\n\n", LAST_DB_VER_NAME, LAST_DB_VER_NO) +
                                "지금 DB를 업데이트하시겠습니까?", "DB구조 업데이트", MessageBoxButton.YesNo, MessageBoxImage.Question)
                                == MessageBoxResult.No) return false;

            // A non-empty worker_pc_name on a 'main_' row means a marker inserted by DbPatchStart
            // has not yet been renamed to 'main'. This method then treats the update as running on
            // that computer and stops, and the message shows that computer's name.
            string stat_user = _db.ExecuteScalar("SELECT worker_pc_name FROM db_version_history WHERE code='main_'");
            if (stat_user != string.Empty)
            {
                MessageBox.Show("[" + stat_user + "] 컴퓨터에서 권한관리DB 업데이트를 진행중입니다. 잠시후 다시 시작바랍니다.");
                return false;
            }
            else
            {
                sql = "SELECT ver FROM db_version WHERE code='main'";
                // curVer was read before the user answered the dialog. Reading ver again skips
                // patching if the database reached the target in the meantime. The comparison is
                // between strings, so the stored value must match the decimal text of
                // LAST_DB_VER_NO.
                if (LAST_DB_VER_NO.ToString() == _db.ExecuteScalar(sql))
                {
                    return true;
                }
                else
                {
                    // On failure nothing is written to db_version and the marker row keeps the
                    // code 'main_'. Changes made by patch steps that already ran stay in place.
                    if (!DbPatchStart(curVer))
                    {
                        return false;
                    }
                    else
                    {
                        // Written only after every required patch step returned true. The version
                        // number is inserted into the statement as its decimal text.
                        sql = "UPDATE db_version SET ver = " + LAST_DB_VER_NO.ToString() + " WHERE code = 'main'";
                        _db.ExecuteNonQuery(sql);

                        // Renaming the marker row to 'main' records the finished upgrade in the
                        // history. It also clears the condition that the in-progress check near
                        // the top of this method looks for.
                        sql = "UPDATE db_version_history SET code = 'main' WHERE code = 'main_'";
                        _db.ExecuteNonQuery(sql);
                    }
                }
            }

            // Reached after the version row and the history row were both updated, or never
            // reached when patching failed.
            return true;
        }

        /// <summary>
        /// Performs the upgrade: waits for exclusive use, inserts the 'main_' marker row, then
        /// calls Patch_v2 through Patch_v20 for each version above _curVer, in ascending order,
        /// returning false at the first failing step. Example: _curVer 15 runs Patch_v16, v17, v18,
        /// v19 and v20 in that order, while _curVer 1 runs all nineteen steps. db_version itself is
        /// not written here; CheckDBpatch does that after a true result.
        /// </summary>
        private bool DbPatchStart(int _curVer)
        {
            string sql;

            while (true)
            {
                // The connection count comes from GVar.Db, while the marker row and all patch
                // steps below go through m_db.
                int cnt = GVar.Db.GetConnectUsersCount(180);    // 180초 넘게 SLEEP 중인 접속은 끊긴 것으로 본다

                // A count of one is taken as this program's own connection, and anything above
                // that blocks the upgrade. Each Yes in the dialog counts again. No abandons the
                // upgrade before any change is made, including before the marker row exists.
                if (cnt > 1)
                {
                    if (MessageBox.Show("다른 접속자가 있거나, 이전 프로세스가 아직 살아있기 때문에\nDB업데이트를 진행할 수 없습니다.\n\n" +
                        "다른 유저의 접속을 끊고 이 컴퓨터 혼자서 접속하셔야 합니다.\n * 현재 접속자(프로세스) 수 : " + cnt.ToString() + "\n\n" +
                        "다시 한번 시도하시겠습니까?", "확인", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return false;
                    }
                }
                else { break; }
            }
            
            string c_name = ZalneVia.MyPC.GetMyComputerName();
            // Caps the computer name at 50 characters before it is stored. Example: a 63-character
            // name keeps its first 50 characters.
            if(c_name.Length > 50){c_name = c_name.Substring(0, 50);}

            // The marker row carries code 'main_' and the target version number and name. The
            // computer name is escaped with AddSlashes because it sits inside quotes. NOW() goes
            // in unquoted so that the server evaluates it as a function rather than storing it as
            // text.
            sql = string.Format("INSERT INTO db_version_history (code, ver, ver_name, worker_pc_name, data_created) " +
                                "VALUES ('{0}', {1}, '{2}', '{3}', {4})",
                                "main_", LAST_DB_VER_NO, LAST_DB_VER_NAME, m_db.AddSlashes(c_name), "NOW()");
            // This insert must add exactly one row, so zero affected rows also counts as failure.
            // The patch steps below fail only on a negative result, because statements such as
            // CREATE TABLE report zero affected rows when they succeed.
            if (m_db.ExecuteNonQuery(sql) <= 0)
            {
                MessageBox.Show("권한관리DB 업데이트 준비중 오류가 발생했습니다.");
                return false;
            }

            //이전 버전 검수
            if (_curVer < 2) { if (!Patch_v2()) { return false; } }
            // The order of these tests is the order in which the schema changes. Later steps rely
            // on objects that earlier ones create; for example, Patch_v19 alters the repairlist
            // table that Patch_v17 creates.
            if (_curVer < 3) { if (!Patch_v3()) { return false; } }
            if (_curVer < 4) { if (!Patch_v4()) { return false; } }
            if (_curVer < 5) { if (!Patch_v5()) { return false; } }
            if (_curVer < 6) { if (!Patch_v6()) { return false; } }
            if (_curVer < 7) { if (!Patch_v7()) { return false; } }
            if (_curVer < 8) { if (!Patch_v8()) { return false; } }
            if (_curVer < 9) { if (!Patch_v9()) { return false; } }
            if (_curVer < 10) { if (!Patch_v10()) { return false; } }
            if (_curVer < 11) { if (!Patch_v11()) { return false; } }
            if (_curVer < 12) { if (!Patch_v12()) { return false; } }
            if (_curVer < 13) { if (!Patch_v13()) { return false; } }
            if (_curVer < 14) { if (!Patch_v14()) { return false; } }
            if (_curVer < 15) { if (!Patch_v15()) { return false; } }
            if (_curVer < 16) { if (!Patch_v16()) { return false; } }
            if (_curVer < 17) { if (!Patch_v17()) { return false; } }
            if (_curVer < 18) { if (!Patch_v18()) { return false; } }
            if (_curVer < 19) { if (!Patch_v19()) { return false; } }
            // LAST_DB_VER_NO is 20 here, so this test is the same as _curVer < 20, and it runs the
            // final patch step.
            if (_curVer < LAST_DB_VER_NO) { if (!Patch_v20()) { return false; } }

            return true;
        }


        /***************************************************************************/
        // Update Patch
        /***************************************************************************/
        private bool Patch_v2()
        {
            //START---------------------------------------------------------------
            string sql = string.Empty;

            //[부가세발행]
            //Patch v2 매출[부가세발행]
            sql = " ALTER TABLE `sale_tax_m` CHANGE COLUMN `immd_yn` `immd_yn` TINYINT(4) NOT NULL DEFAULT '0' COMMENT '임의발행여부[CAT:10]{0:일반, 1:임의, 2:입금}' AFTER `bookno2`";
            // CHANGE COLUMN with identical old and new names keeps the column but redefines its
            // type, NOT NULL default 0, comment and position after bookno2. The comment lists the
            // three values 0, 1 and 2 for the sales-side table.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //Patch v2 매입[부가세발행]
            sql = " ALTER TABLE `buy_tax_m` CHANGE COLUMN `immd_yn` `immd_yn` TINYINT(4) NOT NULL DEFAULT '0' COMMENT '임의발행여부[CAT:10]{0:일반, 1:임의, 2:출금(사용안함)}' AFTER `ocode`";
            // Same redefinition for the purchase-side table, placed after ocode, with its own
            // value list in the comment.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Creates an event price table and two link tables. event_price must come first, because
        /// both link tables declare foreign keys to its nidx column.
        /// </summary>
        private bool Patch_v3()
        {
            //START---------------------------------------------------------------
            string sql = string.Empty;

            //상품조정CS 
            //Patch v3 행사 단가
            sql = " CREATE TABLE `event_price` ( `nidx`          INT          NOT NULL AUTO_INCREMENT COMMENT '자동번호', `ocode`         INT          NOT NULL DEFAULT '1'    COMMENT '사업장코드', `name`          VARCHAR(100) NOT NULL DEFAULT ''     COMMENT '행사명', `start_date`    DATE             NULL DEFAULT NULL   COMMENT '시작 일자', `end_date`      DATE             NULL DEFAULT NULL   COMMENT '종료 일자', `e_base_price`  TINYINT(4)   NOT NULL DEFAULT '0'    COMMENT '기본가 구분{0:매입단가, 1:매출단가, 2:기준단가}', `e_type`        TINYINT(4)   NOT NULL DEFAULT '0'    COMMENT '이벤트 구분{0:직접, 1:기본가+, 2:기본가%}', `e_price`       DOUBLE       NOT NULL DEFAULT '0'    COMMENT '적용값', `remarks`       VARCHAR(100) NOT NULL DEFAULT ''     COMMENT '비고', `hidden`        TINYINT(1)   NOT NULL DEFAULT '0'    COMMENT '자료종결', `data_created`  DATETIME     NOT NULL                COMMENT '자료등록일시', `data_creator`  INT          NOT NULL DEFAULT '0'    COMMENT '자료등록자', `data_updated`  TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시', `data_updater`  INT          NOT NULL DEFAULT '0'    COMMENT '자료수정자', PRIMARY KEY (`nidx`), CONSTRAINT `fk_event_price__ocode` FOREIGN KEY (`ocode`) REFERENCES `offices` (`code`) ON UPDATE CASCADE ON DELETE CASCADE ) ENGINE=InnoDB CHARSET=utf8 COMMENT='행사 단가'";
            // event_price references offices(code) with ON DELETE CASCADE. Deleting an office
            // therefore deletes its event rows, which in turn cascade into both link tables
            // created below.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //Patch v3 행사 거래처
            sql = " CREATE TABLE `event_x_customer` ( `nidx`          INT          NOT NULL                COMMENT '행사코드', `ccode`         INT          NOT NULL                COMMENT '거래처코드', `data_created`  DATETIME     NOT NULL                COMMENT '자료등록일시', `data_creator`  INT          NOT NULL DEFAULT '0'    COMMENT '자료등록자', PRIMARY KEY (`nidx`, `ccode`), CONSTRAINT `fk_event_x_customer__nidx` FOREIGN KEY (`nidx`) REFERENCES `event_price` (`nidx`) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT `fk_event_x_customer__ccode` FOREIGN KEY (`ccode`) REFERENCES `customers` (`code`) ON UPDATE CASCADE ON DELETE CASCADE ) ENGINE=InnoDB CHARSET=utf8 COMMENT='행사별 거래처지정'";
            // The composite key (nidx, ccode) allows each customer at most once per event.
            // Deleting either the event or the customer removes the link row.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //Patch v3 행사 상품
            sql = " CREATE TABLE `event_x_product` ( `nidx`          INT          NOT NULL                COMMENT '행사코드', `pcode`         INT          NOT NULL                COMMENT '상품코드', `price`         DOUBLE       NOT NULL DEFAULT '0'    COMMENT '이벤트적용가', `data_created`  DATETIME     NOT NULL                COMMENT '자료등록일시', `data_creator`  INT          NOT NULL DEFAULT '0'    COMMENT '자료등록자', `data_updated`  TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시', `data_updater`  INT          NOT NULL DEFAULT '0'    COMMENT '자료수정자', PRIMARY KEY (`nidx`, `pcode`), CONSTRAINT `fk_event_x_product__nidx` FOREIGN KEY (`nidx`) REFERENCES `event_price` (`nidx`) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT `fk_event_x_product__pcode` FOREIGN KEY (`pcode`) REFERENCES `product_m` (`code`) ON UPDATE CASCADE ON DELETE CASCADE ) ENGINE=InnoDB CHARSET=utf8 COMMENT='행사별 상품지정'";
            // Same shape for products, keyed by (nidx, pcode), plus a per-link price column that
            // defaults to 0.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Adds a print flag to both order master tables. Existing rows take the default 0, and new
        /// rows get 0 unless a value is supplied.
        /// </summary>
        private bool Patch_v4()
        {
            //START---------------------------------------------------------------
            string sql = string.Empty;

            sql = " ALTER TABLE `sale_ord_m` ADD COLUMN `print_yn` TINYINT(1) NOT NULL DEFAULT '0' COMMENT '수발주 발행 여부{0:미발행, 1:발행}'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            
            sql = " ALTER TABLE `buy_ord_m` ADD COLUMN `print_yn` TINYINT(1) NOT NULL DEFAULT '0' COMMENT '수발주 발행 여부{0:미발행, 1:발행}'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Creates four tables for access control by IP address, MAC address and time of day.
        /// security_mac must be created before securitymac_x_employees, whose foreign key on mac
        /// refers to it.
        /// </summary>
        private bool Patch_v5()
        {
            //START---------------------------------------------------------------
            string sql = string.Empty;

            //보안관리 기능 테이블
            sql = " CREATE TABLE `security_ip` ( `nidx`          INT          NOT NULL AUTO_INCREMENT COMMENT '자동번호', `ipv4`          VARCHAR(15)  NOT NULL DEFAULT ''     COMMENT 'IPv4 주소', `memo`          VARCHAR(255) NOT NULL DEFAULT ''     COMMENT '메모', `isuse`         TINYINT      NOT NULL DEFAULT '0'    COMMENT '사용여부', `aprvucode`     INT          NOT NULL DEFAULT '0'    COMMENT '처리자', `aprvdate`      DATETIME     NOT NULL                COMMENT '처리일자', `data_created`  DATETIME     NOT NULL                COMMENT '자료등록일시', `data_creator`  INT          NOT NULL DEFAULT '0'    COMMENT '자료등록자', PRIMARY KEY (`nidx`) ) ENGINE=InnoDB CHARSET=utf8 COMMENT='접속허용 IP 관리'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            
            // mac is VARCHAR(12), which fits a MAC address written as twelve hex digits without
            // separators. As the primary key it lets each address appear only once.
            sql = " CREATE TABLE `security_mac` ( `mac`           VARCHAR(12)  NOT NULL DEFAULT ''	  COMMENT 'MAC 주소', `pcname`        VARCHAR(255) NOT NULL DEFAULT ''	  COMMENT 'PC이름', `isapproval`    TINYINT      NOT NULL DEFAULT '0'    COMMENT '승인여부', `aprvucode`     INT          NOT NULL DEFAULT '0'    COMMENT '처리자', `aprvdate`      DATETIME     NOT NULL                COMMENT '처리일자', `data_created`  DATETIME     NOT NULL                COMMENT '자료등록일시', `data_creator`  INT          NOT NULL DEFAULT '0'    COMMENT '자료등록자', PRIMARY KEY (`mac`) ) ENGINE=InnoDB CHARSET=utf8 COMMENT='접속허용 MAC 관리'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            // The composite key (mac, user_code) gives one row per address and employee. The
            // cascades delete the row when either the address or the employee is deleted.
            sql = " CREATE TABLE `securitymac_x_employees` ( `mac`           VARCHAR(12)  NOT NULL DEFAULT ''	  COMMENT 'MAC 주소', `user_code`     INT          NOT NULL DEFAULT '0'	  COMMENT '사용자코드', `isapproval`    TINYINT      NOT NULL DEFAULT '0'    COMMENT '승인여부', `aprvucode`     INT          NOT NULL DEFAULT '0'    COMMENT '처리자', `aprvdate`      DATETIME     NOT NULL                COMMENT '처리일자', `memo`          VARCHAR(255) NOT NULL DEFAULT ''	  COMMENT '메모', `lastdate`      DATETIME     NOT NULL                COMMENT '최종접속일시',	 `data_created`  DATETIME     NOT NULL                COMMENT '자료등록일시', `data_creator`  INT          NOT NULL DEFAULT '0'    COMMENT '자료등록자', PRIMARY KEY (`mac`, `user_code`), INDEX `fk_securitymac_x_employees__user_code` (`user_code`), CONSTRAINT `fk_securitymac_x_employees__mac` FOREIGN KEY (`mac`) REFERENCES `security_mac` (`mac`) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT `fk_securitymac_x_employees__user_code` FOREIGN KEY (`user_code`) REFERENCES `employees` (`code`) ON UPDATE CASCADE ON DELETE CASCADE ) ENGINE=InnoDB CHARSET=utf8 COMMENT='MAC별 사용자지정'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            // user_code is the primary key, so each employee has at most one row. That row holds
            // two start/end time pairs, all of which default to 00:00.
            sql = " CREATE TABLE `security_time` ( `user_code`     INT          NOT NULL DEFAULT '0'     COMMENT '유저코드', `stime1`        TIME         NOT NULL DEFAULT '00:00' COMMENT '제한시작시간1', `etime1`        TIME         NOT NULL DEFAULT '00:00' COMMENT '제한종료시간1', `stime2`        TIME         NOT NULL DEFAULT '00:00' COMMENT '제한시작시간2', `etime2`        TIME         NOT NULL DEFAULT '00:00' COMMENT '제한종료시간2', `isuse`         TINYINT      NOT NULL DEFAULT '0'     COMMENT '제한시간사용 여부', `aprvucode`     INT          NOT NULL DEFAULT '0'     COMMENT '설정유저', `aprvdate`      DATETIME     NOT NULL                 COMMENT '설정일자', `data_created`  DATETIME     NOT NULL                 COMMENT '자료등록일시', `data_creator`  INT          NOT NULL DEFAULT '0'     COMMENT '자료등록자', PRIMARY KEY (`user_code`), CONSTRAINT `fk_security_time__user_code` FOREIGN KEY (`user_code`) REFERENCES `employees` (`code`) ON UPDATE CASCADE ON DELETE CASCADE ) ENGINE=InnoDB CHARSET=utf8 COMMENT='접속차단 시간 관리'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Adds three columns to product_d and fills them from product_loadplace with an UPDATE
        /// join on (ocode, pcode). A wait dialog is shown during the copy and closed on every path
        /// out after it is created.
        /// </summary>
        private bool Patch_v6()
        {
            //START---------------------------------------------------------------
            string sql = string.Empty;

            //상품별로 컬럼 추가
            sql = " ALTER TABLE `product_d`";
            // All three columns are added in one ALTER, with commas between the fragments and none
            // after the last one.
            sql += " ADD COLUMN `loadplace` VARCHAR(50) NOT NULL DEFAULT '' COMMENT '적재위치' ,";
            sql += " ADD COLUMN `min_optimum_qty` DOUBLE NOT NULL DEFAULT '0' COMMENT '최소적정수량' ,";
            sql += " ADD COLUMN `max_optimum_qty` DOUBLE NOT NULL DEFAULT '0' COMMENT '최대적정수량' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            // The dialog is created after the ALTER, so a failed ALTER returns without any dialog
            // to close.
            MjWpfForms.WaitDialog waitDlg = new MjWpfForms.WaitDialog(App.Current.MainWindow, "DB업데이트 중..");

            // For one specific database account name, the copy joins product_loadplace directly.
            // Every other account goes through the filtered join in the else branch.
            if (GVar.Db.DbUser == "weblink")
            {
                // This branch joins every product_loadplace row that has the same pcode and ocode.
                // When several rows match, it makes no choice among them.
                sql = "UPDATE product_d as a";
                sql += " inner join product_loadplace as b on (a.pcode = b.pcode and a.ocode = b.ocode) set";
                sql += " a.loadplace = b.loadplace";
                sql += " ,a.min_optimum_qty = b.min_optimum_qty";
                sql += " ,a.max_optimum_qty = b.max_optimum_qty";
                if (m_db.ExecuteNonQuery(sql) < 0) { waitDlg.Close(); return false; }
            }
            else
            {
                // The subquery keeps only the product_loadplace row with the smallest scode for
                // each (ocode, pcode), so each product_d row has a single source. Example: rows
                // (ocode 1, pcode 10, scode 3) and (1, 10, 5) exist, and only the scode 3 row's
                // values are copied.
                sql = "UPDATE product_d AS a";
				sql += " INNER JOIN";
				sql += " (SELECT ocode, pcode, loadplace, min_optimum_qty, max_optimum_qty";
				sql += " FROM product_loadplace";
				sql += " WHERE";
				sql += " (ocode, pcode, scode) IN (";
				sql += " SELECT a.ocode, a.pcode, MIN(a.scode)";
				sql += " FROM product_loadplace AS a";
				sql += " GROUP BY a.ocode, a.pcode)) AS b ON (a.pcode = b.pcode AND a.ocode = b.ocode) SET";
				sql += " a.loadplace = b.loadplace";
				sql += " ,a.min_optimum_qty = b.min_optimum_qty";
                sql += " ,a.max_optimum_qty = b.max_optimum_qty";
                if (m_db.ExecuteNonQuery(sql) < 0) { waitDlg.Close(); return false; }
            }

            // Closed here on the success path. Both failure branches above close the dialog
            // themselves before returning false.
            waitDlg.Close();
                       
            //END-----------------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Adds the receipt total length column. Existing receipt_m rows receive the default 42.
        /// </summary>
        private bool Patch_v7()
        {
            //START---------------------------------------------------------------

            string sql = string.Empty;

            //영수증 길이
            sql = " ALTER TABLE `receipt_m`";
            sql += " ADD COLUMN `total_length` TINYINT(4) NOT NULL DEFAULT '42' COMMENT '영수증 총 길이' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Adds an email column to constrt. Existing rows get an empty string.
        /// </summary>
        private bool Patch_v8()
        {
            //START---------------------------------------------------------------

            string sql = string.Empty;

            //컬럼추가 - 거래처 이메일
            sql = " ALTER TABLE `constrt`";
            sql += " ADD COLUMN `email` VARCHAR(50) NOT NULL DEFAULT '' COMMENT '이메일' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Adds the A/S master and detail tables, extends bankbook with banking columns, creates
        /// bank_log and registers one code_dictionary entry. aslist_m must exist before aslist_d,
        /// whose foreign key refers to it.
        /// </summary>
        private bool Patch_v9()
        {
            //START---------------------------------------------------------------

            string sql = string.Empty;

            //테이블 추가 - AS관리
            sql = "CREATE TABLE `aslist_m` (";
            sql += "`midx`          INT          NOT NULL AUTO_INCREMENT COMMENT '마스터번호',";
            sql += "`dealdate`      DATE         NOT NULL             COMMENT '접수일자',";
            sql += "`plandate`      DATE         NOT NULL             COMMENT '예정일자',";
            sql += "`ccode`         INT          NOT NULL             COMMENT '업체코드',";
            sql += "`ocode`         INT          NOT NULL DEFAULT '1' COMMENT '사업장코드',";
            sql += "`charge_code`   INT          NOT NULL DEFAULT '0' COMMENT '담당자코드',";
            sql += "`input_type`    TINYINT      NOT NULL DEFAULT '0' COMMENT '입력 구분[CAT:7]{0:미정, 1:기본화면, 10:POS, 20:PDA...}',";
            sql += "`remarks`       VARCHAR(100) NOT NULL DEFAULT ''  COMMENT '비고',";
            sql += "`data_created`  DATETIME     NOT NULL             COMMENT '자료등록일시',";
            sql += "`data_creator`  INT          NOT NULL DEFAULT '0' COMMENT '자료등록자',";
            sql += "`data_updated`  TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시',";
            sql += "`data_updater`  INT          NOT NULL DEFAULT '0' COMMENT '자료수정자',";
            sql += "PRIMARY KEY (`midx`),";
            sql += "INDEX `idx_aslist_m__dealdate` (`dealdate`),";
            // These three foreign keys set ON UPDATE CASCADE but no ON DELETE rule. InnoDB
            // therefore refuses to delete a customer, office or employee that a master row still
            // references.
            sql += "CONSTRAINT `fk_aslist_m__ccode` FOREIGN KEY (`ccode`) REFERENCES `customers` (`code`) ON UPDATE CASCADE,";
            sql += "CONSTRAINT `fk_aslist_m__ocode` FOREIGN KEY (`ocode`) REFERENCES `offices` (`code`) ON UPDATE CASCADE,";
            sql += "CONSTRAINT `fk_aslist_m__charge_code` FOREIGN KEY (`charge_code`) REFERENCES `employees` (`code`) ON UPDATE CASCADE";
            sql += ") ENGINE=InnoDB CHARSET=utf8 COMMENT='A/S관리 마스터'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            
            sql = "CREATE TABLE `aslist_d` (";
            sql += "`midx`          INT          NOT NULL             COMMENT '마스터번호',";
            sql += "`seq`           INT          NOT NULL DEFAULT '0' COMMENT '순번',";
            sql += "`pcode`         INT          NOT NULL             COMMENT '상품코드',";
            sql += "`pname`         VARCHAR(100) NOT NULL DEFAULT ''  COMMENT '상품명',";
            sql += "`pnorm`         VARCHAR(100) NOT NULL DEFAULT ''  COMMENT '상품규격',";
            sql += "`asmemo`        TEXT                              COMMENT 'A/S내용',";
            sql += "`cost`          DOUBLE       NOT NULL DEFAULT '0' COMMENT 'A/S비용',";
            sql += "`cname`         VARCHAR(30)  NOT NULL DEFAULT ''  COMMENT '고객명',";
            sql += "`ctel`          VARCHAR(20)  NOT NULL DEFAULT ''  COMMENT '고객연락처',";
            sql += "`remarks`       VARCHAR(100) NOT NULL DEFAULT ''  COMMENT '비고',";
            sql += "`asstat`        TINYINT      NOT NULL DEFAULT '0' COMMENT '처리상태(완료구분)',";
            sql += "`input_type`    TINYINT      NOT NULL DEFAULT '0' COMMENT '입력 구분[CAT:7]{0:미정, 1:기본화면, 10:POS, 20:PDA...}',";
            sql += "`data_created`  DATETIME     NOT NULL             COMMENT '자료등록일시',";
            sql += "`data_creator`  INT          NOT NULL DEFAULT '0' COMMENT '자료등록자',";
            sql += "`data_updated`  TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시',";
            sql += "`data_updater`  INT          NOT NULL DEFAULT '0' COMMENT '자료수정자',";
            sql += "PRIMARY KEY (`midx`,`seq`),";
            // Detail rows are deleted together with their master row. The product reference has no
            // delete rule, so deleting a product used in a detail row is refused.
            sql += "CONSTRAINT `fk_aslist_d__midx` FOREIGN KEY (`midx`) REFERENCES `aslist_m` (`midx`) ON UPDATE CASCADE ON DELETE CASCADE,";
            sql += "CONSTRAINT `fk_aslist_d__pcode` FOREIGN KEY (`pcode`) REFERENCES `product_m` (`code`) ON UPDATE CASCADE";
            sql += ") ENGINE=InnoDB CHARSET=utf8 COMMENT='A/S관리 디테일';";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //==================================================================
            //테이블 수정 - 계좌정보
            sql = "ALTER TABLE `bankbook`";
            // Each ADD COLUMN names the previous new column in AFTER. As a result the eleven new
            // columns follow data_updater in exactly the order written here.
            sql += "ADD COLUMN `pwd`   VARCHAR(100) NOT NULL DEFAULT ''   COMMENT '비밀번호' AFTER `data_updater`,";
            sql += "ADD COLUMN `bid`   VARCHAR(50)  NOT NULL DEFAULT ''   COMMENT '뱅킹ID' AFTER `pwd`,";
            sql += "ADD COLUMN `bpwd`  VARCHAR(100) NOT NULL DEFAULT ''   COMMENT '뱅킹비밀번호' AFTER `bid`,";
            sql += "ADD COLUMN `idnum` VARCHAR(100) NOT NULL DEFAULT ''   COMMENT '계좌정보(주민번호, 사업자번호)' AFTER `bpwd`,";
            sql += "ADD COLUMN `buse`  TINYINT(1)   NOT NULL DEFAULT '0'  COMMENT '은행계좌조회 사용유무' AFTER `idnum`,";
            sql += "ADD COLUMN `dealdatetime` DATETIME NULL  DEFAULT NULL COMMENT '계좌사용일시' AFTER `buse`,";
            sql += "ADD COLUMN `ipwd`  VARCHAR(100) NOT NULL DEFAULT ''   COMMENT '인터넷뱅킹 비밀번호' AFTER `dealdatetime`,";
            sql += "ADD COLUMN `part`  TINYINT      NOT NULL DEFAULT '0'  COMMENT '0:빠른조회, 1:인증서조회' AFTER `ipwd`,";
            sql += "ADD COLUMN `wid`   VARCHAR(50)  NOT NULL DEFAULT ''   COMMENT '웹ID' AFTER `part`,";
            sql += "ADD COLUMN `wpwd`  VARCHAR(100) NOT NULL DEFAULT ''   COMMENT '웹 비밀번호' AFTER `wid`,";
            sql += "ADD COLUMN `edate` VARCHAR(10)  NOT NULL DEFAULT ''   COMMENT '은행최종조회일' AFTER `wpwd`";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            
            // IF NOT EXISTS makes this the only CREATE TABLE in these patches that still succeeds
            // when the table is already present. An existing definition is left as it is.
            sql = "CREATE TABLE IF NOT EXISTS `bank_log` (";
            sql += "`code`            INT          NOT NULL AUTO_INCREMENT COMMENT '코드',";
            sql += "`bkname`          VARCHAR(30)  NOT NULL DEFAULT ''     COMMENT '은행명',";
            sql += "`number`          VARCHAR(20)  NOT NULL DEFAULT ''     COMMENT '계좌번호',";
            sql += "`dealdate`        VARCHAR(10)  NOT NULL DEFAULT ''     COMMENT '처리일자',";
            sql += "`gubun`           VARCHAR(50)  NOT NULL DEFAULT ''     COMMENT '의뢰인/수취인',";
            sql += "`save`            DOUBLE       NOT NULL DEFAULT '0'    COMMENT '입금액',";
            sql += "`pay`             DOUBLE       NOT NULL DEFAULT '0'    COMMENT '출금액',";
            sql += "`bkorder`         INT          NOT NULL DEFAULT '0'    COMMENT '은행모듈ORDER',";
            sql += "`bankbook_code`   INT          NOT NULL DEFAULT '0'    COMMENT '계좌코드',";
            sql += "`linkcode`        INT          NOT NULL DEFAULT '0'    COMMENT '연결된 전표코드',";
            // linktype is the one nullable column in this table. Its default is NULL rather than
            // 0.
            sql += "`linktype`        TINYINT(4)   NULL     DEFAULT NULL   COMMENT '연결된 전표type',";
            sql += "`data_created`  DATETIME     NOT NULL             COMMENT '자료등록일시',";
            sql += "`data_creator`  INT          NOT NULL DEFAULT '0' COMMENT '자료등록자',";
            sql += "`data_updated`  TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시',";
            sql += "`data_updater`  INT          NOT NULL DEFAULT '0' COMMENT '자료수정자',";
            sql += "PRIMARY KEY(code)";
            sql += ") ENGINE=InnoDB CHARSET=utf8 COMMENT='은행계좌사용LOG'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //수입지출관리 단축메뉴 추가
            sql = "";
            // Registers code 80 in dictionary category 7 with a name and a remark.
            sql += "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES (7, 80, '은행계좌 연계관리 넘김', '은행계좌 연계관리에서 넘김')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Adds b_logcode to both receive and payment. Existing rows of each table get 0.
        /// </summary>
        private bool Patch_v10()
        {
            //START---------------------------------------------------------------

            string sql = string.Empty;

            sql = " ALTER TABLE `receive`";
            sql += " ADD COLUMN `b_logcode` INT NOT NULL DEFAULT '0' COMMENT '은행계좌사용log code' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            sql = " ALTER TABLE `payment`";
            sql += " ADD COLUMN `b_logcode` INT NOT NULL DEFAULT '0' COMMENT '은행계좌사용log code' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Adds dictionary category 24 with codes 0 to 2, and adds acnt_stat and accountbook_code
        /// to buy_m and sale_m. Only when GVar.License.IsAcntDbLicensed is true, it also marks
        /// master rows that are already posted through their tax documents.
        /// </summary>
        private bool Patch_v11()
        {
                    
            //START---------------------------------------------------------------
            string sql = string.Empty;

            // 코드사전 
            //코드 구분
            sql = "INSERT INTO `code_dict_category` (`code`, `name`) VALUES (24, '회계반영 상태')";
            // The category row is inserted before its three entries.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            // Codes 0, 1 and 2 match the value list in the acnt_stat column comment added below.
            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`) VALUES (24, 0, '미반영')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`) VALUES (24, 1, '계산서기준')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`) VALUES (24, 2, '전표기준')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            // New and existing rows get acnt_stat 0 and a NULL accountbook_code. The columns are
            // added before the UPDATE statements below, which read and set acnt_stat.
            sql = "ALTER TABLE `buy_m`" +
                "ADD COLUMN `acnt_stat` TINYINT NOT NULL DEFAULT '0' COMMENT '회계반영 상태[CAT:24]{0:미반영, 1:계산서기준, 2:전표기준}'," +
                "ADD COLUMN `accountbook_code` INT NULL DEFAULT NULL COMMENT '회계전표코드'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            sql = "ALTER TABLE `sale_m`" +
                "ADD COLUMN `acnt_stat` TINYINT NOT NULL DEFAULT '0' COMMENT '회계반영 상태[CAT:24]{0:미반영, 1:계산서기준, 2:전표기준}'," +
                "ADD COLUMN `accountbook_code` INT NULL DEFAULT NULL COMMENT '회계전표코드'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            
            //반영 데이터 처리
            if (GVar.License.IsAcntDbLicensed) 
            {
                // The join runs from master to detail to tax document. A master row whose detail
                // points at a tax record with accountbook_code above 0 gets acnt_stat 1. Example:
                // buy_d of midx 7 has taxno 3, and buy_tax_m midx 3 has accountbook_code 12, so
                // buy_m 7 becomes 1; with NULL or 0 it stays 0.
                sql = "UPDATE buy_m AS m"+
                    " INNER JOIN buy_d AS d ON m.midx = d.midx"+
                    " INNER JOIN buy_tax_m AS t ON d.taxno = t.midx"+
                    " SET m.acnt_stat = 1"+
                    " WHERE t.accountbook_code IS NOT NULL AND t.accountbook_code > 0 AND m.acnt_stat = 0";
                if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
                
                // Same rule for sales through sale_d and sale_tax_m. The acnt_stat = 0 test leaves
                // rows with other values untouched.
                sql = "UPDATE sale_m AS m"+
                    " INNER JOIN sale_d AS d ON m.midx = d.midx"+
                    " INNER JOIN sale_tax_m AS t ON d.taxno = t.midx"+
                    " SET m.acnt_stat = 1"+
                    " WHERE t.accountbook_code IS NOT NULL AND t.accountbook_code > 0 AND m.acnt_stat = 0";
                if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            }
            
            //END-----------------------------------------------------------------

            return true;
        }

        /// <summary>
        /// Adds a TINYINT(1) flag to customers with default 0. A false result from AddColumn stops
        /// the chain just as a failed statement does.
        /// </summary>
        private bool Patch_v12()
        {
            //START---------------------------------------------------------------
            //거래처 - SMS발송 사용유무 컬럼추가
            if (!m_db.AddColumn(false, "customers", "smsnonuse", DB_TYPE_TINYINT1, false, "0", "문자발송안함 {0:발송함,1:안함}")) { return false; }
            //END-----------------------------------------------------------------        
            return true;
        }

        /// <summary>
        /// Adds account code columns and bowl quantity columns. It then swaps the values of
        /// etax_appv_no and etax_srvc_no in sale_tax_m by way of a temporary column.
        /// </summary>
        private bool Patch_v13()
        {
            //START---------------------------------------------------------------
            string sql = "";
            //거래처관리 계정과목명칭 추가
            sql = " ALTER TABLE `customers`";
            // Both defaults are five-character strings that fit VARCHAR(5), and existing customers
            // receive them.
            sql += " ADD COLUMN `acnt_code_sale` VARCHAR(5) NOT NULL DEFAULT '10800' COMMENT '매출 계정과목코드' ,";
            sql += " ADD COLUMN `acnt_code_buy` VARCHAR(5) NOT NULL DEFAULT '25100' COMMENT '매입 계정과목코드' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //상품관리 자재바코드 컬럼 추가
            sql = " ALTER TABLE `product_m`";
            sql += " ADD COLUMN `bowlpackqty`  INT         NOT NULL DEFAULT '0'  COMMENT '볼내품수량',";
            sql += " ADD COLUMN `bowl_bcode1`  VARCHAR(50) NULL     DEFAULT NULL COMMENT '볼 바코드1',";
            sql += " ADD COLUMN `bowl_bcode2`  VARCHAR(50) NULL     DEFAULT NULL COMMENT '볼 바코드2', ";
            sql += " ADD COLUMN `bowl_bcode3`  VARCHAR(50) NULL     DEFAULT NULL COMMENT '볼 바코드3'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //상품관리 계정과목명칭 추가
            sql = " ALTER TABLE `product_d`";
            // Product-level account defaults are set separately from the customer-level ones
            // above, and acnt_tax_non defaults to 0.
            sql += " ADD COLUMN `acnt_code_sale` VARCHAR(5)  NOT NULL DEFAULT '40100' COMMENT '매출 계정과목코드',";
            sql += " ADD COLUMN `acnt_code_buy`  VARCHAR(5)  NOT NULL DEFAULT '14600' COMMENT '매입 계정과목코드',";
            sql += " ADD COLUMN `acnt_tax_non`   TINYINT     NOT NULL DEFAULT '0'     COMMENT '부가세 불공제(경비처리) 여부'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //볼수량 컬럼 추가
            if (!m_db.AddColumn(false, "sale_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
            if (!m_db.AddColumn(false, "buy_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
            if (!m_db.AddColumn(false, "estimate_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
            if (!m_db.AddColumn(false, "sale_ord_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
            if (!m_db.AddColumn(false, "buy_ord_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
            if (!m_db.AddColumn(false, "stock_move", "qty_bowl", "DOUBLE", false, "0", "볼 수량")) { return false; }
            if (!m_db.AddColumn(false, "stock_move_plan", "qty_bowl", "DOUBLE", false, "0", "볼 수량")) { return false; }


            //입금자 추가
            if (!m_db.AddColumn(false, "receive", "userstype", "VARCHAR(50)", false, "''", "관리구분")) { return false; }
            if (!m_db.AddColumn(false, "payment", "userstype", "VARCHAR(50)", false, "''", "관리구분")) { return false; }

            //추가 eztax 전표번호로 발행하기 추가
            //temp 로 복사후 처리
            if (!m_db.AddColumn(false, "sale_tax_m", "etax_temp_no", "VARCHAR(24)", false, "''", "임시")) { return false; }
            // Rows with an empty etax_appv_no first take etax_srvc_no, so after the swap both
            // columns hold the same value. Example: appv '' and srvc 'S1' become appv 'S1', and
            // the swap leaves both at 'S1'.
            sql = " update sale_tax_m set etax_appv_no = etax_srvc_no where etax_appv_no = ''";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            // Three statements are used because a single MySQL UPDATE applies its assignments left
            // to right, so SET a = b, b = a would leave both equal to b. Example: appv 'A' and
            // srvc 'S' give temp 'A', then appv 'S', then srvc 'A'.
            sql = " update sale_tax_m set etax_temp_no = etax_appv_no";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            sql = " update sale_tax_m set etax_appv_no = etax_srvc_no";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            sql = " update sale_tax_m set etax_srvc_no = etax_temp_no";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            // The temporary column is dropped once the swap has finished.
            sql = " ALTER TABLE `sale_tax_m` DROP COLUMN `etax_temp_no`";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Adds an account code column to bankbook with an empty default.
        /// </summary>
        private bool Patch_v14()
        {
            //START---------------------------------------------------------------
            string sql = "";

            //은행계좌관리 계정과목명 추가 
            sql = " ALTER TABLE `bankbook`";
            sql += " ADD COLUMN `acnt_code` VARCHAR(5) NOT NULL DEFAULT '' COMMENT '회계계정과목코드'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Adds stockuseup as a SMALLINT with default 0. It then registers codes 46 and 47 in
        /// category 7 with a single two-row INSERT.
        /// </summary>
        private bool Patch_v15()
        {
            //START---------------------------------------------------------------

            string sql = "";

            //재고소진예상일 컬럼추가
            sql = " ALTER TABLE `product_m`";
            sql += " ADD COLUMN `stockuseup` SMALLINT NOT NULL DEFAULT 0 COMMENT '재고소진예상일'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //코드사전 값 추가
            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES";
            sql += " (7, 46, '온주자동등록', '온라인 주문자료 매출 자동 등록 기능')";
            sql += ", (7, 47, '자동매입등록', '매출에서 자동매입등록 처리')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Creates product_unit and seeds five fixed units with codes 0 to 4. It then adds every
        /// other unit name found in product_m under a new code, and finally adds a receipt_base
        /// entry and the accountbook_log table.
        /// </summary>
        private bool Patch_v16()
        {
            //START---------------------------------------------------------------

            string sql = "";

            //테이블 추가
            //상품단위테이블
            sql = " CREATE TABLE `product_unit` ( `code`         INT          NOT NULL             COMMENT '코드', `name`         VARCHAR(50)  NOT NULL DEFAULT ''  COMMENT '단위명', `remarks`      VARCHAR(100) NOT NULL DEFAULT ''  COMMENT '비고', `use_stop_yn`  TINYINT(4)   NOT NULL DEFAULT '0' COMMENT '사용중지여부{0:사용, 1:중지}', `data_created` DATETIME     NOT NULL             COMMENT '자료등록일시', `data_creator` INT(11)      NOT NULL DEFAULT '0' COMMENT '자료등록자', `data_updated` TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시', `data_updater` INT(11)      NOT NULL DEFAULT '0' COMMENT '자료수정자', PRIMARY KEY (`code`)) ENGINE=InnoDB CHARSET=utf8 COMMENT='상품 단위'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //단위(미지정)
            sql = "INSERT INTO `product_unit` (`code`, `name`, `data_created`) VALUES (0, '(미지정)', NOW())";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            //단위(세트)
            sql = "INSERT INTO `product_unit` (`code`, `name`, `data_created`) VALUES (1, '세트', NOW())";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            //단위(EA)
            sql = "INSERT INTO `product_unit` (`code`, `name`, `data_created`) VALUES (2, 'EA', NOW())";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            //단위(kg)
            sql = "INSERT INTO `product_unit` (`code`, `name`, `data_created`) VALUES (3, 'kg', NOW())";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            //단위(mm)
            sql = "INSERT INTO `product_unit` (`code`, `name`, `data_created`) VALUES (4, 'mm', NOW())";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //상품별 단위 구해옴
            sql = " SELECT unit AS unitvalue FROM product_m WHERE unit NOT IN ( '', '세트', 'EA' , 'kg', 'mm')" +
                "  GROUP BY unit";
            DataTable dt = m_db.GetDataTable(sql, true, false);

            //신규상품단위테이블
            sql = " SELECT code, name FROM product_unit ";
            // Loaded once before the loop and not refreshed as rows are inserted. The existence
            // check below therefore compares against the seeded names and any units that were
            // already present.
            DataTable dtProUnit = m_db.GetDataTable(sql, true, false);

            // DataTable.Select takes a filter expression, so single quotes in a name are doubled
            // there, while the INSERT escapes the same text with AddSlashes instead. Example:
            // box's becomes name = 'box''s' in the filter.
            foreach (DataRow dr in dt.Rows)
            {
                // A code is fetched on every pass, including passes where the name already exists
                // and no insert follows.
                int code = m_db.GetNextSeq("product_unit", "code", "", -1);

                //product 에서 조회한 값 상품단위 테이블에 없으면 넣는다.
                if (dtProUnit.Select(" name = '" + dr["unitvalue"].ToString().Replace("'", "''") + "'").Length == 0)
                {
                    sql = " INSERT INTO product_unit ( code, name, data_created) VALUES (";
                    sql += code.ToString() + ", '" + m_db.AddSlashes(dr["unitvalue"].ToString()) + "', NOW() )";
                    if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
                }
            }

            //거래명세서 비고 컬럼 추가
            sql = "INSERT INTO `receipt_base` (`code`, `rep_name`, `rep_alias`, `rep_col`, `rep_type`, `data_type`, `data_created`) VALUES (35, '전표비고', '비고', 'remarks', 0, 0, NOW())";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }


            //회계기능 - 수정및 삭제시 로그 쌓기
            sql = "CREATE TABLE `accountbook_log` (" +
                "  `logno`         INT          NOT NULL AUTO_INCREMENT COMMENT '로그일련번호'," +
                "  `part`          TINYINT      NOT NULL             COMMENT '로그구분{0:수정전, 1:수정후, 2:삭제}'," +
                "  `midx`          INT          NOT NULL             COMMENT '회계 마스터번호'," +
                "  `seq`           INT          NOT NULL             COMMENT '회계 순번'," +
                "  `dealdate`      DATE         NOT NULL             COMMENT '전표일자'," +
                "  `ocode`         INT          NOT NULL DEFAULT '1' COMMENT '사업장코드'," +
                "  `account_code`  VARCHAR(5)   NOT NULL             COMMENT '계정과목코드'," +
                "  `ac_ccode`      VARCHAR(6)       NULL             COMMENT '회계 거래처 코드'," +
                "  `brief_no`      TINYINT          NULL             COMMENT '적요번호'," +
                "  `brief_cont`    VARCHAR(100) NOT NULL DEFAULT ''  COMMENT '적요내용'," +
                "  `dr_amt`        DOUBLE           NULL             COMMENT '차변금액'," +
                "  `cr_amt`        DOUBLE           NULL             COMMENT '대변금액'," +
                "  `charge_code`   INT          NOT NULL DEFAULT '0' COMMENT '직원코드'," +
                "  `dept_code`     INT          NOT NULL DEFAULT '0' COMMENT '부서코드'," +
                "  `pc_mac`        VARCHAR(100) NOT NULL DEFAULT ''	COMMENT 'MAC주소'," +
                "  `pc_ip`         VARCHAR(30)  NOT NULL DEFAULT '' 	COMMENT 'IP정보'," +
                "  `pc_name`       VARCHAR(50)  NOT NULL DEFAULT '' 	COMMENT 'PC명'," +
                "  `app_ver`       VARCHAR(20)  NOT NULL DEFAULT '' 	COMMENT '버젼정보'," +
                "  `app_code`      TINYINT      NOT NULL DEFAULT '0' COMMENT '0:미정,53:천년경영3CS....'," +
                "  `data_created`  DATETIME     NOT NULL             COMMENT '자료등록일시'," +
                "  `data_creator`  INT          NOT NULL DEFAULT '0' COMMENT '자료등록자'," +
                "  PRIMARY KEY (`logno`, `part`)," +
                "  INDEX `idx_accountbook_log__data_created` (`data_created`)" +
                ") ENGINE=InnoDB CHARSET=utf8 COMMENT='회계 수정 로그'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Adds dealnum_recv to payment and receive, then creates repairlist. That CREATE has no
        /// ENGINE or CHARSET clause, so server defaults apply, and Patch_v19 later sets its
        /// collation.
        /// </summary>
        private bool Patch_v17()
        {
            //START---------------------------------------------------------------

            //입출금명세서 관련 컬럼추가
            string sql = string.Empty;

            //payment 에 입출금명세서 번호 컬럼 추가
            sql = "ALTER TABLE `payment`";
            sql += "ADD COLUMN `dealnum_recv` VARCHAR(30) NULL DEFAULT NULL COMMENT '입출금 명세서 번호'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //receive 에 입출금명세서 번호 컬럼 추가
            sql = "ALTER TABLE `receive`";
            sql += "ADD COLUMN `dealnum_recv` VARCHAR(30) NULL DEFAULT NULL COMMENT '입출금 명세서 번호'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }


            //데이터 점검 항목기록 테이블 생성
            sql = "CREATE TABLE `repairlist` (";
            sql += " `code` INT(11) NOT NULL AUTO_INCREMENT COMMENT '고유번호',";
            sql += " `key_code` VARCHAR(100) NOT NULL DEFAULT '' COMMENT '상품, 거래처 코드 등등',";
            sql += " `repair_type` TINYINT(4) NOT NULL DEFAULT '0' COMMENT '0:없음, 1:재고점검,  2:잔액점검, 3: 기타',";
            sql += " `repair_state` TINYINT(4) NOT NULL DEFAULT '0' COMMENT '0:대기, 1:진행중, 2:완료',";
            sql += " `cale_date` DATE NULL DEFAULT NULL COMMENT '영업이익계산시 사용일자',";
            sql += " `data_created` DATETIME NOT NULL COMMENT '자료등록일시',";
            sql += " PRIMARY KEY (`code`),";
            sql += " INDEX `idx_repairlist__repair_type` (`repair_type`),";
            sql += " INDEX `idx_repairlist__repair_state` (`repair_state`),";
            sql += " INDEX `idx_repairlist_key_code` (`key_code`)";
            sql += " )";
            sql += " COMMENT='데이터점검항목'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Adds prior balance columns to customers. The two amounts default to 0, and bef_date
        /// stays NULL until it is set.
        /// </summary>
        private bool Patch_v18()
        {
            //START---------------------------------------------------------------

            //파트너 관리에 이전 미수금 이전 미불금 컬럼 추가
            string sql = string.Empty;

            sql = " ALTER TABLE `customers`";
            sql += " ADD COLUMN `bef_arrear` DOUBLE NOT NULL DEFAULT '0' COMMENT '이전 미불금' ,";
            sql += " ADD COLUMN `bef_recvbl` DOUBLE NOT NULL DEFAULT '0' COMMENT '이전 미수금' ,";
            sql += " ADD COLUMN `bef_date` DATE NULL DEFAULT NULL COMMENT '이전 잔액일자'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Sets repairlist's collation and creates two cost-calculation bookkeeping tables. It also
        /// adds cost columns to four tables and adjusts category 7 codes 50 to 56.
        /// </summary>
        private bool Patch_v19()
        {
            //START---------------------------------------------------------------

            string sql = string.Empty;

            //repairlist 테이블 utf8 로 collation 맞춰주기
            sql = "ALTER TABLE `repairlist` COLLATE='utf8_general_ci'";
            // Patch_v17 created repairlist without a COLLATE clause. This statement sets
            // utf8_general_ci explicitly, the same collation the two tables created below name.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //=============================================
            //실시간원가계산 - 원가산출 완료된 내역들이 저장되는 테이블 
            sql = "CREATE TABLE `calclist_temp` (";
            sql += " `pcode` INT         NOT NULL DEFAULT '0',";
            sql += " `ocode` SMALLINT(5) UNSIGNED NOT NULL DEFAULT '1',";
            sql += " `basem` VARCHAR(10) NOT NULL DEFAULT '',";
            sql += " `calctype` TINYINT(4) NOT NULL DEFAULT '0' COMMENT '0:선입선출, 1:이동평균',";
            // The four-column primary key allows one row per pcode, ocode, basem and calctype (0
            // or 1 per the column comment). The single-column indexes serve lookups on each of
            // those columns alone.
            sql += " PRIMARY KEY (`pcode`, `ocode`, `basem`, `calctype`),";
            sql += " INDEX `idx_calclist_temp_ocode` (`ocode`),";
            sql += " INDEX `idx_calclist_temp_pcode` (`pcode`),";
            sql += " INDEX `idx_calclist_temp_basem` (`basem`),";
            sql += " INDEX `idx_calclist_temp_calctype` (`calctype`)";
            sql += " )";
            sql += " COMMENT='실시간원가완료임시테이블' COLLATE='utf8_general_ci' ENGINE=InnoDB";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //실시간원가계산 - 원가산출 완료된 년월내역들이 저장되는 테이블 
            sql = "CREATE TABLE `calcmonthlist_temp` (";
            // basem is the key, so each value appears once, with calcyn stored beside it.
            sql += " `basem` VARCHAR(10) NOT NULL,";
            sql += " `calcyn` SMALLINT(5) UNSIGNED NOT NULL DEFAULT '0',";
            sql += " PRIMARY KEY (`basem`)";
            sql += " ) ";
            sql += " COMMENT='실시간원가년월임시테이블' COLLATE='utf8_general_ci' ENGINE=InnoDB";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }


            //===================================================
            //매출 실시간원가계산 문단위 단가 저장 테이블 컬럼 추가
            sql = " ALTER TABLE `sale_d`";
            // Each of the four tables gets four DOUBLE columns: two costing methods, each with and
            // without VAT, all defaulting to 0. sale_d and sale_d_set use cost_amt_ names, while
            // stock_move and stock_edit use price_ names.
            sql += " ADD COLUMN `cost_amt_backf`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_선입선출' ,";
            sql += " ADD COLUMN `cost_amt_backf_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_선입선출' ,";
            sql += " ADD COLUMN `cost_amt_backa`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_이동평균' ,";
            sql += " ADD COLUMN `cost_amt_backa_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_이동평균'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //매출 세트 실시간원가계산 문단위 단가 저장 테이블 컬럼 추가
            sql = " ALTER TABLE `sale_d_set`";
            sql += " ADD COLUMN `cost_amt_backf`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_선입선출' ,";
            sql += " ADD COLUMN `cost_amt_backf_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_선입선출' ,";
            sql += " ADD COLUMN `cost_amt_backa`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_이동평균' ,";
            sql += " ADD COLUMN `cost_amt_backa_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_이동평균'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //재고관리 - 실시간원가계산 문단위 단가 저장 테이블 컬럼 추가
            sql = " ALTER TABLE `stock_move`";
            sql += " ADD COLUMN `price_backf`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_선입선출' ,";
            sql += " ADD COLUMN `price_backf_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_선입선출' ,";
            sql += " ADD COLUMN `price_backa`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_이동평균' ,";
            sql += " ADD COLUMN `price_backa_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_이동편균' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //재고이동 - 실시간원가계산 문단위 단가 저장 테이블 컬럼 추가
            sql = " ALTER TABLE `stock_edit`";
            sql += " ADD COLUMN `price_backf`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_선입선출' ,";
            sql += " ADD COLUMN `price_backf_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_선입선출' ,";
            sql += " ADD COLUMN `price_backa`       DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세포함)_이동평균' ,";
            sql += " ADD COLUMN `price_backa_novat` DOUBLE NOT NULL DEFAULT '0' COMMENT '실시간 원가계산 데이터(부가세미포함)_이동편균' ";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //수입지출관리 코드사전
            //[801093]연결전표삭제화면 표시 컨텐츠 변경
            sql = "UPDATE `code_dictionary` SET `name` = '자동생성(PC)', `remarks` = '회계전표 자동생성(PC)-사용종결' WHERE `cate_code` = 7 AND `code` = 50";
            // Codes 50 and 51 are changed in place. An UPDATE that matches no row returns 0, which
            // the < 0 test does not treat as failure.
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //[801094]연결전표삭제화면 컨텐츠 신규
            sql = "UPDATE `code_dictionary` SET `name` = '자동(매입)', `remarks` = '회계전표 자동생성(PC)-매입전표' WHERE `cate_code` = 7 AND `code` = 51";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            // Codes 52 to 56 are inserted as new rows in the same category.
            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES (7, 52, '자동(매출)', '회계전표 자동생성(PC)-매출전표')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES (7, 53, '자동(출금)', '회계전표 자동생성(PC)-출금전표')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES (7, 54, '자동(입금)', '회계전표 자동생성(PC)-입금전표')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES (7, 55, '자동(매입계산서)', '회계전표 자동생성(PC)-매입계산서')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }
            sql = "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES (7, 56, '자동(매출계산서)', '회계전표 자동생성(PC)-매출계산서')";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Adds three CMS columns to customers and creates the approval_details table.
        /// </summary>
        private bool Patch_v20()
        {
            //START---------------------------------------------------------------

            //모바일 대응

            string sql = string.Empty;

            //파트너 테이블에 CMS계좌정보 컬럼 추가
            sql = " ALTER TABLE `customers`";
            // cms_bankcode defaults to a three-character code, matching its VARCHAR(3) width.
            sql += "ADD COLUMN `cms_bankcode` VARCHAR(3) NOT NULL DEFAULT '003' COMMENT 'CMS은행코드',";
            sql += " ADD COLUMN `cms_acntnumber` VARCHAR(20) NOT NULL DEFAULT '' COMMENT 'CMS코드',";
            sql += " ADD COLUMN `cms_accountholder` VARCHAR(50) NOT NULL DEFAULT '' COMMENT 'CMS예금주'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //방판폰 자료 저장하기 위한 테이블 생성
            sql = "CREATE TABLE `approval_details` (";
            // code is auto-numbered and is the only key; old_code is a separate column defaulting
            // to 0.
            sql += " `code` INT NOT NULL AUTO_INCREMENT,";
            sql += " `old_code` INT(11) NOT NULL DEFAULT '0' COMMENT '기존코드값',";
            sql += " `trade_number` VARCHAR(30) NOT NULL DEFAULT '' COMMENT '거래번호',";
            sql += " `licensee_name` VARCHAR(70) NOT NULL DEFAULT '' COMMENT '사업자명',";
            sql += " `licensee_number` VARCHAR(14) NOT NULL DEFAULT '' COMMENT '사업자번호',";
            sql += " `licensee_owner` VARCHAR(30) NOT NULL DEFAULT '' COMMENT '사업자대표',";
            sql += " `licensee_address` VARCHAR(250) NOT NULL DEFAULT '' COMMENT '사업자주소',";
            sql += " `licensee_phone` VARCHAR(40) NOT NULL DEFAULT '' COMMENT '사업자연락처',";
            sql += " `trade_type` VARCHAR(10) NOT NULL DEFAULT '' COMMENT '구분',";
            sql += " `card_name` VARCHAR(50) NOT NULL DEFAULT '' COMMENT '카드종류',";
            sql += " `card_number` VARCHAR(50) NOT NULL DEFAULT '' COMMENT '카드번호',";
            sql += " `installment` CHAR(2) NOT NULL DEFAULT '' COMMENT '할부개월',";
            sql += " `auth_number` VARCHAR(10) NOT NULL DEFAULT '' COMMENT '원승인번호',";
            sql += " `auth_date` VARCHAR(30) NOT NULL DEFAULT '' COMMENT '원승인일자',";
            sql += " `card_comp` VARCHAR(200) NOT NULL DEFAULT '' COMMENT '매입사명',";
            sql += " `cancel_flag` CHAR(2) NOT NULL DEFAULT '' COMMENT '취소 여부',";
            sql += " `franchise_number` VARCHAR(15) NOT NULL DEFAULT '' COMMENT '가맹점번호',";
            // tax_mode and auth_sum are nullable and default to -1, unlike the text columns, which
            // are NOT NULL with empty defaults.
            sql += " `tax_mode` INT(11) NULL DEFAULT '-1' COMMENT '부가세 구분',";
            sql += " `auth_sum` INT(11) NULL DEFAULT '-1' COMMENT '금액',";
            sql += " `remarks` VARCHAR(100) NOT NULL DEFAULT '' COMMENT '비고',";
            sql += " `data_created` DATETIME NOT NULL COMMENT '자료등록일시',";
            sql += " `data_creator` INT(11) NOT NULL DEFAULT '0' COMMENT '자료등록자',";
            sql += " `data_updated` TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시',";
            sql += " `data_updater` INT(11) NOT NULL DEFAULT '0' COMMENT '자료수정자',";
            sql += " PRIMARY KEY (`code`)";
            sql += ") ENGINE=InnoDB CHARSET=utf8 COMMENT='안드로이드 결제내역'";
            if (m_db.ExecuteNonQuery(sql) < 0) { return false; }

            //END-----------------------------------------------------------
            return true;
        }
    }
}
