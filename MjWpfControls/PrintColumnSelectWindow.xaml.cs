/*
 * Lets the user pick which grid columns print. On load it adds one check box per visible,
 * chooser-listed column of the MjDataGrid given to the constructor, keeping the column in the
 * box's Tag. On OK it copies each box's state back to that column's AllowPrinting and closes with
 * DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace MjWpfControls
{
    /// <summary>
    /// 그리드에서 인쇄할 열(GridColumn.AllowPrinting)을 고르는 창
    /// </summary>
    internal partial class PrintColumnSelectWindow : Window
    {
        MjDataGrid m_dataGrid;

        public PrintColumnSelectWindow(MjDataGrid _grid)
        {
            InitializeComponent();
            m_dataGrid = _grid;
        }

        private void PrintColumnSelectWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // 화면에 보이는 열마다 체크박스를 하나씩 만든다. (Tag 에 열을 담아 둔다)
            foreach (GridColumn column in m_dataGrid.Columns)
            {
                // Hidden columns and those kept out of the column chooser get no box, so OK leaves
                // their AllowPrinting as it was.
                if (column.Visible == false || column.ShowInColumnChooser == false)
                    continue;

                CheckBox chk = new CheckBox();
                chk.Content = column.Header != null ? column.Header.ToString() : column.FieldName;
                chk.IsChecked = column.AllowPrinting;
                chk.Tag = column;
                chk.Margin = new Thickness(0, 2, 0, 2);
                pnlColumns.Children.Add(chk);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The cast expects pnlColumns to hold only the boxes added on load. An unchecked or
            // indeterminate box (false or null) turns printing off.
            foreach (CheckBox chk in pnlColumns.Children)
            {
                ((GridColumn)chk.Tag).AllowPrinting = chk.IsChecked == true;
            }

            // For a window opened with ShowDialog, this closes it and makes that call return true.
            this.DialogResult = true;
        }
    }
}
