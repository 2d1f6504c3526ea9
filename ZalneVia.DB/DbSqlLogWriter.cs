using System;
using System.IO;
using System.Text;

namespace ZalneVia.DB
{
    /// <summary>
    /// SQL 로그 기록 방식
    /// </summary>
    public enum SqlLogWriteType
    {
        None,           // 기록하지 않음
        All,            // 모든 SQL
        ModifiedSql,    // 데이터를 변경하는 SQL만 (INSERT, UPDATE, DELETE ...)
        SlowSql,        // 실행시간이 기준(초)보다 오래 걸린 SQL만
    }

    /// <summary>
    /// DB 통신(SQL) 로그를 파일에 기록한다.
    /// Init 하기 전에는 아무것도 기록하지 않는다.
    /// </summary>
    public class DbSqlLogWriter
    {
        /// <summary>
        /// Stays None until Init is called, so Write returns at once before Init.
        /// </summary>
        SqlLogWriteType m_logType = SqlLogWriteType.None;
        Int32 m_slowTimeSec;
        bool m_isEncrypt;
        string m_cryptoKey;     // 로그 암호화 키 (설정에서 받는다)
        string m_fileNamePrefix = string.Empty;
        readonly object m_lock = new object();

        public void Init(SqlLogWriteType _logType, Int32 _slowTimeSec, bool _isEncrypt, string _dbUserOrFileName, string _cryptoKey)
        {
            // 암호화하라는데 키가 없으면, 평문을 남기지 않도록 기록하지 않는다.
            m_logType = (_isEncrypt && string.IsNullOrEmpty(_cryptoKey)) ? SqlLogWriteType.None : _logType;
            m_slowTimeSec = _slowTimeSec;
            m_isEncrypt = _isEncrypt;
            m_cryptoKey = _cryptoKey;
            m_fileNamePrefix = string.IsNullOrEmpty(_dbUserOrFileName) ? "SqlLog" : "SqlLog_" + _dbUserOrFileName;
        }

        public void Write(string _sql, string _result, TimeSpan _elapsed, bool _isModifiedSql)
        {
            switch (m_logType)
            {
                case SqlLogWriteType.None:
                    return;
                case SqlLogWriteType.ModifiedSql:
                    if (!_isModifiedSql) return;
                    break;
                case SqlLogWriteType.SlowSql:
                    // The threshold is whole seconds; with 2, a 1.999s call is skipped and a 2.0s
                    // call is logged. With 0, every call is logged.
                    if (_elapsed.TotalSeconds < m_slowTimeSec) return;
                    break;
            }

            DateTime now = DateTime.Now;
            // CR and LF in the SQL become spaces, so each entry stays on one line of the file.
            string line = string.Format("[{0:yyyy-MM-dd HH:mm:ss.fff}] ({1:0.000}s) {2} => {3}",
                now, _elapsed.TotalSeconds, _sql.Replace("\r", " ").Replace("\n", " "), _result);

            // Each entry is encrypted on its own into one hex string, so the file still holds one
            // entry per line.
            if (m_isEncrypt)
                line = Crypto.EncryptAES128(line, m_cryptoKey);

            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBS", "SqlLog");
            // The file name takes its date from the same now as the entry, so a new file starts
            // each day.
            string filePath = Path.Combine(dir, string.Format("{0}_{1:yyyyMMdd}.log", m_fileNamePrefix, now));

            // Only calls on this instance are serialized. Other instances writing the same file
            // are not.
            lock (m_lock)
            {
                try
                {
                    // Only IOException and UnauthorizedAccessException are swallowed; any other
                    // exception reaches the caller.
                    FileDir.CreateDirectoryIfNotExist(dir);
                    File.AppendAllText(filePath, line + Environment.NewLine, Encoding.UTF8);
                }
                catch (IOException)
                {
                    // 로그 기록 실패는 프로그램 동작에 영향을 주지 않는다.
                }
                catch (UnauthorizedAccessException)
                {
                    // 쓰기 권한이 없는 폴더도 마찬가지이다.
                }
            }
        }
    }
}
