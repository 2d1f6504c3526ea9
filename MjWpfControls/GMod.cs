using System;
using System.Globalization;
using System.Windows;

namespace MjWpfControls
{
    /// <summary>
    /// 공통 함수 (예외 처리, 안전한 형 변환)
    /// </summary>
    public static class GMod
    {
        /// <summary>
        /// 예외를 알린다.
        /// </summary>
        /// <param name="_ex">예외</param>
        /// <param name="_isShow">메시지 상자를 띄울지 여부</param>
        /// <param name="_msg">앞에 붙일 설명</param>
        public static void ExceptionCommon(Exception _ex, bool _isShow, string _msg)
        {
            // The full exception, stack trace included, always goes to Trace, even when no box is
            // shown.
            System.Diagnostics.Trace.WriteLine(_msg + " " + _ex.ToString());

            if (_isShow)
            {
                // With no prefix the box shows only the exception message, without the blank line
                // in front.
                string msg = string.IsNullOrEmpty(_msg) ? _ex.Message : _msg + "\n\n" + _ex.Message;
                MessageBox.Show(msg, "오류", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 문자열을 float 로 바꾼다. 숫자가 아니면 0
        /// </summary>
        public static float ConvertToFloat(string _value)
        {
            return (float)ConvertToDouble(_value);
        }

        /// <summary>
        /// 값을 double 로 바꾼다. null, DBNull, 숫자가 아닌 값은 0 (천 단위 쉼표 허용)
        /// </summary>
        public static double ConvertToDouble(object _value)
        {
            if (_value == null || _value == DBNull.Value)
                return 0;

            double result;
            // NumberStyles.Any with the current culture accepts thousands separators, a currency
            // symbol and parentheses, so under an en-US culture "1,234.5" gives 1234.5.
            if (double.TryParse(Convert.ToString(_value), NumberStyles.Any, CultureInfo.CurrentCulture, out result))
                return result;

            return 0;
        }

        /// <summary>
        /// 값을 int 로 바꾼다. 소수는 반올림, null, DBNull, 숫자가 아닌 값은 0
        /// </summary>
        public static int ConvertToInt(object _value)
        {
            // AwayFromZero turns 2.5 into 3 and -2.5 into -3, where the default would give 2 and
            // -2.
            return (int)Math.Round(ConvertToDouble(_value), MidpointRounding.AwayFromZero);
        }
    }
}
