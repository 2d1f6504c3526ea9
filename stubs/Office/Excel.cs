// 대체품(stand-in): Microsoft.Office.Interop.Excel 과 Microsoft.Office.Core (Office 의 COM interop) 대신.
// 패키지 저장소에 없어, MjWpfControls 가 부르는 형식과 멤버만 빌드되도록 둔다.
// Excel 을 실행하지 않으므로 파일을 열지 못한다 (NotSupportedException): 실제 환경에서는 Office 의 interop 어셈블리를 참조한다.
using System.Collections;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoFalse = 0, msoCTrue = 1 }
    public enum MsoPictureCompress { msoPictureCompressFalse = 0 }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlDirection { xlToLeft = -4159 }
    public enum XlInsertShiftDirection { xlShiftDown = -4121 }
    public enum XlInsertFormatOrigin { xlFormatFromLeftOrAbove = 0 }
    public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignLeft = -4131 }
    public enum XlVAlign { xlVAlignCenter = -4108 }
    public enum XlCellType { xlCellTypeLastCell = 11 }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool Interactive { get; set; }
        public bool DisplayAlerts { get; set; }
        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null)
        {
            throw new System.NotSupportedException("Microsoft Excel 이 없는 대체 어셈블리입니다.");
        }
    }

    public interface _Workbook
    {
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    public class Workbook : _Workbook
    {
        public Sheets Sheets { get; } = new Sheets();
        public Sheets Worksheets { get { return Sheets; } }
        public void Save() { }
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) { }
    }

    public class Sheets : IEnumerable
    {
        readonly List<Worksheet> m_sheets = new List<Worksheet>();
        public int Count { get { return m_sheets.Count; } }
        /// <summary>
        /// Index is 1-based as in Excel, so 1 maps to the first list entry, but the list is never
        /// filled here, so Count is 0 and any index throws ArgumentOutOfRangeException.
        /// </summary>
        public dynamic this[object Index] { get { return m_sheets[System.Convert.ToInt32(Index) - 1]; } }
        public IEnumerator GetEnumerator() { return m_sheets.GetEnumerator(); }
    }

    public class Worksheet
    {
        public string Name { get; set; }
        public Excel.Range Cells { get; } = new Excel.Range();
        public Excel.Range Columns { get; } = new Excel.Range();
        public Excel.Range Rows { get; } = new Excel.Range();
        public Excel.Range UsedRange { get; } = new Excel.Range();
        public Shapes Shapes { get; } = new Shapes();
        public PageSetup PageSetup { get; } = new PageSetup();
        public RangeIndexer Range { get { return new RangeIndexer(); } }
        public void Activate() { }
        public void Delete() { }
        public void Copy(object Before = null, object After = null) { }
    }

    public class RangeIndexer
    {
        public Range this[object Cell1, object Cell2 = null] { get { return new Range(); } }
    }

    public class Range : IEnumerable
    {
        /// <summary>
        /// Reading gives a new empty Range and writing is ignored, so cell values set through this
        /// indexer are lost, unlike Excel.
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex = null] { get { return new Range(); } set { } }
        public object Value2 { get; set; }
        public Font Font { get; } = new Font();
        public Interior Interior { get; } = new Interior();
        public object HorizontalAlignment { get; set; }
        public object VerticalAlignment { get; set; }
        public object ColumnWidth { get; set; }
        public object NumberFormat { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public int Count { get; set; }
        public Range Columns { get { return this; } }
        public object Insert(object Shift = null, object CopyOrigin = null) { return null; }
        public object Merge(object Across = null) { return null; }
        public object AutoFit() { return null; }
        /// <summary>
        /// End and SpecialCells return this same range, with Row, Column and Count left at zero
        /// unless set, instead of the edge or last cell Excel finds.
        /// </summary>
        public Range End(XlDirection Direction) { return this; }
        public Range SpecialCells(XlCellType Type, object Value = null) { return this; }
        public IEnumerator GetEnumerator() { return new List<Range>().GetEnumerator(); }
    }

    public class Font
    {
        public object Bold { get; set; }
        public object Size { get; set; }
        public object Name { get; set; }
    }

    public class Interior
    {
        public object Color { get; set; }
    }

    public class PageSetup
    {
        public bool PrintGridlines { get; set; }
    }

    public class Shapes
    {
        public object AddPicture2(string Filename, Microsoft.Office.Core.MsoTriState LinkToFile, Microsoft.Office.Core.MsoTriState SaveWithDocument,
            float Left, float Top, float Width, float Height, Microsoft.Office.Core.MsoPictureCompress Compress)
        {
            return null;
        }
    }
}
