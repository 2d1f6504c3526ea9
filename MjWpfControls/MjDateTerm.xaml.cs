/*
 * Code-behind for a date range control with two DevExpress date editors, datePicker1 as the start
 * and datePicker2 as the end. Properties read and write both ends as DateTime values or as
 * formatted text, and the m_bTimeYn flag, which Time() sets, switches every format to include
 * hours and minutes. Preset methods fill both ends at once, and a positioned dialog can replace
 * both. The lost-focus handler and some arrow buttons push the end date forward when the start
 * would pass it. Key and spin handlers turn Enter and held Up or Down into focus moves.
 */
using System.Diagnostics.CodeAnalysis;

namespace MjWpfControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DevExpress.Xpf.Editors;
    using System.ComponentModel;


    /// <summary>
    /// MjDateTerm.xaml에 대한 상호 작용 논리
    /// </summary>
    [Description("RalneTia WPF DateTerm")]
    public partial class MjDateTerm
    {
        /// <summary>
        /// Public field selecting the yyyy-MM-dd HH:mm pattern over yyyy-MM-dd; it is read by
        /// Text1, Text2 and the start/end syncing code, and only Time() sets it to true.
        /// </summary>
        [Description("기간의 시간표시여부.")]
        [Category("Ralrarex")]
        public bool m_bTimeYn;

        [Description("기간의 시작일자를 yyyy-MM-dd형식으로 구합니다.")]
        [Category("Ralrarex")]
        public string Text1
        {
            get 
            {
                // The pattern is chosen on every read, so calling Time() changes what later reads
                // return.
                String Format= (m_bTimeYn == false)? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm";
                return datePicker1.DateTime.ToString(Format);            
            }
        }
        [Description("기간의 종료일자를 yyyy-MM-dd형식으로 구합니다.")]
        [Category("Ralrarex")]
        public string Text2
        {
            get 
            {
                String Format = (m_bTimeYn == false) ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm";
                return datePicker2.DateTime.ToString(Format);  
            }
        }
        [Description("기간의 시작일자를 구하거나 설정합니다.")]
        [Category("Ralrarex")]
        public DateTime SelectedDate1
        {
            get { return datePicker1.DateTime; }
            set { datePicker1.DateTime = value; }
        }
        [Description("기간의 종료일자를 구하거나 설정합니다.")]
        [Category("Ralrarex")]
        public DateTime SelectedDate2
        {
            get { return datePicker2.DateTime; }
            set { datePicker2.DateTime = value; }
        }
        public void Focus()
        {
            datePicker1.Focus();
        }

        public MjDateTerm()
        {
            InitializeComponent();
            // Both ends start at today, so the initial range is a single day.
            datePicker1.EditValue = DateTime.Today;
            datePicker2.EditValue = DateTime.Today;
        }

        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            MjDateTermDialog termDialog = new MjDateTermDialog(datePicker1.DateTime, datePicker2.DateTime);

            // The screen position is in device pixels, while Window.Left and Top are in
            // 96-per-inch units, so each axis is divided by its scale; at 150% scaling M11 is 1.5,
            // devpixelsx is 144, and a screen X of 300 becomes 300 * 96 / 144 = 200.
            Point p = this.PointToScreen(new Point(0, 0));
            PresentationSource source = PresentationSource.FromVisual(this);

            double devpixelsx = 0, devpixelsy = 0;
            if (source != null)
            {
                devpixelsx = 96.0 * source.CompositionTarget.TransformToDevice.M11;
                devpixelsy = 96.0 * source.CompositionTarget.TransformToDevice.M22;
            }
            else
            {
                // With no presentation source, no scaling is applied.
                devpixelsx = 96.0;
                devpixelsy = 96.0;
            }

            termDialog.Left = p.X * 96 / devpixelsx;
            termDialog.Top = p.Y * 96 / devpixelsy;

            termDialog.Owner = Window.GetWindow(this);

            // Only a true dialog result copies the dialog's two dates back; false or null leaves
            // the range unchanged.
            bool? result = termDialog.ShowDialog();

            if (result ?? false)
            {
                datePicker1.DateTime = termDialog.Date1;
                datePicker2.DateTime = termDialog.Date2;
            }
        }

        private void CompareDate()
        {
            if(string.IsNullOrEmpty(datePicker1.Text) || string.IsNullOrEmpty(datePicker2.Text))
                return;

            if(Convert.ToDateTime(datePicker1.Text) > Convert.ToDateTime(datePicker2.Text))
            {
                datePicker2.Text = DateTime.Parse(datePicker1.Text).ToString(m_bTimeYn ? "yyyy-MM-dd HH:mm" : "yyyy-MM-dd");
            }
        }

        private void datePicker1_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
        }

        private void datePicker2_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
        }

        private void datePicker1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(datePicker1.Text) || string.IsNullOrEmpty(datePicker2.Text))
                return;

            // When both texts are present and the start is later than the end, the end is set to
            // the start in both DateTime and text, using the current date or date-time pattern.
            if (Convert.ToDateTime(datePicker1.Text) > Convert.ToDateTime(datePicker2.Text))
            {
                datePicker2.DateTime = datePicker1.DateTime;
                datePicker2.Text = DateTime.Parse(datePicker1.Text).ToString(m_bTimeYn ? "yyyy-MM-dd HH:mm" : "yyyy-MM-dd");
            }
        }

        public void ToDay()
        {
            datePicker1.DateTime = DateTime.Today;
            datePicker2.DateTime = datePicker1.DateTime;
        }

        public void ThisMonthToday()
        {
            // Formatting today with a literal 01 day and parsing it back gives the first day of
            // the current month.
            datePicker1.DateTime = DateTime.Parse(DateTime.Today.ToString("yyyy-MM-01"));
            datePicker2.DateTime = DateTime.Today;
        }

        public void ThisMonth()
        {
            datePicker1.DateTime = DateTime.Parse(DateTime.Today.ToString("yyyy-MM-01"));
            // Moving one month ahead and subtracting that date's day number lands on the last day
            // of the current month; on the 10th, next month's 10th minus 10 days is this month's
            // last day, and a clamped date such as the 31st becoming the 28th still works out.
            datePicker2.DateTime = DateTime.Today.AddMonths(1).AddDays(-(DateTime.Today.AddMonths(1).Day));
        }

        public void ThisYearToday()
        {
            datePicker1.DateTime = DateTime.Parse(DateTime.Today.ToString("yyyy-01-01"));
            datePicker2.DateTime = DateTime.Today;
        }

        public void ThisYear()
        {
            datePicker1.DateTime = DateTime.Parse(DateTime.Today.ToString("yyyy-01-01"));
            // Gives the first and last day of the current year.
            datePicker2.DateTime = DateTime.Parse(DateTime.Today.ToString("yyyy-12-31"));
        }

        public bool IsMoreThenOneYear()
        {
            // Uses whole days, so a span of exactly 366 days returns false and only 367 or more
            // returns true.
            if ((SelectedDate2 - SelectedDate1).Days > 366)
                return true;
            else
                return false;
        }

        public int Days()
        {
            // Negative when the end is before the start; partial days are dropped by
            // TimeSpan.Days.
            return (SelectedDate2 - SelectedDate1).Days;
        }

        /// <summary>
        /// Switches both editors' input mask and display format to include the time; no method here
        /// switches them back.
        /// </summary>
        public void Time()
        {
            datePicker1.Mask = "yyyy-MM-dd HH:mm";
            datePicker1.DisplayFormatString = "yyyy-MM-dd HH:mm";
            datePicker2.Mask = "yyyy-MM-dd HH:mm";
            datePicker2.DisplayFormatString = "yyyy-MM-dd HH:mm";
            m_bTimeYn = true;
        }

        private void datePicker1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            int direction = 0;

            // -1 == previous, 1 == next
            switch (e.Key)
            {
                // Only Enter is taken, and it moves focus to the next element; every other key
                // reaches the editor unchanged.
                case Key.Return:
                    direction = 1;
                    break;
                default:
                    break;
            }

            if (direction != 0)
            {
                UIElement _orig = e.OriginalSource as UIElement;
                e.Handled = true;

                if (direction == 1)
                {
                    _orig.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    return;
                }
                else
                {
                    _orig.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    return;
                }
            }
        }

        private void datePicker1_Spin(object sender, SpinEventArgs e)
        {
            // Every spin is marked handled, so spinning never changes the value; it moves focus
            // only while Up (previous) or Down (next) is held down.
            e.Handled = true;

            int direction = 0;

            if (Keyboard.IsKeyDown(Key.Up))
            {
                direction = -1;
            }
            else if (Keyboard.IsKeyDown(Key.Down))
            {
                direction = 1;
            }

            if (direction != 0)
            {
                UIElement _orig = e.OriginalSource as UIElement;

                if (direction == 1)
                {
                    _orig.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    return;
                }
                else
                {
                    _orig.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    return;
                }
            }
        }

        private void btnUp1_Click(object sender, RoutedEventArgs e)
        {
            // After moving the start one day later, the end is pulled up to match if it is now
            // earlier, and the start is reselected and refocused.
            datePicker1.DateTime = datePicker1.DateTime.AddDays(1);

            //날짜 UpDown 시에는 항상 Date1이 더 적도록 세팅 (종료일이 비어 있으면 비교하지 않음)
            if (!string.IsNullOrEmpty(datePicker2.Text) && Convert.ToDateTime(datePicker1.Text) > Convert.ToDateTime(datePicker2.Text))
            {
                datePicker2.DateTime = datePicker1.DateTime;
                datePicker2.Text = DateTime.Parse(datePicker1.Text).ToString(m_bTimeYn ? "yyyy-MM-dd HH:mm" : "yyyy-MM-dd");
                datePicker1.SelectAll();
                datePicker1.Focus();
            }
        }

        private void btnDn1_Click(object sender, RoutedEventArgs e)
        {
            // Moving the start earlier cannot pass the end, so no check follows.
            datePicker1.DateTime = datePicker1.DateTime.AddDays(-1);
       }

        private void btnUp2_Click(object sender, RoutedEventArgs e)
        {
            // Moving the end later cannot pass the start, so no check follows.
            datePicker2.DateTime = datePicker2.DateTime.AddDays(1);
        }

        private void btnDn2_Click(object sender, RoutedEventArgs e)
        {
            // Steps the end back only when the start text is empty or the start is strictly
            // earlier, so the end never drops below an equal start.
            if (string.IsNullOrEmpty(datePicker1.Text) || Convert.ToDateTime(datePicker1.Text) < datePicker2.DateTime)
            {
                datePicker2.DateTime = datePicker2.DateTime.AddDays(-1);
            }
        }
    }
}
