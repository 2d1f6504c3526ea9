namespace MjWpfControls
{
    /// <summary>
    /// 그리드 크기 변경 종류
    /// </summary>
    public enum SizeChangeType
    {
        SaveString,         // 설정 저장용 문자열 (Height=..;Font=..)
        HeightSize,         // 행 높이
        /// <summary>
        /// Alias of HeightSize with the same value, so a switch can hold only one of them.
        /// </summary>
        RowHeight = HeightSize,
        FontSize,           // 글꼴 크기
        PrintTitleFont,     // 인쇄 제목 글꼴 크기
        PrintHaderFont,     // 인쇄 머리말 글꼴 크기
    }
}
