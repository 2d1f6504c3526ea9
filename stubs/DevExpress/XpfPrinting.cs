// 대체품(stand-in): DevExpress WPF 인쇄 미리보기(DevExpress.Xpf.Printing) 대신. MjWpfControls 가 부르는 형식과 멤버만 둔다.
// 미리보기 창은 빈 WPF 창이며, 링크는 값만 보관한다.
using System.Drawing.Printing;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Printing
{
    public interface IDocumentPreviewModel
    {
    }

    public class DocumentPreviewWindow : Window
    {
        public IDocumentPreviewModel Model { get; set; }
    }

    public class XtraReportPreviewModel : IDocumentPreviewModel
    {
        /// <summary>
        /// The report is ignored, and Print and PrintDirect below are never called by any preview
        /// command here, so overrides of them do not run.
        /// </summary>
        public XtraReportPreviewModel(XtraReport report)
        {
        }

        public bool IsOpenButtonVisible { get; set; } = true;
        public bool IsSaveButtonVisible { get; set; } = true;
        public bool IsDocumentMapVisible { get; set; } = true;
        public bool IsSendVisible { get; set; } = true;

        // 미리보기의 [인쇄] 명령 (인쇄 대화상자)
        protected virtual void Print(object parameter) { }

        // 미리보기의 [바로 인쇄] 명령
        protected virtual void PrintDirect(object parameter) { }
    }

    public class PrintableControlLink
    {
        public PrintableControlLink(TableView view)
        {
        }

        public DataTemplate PageHeaderTemplate { get; set; }
        public DataTemplate PageFooterTemplate { get; set; }
        public object PageHeaderData { get; set; }
        public object PageFooterData { get; set; }
        public bool Landscape { get; set; }
        public Margins Margins { get; set; }
        public void CreateDocument(bool buildPagesInBackground) { }
    }

    public class LinkPreviewModel : IDocumentPreviewModel
    {
        public LinkPreviewModel(PrintableControlLink link)
        {
        }
    }
}
