namespace MjWpfControls
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Data;
    using DevExpress.Spreadsheet;
    using DevExpress.Xpf.Grid;
    using MjWpfControls.Properties;

    using Application = Microsoft.Office.Interop.Excel.Application;

    public partial class MjDataGrid : GridControl
    {
        public delegate void CancelShowOnlySubTotalClickEventHandler(bool _isCancelShowOnlySubTotal);
        public event CancelShowOnlySubTotalClickEventHandler CancelShowOnlySubTotalClick;
        protected virtual void OnCancelShowOnlySubTotalClick(bool _isCancelShowOnlySubTotal)
        {
            if (CancelShowOnlySubTotalClick != null)
                CancelShowOnlySubTotalClick(_isCancelShowOnlySubTotal);
        }

        public delegate void ShowOnlySubTotalClickEventHandler(bool _isShowOnlySubTotal);
        public event ShowOnlySubTotalClickEventHandler ShowOnlySubTotalClick;
        protected virtual void OnShowOnlySubTotalClick(bool _isShowOnlySubTotal)
        {
            if (ShowOnlySubTotalClick != null)
                ShowOnlySubTotalClick(_isShowOnlySubTotal);
        }

        private string m_LayoutFilePath = "";
        public string SubName { get; set; } = string.Empty;

        public void UpdateSubNameAndLayoutFilePath(string _subName, Control _win, string _configFileSuffix = null)
        {
            SubName = _subName;
            UpdateLayoutFilePath(_win, _configFileSuffix);
        }
        public void UpdateLayoutFilePath(Control _win, string _configFileSuffix=null)
        {
            // BaseDirectory is joined without adding a separator, so it is expected to end with
            // one.
            string sDir = System.AppDomain.CurrentDomain.BaseDirectory + "DBS\\FormIni";

            if (!System.IO.Directory.Exists(sDir))
            {
                System.IO.Directory.CreateDirectory(sDir);
            }

            string sFileName;

            if (string.IsNullOrEmpty(_configFileSuffix))
            {
                // The file name is the window's type name, the optional suffix, then GridName,
                // e.g. "MainWindow_A_grid1.dat". Windows of the same type with the same grid name
                // and suffix share one layout file.
                sFileName = _win.GetType().Name + "_" + GridName + ".dat";
            }
            else
            {
                sFileName = _win.GetType().Name + "_" + _configFileSuffix + "_" + GridName + ".dat";
            }

            m_LayoutFilePath = sDir + @"\" + sFileName;
        }

        string m_sFileName = "";
        bool m_MoveFirstScroll = true;
        bool m_IsMoveColumnTabKey = true;
        List<string> m_PerCentColName = new List<string>();
        #region JB

        public enum CustomSummaryType
        {
            None,
            Normal,
        }

        public enum MjDataGridStyle
        {
            None,
            /// <summary>
            /// 레포트 스타일, 셀 선택 조회만 가능
            /// </summary>
            ReportStyle,
            /// <summary>
            /// 편집 스타일, 셀 편집 가능
            /// </summary>
            EditStyle,
            /// <summary>
            /// 행 선택 다중 선택 스타일, 행 선택만 가능
            /// </summary>
            ExtendedSelectStyle,
            /// <summary>
            /// 행 선택 단일 선택 스타일, 행 선택만 가능
            /// </summary>
            SingleSelectStyle,
            /// <summary>
            /// 필터 스타일, SetMjStyle 전의 기본값
            /// </summary>
            FilterStyle,
        }

        /// <summary>
        /// 그리드 메뉴 스타일
        /// </summary>
        public enum MjGridMenuStyle
        {
            /// <summary>
            /// PM관리자 기본 메뉴
            /// </summary>
            Normal,
            /// <summary>
            /// MES 메뉴
            /// </summary>
            OnlyInitMenu,
            /// <summary>
            /// 출력/양식 설정/Excel 사용을 하지 못하도록 구성
            /// </summary>
            NonPrintSettings,
            /// <summary>
            /// 레이아웃 복원 메뉴 (SetMjStyle 전의 기본값)
            /// </summary>
            RestoreLayout,
        }

        #endregion

        public delegate bool IsTabStopColumnDelegate(string _fieldName);

        public MjDataGridPrintOption mjdatagridprintoption = new MjDataGridPrintOption();

        public class MjDataGridPrintOption
        {
            public bool WorkWrap { get; set; }
            public double PrintTitleFont { get; set; }
            public double PrintHeaderFont { get; set; }
            public double PrintHeaderFont_Left { get; set; }
            public double PrintHeaderFont_Center { get; set; }
            public double PrintHeaderFont_Right { get; set; }
            public MjVerticalAlignment PrintVerticalAlignment { get; set; }
            public bool PrintDate { get; set; }
            public double PrintTextFont { get; set; }
            public double PrintLineHeight { get; set; }

            public MjDataGridPrintOption()
            {
                WorkWrap = true;
                PrintTitleFont = 20;
                PrintHeaderFont_Left = 11;
                PrintHeaderFont_Center = 11;
                PrintHeaderFont_Right = 11;
                PrintVerticalAlignment = MjVerticalAlignment.Middle;
                PrintDate = true;
                PrintTextFont = 12;
                PrintLineHeight = 22;
            }
        }

        /// <summary>
        /// This array and m_dHeightSizes are paired by index and must stay the same length, e.g.
        /// font 12 goes with height 20 and font 30 with height 44.
        /// </summary>
        private static double[] m_dfontSizes = new double[] { 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30 };
        private static double[] m_dHeightSizes = new double[] { 20, 22, 23, 24, 26, 27, 28, 30, 31, 32, 34, 35, 36, 38, 39, 40, 42, 43, 44 };
        public static bool oneline = true;

        private string m_sPieceColumnName = "";
        private string m_sTotalColumnName = "";

        #region 엑셀 파일 저장 후 열기
        public void MergeXlsxFilesDevExpress(string destXlsxFileName, params string[] sourceXlsxFileNames)
        {
            // Create a new workbook and add a worksheet.
            Workbook destinationDocument = new Workbook();
            destinationDocument.CreateNewDocument();
            //
            // Merge source workbooks into a destination document.
            try
            {
            foreach (string sourceXlsxFileName in sourceXlsxFileNames)
            {
                #region #CopyingWorksheets
                // Create a workbook.
                // All worksheets of this workbook will be merged into a destination document.
                Workbook sourceDocument = new Workbook();
                try
                {
                // Load a source document.
                sourceDocument.LoadDocument(sourceXlsxFileName);
                // Iterate through the worksheets and copy them into the destination workbook.
                foreach (Worksheet sheet in sourceDocument.Worksheets)
                {
                    Worksheet newWorksheet = destinationDocument.Worksheets.Add();
                    newWorksheet.CopyFrom(sheet);
                    // 같은 이름의 시트가 이미 있으면 새 시트에 자동으로 붙은 이름을 그대로 둔다.
                    if (!destinationDocument.Worksheets.Any(ws => ws != newWorksheet && string.Equals(ws.Name, sheet.Name, StringComparison.OrdinalIgnoreCase)))
                        newWorksheet.Name = sheet.Name;
                }
                #endregion #CopyingWorksheets
                }
                finally
                {
                sourceDocument.Dispose();
                }
            }
            //
            // Remove the default worksheet that is created automatically when a new workbook is created/
            destinationDocument.Worksheets.RemoveAt(0);
            //
            // Save changes to the disk.
            destinationDocument.SaveDocument(destXlsxFileName);
            }
            finally
            {
            //
            destinationDocument.Dispose();
            }
            //

            try { Process.Start("excel.exe", destXlsxFileName); }
            catch (Exception)
            {
                try { Process.Start(destXlsxFileName); }
                catch (Exception ex) { MessageBox.Show(Properties.Resources.Str019 + ex.Message, "ExportToExcel Error!"); }
            }
        }

        public void ExcelSheetNameChange(string _sheetName, string _path)
        {
            Application aExcel = null;
            Microsoft.Office.Interop.Excel.Workbook wbs = null;

            #region Microsoft의 Excel 호출

            // Microsoft Excel 실행
            aExcel = new Application();

            try
            {
            wbs = aExcel.Workbooks.Open(
                _path,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            #endregion Microsoft의 Excel 호출
            int sheetNo = 0;
            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in wbs.Worksheets)
            {
                // 시트 이름은 겹칠 수 없으므로 두 번째 시트부터 번호를 붙인다.
                ws.Name = (++sheetNo == 1) ? _sheetName : _sheetName + sheetNo.ToString();
            }

            // Closing with true saves the new names into the same file.
            wbs.Close(true);
            }
            finally
            {
            // 중간에 오류가 나도 보이지 않는 엑셀이 파일을 잡은 채 남지 않게 (저장을 묻지 않고) 끝낸다.
            aExcel.DisplayAlerts = false;
            // Quit runs even if Open or a rename throws, so no hidden Excel process is left
            // holding the file.
            aExcel.Quit();

            releaseObject(wbs);
            releaseObject(aExcel);
            }
        }
        #endregion
        #region 총계 합계 사용자 정의 , 논칼럼 , 셀병합
        /// <summary>
        /// Returns digits after the first dot: "12.345" gives 3, "12." gives 0, and "12" gives -1,
        /// so "no dot" can be told apart from "dot with no digits".
        /// </summary>
        private int CountDecimalPlaces(string number)
        {
            // 소수점이 없으면 -1 반환
            int indexOfDot = number.IndexOf('.');
            if (indexOfDot >= 0)
            {
                return number.Length - indexOfDot - 1;
            }
            return -1;
        }
        public void SetTotalSummaryCustomTypeCalcAvgColumns(string[] _fieldNames, int[] _decimalPlaces, bool _isFixedPoint = false, string _sAddText = "")
        {
            m_totalSummaryCustomTypeCalcAvgColumns = _fieldNames;
            // _decimalPlaces is read at the same index as _fieldNames, so it must be at least as
            // long. A field with no total summary is skipped.
            for (int i = 0; i < _fieldNames.Length; i++)
            {
                GridSummaryItem gsiSummary = null;
                for (int j = 0; j < TotalSummary.Count; j++)
                {
                    // The loop does not stop on a match, so if several summaries share a field
                    // name, the last one gets the format.
                    if (TotalSummary[j].FieldName == _fieldNames[i])
                    {
                        gsiSummary = TotalSummary[j];
                    }
                }
                if (gsiSummary != null)
                {
                    if (_isFixedPoint)
                    {
                        // Fixed point always shows the given number of digits. With 2, 1234.5 is
                        // shown as "1,234.50".
                        gsiSummary.DisplayFormat = _sAddText + "{0:n" + _decimalPlaces[i].ToString() + "}";
                    }
                    else
                    {
                        string numberFormat = "#,##0";
                        // 소수자리 만큼 #추가.
                        if (_decimalPlaces[i] > 0)
                        {
                            numberFormat = numberFormat + ".";
                            // Each # is an optional digit, so with 2 places 1234.5 is shown as
                            // "1,234.5" and 1234 as "1,234". Zero or negative places give whole
                            // numbers.
                            numberFormat = numberFormat.PadRight(numberFormat.Length + _decimalPlaces[i], '#');
                        }
                        gsiSummary.DisplayFormat = _sAddText + "{0:" + numberFormat + "}";
                    }
                }
            }
        }
        /// <summary>
        /// 합계 전용
        /// </summary>
        public void AddTotalSummary(string _fieldName)
        {
            // The format has no placeholder, so the count itself is never shown, only the fixed
            // label.
            TotalSummary.Add(SummaryItemType.Count, _fieldName).DisplayFormat = "[합계]";
        }

        /// <summary>
        /// 지정한 열을 엑셀로 출력시 데이터를 숫자로 출력시 사용함
        /// <para>미 사용일 경우문자로 다운로드됨</para>
        /// </summary>
        /// <remarks>
        /// _noneCalcFieldNames - <see cref="String"/>
        /// <para> '[합계], [총합계], [소계], [레이블], [평균]'과 같이 계산에 제외되는 문자 지정 </para> 
        /// <para>   ex) MjDataGrid.SetNoneCalcFieldName("[합계]", "[총합계]", "[소계]", "[레이블]");</para>
        /// 비고 : 해당 메서드, 한개 이상의 열이 있는 경우 마지막에 한번만 입력하면 됨
        /// </remarks>
        public void SetNoneCalcFieldName(string[] _noneCalcFieldNames)
        {
            noneCalcFieldNames = _noneCalcFieldNames;
        }

        /// <summary>
        /// 지정한 Row의 지정한 열을 현재 행과 병합
        /// <para>행 코드에 [합계]와 같은 문구 입력 시 [합계]가 시작하기 전 행과 병합</para>
        /// <para>[합계]의 [좌측]에 포함된 행이 병합됨</para>
        /// </summary>
        /// <remarks>
        /// _rows - &lt;int[]&gt;
        /// <para>[합계]가 필요한 Row </para> 
        /// <para>   ex) index가 3 일 때, MjDataGrid.SetHorizontalMerges(new int[] { 3 }, new string[] { "HEAD" }, new string[] { "EQUIP_KR_NM" });</para>
        /// _colMergeFieldNames - &lt;string[]&gt;
        /// <para>병합 시 기준 열 이름 ex> '합계'</para>
        /// _colFieldNames - &lt;string[]&gt;
        /// <para>병합이 필요한 열 이름 ex> '설비코드'</para>
        /// </remarks>
        public void SetHorizontalMerges(int[] _rows, string[] _colMergeFieldNames, string[] _colFieldNames)
        {
            horizontalMergeRows = _rows;
            horizontalStandardMergeColFieldNames = _colMergeFieldNames;
            horizontalMergeColFieldNames = _colFieldNames;
        }

        /// <summary>
        /// 그리드의 마지막 행을 엑셀 작성시 열 개수에 맞춰 병합
        /// </summary>
        /// <param name="_excelLastMergeRowDatas">마지막 행 아무 열의 데이터</param>
        public void SetExcelLastMergeRowDatas(string[] _excelLastMergeRowDatas)
        {
            m_excelLastMergeRowDatas = _excelLastMergeRowDatas;
        }
        #endregion
        #region 소계 색 변경

        private void Options_CustomizeCell(DevExpress.Export.CustomizeCellEventArgs e, bool _isSetLineColor)
        {
            dynamic cellValue = null;
            // Percent columns hold whole percentages, so 12.5 is exported as 0.125 with the format
            // "12.50%". Values that are neither decimal nor double get the percent format without
            // being divided.
            if (m_PerCentColName.Contains(e.ColumnFieldName))
            {
                cellValue = e.Value;

                if (cellValue is decimal)
                {
                    decimal dTemp = (decimal)cellValue;
                    e.Value = dTemp / 100;
                }
                else if (cellValue is double)
                {
                    double dTemp = (double)cellValue;
                    e.Value = dTemp / 100;
                }
                e.Formatting.NumberFormat = "0.00%";
            }
            else
            {
                cellValue = e.Value;

                if(cellValue is double)
                {
                    double dTemp = (double)cellValue;
                    // Whole doubles drop their decimals and get thousands separators, e.g. 1234.0
                    // becomes "1,234". Fractional doubles keep the exporter's default format.
                    if (dTemp % 1 == 0)
                    {
                        e.Formatting.NumberFormat = "#,0";
                    }
                }

            }

            #region 소계계산
            if (m_isAllowSubTotalColor)
            {
                if (e.Value != null && (e.Value.ToString() == "[소계]" || e.Value.ToString() == "[일계]" || e.Value.ToString() == "[월계]" || e.Value.ToString() == "[업체계]" || e.Value.ToString() == "[총 합계]"))
                {
                    // SumCount keeps the document row where a subtotal label was last seen. Only
                    // cells of that row handled after the label cell are coloured, and the header
                    // row 0 never is.
                    SumCount = e.DocumentRow;
                }
                if (SumCount == e.DocumentRow && e.DocumentRow != 0)
                {
                    e.Formatting.BackColor = ColorTranslator.FromHtml("#E0FFE0");
                }
            }
            #endregion

            #region 상태값 강제 적용

            // These status cells are shown by colour alone. Their text is removed, and the header
            // row is left as it is.
            if (e.ColumnFieldName == "cst_state_1" && e.Value != null && e.Value.ToString() == "미달" && e.DocumentRow != 0)
            {
                e.Formatting.BackColor = ColorTranslator.FromHtml("#008000");
                e.Value = "";
            }
            if (e.ColumnFieldName == "cst_state_2" && e.Value != null && e.Value.ToString() == "수주" && e.DocumentRow != 0)
            {
                e.Formatting.BackColor = ColorTranslator.FromHtml("#FFFF00");
                e.Value = "";
            }
            if (e.ColumnFieldName == "cst_state_3" && e.Value != null && e.Value.ToString() == "미납" && e.DocumentRow != 0)
            {
                e.Formatting.BackColor = ColorTranslator.FromHtml("#FF0000");
                e.Value = "";
            }

            #endregion
            #region 소계 계산2
            if (_isSetLineColor)
            {
                if (e.DocumentRow == 0)
                {
                    e.Formatting.BackColor = ColorTranslator.FromHtml("#339966");
                    e.Formatting.Font.Color = System.Drawing.Color.FromArgb(255, 255, 255);
                }
                else
                {
                    if (e.Value != null && (e.Value.ToString().Equals("단    소계") || e.Value.ToString().Equals("Location 소계") || e.Value.ToString().Equals("합 계") || e.Value.ToString().Equals("섹 션 소 계") || e.Value.ToString().Equals("총 합 계")))
                    {
                        // Same row tracking as SumCount, but with a separate set of labels and a
                        // separate field. Row 0 is the header and gets white text on dark green
                        // instead.
                        RowCountJH = e.DocumentRow;
                    }
                    if (e.DocumentRow == RowCountJH && RowCountJH != 0)
                    {
                        e.Formatting.BackColor = ColorTranslator.FromHtml("#E0FFE0");
                    }
                }
            }
            #endregion

            // Whitespace-only text is exported as an empty cell. This also catches the status
            // cells blanked above, so they end up with only a fill colour and no value.
            if (e.Value != null && e.Value.ToString().Trim() == string.Empty)
            {
                e.Value = null;
                e.Handled = true;
            }

            // Every cell leaves this handler marked as handled, whichever of the branches above
            // ran, so the exporter uses the value and formatting set here.
            e.Handled = true;
        }

        #endregion
        #region 선택 다중 행

        protected override void OnItemsSourceChanged(object oldValue, object newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // The sort is cleared after the base class has taken the new source, so fresh data is
            // shown in source order instead of under the previous sort.
            if (m_IsRefreshDataClearSort)
                ClearSorting();
        }

        #endregion

        /// <summary>
        /// 그리드 배경색 타입
        /// </summary>
        public enum MjGridBackColorType
        {
            None,
            Editable,
            Locked,
            SubTotal,
            GrandTotal,
        }
    }
}
