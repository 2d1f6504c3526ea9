// 대체품(stand-in): DevExpress.XtraPrinting (인쇄 시스템, 내보내기 옵션) 대신. MjWpfControls 가 부르는 형식과 멤버만 둔다.
// 문서를 만들거나 인쇄하지는 않는다.
using System;
using System.Collections.Generic;
using DevExpress.Export;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// Declares only the types and members that callers name; properties keep their defaults, such
    /// as ScaleFactor 1, and nothing here reads them.
    /// </summary>
    public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    [Flags]
    public enum BorderSide { Left = 1, Right = 4, All = 15 }

    public enum PageInfo { NumberOfTotal, DateTime }

    public enum ExportOptionKind { PdfDocumentApplication, PdfDocumentAuthor, PdfDocumentKeywords, PdfDocumentSubject, PdfDocumentTitle }

    public class XlsExportOptions
    {
        public bool ShowGridLines { get; set; }
        public ExportType ExportType { get; set; }
    }

    public class XlsExportOptionsEx : XlsExportOptions
    {
        public event CustomizeCellEventHandler CustomizeCell;
    }

    public class XlsxExportOptions : XlsExportOptions
    {
    }

    public class XlsxExportOptionsEx : XlsxExportOptions
    {
        public event CustomizeCellEventHandler CustomizeCell;
    }

    public class Page
    {
    }

    public class PageList : List<Page>
    {
    }

    public class Document
    {
        public float ScaleFactor { get; set; } = 1f;
    }

    public class XtraPageSettingsBase
    {
        public bool Landscape { get; set; }
        public int LeftMargin { get; set; }
        public int RightMargin { get; set; }
        public int TopMargin { get; set; }
        public int BottomMargin { get; set; }
    }

    public class ExportOptions
    {
        /// <summary>
        /// Empty here, unlike DevExpress, where this shows or hides the given options in export
        /// dialogs.
        /// </summary>
        public void SetOptionsVisibility(ExportOptionKind[] options, bool visible) { }
    }

    public class PrintingSystemBase
    {
        public bool ContinuousPageNumbering { get; set; }
        public Document Document { get; } = new Document();
        public XtraPageSettingsBase PageSettings { get; } = new XtraPageSettingsBase();
        public ExportOptions ExportOptions { get; } = new ExportOptions();
    }
}

namespace DevExpress.XtraPrinting.Preview
{
    // 가져오기(using)만 되는 이름공간
    internal static class NamespaceMarker { }
}
