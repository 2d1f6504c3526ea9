/*
 * A DatePicker subclass that turns compact digit input into a date when Enter is pressed, makes
 * Enter, Up and Down move keyboard focus, and fills an empty date with today when focus leaves
 * unless null is allowed. The two private fields back the public switches that the key and focus
 * overrides read. The Loaded handler hands the control to MakeOverType.Make once it is in the
 * visual tree.
 */
using MjWpfControls.CommInfo;

namespace MjWpfControls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    [Description("RalneTia WPF DatePicker")]
    public class MjDatePicker : DatePicker
    {
        /// <summary>
        /// Read on focus loss: when false, leaving the control with empty text sets today's date.
        /// </summary>
        bool m_allowNullValue = false;
        /// <summary>
        /// Read in OnPreviewKeyDown: when true, Enter, Up and Down move focus and never reach the
        /// base DatePicker.
        /// </summary>
        bool m_enterMoveNextControl = true;

        public MjDatePicker()
        {
            Loaded += MjDatePicker_Loaded;
        }

       

        private void MjDatePicker_Loaded(object sender, RoutedEventArgs e)
        {
            MakeOverType.Make(this); 
        }

        [Description("엔터키와 상하방향키를 눌렀을때 Tab처리 여부")]
        [Category("Ralrarex")]
        [DefaultValue(true)]
        public bool EnterMoveNextControl
        {
            get
            {
                return m_enterMoveNextControl;
            }

            set
            {
                m_enterMoveNextControl = value;
            }
        }

        [Description("Null값을 허용할 것인지 여부")]
        [Category("Ralrarex")]
        [DefaultValue(false)]
        public bool AllowNullValue
        {
            get
            {
                return m_allowNullValue;
            }
            set
            {
                m_allowNullValue = value;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Text of exactly eight characters is parsed as four-digit year, two-digit month and
            // two-digit day; text that does not fit that form leaves SelectedDate as it was.
            if (e.Key == Key.Return && this.Text.Length == 8)
            {
                // 년월일만 입력한 경우.
                DateTime temp;

                if (DateTime.TryParseExact(this.Text, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out temp))
                {
                    this.SelectedDate = temp;
                }
            }
            else if (e.Key == Key.Return && this.Text.Length == 10)
            {
                // For ten-character text, only the first eight characters are tried as yyyyMMdd,
                // and any separator among them rules it out, so text already shaped like
                // yyyy-MM-dd is not matched here.
                string validDate = this.Text.Substring(0, 8);
                DateTime temp;

                if (validDate.IndexOfAny(new char[] { '-', '.', '/', ' ' }) == -1 &&
                    DateTime.TryParseExact(validDate, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out temp))
                {
                    this.SelectedDate = temp;
                }
            }

            // Runs after the parsing above, so a date typed before Enter is stored before focus
            // moves; Enter and Down go to the next element and Up to the previous one.
            if (m_enterMoveNextControl)
            {
                int direction = 0;

                // -1 == previous, 1 == next
                switch (e.Key)
                {
                    case Key.Return:
                        direction = 1;
                        break;
                    case Key.Up:
                        direction = -1;
                        break;
                    case Key.Down:
                        direction = 1;
                        break;
                    default:
                        break;
                }

                if (direction != 0)
                {
                    UIElement _orig = e.OriginalSource as UIElement;
                    // Marking the event handled and returning early keeps the base DatePicker from
                    // also acting on these keys.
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

            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // With null not allowed, empty text becomes today's date; if the text is still empty
            // after that assignment, it is written directly in yyyy-MM-dd form.
            if (!this.m_allowNullValue && this.Text == string.Empty)
            {
                this.SelectedDate = DateTime.Today;

                if (this.Text == string.Empty)
                {
                    this.Text = ((DateTime)this.SelectedDate).ToString("yyyy-MM-dd");
                }
            }
            // Called last so the base focus-loss handling sees the filled-in value.
            base.OnLostKeyboardFocus(e);
        }

        #region [====== Public Methods ======]
        /// <summary>
        /// 날짜를 지웁니다.
        /// </summary>
        public void ClearDate()
        {
            if (this.SelectedDate != null)
            {
                this.SelectedDate = null;
            }
        }

        /// <summary>
        /// 오늘 날짜로 표시합니다. <para />
        /// Today를 실행할 경우 OnLostKeyboardFocus이벤트의 동작은 되지 않습니다.
        /// </summary>
        public void ToDay()
        {
            if (this.SelectedDate == null || (DateTime)this.SelectedDate != DateTime.Today )
            {
                this.SelectedDate = DateTime.Today;
            }
        }


        /// <summary>
        /// SelectedDate의 유무에 따라 DBNull을 리턴합니다.
        /// </summary>
        /// <returns></returns>
        public object GetSelectedDateDbNull() 
        {
            // Returns DBNull.Value when no date is set, otherwise the boxed SelectedDate.
            if (SelectedDate == null)
            {
                return DBNull.Value;
            }

            return SelectedDate;
        }

        #endregion
    }
}
