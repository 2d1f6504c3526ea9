/*
 * Dialog that edits the print options reached through an MjDataGrid's mjdatagridprintoption. When
 * no grid was given, loading shows a message and closes the window at once. Otherwise loading
 * copies the current options into the check boxes, text boxes and vertical-alignment radio
 * buttons. Save runs IsValid over every numeric box, and only if all pass does it write the values
 * back through mjdatagridprintoption and close. A separate button opens a column-selection window
 * for the same grid.
 */
using System;
using System.Windows;

namespace MjWpfControls
{
    /// <summary>
    /// MjDataGridPrintOptionWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    /// 

    public partial class MjDataGridPrintOptionWindow : Window
    {
        /// <summary>
        /// Set once in the constructor and may be null; Window_Loaded handles null by closing.
        /// </summary>
        MjDataGrid m_dataGrid;
        public MjDataGridPrintOptionWindow(MjDataGrid grid)
        {
            InitializeComponent();
            m_dataGrid = grid;
        }

        /// <summary>
        /// Only checks that a grid was supplied. It shows the message and returns false so that the
        /// caller can close.
        /// </summary>
        private bool InitControls()
        {
            if (m_dataGrid == null)
            {
                MessageBox.Show(Properties.Resources.Str020);
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Close is called before LoadSettings, so a null grid is never dereferenced.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!InitControls())
            {
                this.Close();

                return;
            }
            LoadSettings();
        }

        /// <summary>
        /// Numbers are formatted with the current culture, which is what Double.Parse expects on
        /// save. If PrintVerticalAlignment is none of the three values, this method checks no radio
        /// button.
        /// </summary>
        private void LoadSettings()
        {
            chkDatePrint.IsChecked = m_dataGrid.mjdatagridprintoption.PrintDate;
            chkWorkWrap.IsChecked = m_dataGrid.mjdatagridprintoption.WorkWrap;
            txtTitleFontSize.Text = m_dataGrid.mjdatagridprintoption.PrintTitleFont.ToString();
            txtHeaderFontSize_Left.Text = m_dataGrid.mjdatagridprintoption.PrintHeaderFont_Left.ToString();
            txtHeaderFontSize_Center.Text = m_dataGrid.mjdatagridprintoption.PrintHeaderFont_Center.ToString();
            txtHeaderFontSize_Right.Text = m_dataGrid.mjdatagridprintoption.PrintHeaderFont_Right.ToString();
            txtFontSize.Text = m_dataGrid.mjdatagridprintoption.PrintTextFont.ToString();
            txtHeightSize.Text = m_dataGrid.mjdatagridprintoption.PrintLineHeight.ToString();

            if (m_dataGrid.mjdatagridprintoption.PrintVerticalAlignment == MjVerticalAlignment.Top)
            {
                rdoVertical1.IsChecked = true;
            }
            else if (m_dataGrid.mjdatagridprintoption.PrintVerticalAlignment == MjVerticalAlignment.Middle)
            {
                rdoVertical2.IsChecked = true;
            }
            else if (m_dataGrid.mjdatagridprintoption.PrintVerticalAlignment == MjVerticalAlignment.Bottom)
            {
                rdoVertical3.IsChecked = true;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //저장

            if (!IsValid())
            {
                return;
            }

            // IsChecked is a nullable bool, and .Value requires each check box to hold true or
            // false rather than null.
            m_dataGrid.mjdatagridprintoption.PrintDate = chkDatePrint.IsChecked.Value;
            m_dataGrid.mjdatagridprintoption.WorkWrap = chkWorkWrap.IsChecked.Value;
            // Parse cannot throw here because IsValid has already checked every box with TryParse.
            m_dataGrid.mjdatagridprintoption.PrintTitleFont = Double.Parse(txtTitleFontSize.Text);
            m_dataGrid.mjdatagridprintoption.PrintHeaderFont_Left = Double.Parse(txtHeaderFontSize_Left.Text);
            m_dataGrid.mjdatagridprintoption.PrintHeaderFont_Center = Double.Parse(txtHeaderFontSize_Center.Text);
            m_dataGrid.mjdatagridprintoption.PrintHeaderFont_Right = Double.Parse(txtHeaderFontSize_Right.Text);

            // If no radio button is checked, the stored alignment is left as it was.
            if (rdoVertical1.IsChecked == true)
            {
                m_dataGrid.mjdatagridprintoption.PrintVerticalAlignment = MjVerticalAlignment.Top;
            }
            else if (rdoVertical2.IsChecked == true)
            {
                m_dataGrid.mjdatagridprintoption.PrintVerticalAlignment = MjVerticalAlignment.Middle;
            }
            else if (rdoVertical3.IsChecked == true)
            {
                m_dataGrid.mjdatagridprintoption.PrintVerticalAlignment = MjVerticalAlignment.Bottom;
            }

            m_dataGrid.mjdatagridprintoption.PrintTextFont = Double.Parse(txtFontSize.Text);
            m_dataGrid.mjdatagridprintoption.PrintLineHeight = Double.Parse(txtHeightSize.Text);

            this.Close();
        }

        /// <summary>
        /// The column window is owned by this dialog's owner, not by this dialog. ShowDialog blocks
        /// until it closes.
        /// </summary>
        private void btnSetupAllowPrint_Click(object sender, RoutedEventArgs e)
        {

            PrintColumnSelectWindow win = new PrintColumnSelectWindow(m_dataGrid);
            win.Owner = this.Owner;
            win.ShowDialog();

        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows one message. The
        /// title font must parse and lie in 8–50. The left, center and right header fonts and the
        /// text font must lie in 8–30, and line height in 20–99; all limits are inclusive. For
        /// example, a title of 7 fails with the minimum-8 message even when later boxes are also
        /// wrong.
        /// </summary>
        private bool IsValid()
        {
            if (!Double.TryParse(txtTitleFontSize.Text, out _))
            {
                MessageBox.Show(Properties.Resources.Str021);
                return false;
            }

            if (!Double.TryParse(txtHeaderFontSize_Left.Text, out _))
            {
                // The header checks put a side label in front of the shared not-a-number message,
                // so the user can tell which box failed.
                MessageBox.Show("왼쪽 머리말" + Properties.Resources.Str021);
                return false;
            }
            if (!Double.TryParse(txtHeaderFontSize_Center.Text, out _))
            {
                MessageBox.Show("가운데 머리말" + Properties.Resources.Str021);
                return false;
            }
            if (!Double.TryParse(txtHeaderFontSize_Right.Text, out _))
            {
                MessageBox.Show("오른쪽 머리말" + Properties.Resources.Str021);
                return false;
            }

            if (Double.Parse(txtTitleFontSize.Text) < 8)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                return false;
            }
            else if (Double.Parse(txtTitleFontSize.Text) > 50)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str031, 50));
                return false;
            }

