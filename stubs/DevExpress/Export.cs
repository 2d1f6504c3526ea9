// 대체품(stand-in): DevExpress.Export 와 DevExpress.Spreadsheet 대신. MjWpfControls 가 부르는 형식과 멤버만 둔다.
// 엑셀 파일을 읽거나 쓰지는 않는다 (NotSupportedException).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.Export
{
    public enum ExportType { WYSIWYG }

    public class XlFont
    {
        public System.Drawing.Color Color { get; set; }
    }

    public class XlFormattingObject
    {
        public System.Drawing.Color BackColor { get; set; }
        public string NumberFormat { get; set; }
        public XlFont Font { get; } = new XlFont();
    }

    public class CustomizeCellEventArgs
    {
        public string ColumnFieldName { get; set; }
        public object Value { get; set; }
        public int DocumentRow { get; set; }
        public XlFormattingObject Formatting { get; } = new XlFormattingObject();
        public bool Handled { get; set; }
    }

    public delegate void CustomizeCellEventHandler(CustomizeCellEventArgs e);
}

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Xls, Xlsx }

    public class Alignment
    {
        public bool WrapText { get; set; }
    }

    public class Range
    {
        public int BottomRowIndex { get; set; }
        public int RightColumnIndex { get; set; }
        public object Value { get; set; }
        public double RowHeight { get; set; }
        public Alignment Alignment { get; } = new Alignment();
    }

    public class RangeIndexer
    {
        /// <summary>
        /// Each lookup returns a new empty Range, so values, heights and wrapping set through it
        /// are lost, unlike DevExpress, where a reference addresses worksheet cells.
        /// </summary>
        public Range this[string reference] { get { return new Range(); } }
    }

    public class Worksheet
    {
        public string Name { get; set; }
        public RangeIndexer Range { get; } = new RangeIndexer();
        /// <summary>
        /// GetUsedRange gives zero indices here, and MergeCells and CopyFrom do nothing.
        /// </summary>
        public DevExpress.Spreadsheet.Range GetUsedRange() { return new DevExpress.Spreadsheet.Range(); }
        public void MergeCells(DevExpress.Spreadsheet.Range range) { }
        public void CopyFrom(Worksheet source) { }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        readonly List<Worksheet> m_sheets = new List<Worksheet>();
        public Worksheet this[int index] { get { return m_sheets[index]; } }
        public Worksheet Add() { Worksheet sheet = new Worksheet(); m_sheets.Add(sheet); return sheet; }
        public void RemoveAt(int index) { m_sheets.RemoveAt(index); }
        public IEnumerator<Worksheet> GetEnumerator() { return m_sheets.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_sheets.GetEnumerator(); }
    }

    public class Workbook : IDisposable
    {
        const string NOT_SUPPORTED = "DevExpress Spreadsheet 이 없는 대체 어셈블리입니다.";

        /// <summary>
        /// A new Workbook here has no sheets, and each CreateNewDocument call adds one more unnamed
        /// sheet.
        /// </summary>
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();
        public void CreateNewDocument() { Worksheets.Add(); }
        public bool LoadDocument(string fileName) { throw new NotSupportedException(NOT_SUPPORTED); }
        public bool LoadDocument(string fileName, DocumentFormat format) { throw new NotSupportedException(NOT_SUPPORTED); }
        public void SaveDocument(string fileName) { throw new NotSupportedException(NOT_SUPPORTED); }
        public void SaveDocument(string fileName, DocumentFormat format) { throw new NotSupportedException(NOT_SUPPORTED); }
        public void Dispose() { }
    }
}
