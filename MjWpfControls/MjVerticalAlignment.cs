namespace MjWpfControls
{
    /// <summary>
    /// 인쇄 셀의 세로 정렬 (설정에는 이름으로 저장된다)
    /// </summary>
    public enum MjVerticalAlignment
    {
        /// <summary>
        /// Stored by name, so renaming a member breaks saved settings; reordering the members does
        /// not.
        /// </summary>
        Top,
        Middle,
        Bottom,
    }
}
