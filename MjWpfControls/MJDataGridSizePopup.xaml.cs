/*
 * Dialog that asks for one numeric size whose meaning depends on a SizeChangeType: row height,
 * grid font size, print title font or print header font. The constructor stores the type and the
 * starting text. Once the window has rendered, the labels are chosen from the type, and the text
 * box is filled and focused. OK rejects the text with a message if it is not a number or is out of
 * range for the type; otherwise it stores the number in ChangeSize and sets DialogResult true.
 * Close sets DialogResult false, which ends a window shown with ShowDialog.
 */
using System;
using System.Windows;

namespace MjWpfControls
{
    /// <summary>
    /// MJDataGridSizePopup.xaml에 대한 상호 작용 논리
    /// </summary>
    /// 
    internal partial class MJDataGridSizePopup : Window
    {
        /// <summary>
        /// The caller reads this after a true DialogResult. It stays 0 when the dialog is cancelled
        /// or when validation fails.
        /// </summary>
        public double ChangeSize = 0;
        SizeChangeType m_type;
        string m_size;

        /// <summary>
        /// _size is put into the text box unchanged after rendering. It is not parsed or checked
        /// until OK is pressed.
        /// </summary>
        public MJDataGridSizePopup(SizeChangeType _type, string _size)
        {
            InitializeComponent();
            m_type = _type;
            m_size = _size;

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            // The parse check comes first so that the Double.Parse calls below cannot throw. Both
            // TryParse and Parse use the current culture.
            if (!Double.TryParse(txtSize.Text, out _))
            {
                MessageBox.Show(Properties.Resources.Str027);
                return;
            }

            // Limits are inclusive: row height 20–99, font size 8–30, print title font 8–50 and
            // print header font 8–30. For example, a row height of 19.5 fails with the minimum-20
            // message, while 20 passes. A type with no branch here skips range checks, so any
            // number is accepted.
            if (m_type == SizeChangeType.RowHeight)
            {
                if (Double.Parse(txtSize.Text) < 20)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str028,20));
                    return;
                }
                else if (Double.Parse(txtSize.Text) > 99)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str029, 99));
                    return;
                }
            }
            else if (m_type == SizeChangeType.FontSize)
            {
                if (Double.Parse(txtSize.Text) < 8)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                    return;
                }
                else if (Double.Parse(txtSize.Text) > 30)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str031, 30));
                    return;
                }
            }
            else if (m_type == SizeChangeType.PrintTitleFont)
            {
                if (Double.Parse(txtSize.Text) < 8)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                    return;
                }
                else if (Double.Parse(txtSize.Text) > 50)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str031, 50));
                    return;
                }
            }
            else if (m_type == SizeChangeType.PrintHaderFont)
            {
                if (Double.Parse(txtSize.Text) < 8)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str030, 8));
                    return;
                }
                else if (Double.Parse(txtSize.Text) > 30)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str031, 30));
                    return;
                }
            }

            ChangeSize = Double.Parse(txtSize.Text);

            this.DialogResult = true;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void MJDataGridSizePopup_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Sets the title and default-size labels from the type. A type with no branch keeps the
        /// labels' existing content but still gets the starting text and focus.
        /// </summary>
        private void MJDataGridSizePopup_Rendered(object sender, EventArgs e)
        {
            if (m_type == SizeChangeType.RowHeight)
            {
                lblTitle.Content = Properties.Resources.Str033;
                lblDefaultSize.Content = Properties.Resources.Str034;
            }
            else if (m_type == SizeChangeType.FontSize)
            {
                lblTitle.Content = Properties.Resources.Str035;
                lblDefaultSize.Content = Properties.Resources.Str036;
            }
            else if (m_type == SizeChangeType.PrintTitleFont)
            {
                lblTitle.Content = Properties.Resources.Str037;
                lblDefaultSize.Content = Properties.Resources.Str038;
            }
            else if (m_type == SizeChangeType.PrintHaderFont)
            {
                // The print header font shows the same default-size text (Str036) as the grid font
                // size.
                lblTitle.Content = Properties.Resources.Str039;
                lblDefaultSize.Content = Properties.Resources.Str036;
            }

            txtSize.Text = m_size;
            txtSize.Focus();
        }
    }
}
