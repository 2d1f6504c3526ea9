/*
 * Holds per-user grid preferences through ApplicationSettingsBase: whether alternate rows are
 * tinted, the tint colour, and single-cell copying. Each property reads or writes the base indexer
 * under its own name, which falls back to the DefaultSettingValue text until a user value exists;
 * values persist only when a caller invokes the inherited Save.
 */
namespace MjWpfControls.Properties
{
    using System.Configuration;
    using System.Windows.Media;

    /// <summary>
    /// 그리드 사용자 설정 (사용자별 user.config 에 저장)
    /// </summary>
    internal sealed class Settings1 : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so Default can be used from several threads.
        /// </summary>
        private static Settings1 defaultInstance = (Settings1)Synchronized(new Settings1());

        public static Settings1 Default
        {
            get { return defaultInstance; }
        }

        // 교대 행 색상 사용 여부
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool AlternateRowBackgroundck
        {
            get { return (bool)this["AlternateRowBackgroundck"]; }
            set { this["AlternateRowBackgroundck"] = value; }
        }

        // 교대 행 색상
        [UserScopedSetting]
        [DefaultSettingValue("#FFE1F6FD")]
        public Color AlternateRowBackground
        {
            // The default text is turned into a Color by the type's converter, so it must stay in
            // a form ColorConverter accepts.
            get { return (Color)this["AlternateRowBackground"]; }
            set { this["AlternateRowBackground"] = value; }
        }

        // 셀 하나만 복사(Ctrl+C)
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CellCopy
        {
            get { return (bool)this["CellCopy"]; }
            set { this["CellCopy"] = value; }
        }
    }
}
