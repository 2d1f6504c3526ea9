// 대체품(stand-in): DevExpress XtraReports (DevExpress.XtraReports.UI, .Parameters, .UserDesigner) 대신.
// MjWpfControls 가 보고서를 짜는 데 쓰는 형식과 멤버만 둔다. 컨트롤과 밴드는 값만 보관하며,
// 문서를 만들거나(CreateDocument) 인쇄·내보내기를 하지는 않는다.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XRBinding
    {
    }

    public class XRBindingCollection : List<XRBinding>
    {
        /// <summary>
        /// All four arguments are ignored and an empty binding is added, so nothing is bound,
        /// unlike XtraReports, which binds the named property to the data member with the format
        /// string.
        /// </summary>
        public void Add(string propertyName, object dataSource, string dataMember, string formatString)
        {
            Add(new XRBinding());
        }
    }

    public class XRControlCollection : List<XRControl>
    {
    }

    public class XRControl : Component
    {
        public virtual string Text { get; set; } = string.Empty;
        public Color BackColor { get; set; } = Color.Transparent;
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; }
        public PointF LocationF { get; set; }
        public float WidthF { get; set; }
        public float HeightF { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; } = 1f;
        public TextAlignment TextAlignment { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool CanGrow { get; set; } = true;
        public bool AllowMarkupText { get; set; }
        public XRControlCollection Controls { get; } = new XRControlCollection();
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        /// <summary>
        /// BeforePrint is never raised here.
        /// </summary>
        public event PrintEventHandler BeforePrint;
    }

    public class XRLabel : XRControl
    {
    }

    public class XRPageInfo : XRLabel
    {
        public PageInfo PageInfo { get; set; }
        public string TextFormatString { get; set; }
    }

    public class XRTableCell : XRLabel
    {
    }

    public class XRTableRow : XRControl
    {
        public List<XRTableCell> Cells { get; } = new List<XRTableCell>();
    }

    public class XRTable : XRControl
    {
        public List<XRTableRow> Rows { get; } = new List<XRTableRow>();
    }

    public class Band : XRControl
    {
    }

    public class DetailBand : Band
    {
    }

    public class PageHeaderBand : Band
    {
    }

    public class PageFooterBand : Band
    {
    }

    public class ReportHeaderBand : Band
    {
    }

    public class XtraReport : Component
    {
        public List<Band> Bands { get; } = new List<Band>();
        public object DataSource { get; set; }
        public bool Landscape { get; set; }
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public Font Font { get; set; }
        public int CurrentRowIndex { get; set; }
        public PrintingSystemBase PrintingSystem { get; } = new PrintingSystemBase();
        public PageList Pages { get; } = new PageList();

        public void CreateDocument(bool buildPagesInBackground) { }
        public void ExportToHtml(string path) { }
        public void Print(string printerName = "") { }
        /// <summary>
        /// Shows no dialog and always returns false.
        /// </summary>
        public bool? PrintDialog() { return false; }
    }
}

namespace DevExpress.XtraReports.Parameters
{
    // 가져오기(using)만 되는 이름공간
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraReports.UserDesigner
{
    // 가져오기(using)만 되는 이름공간
    internal static class NamespaceMarker { }
}
