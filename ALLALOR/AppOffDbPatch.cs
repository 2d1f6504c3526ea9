/*
 * Brings the shared database at code 'main' up to LAST_DB_VER_NO by running numbered patch steps.
 * CheckDBpatch reads the current version, returns at once when it matches or is newer, and
 * otherwise hands off to DbPatchStart. DbPatchStart writes a 'main_' history row as an in-progress
 * marker, then runs Patch_v2 and Patch_v3 in ascending order, skipping any the database already
 * has. On success the version is raised and the marker row is renamed to 'main'. Every patch stops
 * at its first failing statement; the shown code rolls nothing back.
 */
using System;
using ZalneVia;
using ZalneVia.DB;
using System.Windows;
using System.Data;

namespace ALLALOR
{
	class AppOffDbPatch
	{
		// 데이터 타입
		const string DB_TYPE_TINYINT = "SMALLINT";
		const string DB_TYPE_TINYINT1 = "BIT";

		/// <summary>
		/// 업데이트 실행 플래그 (백업을 빼먹었을 경우 중복체크)
		/// </summary>
		public static bool IsAppUpgrading = false;

		/// <summary>
		/// 최종 DB 버전번호를 기록(업데이트 완료때마다 수동으로 기록해주어야 함.)
		/// </summary>
		public const int LAST_DB_VER_NO = 3;

		/// <summary>
		/// Stored as ver_name in the history row that DbPatchStart inserts for LAST_DB_VER_NO.
		/// </summary>
		private const string LAST_DB_VER_NAME = "18.03.21";  // (패치 일자) 은행계좌연계

		/// <summary>
		/// Set by CheckDBpatch before DbPatchStart runs, so the patch methods only work when
		/// reached through CheckDBpatch.
		/// </summary>
		private Database m_db = null;

		/// <summary>
		/// 권한관리DB 버전 체크(ver 번호에 따라 패치스크립트 호출)
		///  - 버전번호는 다른권한관리앱과 공유되는 번호입니다.(datapack 패치 번호도 공통)
		/// </summary>
		public bool CheckDBpatch(Database _db)
		{
			string strSql;
			int curVer = 0;
			string curVerName = string.Empty;

			// Kept so DbPatchStart and the Patch_vN methods can reach the same connection without
			// taking a parameter.
			this.m_db = _db;

			strSql = string.Empty;
			// LEFT JOIN still returns the version row when no matching history row exists;
			// ver_name is then DBNull.
			strSql += "SELECT a.ver, b.ver_name";
			strSql += " FROM db_version a LEFT JOIN db_version_history b";
			strSql += "  ON a.code = b.code AND a.ver = b.ver";
			strSql += " WHERE a.code='main'";
			DataRow dr = _db.GetDataRow(strSql);

			// No 'main' row in db_version means the version is unknown, so nothing is patched and
			// the check fails.
			if (dr == null)
			{
				return false;
			}
			else
			{
				// The cast expects ver to come back as an int column.
				curVer = (int)dr["ver"];
				if (dr["ver_name"] != DBNull.Value)
				{
					curVerName = dr["ver_name"].ToString();
				}

				// Equal version means already current.
				if (curVer == LAST_DB_VER_NO)
				{
					return true;
				}
				else if (curVer > LAST_DB_VER_NO)
				{
					// A database newer than this build's LAST_DB_VER_NO is reported as a failure
					// rather than patched.
					return false;
				}
			}

			// 다른피씨에 의해 업데이트된 후 '수행중... => 완료'를 못만든 경우
			if (_db.ExecuteScalar("SELECT worker_pc_name FROM db_version_history WHERE code='main_'", false) != string.Empty)
			{
				// A 'main_' row with a worker name is the marker DbPatchStart leaves; it stays if
				// a patch failed or stopped midway, so from then on every check returns false here
				// until the row is dealt with.
				return false;
			}

			// 진행도중 다른피씨에서 최종작업을 완료했을 경우
			strSql = "SELECT ver FROM db_version WHERE code='main'";
			// Compares text forms, e.g. "3" against the scalar "3", to catch another PC finishing
			// the upgrade after the first read.
			if (LAST_DB_VER_NO.ToString() == _db.ExecuteScalar(strSql, false)) { return true; }

			// On failure the version stays unchanged and the 'main_' marker remains.
			if (!DbPatchStart(curVer))
			{
				return false;
			}

			// 버전 번호 올림(패치 완료)
			strSql = "UPDATE db_version SET ver = " + LAST_DB_VER_NO.ToString() + " WHERE code = 'main'";
			// Jumps straight to LAST_DB_VER_NO, since DbPatchStart has run every missing step.
			_db.ExecuteNonQuery(strSql);

			// Renaming the marker to 'main' ends the in-progress state and lets the join in the
			// first query find this version's ver_name.
			strSql = "UPDATE db_version_history SET code = 'main' WHERE code = 'main_'";
			_db.ExecuteNonQuery(strSql);

			return true;
		}

