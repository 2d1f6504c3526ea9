/*
 * Exports the grid's TableView to an .xls or .xlsx file in an "ExpExcel" folder under the
 * application base directory, then hands that file to ExcelPrint. Before exporting, ExportToExcel
 * changes grid state: grid lines, cell merging, print flags, percent-column sorting and the
 * display formats of numbers and summaries. It records each change in paired lists and undoes them
 * after export, whether or not the export succeeded. For .xlsx files it then reopens the result in
 * Excel through COM Interop and applies report-specific edits chosen by substrings of the file
 * name. When m_excelLastMergeRowDatas is set, it appends merged note rows with the DevExpress
 * Spreadsheet API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.Export;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting.Preview;
using DevExpress.Data;
using System.Data;
using MjWpfControls.Properties;
using DevExpress.Spreadsheet;

namespace MjWpfControls
{
    public partial class MjDataGrid : GridControl
    {
        public MjDataGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        ///엑셀로 내보내기
        /// </summary>
        public bool ExportToExcel(bool _isSkipMsgBox = false, bool _isOpenExcel = true, bool _isXlsxType = false, string _sFileName = "", bool _isAllowPrinting = false, bool _isAllowSubTotalColor = false, bool _bMargeMustYn = false, bool _isShowBandsHeader = false, DataTable _dtImgPath = null, bool _isDecNum = false, bool _isTitleYn = false, string _sTitleMsg = "", string _sSubTitleMsg = "", bool _isSetLineColorJH = false, object _exportOptionsEx = null)
        {
            // result stays false until a DevExpress export call returns without throwing; it alone
            // decides whether the Excel post-processing runs.
            bool result = false;
            // The two flags are copied into instance fields before the empty-grid check, so they
            // are updated even when the method returns early.
            m_isAllowSubTotalColor = _isAllowSubTotalColor;
            m_isDecNum = _isDecNum;
            // An empty grid shows a message and returns false before any grid state has been
            // changed, so there is nothing to restore.
            if (base.VisibleRowCount == 0)
            {
                MessageBox.Show(Properties.Resources.Str013, Properties.Resources.Str014);
                return false;
            }

            // When the caller skips the prompt, the export runs without asking; answering No
            // returns false, also before any state changes.
            if (!_isSkipMsgBox)
            {
                if (MessageBox.Show(Properties.Resources.Str015, Properties.Resources.Str014, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            // The folder is created on demand; CreateDirectory is only reached when it does not
            // exist yet.
            string tmpSubDir = AppDomain.CurrentDomain.BaseDirectory + "ExpExcel";
            if (!System.IO.Directory.Exists(tmpSubDir))
            {
                System.IO.Directory.CreateDirectory(tmpSubDir);
            }
            string tmpFileNm = string.Empty;
            // Without a caller-supplied name, the base name is "Exp" plus a yyMMdd_HHmmss
            // timestamp; a supplied name is used as is, and the extension is always appended
            // below.
            if (_sFileName == string.Empty)
            {
                tmpFileNm = tmpSubDir + "\\Exp" + DateTime.Now.ToString("yyMMdd_HHmmss");
            }
            else
            {
                tmpFileNm = tmpSubDir + "\\" + _sFileName;
            }

            if (_isXlsxType)
            {
                tmpFileNm += ".xlsx";
            }
            else
            {
                tmpFileNm += ".xls";
            }
            // Only a TableView can be exported here; any other view type gets an error message and
            // false, with grid state still untouched.
            TableView tmpTableView = this.View as TableView;

            if (tmpTableView == null)
            {
                MessageBox.Show("Error: TableView 타입이 아닙니다.");
                return false;
            }
            // Grid lines are turned off for the export and set back to true afterwards, whatever
            // they were before.
            tmpTableView.ShowHorizontalLines = false;
            tmpTableView.ShowVerticalLines = false;
            // With _bMargeMustYn the whole view merges cells during export; without it, per-column
            // merging is switched off in the column loop below.
            if (_bMargeMustYn)
            {
                tmpTableView.AllowCellMerge = true;
            }
            // Each list records one kind of temporary change, and every item added is reverted
            // after export. NumFormatColNames and NumFormatColNames1 are parallel: index i holds a
            // column and its original format.
            List<GridColumn> NonePrintColNames = new List<GridColumn>();
            List<GridColumn> NumFormatColNames = new List<GridColumn>();
            List<String> NumFormatColNames1 = new List<String>();
            List<GridColumn> PerCentFormatColNames = new List<GridColumn>();
            List<GridColumn> cellMergeColNames = new List<GridColumn>();
            // isCellValueChangedNotEvent is true for the whole span in which columns and summaries
            // are modified, and false again once they are restored.
            isCellValueChangedNotEvent = true;
            List<GridSummaryItem> GrpSummaryItem = new List<GridSummaryItem>();
            List<string> GrpSummaryDisplayFormat = new List<string>();
            List<GridSummaryItem> TotalSummaryItem = new List<GridSummaryItem>();
            List<string> TotalSummaryDisplayFormat = new List<string>();

            // Only Sum summaries whose format contains "." are rewritten; their item and original
            // format are stored at the same index in two lists for restoring later.
            if (this.GroupSummary != null)
            {
                foreach (GridSummaryItem item in this.GroupSummary)
                {
                    if (item.SummaryType == SummaryItemType.Sum && item.DisplayFormat.ToString().Contains("."))
                    {
                        GrpSummaryItem.Add(item);
                        GrpSummaryDisplayFormat.Add(item.DisplayFormat);
                        // Each optional first decimal "#" becomes a required "0". For example
                        // "{0:#,##0.##}" turns into "{0:#,##0.0#}", so a sum of 1234 shows as
                        // "1,234.0" instead of "1,234".
                        if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.#}")
                        {
                            item.DisplayFormat = "{0:#,##0.0}";
                        }
                        else if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.##}")
                        {
                            item.DisplayFormat = "{0:#,##0.0#}";
                        }
                        else if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.###}")
                        {
                            item.DisplayFormat = "{0:#,##0.0##}";
                        }
                        else if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.####}")
                        {
                            item.DisplayFormat = "{0:#,##0.0###}";
                        }
                        else
                        {
                            // Any other format with a "." (for example "{0:#,##0.00}") is cleared
                            // to null for the export and restored from the saved list afterwards.
                            item.DisplayFormat = null;
                        }
                    }
                }
            }

            // The same rewrite is applied to total summaries, with their own pair of parallel
            // lists.
            if (this.TotalSummary != null)
            {
                foreach (GridSummaryItem item in this.TotalSummary)
                {
                    if (item.SummaryType == SummaryItemType.Sum && item.DisplayFormat.ToString().Contains("."))
                    {
                        TotalSummaryItem.Add(item);
                        TotalSummaryDisplayFormat.Add(item.DisplayFormat);
                        if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.#}")
                        {
                            item.DisplayFormat = "{0:#,##0.0}";
                        }
                        else if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.##}")
                        {
                            item.DisplayFormat = "{0:#,##0.0#}";
                        }
                        else if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.###}")
                        {
                            item.DisplayFormat = "{0:#,##0.0##}";
                        }
                        else if (item.DisplayFormat.ToString().Trim() == "{0:#,##0.####}")
                        {
                            item.DisplayFormat = "{0:#,##0.0###}";
                        }
                        else
                        {
                            item.DisplayFormat = null;
                        }
                    }
                }
            }

            // m_PerCentColName is rebuilt from scratch on each export, so it holds only the
            // percent columns found in this call.
            m_PerCentColName.Clear();
            foreach (GridColumn col in this.Columns)
            {
                // A column counts as a percent column when its actual edit settings are exactly
                // TextEditSettings and its mask is "P2".
                if (col.ActualEditSettings.GetType().Equals(typeof(DevExpress.Xpf.Editors.Settings.TextEditSettings)))
                {
                    DevExpress.Xpf.Editors.Settings.TextEditSettings textEditSetting = (DevExpress.Xpf.Editors.Settings.TextEditSettings)col.EditSettings;
                    if ((textEditSetting != null) && (textEditSetting.Mask.ToString() == "P2"))
                    {
                        // Percent columns are left out of the list when the file name contains
                        // "유형별매출현황" or "일자별매출현황"; the rest of the loop still runs for them.
                        if (_sFileName.IndexOf("유형별매출현황") >= 0)
                        {
                            // 이 보고서는 백분율 열을 그대로 둔다 (다음 열과 아래 처리는 계속한다).
                        }
                        else if (_sFileName.IndexOf("일자별매출현황") >= 0)
                        {
                            // 이 보고서는 백분율 열을 그대로 둔다 (다음 열과 아래 처리는 계속한다).
                        }
                        else
                        {
                            PerCentFormatColNames.Add(col);
                            m_PerCentColName.Add(col.FieldName);
                            // The column's current sort direction is applied again through SortBy;
                            // a column with no sort order is left unsorted.
                            if (this.Columns[col.FieldName].SortOrder == ColumnSortOrder.Descending)
                            {
                                base.SortBy(col, ColumnSortOrder.Descending);
                            }
                            else if (this.Columns[col.FieldName].SortOrder == ColumnSortOrder.Ascending)
                            {
                                base.SortBy(col, ColumnSortOrder.Ascending);
                            }
                        }
                    }
                }

                // Date columns are widened to 130 for the export, and this width is not restored.
                if ((col.EditSettings != null) && (col.EditSettings.GetType() == typeof(DevExpress.Xpf.Editors.Settings.DateEditSettings)))
                {
                    col.Width = 130;
                }
                if (col.EditSettings != null)
                {
                    // Only formats containing "#,###." or "#,##0." are touched. The ones not in
                    // the four-entry table, including "#,###." forms, become null until restored.
                    if (col.EditSettings.DisplayFormat.Contains("#,###.") || col.EditSettings.DisplayFormat.Contains("#,##0."))
                    {
                        NumFormatColNames.Add(col);
                        NumFormatColNames1.Add(col.EditSettings.DisplayFormat);
                        if (col.EditSettings.DisplayFormat.ToString().Trim() == "{0:#,##0.#}")
                        {
                            col.EditSettings.DisplayFormat = "{0:#,##0.0}";
                        }
                        else if (col.EditSettings.DisplayFormat.ToString().Trim() == "{0:#,##0.##}")
                        {
                            col.EditSettings.DisplayFormat = "{0:#,##0.0#}";
                        }
                        else if (col.EditSettings.DisplayFormat.ToString().Trim() == "{0:#,##0.###}")
                        {
                            col.EditSettings.DisplayFormat = "{0:#,##0.0##}";
                        }
                        else if (col.EditSettings.DisplayFormat.ToString().Trim() == "{0:#,##0.####}")
                        {
                            col.EditSettings.DisplayFormat = "{0:#,##0.0###}";
                        }
                        else
                        {
                            col.EditSettings.DisplayFormat = null;
                        }
                    }
                }

                // When _isAllowPrinting is false, columns hidden from printing are turned on so
                // they appear in the file, and are marked to be hidden again afterwards.
                if (!_isAllowPrinting && !col.AllowPrinting)
                {
                    col.AllowPrinting = true;
                    NonePrintColNames.Add(col);
                }

                // Without a forced merge, columns that merge cells have merging turned off for the
                // export and back on afterwards.
                if (!_bMargeMustYn)
                {
                    if (col.AllowCellMerge == true)
                    {
                        col.AllowCellMerge = false;
                        cellMergeColNames.Add(col);
                    }
                }
            }

            if (_isXlsxType)
            {
                // A caller-supplied options object must be XlsxExportOptionsEx here; any other
                // type throws InvalidCastException at the cast.
                XlsxExportOptionsEx _options = null;
                if(_exportOptionsEx == null)
                {
                    _options = new XlsxExportOptionsEx();
                }
                else
                {
                    _options = (XlsxExportOptionsEx)_exportOptionsEx;
                }

                // Each exported cell goes through Options_CustomizeCell, which receives
                // _isSetLineColorJH captured from this call.
                _options.CustomizeCell += (e) => Options_CustomizeCell(e, _isSetLineColorJH);

                _options.ShowGridLines = true;
                if (_isShowBandsHeader)
                {
                    // A bands header needs the WYSIWYG export type; otherwise the export type
                    // already set on the options object is kept.
                    _options.ExportType = DevExpress.Export.ExportType.WYSIWYG;
                }
                try
                {
                    // A failure is passed to GMod.ExceptionCommon and leaves result false; the
                    // restore steps below still run before the method reports the failure.
                    tmpTableView.ExportToXlsx(tmpFileNm, _options);
                    result = true;
                }
                catch (Exception ex)
                {
                    GMod.ExceptionCommon(ex, true, "");
                }
            }
            else
            {
                // This .xls branch mirrors the .xlsx one; here a supplied options object must be
                // XlsExportOptionsEx.
                XlsExportOptionsEx _options = null;
                if (_exportOptionsEx == null)
                {
                    _options = new XlsExportOptionsEx();
                }
                else
                {
                    _options = (XlsExportOptionsEx)_exportOptionsEx;
                }

                _options.CustomizeCell += (e) => Options_CustomizeCell(e, _isSetLineColorJH);

                _options.ShowGridLines = true;
                if (_isShowBandsHeader)
                {
                    _options.ExportType = DevExpress.Export.ExportType.WYSIWYG;
                }
                try
                {
                    tmpTableView.ExportToXls(tmpFileNm, _options);
                    result = true;
                }
                catch (Exception ex)
                {
                    GMod.ExceptionCommon(ex, true, "");
                }
            }

            // Restoring mirrors the changes above. Each list is walked by index, so the format
            // lists must stay the same length as their item lists.
            if (!_isAllowPrinting)
            {
                for (int i = 0; i < NonePrintColNames.Count; i++)
                {
                    NonePrintColNames[i].AllowPrinting = false;
                }
            }

            for (int i = 0; i < NumFormatColNames.Count; i++)
            {
                NumFormatColNames[i].EditSettings.DisplayFormat = NumFormatColNames1[i];
            }

            // Percent columns get their sort direction applied again, as before the export.
            if (_sFileName.IndexOf("유형별매출현황") < 0 || _sFileName.IndexOf("일자별매출현황") < 0)
            {
                for (int i = 0; i < PerCentFormatColNames.Count; i++)
                {
                    if (this.Columns[PerCentFormatColNames[i].FieldName].SortOrder == ColumnSortOrder.Descending)
                    {
                        base.SortBy(PerCentFormatColNames[i], ColumnSortOrder.Descending);
                    }
                    else if (this.Columns[PerCentFormatColNames[i].FieldName].SortOrder == ColumnSortOrder.Ascending)
                    {
                        base.SortBy(PerCentFormatColNames[i], ColumnSortOrder.Ascending);
                    }
                }
            }

            if (!_bMargeMustYn)
            {
                for (int i = 0; i < cellMergeColNames.Count; i++)
                {
                    cellMergeColNames[i].AllowCellMerge = true;
                }
            }

            for (int i = 0; i < GrpSummaryItem.Count; i++)
            {
                GrpSummaryItem[i].DisplayFormat = GrpSummaryDisplayFormat[i];
            }

            for (int i = 0; i < TotalSummaryItem.Count; i++)
            {
                TotalSummaryItem[i].DisplayFormat = TotalSummaryDisplayFormat[i];
            }
            // The view-level flags are reset last: grid lines on, and view-level merging off when
            // it was forced on for the export.
            tmpTableView.ShowHorizontalLines = true;
            tmpTableView.ShowVerticalLines = true;
            if (_bMargeMustYn)
            {
                tmpTableView.AllowCellMerge = false;
            }
            isCellValueChangedNotEvent = false;

            // A failed export shows the Str016 message and returns false without calling
            // ExcelPrint.
            if (!result)
            {
                MessageBox.Show(Properties.Resources.Str016, Properties.Resources.Str014);
                return false;
            }

            // strMsg stays empty unless post-processing throws; it then carries the error text
            // into ExcelPrint instead of stopping the method.
            string strMsg = string.Empty;
            try
            {
                if (_isXlsxType)
                {
                    // Interop post-processing runs only for .xlsx files; it starts a separate
                    // Excel instance that must be quit and released on every path.
                    Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
                    // isXlQuit marks whether the normal path already quit Excel, so the finally
                    // block quits it only after an early failure.
                    bool isXlQuit = false;
                    try
                    {
                    Microsoft.Office.Interop.Excel.Workbook xlWorkbooks = xlApp.Workbooks.Open(tmpFileNm);
                    // Sheets is one-based in Interop, so index 1 is the first sheet, the one the
                    // grid export wrote.
                    Microsoft.Office.Interop.Excel.Worksheet xlWorksheet = xlWorkbooks.Sheets[1] as Microsoft.Office.Interop.Excel.Worksheet;

                    // excelPrint 결과 이미지 셀안에 이미지 넣어야해서 dt 이미지 경로 넣어줌
                    if (_dtImgPath != null)
                    {
                        // Images are inserted only when an image table is given and the grid has a
                        // column whose FieldName is "pcode".
                        if (this.Columns.SingleOrDefault(c => c.FieldName == "pcode") != null)
                        {
#pragma warning disable 612, 618
                            // Excel's interactive mode is off while shapes are added and on again
                            // after the loop.
                            xlApp.Interactive = false;

                            int r = 1;
                            int c = 1;

                            // Inserting at column 1 pushes every exported column one place to the
                            // right; the new first column gets the header "이미지".
                            xlWorksheet.Columns[c].Insert();
                            xlWorksheet.Cells[1, c] = "이미지";
                            xlWorksheet.Columns[c].ColumnWidth = 16.5;
                            xlWorksheet.Columns[c].HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                            xlWorksheet.Columns[c].VerticalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                            // Row 1 holds the headers, so r is incremented before use and visible
                            // index j maps to sheet row j + 2.
                            for (int j = 0; j < this.VisibleRowCount; j++)
                            {
                                r++;

                                // 그룹 행에는 상품이 없다 (보이는 순번을 행 핸들로 바꾸어 읽는다).
                                int rowHandle = this.GetRowHandleByVisibleIndex(j);
                                string pcode = this.IsGroupRowHandle(rowHandle) ? string.Empty : this.GetCellValue(rowHandle, "pcode").ToString();

                                if(pcode != string.Empty)
                                {
                                    // Single quotes are doubled for the DataTable.Select filter; a
                                    // pcode of A'1 becomes the filter pcode = 'A''1'. Only the
                                    // first matching row's imgpath is used.
                                    DataRow[] dr = _dtImgPath.Select("pcode = '" + pcode.Replace("'", "''") + "'");
                                    if (dr.Length > 0)
                                    {
                                        string imgpath = dr[0]["imgpath"].ToString();
                                        imgpath = imgpath.Replace("file:///", "").Replace("/", @"\");

                                        if (imgpath != string.Empty)
                                        {
                                            if (System.IO.File.Exists(imgpath))
                                            {
                                                if (c != 0)
                                                {
                                                    dynamic tmpCell = xlWorksheet.Cells[r, c];

                                                    // The picture is placed 2 points inside the cell's
                                                    // top-left corner.
                                                    double left = (float)tmpCell.Left + 2;
                                                    double top = (float)tmpCell.Top + 2;

                                                    // The picture is 100 by 70 points, not linked and
                                                    // saved with the document. Setting the row height to
                                                    // 74 leaves room for the 70-point image plus its
                                                    // 2-point offset.
                                                    xlWorksheet.Shapes.AddPicture2(imgpath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, (float)left, (float)top, 100, 70, Microsoft.Office.Core.MsoPictureCompress.msoPictureCompressFalse);
                                                    tmpCell.RowHeight = 74;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            xlApp.Interactive = true;
#pragma warning restore 612, 618
                        }
                    }

                    // For these two report names, the last used row gets "[합계]" in the column
                    // whose row-1 header is "일자" or "dealdate".
                    if (_sFileName.IndexOf("유형별매출현황") >= 0 || _sFileName.IndexOf("일자별매출현황") >= 0)
                    {
                        if (this.TotalSummary != null)
                        {
#pragma warning disable 612, 618
                            dynamic cell = null;

                            foreach (dynamic column in xlWorksheet.UsedRange.Columns)
                            {
                                // Only the first matching column is used; if none matches, cell
                                // stays null and nothing is written.
                                if (column.Cells[1, 1].Value2.ToString() == "일자" || column.Cells[1, 1].Value2.ToString() == "dealdate")
                                {
                                    cell = column;
                                    break;
                                }
                            }

                            // xlCellTypeLastCell gives the last row Excel considers used, which is
                            // where the total summary row ends up.
                            int lastRow = xlWorksheet.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeLastCell, Type.Missing).Row;

                            if (cell != null)
                            {
                                dynamic lastRowCell = xlWorksheet.Cells[lastRow, cell.Column];

                                lastRowCell.Value = "[합계]";
                            }
#pragma warning restore 612, 618
                        }
                    }

                    // For these four report names, the text of the total summary item for
                    // "comp_name" is written into the last row of the "거래처(상호)" or "comp_name"
                    // column. That text is the item's DisplayFormat, already restored above.
                    if (_sFileName.IndexOf("유형별매출현황") >= 0 || _sFileName.IndexOf("업체별매출현황") >= 0 || _sFileName.IndexOf("유형별매입현황") >= 0 || _sFileName.IndexOf("업체별매입현황") >= 0)
                    {
                        if (this.TotalSummary != null)
                        {
#pragma warning disable 612, 618
                            dynamic cell = null;

                            foreach (dynamic column in xlWorksheet.UsedRange.Columns)
                            {
                                if (column.Cells[1, 1].Value2.ToString() == "거래처(상호)" || column.Cells[1, 1].Value2.ToString() == "comp_name")
                                {
                                    cell = column;
                                    break;
                                }
                            }

                            int lastRow = xlWorksheet.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeLastCell, Type.Missing).Row;

                            if (cell != null)
                            {
                                dynamic lastRowCell = xlWorksheet.Cells[lastRow, cell.Column];

                                for (int i = 0; i < this.TotalSummary.Count; i++)
                                {
                                    if (this.TotalSummary[i].FieldName == "comp_name")
                                    {
                                        // Only the first total summary item for "comp_name" is
                                        // used.
                                        lastRowCell.Value = this.TotalSummary[i].DisplayFormat;
                                        break;
                                    }
                                }
                            }
#pragma warning restore 612, 618
                        }
                    }

                    // Rows at outline level 2 whose first cell is empty are collected first; each
                    // numeric cell in those rows is then given a number format.
                    if (this.GroupSummary != null && this.GroupSummary.Count > 0)
                    {
#pragma warning disable 612, 618
                        List<int> indexs = new List<int>();
                        bool isIndexCheck = false;

                        // The loop bound is evaluated again on each pass, and runs from row 1 to
                        // the last used row.
                        for (int i = 1; i <= xlWorksheet.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeLastCell, Type.Missing).Row; i++)
                        {
                            dynamic tmp2 = xlWorksheet.Rows[i];
                            if (tmp2 != null)
                            {
                                if (tmp2.OutlineLevel == 2)
                                {
                                    dynamic tmp = xlWorksheet.Cells[tmp2.Row, 1];

                                    if (tmp.Value == null)
                                    {
                                        indexs.Add(i);
                                        isIndexCheck = true;
                                    }
                                }
                            }
                        }

                        if (isIndexCheck)
                        {
                            for (int i = 0; i < indexs.Count; i++)
                            {
                                foreach (dynamic column in xlWorksheet.UsedRange.Columns)
                                {
                                    dynamic tmp = xlWorksheet.Cells[indexs[i], column.Column];

                                    double aa = 0;
                                    // A cell is reformatted only when its value parses as a double
                                    // and Excel holds it as a double; numeric text is left alone.
                                    if (tmp.Value != null && double.TryParse(tmp.Value.ToString(), out aa))
                                    {
                                        if (tmp.Value is double)
                                        {
                                            // When CountDecimalPlaces returns -1, the cell gets an
                                            // integer format with thousands separators; otherwise
                                            // up to four decimals are shown.
                                            if (CountDecimalPlaces(tmp.Value.ToString()) == -1)
                                            {
                                                tmp.NumberFormat = "###,###,###,##0";
                                            }
                                            else
                                            {
                                                tmp.NumberFormat = "###,###,###,##0.####";
                                            }
                                        }
                                    }
                                }
                            }
                        }
#pragma warning restore 612, 618
                    }

                    // Every used column's cell in the last used row is bolded; those that parse as
                    // numbers also get the same integer-or-decimal format as above.
                    if (this.TotalSummary != null && this.TotalSummary.Count > 0)
                    {
#pragma warning disable 612, 618
                        dynamic cell = null;
                        int lastRow = xlWorksheet.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeLastCell, Type.Missing).Row;

                        foreach (dynamic column in xlWorksheet.UsedRange.Columns)
                        {
                            cell = column;

                            dynamic lastRowCell = xlWorksheet.Cells[lastRow, cell.Column];

                            double aa = 0;
                            if (lastRowCell.Value != null && double.TryParse(lastRowCell.Value.ToString(), out aa))
                            {
                                if (CountDecimalPlaces(lastRowCell.Value.ToString()) == -1)
                                {
                                    lastRowCell.NumberFormat = "###,###,###,##0";
                                }
                                else
                                {
                                    lastRowCell.NumberFormat = "###,###,###,##0.####";
                                }
                            }

                            lastRowCell.Font.Bold = true;
                        }
#pragma warning restore 612, 618
                    }

                    // Any report whose name contains "매출현황" or "매입현황" gets the whole sheet's font
                    // set to "맑은 고딕".
                    if (_sFileName.IndexOf("매출현황") >= 0 || _sFileName.IndexOf("매입현황") >= 0)
                    {
#pragma warning disable 612, 618
                        xlWorksheet.Cells.Font.Name = "맑은 고딕";
#pragma warning restore 612, 618
                    }

                    // For "세금계산서발행" files, each used column takes the number format of its row-1
                    // cell for the whole column.
                    if (_sFileName.IndexOf("세금계산서발행") >= 0)
                    {
                        dynamic cell = null;
                        int r = 1;

                        foreach (dynamic column in xlWorksheet.UsedRange.Columns)
                        {
                            cell = column;
                            dynamic tmp = xlWorksheet.Cells[r, cell.Column];
                            column.NumberFormat = tmp.NumberFormat;
                        }
                    }

                    // Grid lines are printed when the sheet is printed, separate from
                    // ShowGridLines in the export options.
                    xlWorksheet.PageSetup.PrintGridlines = true;

                    if (_isSetLineColorJH)
                    {
#pragma warning disable 612, 618
                        // With _isSetLineColorJH, the sheet is activated, column widths are
                        // auto-fitted and all cells are centred vertically.
                        xlWorksheet.Activate();
                        xlWorksheet.Columns.AutoFit();
                        xlWorksheet.Columns.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
#pragma warning restore 612, 618
                    }
                    
                    try
                    {
#pragma warning disable 612, 618
                        // The sheet is copied to the end of the workbook before the original is
                        // deleted, because a workbook must keep at least one sheet. The copy is
                        // renamed "Sheet".
                        xlWorksheet.Copy(Type.Missing, xlWorkbooks.Sheets[xlWorkbooks.Sheets.Count]);
                        dynamic currentSheet = (Microsoft.Office.Interop.Excel.Worksheet)xlWorkbooks.Sheets[xlWorkbooks.Sheets.Count];
                        
                        // Alerts are off only around Delete, so Excel does not ask to confirm
                        // removing the sheet.
                        xlApp.DisplayAlerts = false;
                        xlWorksheet.Delete();
                        currentSheet.Name = "Sheet";
                        xlApp.DisplayAlerts = true;

                        // The workbook is saved to the same file before closing, so the later
                        // Spreadsheet step and ExcelPrint read the edited file.
                        xlWorkbooks.Save();
                        ((Microsoft.Office.Interop.Excel._Workbook)xlWorkbooks).Close(true, Type.Missing, Type.Missing);

                        xlApp.Quit();
                        // The flag is set right after Quit succeeds, so the finally block does not
                        // quit Excel a second time.
                        isXlQuit = true;

                        // Each COM object is released and then garbage collection runs with
                        // finalizers, so the runtime wrappers let go of Excel.
                        releaseObject(currentSheet);
                        releaseObject(xlWorksheet);
                        releaseObject(xlWorkbooks);
                        releaseObject(xlApp);

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
#pragma warning restore 612, 618
                    }
                    catch (Exception ex)
                    {
                        // A failure in the save-and-close step is only written to the console. The
                        // method goes on, and the finally block quits Excel if this step did not.
                        Console.WriteLine(ex.Message);
                    }
                    }
                    finally
                    {
                        // 중간에 오류가 나도 보이지 않는 엑셀이 파일을 잡은 채 남지 않게 (저장을 묻지 않고) 끝낸다.
                        if (!isXlQuit)
                        {
                            // Alerts are turned off before Quit so that unsaved changes do not
                            // bring up a save prompt.
                            xlApp.DisplayAlerts = false;
                            xlApp.Quit();
                            releaseObject(xlApp);
                        }
                    }
                }

                // Merged note rows are appended for both .xls and .xlsx, with the DevExpress
                // Spreadsheet API rather than Interop.
                if (m_excelLastMergeRowDatas != null)
                {
                    using (DevExpress.Spreadsheet.Workbook wb = new DevExpress.Spreadsheet.Workbook())
                    {
                        DevExpress.Spreadsheet.DocumentFormat docFormat = _isXlsxType ? DevExpress.Spreadsheet.DocumentFormat.Xlsx : DevExpress.Spreadsheet.DocumentFormat.Xls;
                        wb.LoadDocument(tmpFileNm, docFormat);

                        Worksheet worksheet = wb.Worksheets[0];
                        DevExpress.Spreadsheet.Range usedRange = worksheet.GetUsedRange();

                        // BottomRowIndex is zero-based. If the last used row is sheet row 10,
                        // rowCnt starts at 9, becomes 10 in the loop, and the reference uses row
                        // 11, the first empty row.
                        int rowCnt = usedRange.BottomRowIndex;

                        // The one-based number of the last used column is passed so each merged
                        // row spans from column A to that column.
                        string lastColumn = GetExcelLastColumn(usedRange.RightColumnIndex + 1);

                        for (int i = 0; i < m_excelLastMergeRowDatas.Length; i++)
                        {
                            rowCnt++;

                            // The row height is scaled by the number of "\n"-separated lines; a
                            // three-line note gets three times the default height.
                            int multiCnt = m_excelLastMergeRowDatas[i].Split('\n').Length;

                            worksheet.MergeCells(worksheet.Range[string.Format("A{0}:{1}{2}", rowCnt + 1, lastColumn, rowCnt + 1)]);
                            worksheet.Range[string.Format("A{0}:{1}{2}", rowCnt + 1, lastColumn, rowCnt + 1)].Value = m_excelLastMergeRowDatas[i];
                            worksheet.Range[string.Format("A{0}:{1}{2}", rowCnt + 1, lastColumn, rowCnt + 1)].Alignment.WrapText = true;
                            worksheet.Range[string.Format("A{0}:{1}{2}", rowCnt + 1, lastColumn, rowCnt + 1)].RowHeight = worksheet.Range[string.Format("A{0}:{1}{2}", rowCnt + 1, lastColumn, rowCnt + 1)].RowHeight * multiCnt;
                        }

                        // The file is saved in the same format it was loaded in, replacing the
                        // exported file.
                        wb.SaveDocument(tmpFileNm, docFormat);

                        // SetExcelLastMergeRowDatas is called with null after saving.
                        SetExcelLastMergeRowDatas(null);
                    }
                }
            }
            catch (Exception ex)
            {
                // The Str019 text and the exception message are passed to ExcelPrint in strMsg
                // instead of ending the method.
                strMsg = Properties.Resources.Str019 + ex.Message;
            }

            // Once the export itself succeeded, the return value is whatever ExcelPrint returns,
            // including when post-processing failed.
            result = ExcelPrint(_isOpenExcel, tmpFileNm, strMsg, _isTitleYn, _sTitleMsg, _sSubTitleMsg);

            return result;
        }

    }
}
