/*
 * Turns a DevExpress grid's printable columns and a data source into an A4 XtraReport.
 * GenerateReport first gets the ordered, optionally page-fitted column list from CreateColumns. It
 * then adds bands in order: title and header texts, a caption row, a detail row whose cells are
 * bound to the data fields, and an optional footer. Caption and detail rows come from the same
 * NewCell and NewTable helpers, so their cells line up column by column. Merges are wired in only
 * if SetHorizontalMerges was called with all three arrays before GenerateReport.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace MjWpfControls
{
    /// <summary>
    /// 그리드의 인쇄할 열(Visible, AllowPrinting)과 자료로 인쇄용 보고서(XtraReport)를 만든다.
    /// 제목·머리말·여백·용지 방향·글꼴·줄 높이·테두리·세로 정렬·줄바꿈은 MjDataGridPrintContent 를 따른다.
    /// </summary>
    public class MjDataReportHelper
    {
        /// <summary>
        /// Every label and cell in the report uses this font family; only size and weight vary.
        /// </summary>
        const string FONT_NAME = "맑은 고딕";

        // A4 용지 크기 (보고서 단위: 1/100 인치)
        const int A4_WIDTH = 827;
        /// <summary>
        /// A4 is 8.27 by 11.69 inches, hence 827 by 1169; landscape swaps the two when the
        /// printable width is worked out.
        /// </summary>
        const int A4_HEIGHT = 1169;

        int[] m_mergeRows;
        string[] m_mergeStandardFieldNames;
        /// <summary>
        /// Parallel arrays read while printing: entry i pairs a base field with the field merged
        /// into it, and the row numbers are zero-based report row indexes.
        /// </summary>
        string[] m_mergeFieldNames;

        /// <summary>
        /// _rows 행에서 _colFieldNames[i] 열을 기준 열 _colMergeFieldNames[i] 와 한 칸으로 합쳐 인쇄한다.
        /// </summary>
        public void SetHorizontalMerges(int[] _rows, string[] _colMergeFieldNames, string[] _colFieldNames)
        {
            m_mergeRows = _rows;
            m_mergeStandardFieldNames = _colMergeFieldNames;
            m_mergeFieldNames = _colFieldNames;
        }

        public XtraReport GenerateReport(GridControl _grid, object _data, MjDataGridPrintContent _cont)
        {
            return GenerateReport(_grid, _data, _cont, true, false, false, false, false, string.Empty, string.Empty);
        }

        /// <param name="_isColor">열 제목 칸에 색을 칠할지 여부</param>
        /// <param name="_isReportHeader">제목을 첫 쪽에만 찍을지 여부 (false 면 쪽마다 찍는다)</param>
        /// <remarks>거래처원장, 웹링크(쇼핑몰 주문번호, 바코드) 인자는 이 보고서 양식에서 쓰지 않는다.</remarks>
        public XtraReport GenerateReport(GridControl _grid, object _data, MjDataGridPrintContent _cont, bool _isColor, bool _isCustomerLedger, bool _isWeblink, bool _isRightBarcodeYn, bool _isReportHeader, string _godoNum, string _cafe24Num)
        {
            XtraReport report = new XtraReport();
            report.DataSource = _data;
            report.PaperKind = PaperKind.A4;
            report.Landscape = _cont.IsLandscape;
            report.Margins = new Margins(_cont.Margin.Left, _cont.Margin.Right, _cont.Margin.Top, _cont.Margin.Bottom);
            // A CellFontSize of zero or less falls back to 9 points, the same rule NewCell uses.
            report.Font = new Font(FONT_NAME, _cont.CellFontSize > 0 ? _cont.CellFontSize : 9f);

            // For example, portrait with margins of 50 and 50 gives 727, and landscape gives 1069;
            // this width sizes the title, the header slots and fitted columns.
            int pageWidth = (_cont.IsLandscape ? A4_HEIGHT : A4_WIDTH) - _cont.Margin.Left - _cont.Margin.Right;
            ColumnsCreationEventArgs columns = CreateColumns(_grid, pageWidth, _cont.AutoFitToPagesWidth > 0);

            // 1. 제목과 머리말
            Band titleBand;
            // A ReportHeaderBand prints once at the start of the report; a PageHeaderBand repeats
            // on every page.
            if (_isReportHeader)
                titleBand = new ReportHeaderBand();
            else
                titleBand = new PageHeaderBand();

            float y = 0;
            if (_cont.Header_Top != null)
                y = AddHeaderTexts(titleBand, _cont.Header_Top, _cont, pageWidth, y);

            if (!string.IsNullOrEmpty(_cont.Header.Title))
            {
                // The title label is twice its font size tall, e.g. 32 for size 16, and spans the
                // full printable width.
                XRLabel title = NewLabel(_cont.Header.Title, new Font(FONT_NAME, _cont.TitleFontSize, FontStyle.Bold), 0, y, pageWidth, _cont.TitleFontSize * 2);
                title.TextAlignment = TextAlignment.MiddleCenter;
                titleBand.Controls.Add(title);
                y += title.HeightF;
            }

            // Unlike Header_Top, Header is used here without a null check.
            y = AddHeaderTexts(titleBand, _cont.Header, _cont, pageWidth, y);
            titleBand.HeightF = y;
            report.Bands.Add(titleBand);

            // 2. 열 제목 (쪽마다)
            PageHeaderBand pageHeader = _isReportHeader ? new PageHeaderBand() : (PageHeaderBand)titleBand;
            XRTableRow headerRow = new XRTableRow();
            foreach (ColumnInfo column in columns.ColumnsInfo)
            {
                XRTableCell cell = NewCell(column, _cont);
                cell.Text = column.ColumnCaption;
                cell.Font = new Font(FONT_NAME, cell.Font.Size, FontStyle.Bold);
                // Caption cells are filled light blue (204, 226, 244) only when _isColor is set;
                // otherwise they are white.
                cell.BackColor = _isColor ? Color.FromArgb(204, 226, 244) : Color.White;
                // Captions are always centred horizontally, under the configured vertical
                // alignment.
                cell.TextAlignment = GetAlignment(_cont.Vertical, 1);
                headerRow.Cells.Add(cell);
            }
            XRTable headerTable = NewTable(headerRow, y, _cont.CellHeightSize);
            pageHeader.Controls.Add(headerTable);
            pageHeader.HeightF = y + headerTable.HeightF;
            if (_isReportHeader)
            {
                // 제목은 첫 쪽에만 있으므로, 열 제목은 쪽 머리의 맨 위에 둔다.
                headerTable.LocationF = new PointF(0, 0);
                // The height set above included the title area, which this separate band does not
                // hold, so it is reset to the caption row alone. When the title repeats instead,
                // pageHeader is the title band already added and is not added twice.
                pageHeader.HeightF = headerTable.HeightF;
                report.Bands.Add(pageHeader);
            }

            // 3. 자료 행: 열마다 자료의 필드를 묶는다.
            DataTable table = _data as DataTable;
            XRTableRow detailRow = new XRTableRow();
            Dictionary<string, XRTableCell> cellsByField = new Dictionary<string, XRTableCell>();
            foreach (ColumnInfo column in columns.ColumnsInfo)
            {
                XRTableCell cell = NewCell(column, _cont);
                // Each cell's Text is bound to its column's field and uses the column's display
                // format when GetFormatString finds one.
                cell.DataBindings.Add("Text", null, column.FieldName, GetFormatString(column.EditSetting));
                // Cells are right-aligned only when _data is a DataTable whose column for this
                // field is numeric; any other data source leaves every detail cell left-aligned.
                cell.TextAlignment = GetAlignment(_cont.Vertical, IsNumericColumn(table, column.FieldName) ? 2 : 0);
                detailRow.Cells.Add(cell);
                // If two printed columns share a field name, the later cell replaces the earlier
                // one here, and only that cell takes part in merges.
                cellsByField[column.FieldName] = cell;
            }

            if (m_mergeRows != null && m_mergeStandardFieldNames != null && m_mergeFieldNames != null)
            {
                // The same cell objects print every row, so this handler runs before each row and
                // resets or applies the merge look for the current row index.
                detailRow.BeforePrint += (sender, e) => ApplyHorizontalMerges(report.CurrentRowIndex, cellsByField, columns.ColumnsInfo);
            }

            DetailBand detail = new DetailBand();
            XRTable detailTable = NewTable(detailRow, 0, _cont.CellHeightSize);
            detail.Controls.Add(detailTable);
            detail.HeightF = detailTable.HeightF;
            report.Bands.Add(detail);

            // 4. 쪽 번호와 출력일시
            if (_cont.PageFooterView || _cont.bPrintDate)
            {
                PageFooterBand footer = new PageFooterBand();
                Font footerFont = new Font(FONT_NAME, 9f);

                if (_cont.PageFooterView)
                {
                    XRPageInfo pageNumber = new XRPageInfo();
                    pageNumber.PageInfo = PageInfo.NumberOfTotal;
                    // Prints the current page and the total, e.g. "3 / 10", centred across the
                    // full width.
                    pageNumber.TextFormatString = "{0} / {1}";
                    SetBounds(pageNumber, footerFont, 0, 5, pageWidth, 20);
                    pageNumber.TextAlignment = TextAlignment.MiddleCenter;
                    footer.Controls.Add(pageNumber);
                }

                if (_cont.bPrintDate)
                {
                    XRPageInfo printDate = new XRPageInfo();
                    printDate.PageInfo = PageInfo.DateTime;
                    printDate.TextFormatString = Properties.Resources.Str017 + "{0:yyyy-MM-dd HH:mm}";
                    // The date takes the right half; integer division gives x 363 and width 363
                    // for a width of 727.
                    SetBounds(printDate, footerFont, pageWidth / 2, 5, pageWidth / 2, 20);
                    printDate.TextAlignment = TextAlignment.MiddleRight;
                    footer.Controls.Add(printDate);
                }

                footer.HeightF = 30;
                report.Bands.Add(footer);
            }

            return report;
        }

        // 인쇄할 열: 보이고(Visible) 인쇄가 허용된(AllowPrinting) 열을 보이는 순서대로.
        // _isFitToPage 이면 열 너비를 용지 폭에 맞게 늘이거나 줄인다.
        private ColumnsCreationEventArgs CreateColumns(GridControl _grid, int _pageWidth, bool _isFitToPage)
        {
            List<GridColumn> gridColumns = new List<GridColumn>();
            foreach (GridColumn column in _grid.Columns)
            {
                if (column.Visible && column.AllowPrinting)
                    gridColumns.Add(column);
            }
            // Print order follows the on-screen column order, not the order of the Columns
            // collection.
            gridColumns.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));

            List<ColumnInfo> infos = new List<ColumnInfo>();
            int totalWidth = 0;
            foreach (GridColumn column in gridColumns)
            {
                ColumnInfo info = new ColumnInfo(column);
                // A column without a Header is captioned with its field name.
                info.ColumnCaption = column.Header != null ? column.Header.ToString() : column.FieldName;
                info.FieldName = column.FieldName;
                // The width falls back from ActualWidth to Width to 100 when the earlier value is
                // zero or less, and is never below 1.
                info.ColumnWidth = Math.Max(1, (int)(column.ActualWidth > 0 ? column.ActualWidth : column.Width > 0 ? column.Width : 100));
                info.IsVisible = true;
                info.EditSetting = column.EditSettings;
                infos.Add(info);
                totalWidth += info.ColumnWidth;
            }

            // Scaling example: widths 100, 200 and 100 (total 400) on width 727 become 181, 363
            // and 181, so integer division can leave the sum a few units short of the page width.
            if (_isFitToPage && totalWidth > 0)
            {
                foreach (ColumnInfo info in infos)
                    info.ColumnWidth = Math.Max(1, info.ColumnWidth * _pageWidth / totalWidth);
            }

            ColumnsCreationEventArgs result = new ColumnsCreationEventArgs(_pageWidth);
            result.ColumnsInfo = infos;
            return result;
        }

        // 왼쪽·가운데·오른쪽 머리말을 한 줄에 놓고, 다음 줄의 y 를 돌려준다.
        private float AddHeaderTexts(Band _band, MjDataGridPrintContent.HeaderData _header, MjDataGridPrintContent _cont, int _pageWidth, float _y)
        {
            float height = 0;
            string[] texts = { _header.LeftText, _header.CenterText, _header.RightText };
            float[] fontSizes = { _header.FontSize_Left, _header.FontSize_Center, _header.FontSize_Right };
            TextAlignment[] alignments = { _header.LeftTextAlignment, _header.CenterTextAlignment, _header.RightTextAlignment };
            bool[] isHtml = { _header.LeftHTML, _header.CenterHTML, false };

            // 왼쪽 머리말만 쓰면 한 줄을 통째로 쓴다.
            int count = _cont.LeftHeaderOnly ? 1 : 3;
            // With three slots and width 727, each slot is 242 wide, at x 0, 242 and 484; with
            // LeftHeaderOnly only the left text is used, and it spans the full width.
            int width = _pageWidth / count;

            for (int i = 0; i < count; i++)
            {
                if (string.IsNullOrEmpty(texts[i]))
                    continue;

                // The font size falls back from the slot's own size to the header's FontSize, then
                // to 11.
                float fontSize = fontSizes[i] > 0 ? fontSizes[i] : (_header.FontSize > 0 ? _header.FontSize : 11f);
                XRLabel label = NewLabel(texts[i], new Font(FONT_NAME, fontSize), i * width, _y, width, fontSize * 2);
                label.TextAlignment = alignments[i];
                label.AllowMarkupText = isHtml[i];
                _band.Controls.Add(label);
                height = Math.Max(height, label.HeightF);
            }

            // The row is as tall as its tallest label; when every text is empty the returned y is
            // unchanged, so the row takes no space.
            return _y + height;
        }

        private XRLabel NewLabel(string _text, Font _font, float _x, float _y, float _width, float _height)
        {
            XRLabel label = new XRLabel();
            label.Text = _text;
            SetBounds(label, _font, _x, _y, _width, _height);
            return label;
        }

        private void SetBounds(XRControl _control, Font _font, float _x, float _y, float _width, float _height)
        {
            _control.Font = _font;
            _control.LocationF = new PointF(_x, _y);
            _control.WidthF = _width;
            _control.HeightF = _height;
        }

        private XRTableCell NewCell(ColumnInfo _column, MjDataGridPrintContent _cont)
        {
            XRTableCell cell = new XRTableCell();
            cell.Font = new Font(FONT_NAME, _cont.CellFontSize > 0 ? _cont.CellFontSize : 9f);
            cell.WidthF = _column.ColumnWidth;
            cell.Borders = BorderSide.All;
            cell.BorderWidth = _cont.xrBorder.Width;
            cell.WordWrap = _cont.bWorkWrap;
            // bWorkWrap sets both wrapping and CanGrow, so wrapped text makes the cell taller
            // instead of being cut off.
            cell.CanGrow = _cont.bWorkWrap;
            return cell;
        }

        private XRTable NewTable(XRTableRow _row, float _y, float _rowHeight)
        {
            // A CellHeightSize of zero or less gives the default row height of 22.
            _row.HeightF = _rowHeight > 0 ? _rowHeight : 22f;

            XRTable table = new XRTable();
            table.Rows.Add(_row);
            table.LocationF = new PointF(0, _y);
            // The table is as wide as its cells, so columns that are not fitted can make it wider
            // than the printable width.
            table.WidthF = SumWidth(_row);
            table.HeightF = _row.HeightF;
            return table;
        }

        private float SumWidth(XRTableRow _row)
        {
            float width = 0;
            foreach (XRTableCell cell in _row.Cells)
                width += cell.WidthF;
            return width;
        }

        // 세로 정렬(위·가운데·아래)과 가로 정렬(0:왼쪽, 1:가운데, 2:오른쪽)을 합친다.
        private static TextAlignment GetAlignment(MjVerticalAlignment _vertical, int _horizontal)
        {
            TextAlignment[,] alignments =
            {
                { TextAlignment.TopLeft, TextAlignment.TopCenter, TextAlignment.TopRight },
                { TextAlignment.MiddleLeft, TextAlignment.MiddleCenter, TextAlignment.MiddleRight },
                { TextAlignment.BottomLeft, TextAlignment.BottomCenter, TextAlignment.BottomRight },
            };
            // Rows follow the enum order Top, Middle, Bottom, and columns follow left, centre,
            // right; e.g. Middle with 2 gives MiddleRight.
            return alignments[(int)_vertical, _horizontal];
        }

        // 그리드 열의 표시 형식(DisplayFormat 또는 숫자 Mask)을 인쇄 형식 문자열로 바꾼다.
        private static string GetFormatString(BaseEditSettings _settings)
        {
            TextEditSettings textSettings = _settings as TextEditSettings;
            if (textSettings == null)
                return null;

            string format = textSettings.DisplayFormat;
            if (string.IsNullOrEmpty(format) && textSettings.MaskType == MaskType.Numeric)
                format = textSettings.Mask;

            if (string.IsNullOrEmpty(format))
                return null;

            // A bare format such as n0 becomes {0:n0}; a format that already contains {0 is used
            // as it is.
            return format.Contains("{0") ? format : "{0:" + format + "}";
        }

        private bool IsNumericColumn(DataTable _table, string _fieldName)
        {
            if (_table == null || !_table.Columns.Contains(_fieldName))
                return false;

            Type type = _table.Columns[_fieldName].DataType;
            // Only these eight types count as numeric, so columns of other types, such as uint,
            // ulong or ushort, are left-aligned.
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(sbyte)
                || type == typeof(double) || type == typeof(float) || type == typeof(decimal);
        }

        // 병합할 행이면 기준 열과 병합 열 사이의 테두리를 지우고 병합 열의 글자를 감춘다.
        private void ApplyHorizontalMerges(int _rowIndex, Dictionary<string, XRTableCell> _cells, List<ColumnInfo> _columns)
        {
            // The stored row numbers are matched against the zero-based index of the row being
            // printed.
            bool isMergeRow = Array.IndexOf(m_mergeRows, _rowIndex) >= 0;

            // 먼저 모든 쌍을 되돌리고(0) 나서 지운다(1): 한 열이 두 쌍에 걸쳐도 앞 쌍에서 지운 테두리가 다시 생기지 않는다.
            for (int pass = 0; pass < (isMergeRow ? 2 : 1); pass++)
            {
                for (int i = 0; i < m_mergeFieldNames.Length && i < m_mergeStandardFieldNames.Length; i++)
                {
                    XRTableCell standard, merged;
                    // A pair is skipped when either field is not among the printed columns.
                    if (!_cells.TryGetValue(m_mergeStandardFieldNames[i], out standard) || !_cells.TryGetValue(m_mergeFieldNames[i], out merged))
                        continue;

                    if (pass == 0)
                    {
                        standard.Borders = BorderSide.All;
                        merged.Borders = BorderSide.All;
                        merged.ForeColor = Color.Black;
                        continue;
                    }

                    // Compares positions in the printed column list: with the base at index 2 and
                    // the merged cell at index 3, the base loses its right border and the merged
                    // cell its left.
                    bool isStandardLeft = _columns.FindIndex(c => c.FieldName == m_mergeStandardFieldNames[i]) < _columns.FindIndex(c => c.FieldName == m_mergeFieldNames[i]);
                    standard.Borders &= ~(isStandardLeft ? BorderSide.Right : BorderSide.Left);
                    merged.Borders &= ~(isStandardLeft ? BorderSide.Left : BorderSide.Right);
                    // The merged cell's value is hidden, so the base cell's text appears to span
                    // both cells.
                    merged.ForeColor = Color.Transparent;
                }
            }
        }
    }
}
