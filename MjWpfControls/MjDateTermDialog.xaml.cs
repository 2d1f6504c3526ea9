/*
 * Dialog for a date range: the pickers start from the given dates with their time cut off. OK
 * copies them into Date1 and Date2 only when both are filled and the start is not after the end.
 */
using System;
using System.Windows;

namespace MjWpfControls
{
    /// <summary>
    /// 기간(시작일 ~ 종료일)을 고르는 창. 확인하면 Date1, Date2 에 고른 기간이 담긴다.
    /// </summary>
    internal partial class MjDateTermDialog : Window
    {
        /// <summary>
        /// Until OK succeeds, both properties stay DateTime.MinValue, so callers should read them
        /// only after DialogResult is true.
        /// </summary>
        public DateTime Date1 { get; private set; }
        public DateTime Date2 { get; private set; }

        public MjDateTermDialog(DateTime _date1, DateTime _date2)
        {
            InitializeComponent();
            datePicker1.SelectedDate = _date1.Date;
            datePicker2.SelectedDate = _date2.Date;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (datePicker1.SelectedDate == null || datePicker2.SelectedDate == null)
            {
                MessageBox.Show("기간을 입력하십시오.");
                return;
            }

            // Equal dates pass this check, giving a one-day range.
            if (datePicker1.SelectedDate > datePicker2.SelectedDate)
            {
                MessageBox.Show("시작일이 종료일보다 늦습니다.");
                return;
            }

            Date1 = datePicker1.SelectedDate.Value;
            Date2 = datePicker2.SelectedDate.Value;
            this.DialogResult = true;
        }
    }
}
