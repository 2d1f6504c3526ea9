using ZalneVia.DB;

namespace ALLALOR
{
    /// <summary>
    /// 프로그램 전역 변수
    /// </summary>
    static class GVar
    {
        // 프로그램이 맞춘 DB 구조 버전
        public static string DbVer = string.Empty;

        // 시작할 때 연 DB
        public static Database Db;

        // 사용권 정보
        public static readonly LicenseInfo License = new LicenseInfo();
    }

    /// <summary>
    /// 사용권 정보. 회계 DB 사용권은 사용권 서버에서만 받을 수 있으므로
    /// 이 프로그램에서는 언제나 사용권이 없는 것으로 본다.
    /// </summary>
    class LicenseInfo
    {
        /// <summary>
        /// Always false, so any feature gated on an accounting DB licence stays off in this
        /// program.
        /// </summary>
        public bool IsAcntDbLicensed
        {
            get { return false; }
        }
    }
}