		/// <summary>
		/// 패치시작
		/// </summary>
		private bool DbPatchStart(int _curVer)
		{
			string strSql;

			// The name is cut to at most 50 characters before it is stored.
			string pcName = MyPC.GetMyComputerName();
			if (pcName.Length > 50) { pcName = pcName.Substring(0, 50); }

			// NOW() is inserted unquoted so the database evaluates it; the PC name goes through
			// AddSlashes because it is placed inside quotes.
			strSql = string.Format(@"INSERT INTO db_version_history
								(code, ver, ver_name, worker_pc_name, data_created)
							VALUES
								('{0}', {1}, '{2}', '{3}', {4})",
									"main_",
									LAST_DB_VER_NO,
									LAST_DB_VER_NAME,
									m_db.AddSlashes(pcName),
									"NOW()");
			// The marker insert must add a row, so zero counts as failure here, unlike the patch
			// steps, which only reject negative results.
			if (m_db.ExecuteNonQuery(strSql) <= 0)
			{
				MessageBox.Show("권한관리DB 업데이트 준비중 오류가 발생했습니다.");
				return false;
			}

			// Steps are cumulative: from version 1 both v2 and v3 run; from version 2 only v3
			// runs.
			if (_curVer < 2 && !Patch_v2())
			{
				return false;
			}
			if (_curVer < 3 && !Patch_v3())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 패치적용 v2 (AS번호부, 은행계좌연계)
		/// </summary>
		private bool Patch_v2()
		{
			string strSql = string.Empty;

			// Empties account_cust and bankbook first; bankbook later gains buse and part, which
			// are NOT NULL with no default.
			if (m_db.ExecuteNonQuery("DELETE FROM account_cust") < 0) { return false; }
			if (m_db.ExecuteNonQuery("DELETE FROM bankbook") < 0) { return false; }

			// AS번호부
			strSql = "";
			strSql = "CREATE TABLE `aslist_m` (";
			// midx is the auto-numbered key of the header table; detail rows in aslist_d share it
			// and add seq.
			strSql += "`midx`          AUTOINCREMENT ,";
			strSql += "`dealdate`      DATE         NOT NULL             ,";
			strSql += "`plandate`      DATE         NOT NULL             ,";
			strSql += "`ccode`         INT          NOT NULL             ,";
			strSql += "`ocode`         INT          NOT NULL DEFAULT 1 ,";
			strSql += "`charge_code`   INT          NOT NULL DEFAULT 0 ,";
			strSql += "`input_type`    TINYINT      NOT NULL DEFAULT 0 ,";
			strSql += "`remarks`       VARCHAR(100) NOT NULL DEFAULT ''  ,";
			strSql += "`data_created`  DATETIME     NOT NULL             ,";
			strSql += "`data_creator`  INT          NOT NULL DEFAULT 0 ,";
			strSql += "`data_updated`  DATETIME     NOT NULL DEFAULT NOW(),";
			strSql += "`data_updater`  INT          NOT NULL DEFAULT 0 ,";
			strSql += "PRIMARY KEY (`midx`)";
			strSql += ") ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			// AS번호부
			strSql = "";
			// Detail table keyed by (midx, seq), so each aslist_m header can own many numbered
			// lines.
			strSql = "CREATE TABLE `aslist_d` (";
			strSql += "`midx`          INT          NOT NULL             ,";
			strSql += "`seq`           INT          NOT NULL DEFAULT '0' ,";
			strSql += "`pcode`         INT          NOT NULL             ,";
			strSql += "`pname`         VARCHAR(100) NOT NULL DEFAULT ''  ,";
			strSql += "`pnorm`         VARCHAR(100) NOT NULL DEFAULT ''  ,";
			strSql += "`asmemo`        TEXT                              ,";
			strSql += "`cost`          DOUBLE       NOT NULL DEFAULT '0' ,";
			strSql += "`cname`         VARCHAR(30)  NOT NULL DEFAULT ''  ,";
			strSql += "`ctel`          VARCHAR(20)  NOT NULL DEFAULT ''  ,";
			strSql += "`remarks`       VARCHAR(100) NOT NULL DEFAULT ''  ,";
			strSql += "`asstat`        TINYINT      NOT NULL DEFAULT '0' ,";
			strSql += "`input_type`    TINYINT      NOT NULL DEFAULT '0' ,";
			strSql += "`data_created`  DATETIME     NOT NULL             ,";
			strSql += "`data_creator`  INT          NOT NULL DEFAULT '0' ,";
			strSql += "`data_updated`  DATETIME     NOT NULL DEFAULT NOW(),";
			strSql += "`data_updater`  INT          NOT NULL DEFAULT '0' ,";
			strSql += "PRIMARY KEY (`midx`,`seq`)";
			strSql += ");";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			// 은행계좌
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `pwd` VARCHAR(100) NOT NULL DEFAULT ''";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `bid` VARCHAR(50) NOT NULL DEFAULT '' ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `bpwd` VARCHAR(100) NOT NULL DEFAULT '' ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `idnum` VARCHAR(100) NOT NULL DEFAULT '' ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `buse` TINYINT NOT NULL ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `dealdatetime` DATETIME NULL ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `ipwd` VARCHAR(100) NOT NULL DEFAULT '' ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `part` TINYINT NOT NULL ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `wid` VARCHAR(50) NOT NULL DEFAULT '' ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `wpwd` VARCHAR(100) NOT NULL DEFAULT '' ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " ALTER TABLE `bankbook` ADD COLUMN `edate` VARCHAR(10) NOT NULL DEFAULT '' ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			// 은행계좌변동데이터
			strSql = "";
			// code is auto-numbered and is the key that receive and payment point to through the
			// b_logcode columns added below.
			strSql = "CREATE TABLE `bank_log` (";
			strSql += "`code`            AUTOINCREMENT ,";
			strSql += "`bkname`          VARCHAR(30)  NOT NULL DEFAULT ''     ,";
			strSql += "`number`          VARCHAR(20)  NOT NULL DEFAULT ''     ,";
			strSql += "`dealdate`        VARCHAR(10)  NOT NULL DEFAULT ''     ,";
			strSql += "`gubun`           VARCHAR(50)  NOT NULL DEFAULT ''     ,";
			strSql += "`save`            DOUBLE       NOT NULL DEFAULT 0    ,";
			strSql += "`pay`             DOUBLE       NOT NULL DEFAULT 0    ,";
			strSql += "`bkorder`         INT          NOT NULL DEFAULT 0    ,";
			strSql += "`bankbook_code`   INT          NOT NULL DEFAULT 0    ,";
			strSql += "`linkcode`        INT          NOT NULL DEFAULT 0    ,";
			strSql += "`linktype`        TINYINT      NULL     DEFAULT NULL ,";
			strSql += "`data_created`    DATETIME     NOT NULL             ,";
			strSql += "`data_creator`    INT          NOT NULL DEFAULT 0 ,";
			strSql += "`data_updated`    DATETIME     NOT NULL DEFAULT NOW(),";
			strSql += "`data_updater`    INT          NOT NULL DEFAULT 0 ,";
			strSql += "PRIMARY KEY(code)";
			strSql += ") ";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			// ctgr7 80 '은행계좌 연계관리 넘김' // 은행계좌 연계관리에서 넘김
			strSql = "";
			// Adds entry 80 under category 7 in code_dictionary.
			strSql += "INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`, `remarks`) VALUES (7, 80, '은행계좌 연계관리 넘김', '은행계좌 연계관리에서 넘김')";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			// receive
			strSql = "";
			strSql = " ALTER TABLE `receive`";
			strSql += " ADD COLUMN `b_logcode` INT NOT NULL DEFAULT 0";
			// Default 0 gives existing receive rows a value for the NOT NULL column.
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			// payment
			strSql = "";
			strSql = " ALTER TABLE `payment`";
			strSql += " ADD COLUMN `b_logcode` INT NOT NULL DEFAULT 0";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			return true;
		}

		/// <summary>
		/// 패치적용 최신버전 script_v3(크로스체크)
		/// 
		/// </summary>
		private bool Patch_v3()
		{
			string strSql = string.Empty;

			// 회계반영 상태
			if (m_db.ExecuteNonQuery("INSERT INTO `code_dict_category` (`code`, `name`) VALUES (24, '회계반영 상태')") < 0) { return false; }
			// Codes 0, 1 and 2 under category 24 are the values that acnt_stat in buy_m and sale_m
			// refers to in its description.
			if (m_db.ExecuteNonQuery("INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`) VALUES (24, 0, '미반영')") < 0) { return false; }
			if (m_db.ExecuteNonQuery("INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`) VALUES (24, 1, '계산서기준')") < 0) { return false; }
			if (m_db.ExecuteNonQuery("INSERT INTO `code_dictionary` (`cate_code`, `code`, `name`) VALUES (24, 2, '전표기준')") < 0) { return false; }

			// 매출전표, 매입전표에 회계반영 상태 컬럼
			if (!m_db.AddColumn(false, "buy_m", "acnt_stat", DB_TYPE_TINYINT, false, "0", "회계반영 상태[CAT:24]{0:미반영, 1:계산서기준, 2:전표기준}")) { return false; }
			// accountbook_code is added with a NULL default, unlike acnt_stat, which defaults to
			// 0.
			if (!m_db.AddColumn(false, "buy_m", "accountbook_code", "INT", true, "NULL", "회계전표코드")) { return false; }
			if (!m_db.AddColumn(false, "sale_m", "acnt_stat", DB_TYPE_TINYINT, false, "0", "회계반영 상태[CAT:24]{0:미반영, 1:계산서기준, 2:전표기준}")) { return false; }
			if (!m_db.AddColumn(false, "sale_m", "accountbook_code", "INT", true, "NULL", "회계전표코드")) { return false; }

			// ----------------

			if (!m_db.AddColumn(false, "customers", "smsnonuse", DB_TYPE_TINYINT1, false, "0", "문자발송안함 {0:발송함,1:안함}")) { return false; }

			// 매출회계 계정과목
			if (!m_db.AddColumn(false, "customers", "acnt_code_sale", "VARCHAR(5)", false, "10800", "매출 계정과목코드")) { return false; }
			// 매입회계 계정과목
			if (!m_db.AddColumn(false, "customers", "acnt_code_buy", "VARCHAR(5)", false, "25100", "매입 계정과목코드")) { return false; }

			// ----------------

			// 제품
			if (!m_db.AddColumn(false, "product_m", "bowlpackqty", "INT", false, "0", "볼내품수량")) { return false; }
			// The three barcode columns share one type and a NULL default.
			if (!m_db.AddColumn(false, "product_m", "bowl_bcode1", "VARCHAR(50)", true, "NULL", "볼 바코드1")) { return false; }
			if (!m_db.AddColumn(false, "product_m", "bowl_bcode2", "VARCHAR(50)", true, "NULL", "볼 바코드2")) { return false; }
			if (!m_db.AddColumn(false, "product_m", "bowl_bcode3", "VARCHAR(50)", true, "NULL", "볼 바코드3")) { return false; }

			// product_d gets its own default account codes, 40100 and 14600, which differ from the
			// customers defaults of 10800 and 25100.
			if (!m_db.AddColumn(false, "product_d", "acnt_code_sale", "VARCHAR(5)", false, "40100", "매출 계정과목코드")) { return false; }
			if (!m_db.AddColumn(false, "product_d", "acnt_code_buy", "VARCHAR(5)", false, "14600", "매입 계정과목코드")) { return false; }
			if (!m_db.AddColumn(false, "product_d", "acnt_tax_non", DB_TYPE_TINYINT, false, "0", "부가세 불공제(경비처리) 여부")) { return false; }

			// ----------------

			if (!m_db.AddColumn(false, "sale_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
			// The same bowl quantity column with default 0 goes on each detail table; the stock
			// tables name it qty_bowl instead.
			if (!m_db.AddColumn(false, "buy_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
			if (!m_db.AddColumn(false, "estimate_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
			if (!m_db.AddColumn(false, "sale_ord_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
			if (!m_db.AddColumn(false, "buy_ord_d", "bowl_qty", "DOUBLE", false, "0", "볼 수량")) { return false; }
			if (!m_db.AddColumn(false, "stock_move", "qty_bowl", "DOUBLE", false, "0", "볼 수량")) { return false; }
			if (!m_db.AddColumn(false, "stock_move_plan", "qty_bowl", "DOUBLE", false, "0", "볼 수량")) { return false; }

			// ----------------

			if (!m_db.AddColumn(false, "receive", "userstype", "VARCHAR(50)", false, "''", "관리구분")) { return false; }
			// Same column and default '' as on receive.
			if (!m_db.AddColumn(false, "payment", "userstype", "VARCHAR(50)", false, "''", "관리구분")) { return false; }

			// ----------------

			if (!m_db.AddColumn(false, "sale_tax_m", "etax_temp_no", "VARCHAR(24)", false, "''", "임시")) { return false; }
			// Blank approval numbers are filled first. Row appv='', srvc='S' ends with both 'S';
			// row appv='A', srvc='S' ends swapped, appv='S', srvc='A'.
			strSql = " update sale_tax_m set etax_appv_no = etax_srvc_no where etax_appv_no = ''";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			// Must run before the next update, or the old approval number is overwritten before it
			// is saved.
			strSql = " update sale_tax_m set etax_temp_no = etax_appv_no";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " update sale_tax_m set etax_appv_no = etax_srvc_no";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			strSql = " update sale_tax_m set etax_srvc_no = etax_temp_no";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }
			// Removing the temporary column after the swap leaves sale_tax_m with its earlier set
			// of columns.
			strSql = " ALTER TABLE `sale_tax_m` DROP COLUMN `etax_temp_no`";
			if (m_db.ExecuteNonQuery(strSql) < 0) { return false; }

			return true;
		}
	}
}
