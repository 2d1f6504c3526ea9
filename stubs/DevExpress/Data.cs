// 대체품(stand-in): DevExpress.Data 대신. MjWpfControls 가 부르는 형식과 멤버만 둔다.
using System;

namespace DevExpress.Data
{
    /// <summary>
    /// Only Sum and Count exist here; the real DevExpress enum also has Min, Max, Average and
    /// Custom.
    /// </summary>
    public enum SummaryItemType { Sum, Count }
    public enum ColumnSortOrder { Ascending = 1, Descending }      // 0: 정렬 안 함
    public enum UnboundColumnType { Bound }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }

    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryProcess SummaryProcess { get; set; }
        public object TotalValue { get; set; }
        public object FieldValue { get; set; }
        public int RowHandle { get; set; }
        public bool IsTotalSummary { get; set; }
        public bool IsGroupSummary { get; set; }
        public object Item { get; set; }
        public object Row { get; set; }
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
