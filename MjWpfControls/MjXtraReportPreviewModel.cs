using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;

namespace MjWpfControls
{
    /// <summary>
    /// 그리드 인쇄 미리보기 모델. 인쇄하면 bPrintResult 가 true 가 되고 미리보기 창을 닫는다.
    /// 인쇄용 보고서(_print1, _print2)를 주면, 인쇄할 때 각각 지정한 프린터(_printer1, _printer2)로 보낸다.
    /// </summary>
    public class MjXtraReportPreviewModel : XtraReportPreviewModel
    {
        /// <summary>
        /// Becomes true only once a print has been sent; a cancelled print dialog leaves it false.
        /// </summary>
        public bool bPrintResult = false;

        DocumentPreviewWindow m_previewWindow;
        XtraReport m_report;
        XtraReport m_print1;
        XtraReport m_print2;
        string m_printer1;
        string m_printer2;

        /// <summary>
        /// With no routed reports, both print commands use _report.
        /// </summary>
        public MjXtraReportPreviewModel(XtraReport _report, DocumentPreviewWindow _previewWindow)
            : this(_report, _previewWindow, null, null, string.Empty, string.Empty)
        {
        }

        public MjXtraReportPreviewModel(XtraReport _report, DocumentPreviewWindow _previewWindow, XtraReport _print1, XtraReport _print2, string _printer1, string _printer2)
            : base(_report)
        {
            m_report = _report;
            m_previewWindow = _previewWindow;
            m_print1 = _print1;
            m_print2 = _print2;
            m_printer1 = _printer1;
            m_printer2 = _printer2;
        }

        bool IsRoutedToPrinters
        {
            // If either routed report is set, both print commands print straight to the given
            // printers, and _report itself is not printed.
            get { return m_print1 != null || m_print2 != null; }
        }

        // 미리보기의 [인쇄]: 프린터를 지정한 보고서가 있으면 그 프린터로, 아니면 인쇄 대화상자를 띄운다.
        protected override void Print(object parameter)
        {
            if (IsRoutedToPrinters)
            {
                PrintDirect();
                return;
            }

            // PrintDialog returns bool?. Only true counts, so a cancelled dialog keeps the preview
            // open.
            if (m_report.PrintDialog() == true)
            {
                bPrintResult = true;
                ClosePreview();
            }
        }

        // 미리보기의 [바로 인쇄]
        protected override void PrintDirect(object parameter)
        {
            PrintDirect();
        }

        /// <summary>
        /// 대화상자 없이 인쇄한다. (기본 프린터, 또는 보고서마다 지정한 프린터)
        /// </summary>
        public void PrintDirect()
        {
            if (IsRoutedToPrinters)
            {
                // A null routed report is skipped; each one goes to its own printer name.
                if (m_print1 != null)
                    m_print1.Print(m_printer1);
                if (m_print2 != null)
                    m_print2.Print(m_printer2);
            }
            else
            {
                m_report.Print();
            }

            bPrintResult = true;
            ClosePreview();
        }

        private void ClosePreview()
        {
            // The window may be null, or already closed, when this runs.
            if (m_previewWindow != null && m_previewWindow.IsVisible)
                m_previewWindow.Close();
        }
    }
}
