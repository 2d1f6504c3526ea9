/*
 * Builds DevExpress report print previews from grid rows and keeps each grid's page layout and
 * zoom between runs in its config manager. Each report route restores saved orientation and
 * margins through GetPrintContent and copies font, line-height, wrap and alignment options from
 * mjdatagridprintoption into the print content. It then turns the bound DataTable into a
 * display-text copy with SetColumnsDisplayText and passes that to
 * MjDataReportHelper.GenerateReport. After the modal preview closes, SetPrintContent writes the
 * page settings back (single-grid report routes also call SetScaleFactor), and PrintYN takes the
 * model's bPrintResult. The default single-grid route divides "P2"-masked columns by 100 while
 * isCellValueChangedNotEvent is set, and multiplies them back after printing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using DevExpress.Xpf.Printing;
using System.Windows.Controls;
using DevExpress.XtraReports.Parameters;

using ZalneVia;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;


namespace MjWpfControls
{
    public partial class MjDataGrid : GridControl
    {
        /// <summary>
        /// With _bDivision true, finds each column whose edit settings are exactly TextEditSettings
        /// with mask "P2", records it in _list_per, and divides every non-null cell by 100 across
        /// all list rows. With false, multiplies the recorded columns back by 100. A pair of calls
        /// must share one list. Example: a stored 12.5 becomes 0.125 while printing and returns to
        /// 12.5 afterwards.
        /// </summary>
        private void MaskP2TypeDivision_100(List<GridColumn> _list_per, bool _bDivision = true)
        {
            // 목록 순번으로 바꾸므로, 필터나 그룹과 상관없이 목록의 모든 행을 돈다.
            DataTable listTable = this.ItemsSource as DataTable;
            // With no DataTable source the visible row count is used instead. With one,
            // DefaultView.Count counts the rows passing the view's own RowFilter, independent of
            // grid grouping.
            int listRowCount = (listTable == null) ? this.VisibleRowCount : listTable.DefaultView.Count;
            if (_bDivision)
            {
                foreach (GridColumn gridcol in this.Columns)
                {
                    // The exact type comparison skips subclasses of TextEditSettings.
                    // ActualEditSettings is tested but EditSettings is cast, so a column whose
                    // settings are only implicit gives null and is passed over by the null check
                    // below.
                    if (gridcol.ActualEditSettings.GetType().Equals(typeof(TextEditSettings)))
                    {
                        TextEditSettings textedit = (TextEditSettings)gridcol.EditSettings;
                        if (textedit != null && textedit.Mask.ToString() == "P2")
                        {
                            _list_per.Add(gridcol);
                            for (int i = 0; i < listRowCount; i++)
                            {
                                // Null cells are left untouched. Writes go through the row handle
                                // because SetCellValue addresses rows by handle, not by list
                                // index.
                                if (this.GetCellValueByListIndex(i, gridcol) != null)
                                {
                                    this.SetCellValue(this.GetRowHandleByListIndex(i), gridcol, GMod.ConvertToDouble(this.GetCellValueByListIndex(i, gridcol).ToString()) / 100);
                                }
                            }
                            //정렬변경이 100으로 나누기전 상태를 기준으로 되므로 정렬을 다시 시킴.
                            if (this.Columns[gridcol.FieldName].SortOrder == DevExpress.Data.ColumnSortOrder.Ascending)
                            {
                                this.SortBy(gridcol, DevExpress.Data.ColumnSortOrder.Ascending);
                            }
                            else if (this.Columns[gridcol.FieldName].SortOrder == DevExpress.Data.ColumnSortOrder.Descending)
                            {
                                this.SortBy(gridcol, DevExpress.Data.ColumnSortOrder.Descending);
                            }
                        }
                    }
                }
            }
            else
            {
                // A null list means nothing was recorded, so nothing is restored.
                if (_list_per != null)
                {
                    for (int i = 0; i < _list_per.Count; i++)
                    {
                        // Uses the row count taken at entry to this call, walking the same list
                        // indexes the dividing call used.
                        for (int j = 0; j < listRowCount; j++)
                        {
                            if (this.GetCellValueByListIndex(j, _list_per[i]) != null)
                            {
                                this.SetCellValue(this.GetRowHandleByListIndex(j), _list_per[i], GMod.ConvertToDouble(this.GetCellValueByListIndex(j, _list_per[i]).ToString()) * 100);
                            }
                        }
                        //정렬변경이 100을 곱한 상태로 되므로 다시 원상태를 기준으로 정렬.
                        if (this.Columns[_list_per[i].FieldName].SortOrder == DevExpress.Data.ColumnSortOrder.Ascending)
                        {
                            this.SortBy(_list_per[i], DevExpress.Data.ColumnSortOrder.Ascending);
                        }
                        else if (this.Columns[_list_per[i].FieldName].SortOrder == DevExpress.Data.ColumnSortOrder.Descending)
                        {
                            this.SortBy(_list_per[i], DevExpress.Data.ColumnSortOrder.Descending);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns a copy of the grid's DataTable source in which every visible unbound column and
        /// every visible combo-box column holds the grid's display text as a string instead of its
        /// stored value. All other columns keep their raw values. Example: a combo column storing 3
        /// whose item text is "Open" ends up holding "Open".
        /// </summary>
        private DataTable SetColumnsDisplayText(GridControl _grid)
        {
            // A null source gives null here and is returned at once. A source that is not a
            // DataTable makes the direct cast throw.
            DataTable originalTable = (DataTable)_grid.ItemsSource;
            if (originalTable == null)
            {
                return originalTable;
            }
            // Clone copies the schema without rows, so column types can still be changed below.
            DataTable newTable = originalTable.Clone();

            for (int columnIndex = 0; columnIndex < newTable.Columns.Count; columnIndex++)
            {
                // Every column is made nullable so that neither the row copy nor the columns
                // retyped to string fail on a non-null constraint.
                newTable.Columns[columnIndex].AllowDBNull = true;
            }
            // Initialize new dataTable
            for (int columnIndex = 0; columnIndex < _grid.Columns.Count; columnIndex++)
            {
                GridColumn column = _grid.Columns[columnIndex];
                if (column.Visible)
                {
                    if (column.UnboundType != DevExpress.Data.UnboundColumnType.Bound
                        || column.ActualEditSettings.GetType() == typeof(ComboBoxEditSettings)) // ComboBoxEdit 컬럼은 Binding 컬럼이지만 DataType이 int임.
                    {
                        if (newTable.Columns.Contains(column.FieldName))
                        {
                            // This must happen before any rows are added, because a DataColumn
                            // refuses a DataType change once the table holds data.
                            newTable.Columns[column.FieldName].DataType = typeof(string);
                        }
                    }
                }
            }

            foreach (DataRow oldRow in originalTable.Rows)
            {
                // ItemArray values are stored by column position, so retyped columns receive the
                // stored value until the display text overwrites it below.
                newTable.Rows.Add(oldRow.ItemArray);
            }
            for (int i = 0; i < _grid.Columns.Count; i++)
            {
                GridColumn column = _grid.Columns[i];
                if (column.Visible)
                {
                    if (column.UnboundType != DevExpress.Data.UnboundColumnType.Bound
                               || column.ActualEditSettings.GetType() == typeof(ComboBoxEditSettings)) // ComboBoxEdit 컬럼은 Binding 컬럼이지만 DataType이 int임.
                    {
                        // Unbound columns have no field in the source table, so a string column is
                        // added for them. Rows already present hold DBNull there.
                        if (!newTable.Columns.Contains(column.FieldName))
                        {
                            newTable.Columns.Add(column.FieldName, typeof(string));
                        }
                        for (int j = 0; j < newTable.Rows.Count; j++)
                        {
                            // Table row j is paired with the grid row at list index j.
                            int rowHandle = _grid.GetRowHandleByListIndex(j);
                            // Null or empty cells are skipped. They stay DBNull in added columns,
                            // or keep the copied value in retyped ones.
                            if (_grid.GetCellValue(rowHandle, column) != null && _grid.GetCellValue(rowHandle, column).ToString() != "")
                            {
                                newTable.Rows[j][column.FieldName] = _grid.GetCellDisplayText(rowHandle, column);
                            }
                        }
                    }
                }
            }
            // The grid's own source table is only read here and never changed.
            return newTable;
        }

        /// <summary>
        /// Previews several grids as one document. Report i is built from grid[i] with cont[i], and
        /// the pages of every later report are appended to report 0. Entries that have a printer
        /// name and iPrintNum 1 or 2 also get a plain second report, concatenated into one document
        /// per printer number and handed to the preview model with that printer's name. Layout and
        /// fonts come from grid[0], which must be an MjDataGrid, and cont and grid need at least
        /// _ReportCnt entries.
        /// </summary>
        public void PrintDialog(MjDataGridPrintContent[] cont, GridControl[] grid, int _ReportCnt, bool isColor = true, bool _isWeblink = false, bool _isRightBacodeYn = false, string _sGodoNum = "", string _sCafe24Num = "")
        {
            // Reset first so that the early return leaves PrintYN false.
            this.PrintYN = false;

            // 리포트 생성수가 0개일 경우
            if(_ReportCnt == 0){
                return;
            }
            XtraReport[] _xtraReport = new XtraReport[_ReportCnt];
            XtraReport[] _xtraReport_print1 = null;
            XtraReport[] _xtraReport_print2 = null;

            // ReportCnt1/2 size the per-printer arrays; iReportCnt1/2 are the next free slots,
            // filled while the reports are built.
            int ReportCnt1 = 0;
            int ReportCnt2 = 0;
            int iReportCnt1 = 0;
            int iReportCnt2 = 0;

            string sPrintName1 = "";
            string sPrintName2 = "";

            // Counts across the whole cont array, not only the first _ReportCnt entries.
            foreach (MjDataGridPrintContent cont_1 in cont)
            {
                if (cont_1.sPrinterName != "" && cont_1.iPrintNum == 1) ReportCnt1++;
                if (cont_1.sPrinterName != "" && cont_1.iPrintNum == 2) ReportCnt2++;
            }

            if (ReportCnt1 > 0)
                _xtraReport_print1 = new XtraReport[ReportCnt1];

            if (ReportCnt2 > 0)
                _xtraReport_print2 = new XtraReport[ReportCnt2];

            // 그리드로 대표로 설정될 값가져옴.
            MjDataGrid grid_first = (MjDataGrid)grid[0];

            // 폰트 사이즈
            double PrintTextFont = grid_first.mjdatagridprintoption.PrintTextFont;
            // Option values reach float through their string form, e.g. 9.5 becomes 9.5f.
            float fPrintTextSize = GMod.ConvertToFloat(PrintTextFont.ToString());
            double PrintLineHeight = grid_first.mjdatagridprintoption.PrintLineHeight;
            float fPrintLineHeight = GMod.ConvertToFloat(PrintLineHeight.ToString());
            bool bWorkWrap = grid_first.mjdatagridprintoption.WorkWrap;

            double PrintTitleFont = grid_first.mjdatagridprintoption.PrintTitleFont;
            float fPrintTitleSize = GMod.ConvertToFloat(PrintTitleFont.ToString());
            double PrintHeaderFont = grid_first.mjdatagridprintoption.PrintHeaderFont;
            float fPrintHeaderSize = GMod.ConvertToFloat(PrintHeaderFont.ToString());
            double PrintHeaderFont_Left = grid_first.mjdatagridprintoption.PrintHeaderFont_Left;
            float fPrintHeaderSize_Left = GMod.ConvertToFloat(PrintHeaderFont_Left.ToString());
            double PrintHeaderFont_Center = grid_first.mjdatagridprintoption.PrintHeaderFont_Center;
            float fPrintHeaderSize_Center = GMod.ConvertToFloat(PrintHeaderFont_Center.ToString());
            double PrintHeaderFont_Right = grid_first.mjdatagridprintoption.PrintHeaderFont_Right;
            float fPrintHeaderSize_Right = GMod.ConvertToFloat(PrintHeaderFont_Right.ToString());

            for (int i = 0; i < _xtraReport.Length; i++)
            {
                if (i == 0)
                {
                    // Only the first content reads saved orientation and margins from grid[0]'s
                    // config. The rest copy them below, so the combined document shares one
                    // layout.
                    cont[i] = GetPrintContent(cont[i], grid_first.m_cfgGrid);
                }
                else
                {
                    cont[i].IsLandscape = cont[0].IsLandscape;
                    cont[i].Margin.Left = cont[0].Margin.Left;
                    cont[i].Margin.Right = cont[0].Margin.Right;
                    cont[i].Margin.Top = cont[0].Margin.Top;
                    cont[i].Margin.Bottom = cont[0].Margin.Bottom;

                }
                cont[i].CellFontSize = fPrintTextSize;
                cont[i].CellHeightSize = fPrintLineHeight;
                // Scale factors are read from this grid's config, not grid[0]'s. The GridName key
                // is read with the Name-based value, or "0", passed as default. float.Parse uses
                // the current culture and throws on text it cannot parse.
                string sScaleFactor = IsSubNameUsed ? m_cfgGrid.GetValue(this.Name + "_ScaleFactor", "0") : "0";
                cont[i].fScaleFactor = float.Parse(m_cfgGrid.GetValue(this.GridName + "_ScaleFactor", sScaleFactor));
                string s_FScaleFactor = IsSubNameUsed ? m_cfgGrid.GetValue(this.Name + "_FScaleFactor", "0") : "0";
                cont[i].fFristScaleFactor = float.Parse(m_cfgGrid.GetValue(this.GridName + "_FScaleFactor", s_FScaleFactor));                
                cont[i].bWorkWrap = bWorkWrap;
                cont[i].TitleFontSize = fPrintTitleSize;

                // 11 counts as the untouched size. Only a header size still equal to 11 is
                // replaced by the option's size, so a caller-set 14 survives.
                if (cont[i].Header.FontSize_Left == 11)
                    cont[i].Header.FontSize_Left = fPrintHeaderSize_Left;
                if (cont[i].Header.FontSize_Center == 11)
                    cont[i].Header.FontSize_Center = fPrintHeaderSize_Center;
                if (cont[i].Header.FontSize_Right == 11)
                    cont[i].Header.FontSize_Right = fPrintHeaderSize_Right;

                
                cont[i].Vertical = grid_first.mjdatagridprintoption.PrintVerticalAlignment;
                cont[i].bPrintDate = grid_first.mjdatagridprintoption.PrintDate;
                MjDataReportHelper rep = new MjDataReportHelper();
                // A display-text copy is made per grid so that each report shows the text its own
                // grid shows.
                DataTable dataTable = SetColumnsDisplayText(grid[i]);

                _xtraReport[i] = rep.GenerateReport(grid[i], dataTable, cont[i], true, false, _isWeblink, _isRightBacodeYn, false, _sGodoNum, _sCafe24Num);

                // Pages are built synchronously so they exist before being appended to report 0 or
                // to a printer document.
                _xtraReport[i].CreateDocument(false);

                if (cont[i].sPrinterName != "" && cont[i].iPrintNum == 1)
                {
                    MjDataReportHelper rep1 = new MjDataReportHelper();
                    DataTable dataTable1 = SetColumnsDisplayText(grid[i]);
                    // The printer copy is generated with every optional extra switched off and
                    // empty trailing strings, whatever this call's flags are.
                    _xtraReport_print1[iReportCnt1] = rep1.GenerateReport(grid[i], dataTable1, cont[i], true, false, false, false, false, "", "");
                    _xtraReport_print1[iReportCnt1].CreateDocument(false);
                    // The first report for a printer number becomes the container and sets the
                    // printer name. Later ones only append their pages, so their own printer names
                    // are not passed on.
                    if (iReportCnt1 > 0)
                    {
                        _xtraReport_print1[0].Pages.AddRange(_xtraReport_print1[iReportCnt1].Pages);
                    }
                    else
                    {
                        sPrintName1 = cont[i].sPrinterName;
                    }
                    iReportCnt1++;
                }
                if (cont[i].sPrinterName != "" && cont[i].iPrintNum == 2)
                {
                    MjDataReportHelper rep1 = new MjDataReportHelper();
                    DataTable dataTable1 = SetColumnsDisplayText(grid[i]);
                    _xtraReport_print2[iReportCnt2] = rep1.GenerateReport(grid[i], dataTable1, cont[i], true, false, false, false, false, "", "");
                    _xtraReport_print2[iReportCnt2].CreateDocument(false);
                    if (iReportCnt2 > 0)
                    {
                        _xtraReport_print2[0].Pages.AddRange(_xtraReport_print2[iReportCnt2].Pages);
                    }
                    else
                    {
                        sPrintName2 = cont[i].sPrinterName;
                    }
                    iReportCnt2++;
                }
                
                if (i > 0)
                {
                    // Appended in grid order, so report 0 ends up holding every page of the
                    // preview.
                    _xtraReport[0].Pages.AddRange(_xtraReport[i].Pages);
                }
            }

            // 리포트 미리보기.
            _xtraReport[0].PrintingSystem.ContinuousPageNumbering = true;
            // Each combined printer document also numbers its pages straight through the appended
            // reports instead of restarting per report.
            if (ReportCnt1 > 0)
                _xtraReport_print1[0].PrintingSystem.ContinuousPageNumbering = true;

            if(ReportCnt2 > 0)
                _xtraReport_print2[0].PrintingSystem.ContinuousPageNumbering = true;

            DocumentPreviewWindow documentPreviewWindow1 = new DocumentPreviewWindow();

            // Owning the preview by the hosting window keeps the modal dialog above it.
            documentPreviewWindow1.Owner = Window.GetWindow(this);

            if (ReportCnt1 > 0 || ReportCnt2 > 0)
            {
                XtraReport _xtraReport_pp1 = null;
                XtraReport _xtraReport_pp2 = null;

                if (_xtraReport_print1 != null)
                {
                    _xtraReport_pp1 = _xtraReport_print1[0];
                }

                if (_xtraReport_print2 != null)
                {
                    _xtraReport_pp2 = _xtraReport_print2[0];
                }
                // Either printer document may be null when no entry used that printer number; the
                // name passed with it is then empty.
                MjXtraReportPreviewModel model1 = new MjXtraReportPreviewModel(_xtraReport[0], documentPreviewWindow1, _xtraReport_pp1, _xtraReport_pp2, sPrintName1, sPrintName2);

                // The open, save, document-map and send commands are hidden in the preview.
                model1.IsOpenButtonVisible = false;
                model1.IsSaveButtonVisible = false;
                model1.IsDocumentMapVisible = false;
                model1.IsSendVisible = false;

                documentPreviewWindow1.Model = model1;

                documentPreviewWindow1.WindowState = WindowState.Maximized;
                // ShowDialog blocks until the preview closes, so the page settings saved next
                // include any changes made in the preview.
                documentPreviewWindow1.ShowDialog();
                // Only page orientation and margins from report 0 are saved in this route, under
                // this grid's GridName; the zoom is not saved.
                SetPrintContent(_xtraReport[0], grid_first.m_cfgGrid);
                PrintYN = model1.bPrintResult;
            }
            else
            {
                MjXtraReportPreviewModel model1 = new MjXtraReportPreviewModel(_xtraReport[0], documentPreviewWindow1);

                model1.IsOpenButtonVisible = false;
                model1.IsSaveButtonVisible = false;
                model1.IsDocumentMapVisible = false;
                model1.IsSendVisible = false;

                documentPreviewWindow1.Model = model1;

                documentPreviewWindow1.WindowState = WindowState.Maximized;
                documentPreviewWindow1.ShowDialog();


                SetPrintContent(_xtraReport[0], grid_first.m_cfgGrid);
                PrintYN = model1.bPrintResult;
            }

        }

        /// <summary>
        /// Prints this grid alone by one of three routes. The default route (_isBeforePrint false)
        /// builds a report, with optional row numbers and percent conversion. With _isBeforePrint
        /// and _isBefore set, a PrintableControlLink renders the TableView directly. With only
        /// _isBeforePrint set, a report is built without conversion or numbering. On the default
        /// route, _isRightPrintYn prints directly instead of showing a preview.
        /// </summary>
        public void PrintDialog(MjDataGridPrintContent cont, bool _isBeforePrint = false, Window _win = null, bool _isColor = true, bool _isShowNo = false, bool _isBefore = false, bool _isCustomerLedger = false, bool _isRightPrintYn = false, bool _isWeblink = false, bool _isRightBacodeYn = false, bool _isReportHeader = false, string _sGodoNum = "", string _sCafe24Num = "")
        {
            // Set when the saved first-layout scale factor is missing or differs from the one the
            // report computes. It decides whether the saved zoom is applied or the new factor
            // recorded.
            bool bScaleFactor = false;
            PrintYN = false;

            // 폰트 사이즈
            double PrintTextFont = mjdatagridprintoption.PrintTextFont;
            float fPrintTextSize = GMod.ConvertToFloat(PrintTextFont.ToString());
            double PrintLineHeight = mjdatagridprintoption.PrintLineHeight;
            float fPrintLineHeight = GMod.ConvertToFloat(PrintLineHeight.ToString());
            double PrintTitleFont = mjdatagridprintoption.PrintTitleFont;
            float fPrintTitleSize = GMod.ConvertToFloat(PrintTitleFont.ToString());
            double PrintHeaderFont = mjdatagridprintoption.PrintHeaderFont;
            float fPrintHeaderSize = GMod.ConvertToFloat(PrintHeaderFont.ToString());
            double PrintHeaderFont_Left = mjdatagridprintoption.PrintHeaderFont_Left;
            float fPrintHeaderSize_Left = GMod.ConvertToFloat(PrintHeaderFont_Left.ToString());
            double PrintHeaderFont_Center = mjdatagridprintoption.PrintHeaderFont_Center;
            float fPrintHeaderSize_Center = GMod.ConvertToFloat(PrintHeaderFont_Center.ToString());
            double PrintHeaderFont_Right = mjdatagridprintoption.PrintHeaderFont_Right;
            float fPrintHeaderSize_Right = GMod.ConvertToFloat(PrintHeaderFont_Right.ToString());

            // Saved orientation and margins are restored before any route uses cont.
            cont = GetPrintContent(cont, this.m_cfgGrid);
            string sScaleFactor = IsSubNameUsed ? m_cfgGrid.GetValue(this.Name + "_ScaleFactor", "0") : "0";
            cont.fScaleFactor = float.Parse(m_cfgGrid.GetValue(this.GridName + "_ScaleFactor", sScaleFactor));
            string s_FScaleFactor = IsSubNameUsed ? m_cfgGrid.GetValue(this.Name + "_FScaleFactor", "0") : "0";
            cont.fFristScaleFactor = float.Parse(m_cfgGrid.GetValue(this.GridName + "_FScaleFactor", s_FScaleFactor));

            if (!_isBeforePrint)
            {
                // Collects the percent columns divided below, so that exactly those are multiplied
                // back after printing.
                List<GridColumn> list_per = new List<GridColumn>();
                //CellValueChanged 이벤트를 빼고 나누기 작업을 한 후 리포트를 만들어 주기위함.
                this.isCellValueChangedNotEvent = true;
                // Runs before the DataTable copy is taken, so the report receives the divided
                // values.
                MaskP2TypeDivision_100(list_per);

                cont.CellFontSize = fPrintTextSize;
                cont.CellHeightSize = fPrintLineHeight;
                cont.bWorkWrap = mjdatagridprintoption.WorkWrap;
                cont.TitleFontSize = fPrintTitleSize;
                cont.Vertical = mjdatagridprintoption.PrintVerticalAlignment;
                cont.bPrintDate = mjdatagridprintoption.PrintDate;
                if (cont.Header.FontSize_Left == 11)
                    cont.Header.FontSize_Left = fPrintHeaderSize_Left;
                if (cont.Header.FontSize_Center == 11)
                    cont.Header.FontSize_Center = fPrintHeaderSize_Center;
                if (cont.Header.FontSize_Right == 11)
                    cont.Header.FontSize_Right = fPrintHeaderSize_Right;

                DataTable dataTable = SetColumnsDisplayText(this);

                XtraReport report;
                // Numbering is allowed when IsPrintNoColumn is true and either there is no
                // RowNumber column or that column allows printing. Example: IsPrintNoColumn true
                // with RowNumber.AllowPrinting false gives false.
                bool IsColumnNumberAllowPrint = this.IsPrintNoColumn;
                GridColumn gc_num = this.Columns.GetColumnByFieldName("RowNumber");
                if (gc_num != null && this.IsPrintNoColumn == true)
                {
                    IsColumnNumberAllowPrint = gc_num.AllowPrinting;
                }

                if (_isShowNo && IsColumnNumberAllowPrint)
                {
                    // The clone gains a double "No" column placed first. Each imported row is then
                    // numbered i + 1, giving 1, 2, 3 in table order.
                    DataTable Newdt = dataTable.Clone();
                    DataColumn No = new DataColumn("No", typeof(double));
                    Newdt.Columns.Add(No);
                    No.SetOrdinal(0);
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        Newdt.ImportRow(dataTable.Rows[i]);
                        Newdt.Rows[i]["No"] = i + 1;
                    }
                    // Grid columns already bound to "No" are removed before AddColumn, so that an
                    // earlier one is not kept alongside the new leftmost column of width 60.
                    List<GridColumn> list2 = new List<GridColumn>();
                    foreach (GridColumn g in this.Columns)
                    {
                        if (g.FieldName.Equals("No"))
                        {
                            list2.Add(g);
                        }
                    }
                    for (int i = 0; i < list2.Count; i++)
                    {
                        this.Columns.Remove(list2[i]);
                    }

                    AddColumn("No", "No");
                    this.Columns["No"].Visible = true;
                    this.Columns["No"].VisibleIndex = 0;
                    this.Columns["No"].Width = 60;

                    MjDataReportHelper rep = new MjDataReportHelper();

                    // This grid's horizontal merge settings are handed to the helper before
                    // generation.
                    rep.SetHorizontalMerges(horizontalMergeRows, horizontalStandardMergeColFieldNames, horizontalMergeColFieldNames);

                    report = rep.GenerateReport(this, Newdt, cont, _isColor, _isCustomerLedger, _isWeblink, _isRightBacodeYn, _isReportHeader, _sGodoNum, _sCafe24Num);
                }

                else
                {
                    MjDataReportHelper rep = new MjDataReportHelper();
                    rep.SetHorizontalMerges(horizontalMergeRows, horizontalStandardMergeColFieldNames, horizontalMergeColFieldNames);

                    report = rep.GenerateReport(this, dataTable, cont, _isColor, _isCustomerLedger, _isWeblink, _isRightBacodeYn, _isReportHeader, _sGodoNum, _sCafe24Num);
                }
                DocumentPreviewWindow documentPreviewWindow1 = new DocumentPreviewWindow();
                if (_win == null)
                {
                    documentPreviewWindow1.Owner = Window.GetWindow(this);
                }
                else
                {
                    documentPreviewWindow1.Owner = _win;
                }


                MjXtraReportPreviewModel model1 = new MjXtraReportPreviewModel(report, documentPreviewWindow1);
                model1.IsOpenButtonVisible = false;
                model1.IsSaveButtonVisible = false;
                model1.IsDocumentMapVisible = false;
                model1.IsSendVisible = false;

                // With _isRightPrintYn the model is never attached to the window, which is not
                // shown either; PrintDirect below prints instead.
                if (!_isRightPrintYn)
                {
                    documentPreviewWindow1.Model = model1;
                }

                // The document must exist before its ScaleFactor is read or set below.
                report.CreateDocument(false);

                // Cases: a saved first factor of 0 is treated as new, so the computed factor is
                // recorded. A saved 0.8 that matches a computed 0.8 means the layout is unchanged,
                // so a nonzero saved zoom is applied. A saved 0.8 against a computed 0.75 is
                // recorded again, and the saved zoom is not applied. The comparison uses the
                // string forms.
                if (cont.fFristScaleFactor != 0f)
                {
                    if (cont.fFristScaleFactor.ToString() != report.PrintingSystem.Document.ScaleFactor.ToString())
                    {
                        bScaleFactor = true;
                    }
                }
                else
                {
                    bScaleFactor = true;
                }

                if (!bScaleFactor)
                {
                    if (cont.fScaleFactor != 0f)
                    {
                        report.PrintingSystem.Document.ScaleFactor = cont.fScaleFactor;
                    }
                }
                else
                {

                    // The freshly computed factor becomes the reference for the next run's
                    // comparison.
                    m_cfgGrid.SetValue(this.GridName + "_FScaleFactor", report.PrintingSystem.Document.ScaleFactor.ToString());
                }

                if (_isRightPrintYn)
                {
                    model1.PrintDirect();
                }
                else
                {
                    documentPreviewWindow1.WindowState = WindowState.Maximized;
                    documentPreviewWindow1.ShowDialog();
                }

                // The No column is hidden, not removed, once printing is over.
                if (_isShowNo && IsColumnNumberAllowPrint) this.Columns["No"].Visible = false;
                SetPrintContent(report, this.m_cfgGrid);
                // Saves the zoom as it stands after the preview; the next run reads it back as
                // fScaleFactor.
                SetScaleFactor(report, this.m_cfgGrid);

                PrintYN = model1.bPrintResult;

                // Multiplies back only the columns divided earlier, then re-enables cell-changed
                // handling. Both run only after the preview or direct print has finished.
                MaskP2TypeDivision_100(list_per, false);
                isCellValueChangedNotEvent = false;

                return;
            }
            
            if (_isBefore)
            {
                // This route needs a TableView; otherwise a message box reports it and nothing
                // prints.
                TableView tableView1 = this.View as TableView;
                if (tableView1 == null)
                {
                    MessageBox.Show("TableView 타입이 아닙니다.");
                    return;
                }

                // Columns keep their on-screen widths instead of being stretched to the page
                // width.
                tableView1.PrintAutoWidth = false;

                PrintableControlLink link1 = new PrintableControlLink(tableView1);

                // FindResource throws if either template cannot be found from this control.
                link1.PageHeaderTemplate = (DataTemplate)this.FindResource("printHeaderTemplate");
                link1.PageFooterTemplate = (DataTemplate)this.FindResource("printFooterTemplate");

                link1.PageHeaderData = cont.Header;
                // The footer is the resource string followed by the current time as yyyy-MM-dd
                // HH:mm.
                link1.PageFooterData = Properties.Resources.Str017 + DateTime.Now.ToString("yyyy-MM-dd HH:mm");

                link1.Landscape = cont.IsLandscape;

                // Fixed 40-unit margins are used here; of the restored content, only orientation
                // is applied.
                link1.Margins = new Margins(40, 40, 40, 40);
                link1.CreateDocument(true);

                DocumentPreviewWindow w = new DocumentPreviewWindow();
                w.Owner = Window.GetWindow(this);
                w.Model = new LinkPreviewModel(link1);
                w.WindowState = WindowState.Maximized;
                w.Title = "인쇄 미리보기";
                w.ShowDialog();

                // This route saves neither page settings nor zoom.
                return;
            }

            {
            //CellValueChanged 이벤트를 빼고 나누기 작업을 한 후 리포트를 만들어 주기위함.
            this.isCellValueChangedNotEvent = true;

            // Unlike the default route, this one also applies the general header FontSize and does
            // no percent conversion.
            cont.CellFontSize = fPrintTextSize;
            cont.CellHeightSize = fPrintLineHeight;
            cont.bWorkWrap = mjdatagridprintoption.WorkWrap;
            cont.TitleFontSize = fPrintTitleSize;
            cont.Vertical = mjdatagridprintoption.PrintVerticalAlignment;
            cont.bPrintDate = mjdatagridprintoption.PrintDate;
            if (cont.Header.FontSize == 11)
                cont.Header.FontSize = fPrintHeaderSize;
            if (cont.Header.FontSize_Left == 11)
                cont.Header.FontSize_Left = fPrintHeaderSize_Left;
            if (cont.Header.FontSize_Center == 11)
                cont.Header.FontSize_Center = fPrintHeaderSize_Center;
            if (cont.Header.FontSize_Right == 11)
                cont.Header.FontSize_Right = fPrintHeaderSize_Right;

            DataTable dt = SetColumnsDisplayText(this);
            MjDataReportHelper rep = new MjDataReportHelper();
            rep.SetHorizontalMerges(horizontalMergeRows, horizontalStandardMergeColFieldNames, horizontalMergeColFieldNames);
            XtraReport report = rep.GenerateReport(this, dt, cont, _isColor, _isCustomerLedger, _isWeblink, _isRightBacodeYn, _isReportHeader, _sGodoNum, _sCafe24Num);

            // Hides the PDF metadata fields (application, author, keywords, subject, title) from
            // the export options.
            report.PrintingSystem.ExportOptions.SetOptionsVisibility(
                   new DevExpress.XtraPrinting.ExportOptionKind[] {
                       DevExpress.XtraPrinting.ExportOptionKind.PdfDocumentApplication,
                       DevExpress.XtraPrinting.ExportOptionKind.PdfDocumentAuthor,
                       DevExpress.XtraPrinting.ExportOptionKind.PdfDocumentKeywords,
                       DevExpress.XtraPrinting.ExportOptionKind.PdfDocumentSubject,
                       DevExpress.XtraPrinting.ExportOptionKind.PdfDocumentTitle },
                   false);
            
            DocumentPreviewWindow documentPreviewWindow1 = new DocumentPreviewWindow();
            if (_win == null)
            {
                documentPreviewWindow1.Owner = Window.GetWindow(this);
            }
            else
            {
                documentPreviewWindow1.Owner = _win;
            }

            MjXtraReportPreviewModel model1 = new MjXtraReportPreviewModel(report, documentPreviewWindow1);
            
            model1.IsOpenButtonVisible = false;
            model1.IsSaveButtonVisible = false;
            model1.IsDocumentMapVisible = false;
            model1.IsSendVisible = false;

            documentPreviewWindow1.Model = model1;

            report.CreateDocument(false);

            // Here a nonzero saved zoom is always applied, without the first-layout comparison.
            if (cont.fScaleFactor != 0f)
            {
                report.PrintingSystem.Document.ScaleFactor = cont.fScaleFactor;
            }

            documentPreviewWindow1.WindowState = WindowState.Maximized;
            documentPreviewWindow1.ShowDialog();
            
            SetPrintContent(report, this.m_cfgGrid);
            SetScaleFactor(report, this.m_cfgGrid);

            this.PrintYN = model1.bPrintResult;

            // Cell-changed handling is re-enabled only after the modal preview has returned.
            isCellValueChangedNotEvent = false;
            }
        }

        /// <summary>
        /// 마진값변경, 프린트 옵션값 Getter/Setter
        /// </summary>
        public MjDataGridPrintContent GetPrintContent(MjDataGridPrintContent cont, IConfigManager _cfgGrid)
        {
            // 서브필요 여부는 인스턴스의 이름과 SubName속성byPass
            // SubName이 필요할 경우 SubName기준의 config를 읽는다.
            string sConfigBasePrintContent = IsSubNameUsed ? _cfgGrid.GetValue(this.Name + "_PrintContent", string.Empty) : string.Empty; 
            // The GridName key is read, with the Name-based value passed as default when
            // IsSubNameUsed, else empty. The text has the form SetPrintContent writes, e.g.
            // "Landscape=True;LeftMargin=40;RightMargin=40;TopMargin=40;BottomMargin=40".
            string sConfigPrintContent = _cfgGrid.GetValue(this.GridName + "_PrintContent", sConfigBasePrintContent);

            // Any nonblank saved text sets bSavePrintContentData, even if parsing it fails below.
            if (sConfigPrintContent.Trim() != string.Empty)
                cont.bSavePrintContentData = true;

            try
            {
                string[] settings = sConfigPrintContent.Split(';');
                foreach (string setting in settings)
                {
                    // The first empty segment ends parsing, so a trailing ";" or a doubled ";;"
                    // stops there. Unknown keys are ignored.
                    if (setting == string.Empty) break;

                    // A known key without "=" or with an unparsable value throws. The catch
                    // reports it and keeps the values already applied.
                    string[] keyValue = setting.Split('=');
                    if (keyValue[0] == "Landscape")
                        cont.IsLandscape = bool.Parse(keyValue[1]);
                    else if (keyValue[0] == "LeftMargin")
                        cont.Margin.Left = int.Parse(keyValue[1]);
                    else if (keyValue[0] == "RightMargin")
                        cont.Margin.Right = int.Parse(keyValue[1]);
                    else if (keyValue[0] == "TopMargin")
                        cont.Margin.Top = int.Parse(keyValue[1]);
                    else if (keyValue[0] == "BottomMargin")
                        cont.Margin.Bottom = int.Parse(keyValue[1]);
                }
            }
            catch (Exception ex)
            {
                GMod.ExceptionCommon(ex, true, "그리드 PrintContent 복원오류");
            }
            // The same object is changed in place and returned.
            return cont;
        }
        /// <summary>
        /// 마진값변경, 프린트 옵션값 Getter/Setter.
        /// </summary>
        /// <param name="report"></param>
        public void SetPrintContent(XtraReport report, IConfigManager _cfgGrid)
        {
            // Writes the report's current orientation and margins under the GridName key only,
            // never the Name-based one, in the ";"-separated Key=Value form GetPrintContent reads.
            _cfgGrid.SetValue(
                this.GridName + "_PrintContent", 
                "Landscape=" + report.PrintingSystem.PageSettings.Landscape.ToString() +
                ";LeftMargin=" + report.PrintingSystem.PageSettings.LeftMargin.ToString() +
                ";RightMargin=" + report.PrintingSystem.PageSettings.RightMargin.ToString() +
                ";TopMargin=" + report.PrintingSystem.PageSettings.TopMargin.ToString() +
                ";BottomMargin=" + report.PrintingSystem.PageSettings.BottomMargin.ToString()
                );
        }

        /// <summary>
        /// Stores the document zoom as current-culture text under GridName + "_ScaleFactor";
        /// PrintDialog parses it back with float.Parse into fScaleFactor.
        /// </summary>
        public void SetScaleFactor(XtraReport report, IConfigManager _cfgGrid)
        {
            _cfgGrid.SetValue(this.GridName + "_ScaleFactor", report.PrintingSystem.Document.ScaleFactor.ToString()); 
        }
    }
}