            if (Double.Parse(txtHeaderFontSize_Left.Text) < 8)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                return false;
            }
            else if (Double.Parse(txtHeaderFontSize_Left.Text) > 30)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str031, 30));
                return false;
            }
            if (Double.Parse(txtHeaderFontSize_Center.Text) < 8)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                return false;
            }
            else if (Double.Parse(txtHeaderFontSize_Center.Text) > 30)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str031, 30));
                return false;
            }
            if (Double.Parse(txtHeaderFontSize_Right.Text) < 8)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                return false;
            }
            else if (Double.Parse(txtHeaderFontSize_Right.Text) > 30)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str031, 30));
                return false;
            }

            if (!Double.TryParse(txtFontSize.Text, out _))
            {
                MessageBox.Show(Properties.Resources.Str021);
                return false;
            }

            if (Double.Parse(txtFontSize.Text) < 8)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                return false;
            }
            else if (Double.Parse(txtFontSize.Text) > 30)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str031, 30));
                return false;
            }

            if (!Double.TryParse(txtHeightSize.Text, out _))
            {
                MessageBox.Show(Properties.Resources.Str021);
                return false;
            }

            // These are the same 20–99 limits that MJDataGridSizePopup applies to row height.
            if (Double.Parse(txtHeightSize.Text) < 20)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str028,20));
                return false;
            }
            else if (Double.Parse(txtHeightSize.Text) > 99)
            {
                MessageBox.Show(string.Format(Properties.Resources.Str029, 99));
                return false;
            }

            return true;
        }

    }
}
