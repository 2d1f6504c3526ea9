/*
 * Shows and saves one on/off grid setting, whether sorting is cleared when the grid's ItemsSource
 * is replaced, kept under a fixed key in the grid's settings.
 */
using System;
using System.Windows;
using ZalneVia;

namespace MjWpfControls
{
    /// <summary>
    /// 조회(ItemsSource 변경) 때 정렬을 초기화할지 정해서 그리드 설정에 저장하는 창
    /// </summary>
    internal partial class MjDataGridRefreshDataClearSortPopup : Window
    {
        const string CONFIG_KEY = "그리드_조회_정렬초기화";

        IConfigManager m_cfgGrid;

        public MjDataGridRefreshDataClearSortPopup(IConfigManager _cfgGrid)
        {
            InitializeComponent();
            m_cfgGrid = _cfgGrid;
        }

        private void MjDataGridRefreshDataClearSortPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // With no stored value, the default text "False" leaves the box unchecked.
            chkClearSort.IsChecked = Boolean.Parse(m_cfgGrid.GetValue(CONFIG_KEY, false.ToString()));
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate (null) check state is saved as False.
            m_cfgGrid.SetValue(CONFIG_KEY, (chkClearSort.IsChecked == true).ToString());
            this.DialogResult = true;
        }
    }
}
