/*
 * Sets up the main window's search box with six searchable fields and a grid with six matching
 * columns, and gives both the same settings file so search choices and grid layout are kept
 * together. Pressing Enter in the search box and clicking the search button both run LoadAsList,
 * which appends the search box's condition to a fixed query on aslist_m and fills the grid. The
 * grid layout is written back to that file when the window closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using ALLALOR.UserControls;
using MjWpfControls;
using ZalneVia;

namespace ALLALOR
{
    /// <summary>
    /// 주 창: A/S 접수 목록(aslist_m)을 검색 상자의 조건으로 조회해서 그리드에 보여 준다.
    /// </summary>
    public partial class MainWindow : Window
    {
        // 검색 선택과 그리드 레이아웃을 저장하는 설정 파일
        IConfigManager m_cfgFile;

        public MainWindow()
        {
            InitializeComponent();

            // The path is built under the program folder as DBS\FormIni\MainWindow.dat, and this
            // one object is handed to both the search box and the grid.
            m_cfgFile = new ConfigFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBS", "FormIni", "MainWindow.dat"));

            ArrayList items = new ArrayList();
            items.Add(new SearchManageBox.SearchItem("remarks", "비고"));
            items.Add(new SearchManageBox.SearchItem("midx", "접수번호", true));
            items.Add(new SearchManageBox.SearchItem("dealdate", "접수일자"));
            items.Add(new SearchManageBox.SearchItem("plandate", "예정일자"));
            items.Add(new SearchManageBox.SearchItem("ccode", "업체코드", true));
            items.Add(new SearchManageBox.SearchItem("charge_code", "담당자코드", true));
            searchBox.Setting(items, 0, m_cfgFile);

            grdAsList.AddColumn("접수번호", "midx");
            grdAsList.AddColumn("접수일자", "dealdate");
            grdAsList.AddColumn("예정일자", "plandate");
            grdAsList.AddColumn("업체코드", "ccode");
            grdAsList.AddColumn("담당자코드", "charge_code");
            grdAsList.AddColumn("비고", "remarks");
            grdAsList.SetMjStyle(m_cfgFile, this, MjDataGrid.MjDataGridStyle.ReportStyle);
        }

        // 검색어를 넣고 Enter 를 누르면
        private void searchBox_Query(object sender, EventArgs e)
        {
            LoadAsList();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            LoadAsList();
        }

        private void LoadAsList()
        {
            // GetSQL's result goes straight after WHERE, so it must be a complete condition on its
            // own; DESC on midx lists the highest receipt number first.
            string sql = "SELECT midx, dealdate, plandate, ccode, charge_code, remarks FROM aslist_m WHERE "
                       + searchBox.GetSQL() + " ORDER BY midx DESC";

            DataTable table = GVar.Db.GetDataTable(sql);
            // When GetDataTable returns null, the grid keeps the rows from the previous search.
            if (table != null)
                grdAsList.ItemsSource = table;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // e.Cancel is left unset, so the window always closes after the layout is saved.
            grdAsList.MjSaveLayout();
        }
    }
}
