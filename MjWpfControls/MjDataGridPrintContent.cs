/*
 * Settings object for one print job of the grid. It covers orientation and margins, header texts
 * and fonts, cell font and height, border width, vertical alignment, scale factors and printer
 * choice. The constructor supplies defaults for most members. The optional upper header block,
 * Header_Top, stays null until IsUseHeaderTop creates it. Nested classes group the header texts,
 * the margins and the border width. The class only holds values; other code reads them to print.
 */
using System.Windows;
using DevExpress.XtraPrinting;


namespace MjWpfControls
{

    public class MjDataGridPrintContent
    {
        public bool bWorkWrap = true;

        /// <summary>
        /// Stays null unless IsUseHeaderTop has been called, so readers must check for null.
        /// </summary>
        public HeaderData Header_Top { get; set; }
        public HeaderData Header { get; set; }

        public bool IsLandscape { get; set; }
        public int PageX { get; set; }
        public int PageY { get; set; }
        public int AutoFitToPagesWidth { get; set; }
        public PageMargin Margin { get; set; }
        public MjVerticalAlignment Vertical { get; set; }
        public bool bSavePrintContentData { get; set; }
        public bool LeftHeaderOnly { get; set; }
        public bool PageFooterView { get; set; }
        public XrBorder xrBorder { get; set; }
        public float CellFontSize { get; set; }
        public float CellHeightSize { get; set; }
        public float TitleFontSize { get; set; }       // 폰트크기 20
        public bool bPrintDate { get; set; }    // 프린트 날짜 표시여부
        public string sPrinterName { get; set; }
        public int iPrintNum { get; set; }
        public float fScaleFactor { get; set; }    // 용지출력 2번부터 축소비율
        public float fFristScaleFactor { get; set; }    // 용지출력 1번 축소비율

        /// <summary>
        /// One header band: title, left, center and right texts, HTML flags for the left and center
        /// texts, font sizes and alignments. FontSize is separate from the three per-side sizes.
        /// The constructor sets only the per-side sizes for Header, and IsUseHeaderTop sets only
        /// FontSize for Header_Top.
        /// </summary>
        public class HeaderData
        {
            public string Title { get; set; }
            public string LeftText { get; set; }
            public string CenterText { get; set; }
            public bool LeftHTML { get; set; }
            public bool CenterHTML { get; set; }
            public float FontSize { get; set; }             //모두 사이즈만큼
            public float FontSize_Left { get; set; }        // 왼쪽머리말 폰트
            public float FontSize_Center { get; set; }      // 가운데머리말 폰트
            public float FontSize_Right { get; set; }       // 오른쪽머리말 폰트
            public string RightText { get; set; }
            public DevExpress.XtraPrinting.TextAlignment LeftTextAlignment { get; set; }
            public DevExpress.XtraPrinting.TextAlignment CenterTextAlignment { get; set; }
            public DevExpress.XtraPrinting.TextAlignment RightTextAlignment { get; set; }
            public bool ShopOrderYn { get; set; }
        }

        /// <summary>
        /// Four integer margins; the constructor sets each one to 40.
        /// </summary>
        public class PageMargin
        {
            public int Left { get; set; }
            public int Right { get; set; }
            public int Top { get; set; }
            public int Bottom { get; set; }
        }

        public class XrBorder
        {
            public float Width { get; set; }
        }





        /// <summary>
        /// Defaults are portrait, PageX and PageY 0, fit to 1 page wide, margins 40, border width
        /// 1, middle vertical alignment and title font 20. Header side fonts are 11, the print date
        /// is on, the printer name is empty and the print count is 0. CellFontSize, CellHeightSize,
        /// both scale factors and Header.FontSize stay at 0.
        /// </summary>
        public MjDataGridPrintContent()
        {
            this.Header = new HeaderData();
            this.Header.FontSize_Left = 11;
            this.Header.FontSize_Center = 11;
            this.Header.FontSize_Right = 11;
            this.IsLandscape = false;
            this.PageX = 0;
            this.PageY = 0;
            this.AutoFitToPagesWidth = 1;
            this.Margin = new PageMargin();
            this.Margin.Left = 40;
            this.Margin.Right = 40;
            this.Margin.Top = 40;
            this.Margin.Bottom = 40;
            this.LeftHeaderOnly = false;
            this.PageFooterView = true;
            this.xrBorder = new XrBorder();
            this.xrBorder.Width = 1;
            this.bWorkWrap = true;
            this.bSavePrintContentData = false;
            this.Vertical = MjVerticalAlignment.Middle;
            this.TitleFontSize = 20;
            this.Header.LeftTextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.Header.CenterTextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.Header.RightTextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;

            this.bPrintDate = true;
            this.sPrinterName = "";
            this.iPrintNum = 0;

        }

        /// <summary>
        /// 머리말 상단의 프린트 데이터의 머리말 정보
        /// </summary>
        public void IsUseHeaderTop(float _fontSize = 0)
        {
            if (this.Header_Top == null)
            {
                this.Header_Top = new HeaderData();
                this.Header_Top.FontSize = _fontSize;
                this.Header_Top.LeftTextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
                this.Header_Top.CenterTextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
                this.Header_Top.RightTextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            }
        }
    }
}
