/*
 * Lets the user edit a colour as text, with preset buttons and a preview; the caller passes the
 * starting colour and, once DialogResult is true, reads the chosen one from mColor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MjWpfControls
{
    /// <summary>
    /// 교대 행 색상을 고르는 창. 확인하면 mColor 에 고른 색상이 담긴다.
    /// </summary>
    internal partial class MJDataGridAlternateRowBackgroundPopup : Window
    {
        public Color mColor;

        public MJDataGridAlternateRowBackgroundPopup(Color _color)
        {
            InitializeComponent();
            mColor = _color;
        }

        private void MJDataGridAlternateRowBackgroundPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ShowColor(mColor);
        }

        private void ShowColor(Color _color)
        {
            txtColor.Text = _color.ToString();
            bdrPreview.Background = new SolidColorBrush(_color);
        }

        // 보기 색상 단추를 누르면 그 색상을 값 칸에 넣는다.
        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            // Assumes every preset button's Background is a SolidColorBrush; only the text and
            // preview change here, and mColor waits for OK.
            ShowColor(((SolidColorBrush)((Button)sender).Background).Color);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Text such as #FFE1F6FD is parsed here; on a FormatException the window stays
                // open and mColor keeps its earlier value.
                mColor = (Color)ColorConverter.ConvertFromString(txtColor.Text.Trim());
            }
            catch (FormatException)
            {
                MessageBox.Show("색상 값이 올바르지 않습니다.\n예: #FFE1F6FD");
                return;
            }

            this.DialogResult = true;
        }
    }
}
