/*
 * Holds small helpers for opening a web address after an optional yes/no prompt, stripping
 * company-form markers from a name, and repeating a string.
 */
using System;
using System.Text;
using System.Windows;
using System.Diagnostics;
using System.Linq;

namespace ZalneVia
{
	public static class ElvevanFunc
	{
        public static void GoWebPage(string sURL, string sQuestionMsg = "")
        {
            // An empty message opens the page without asking, while a null message throws here.
            if (sQuestionMsg.Equals("") == false)
            {
                if (MessageBox.Show(sQuestionMsg, Properties.Resources.Str017, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }
            Process.Start(sURL);
        }

        /// <summary>
        /// 원격지원 페이지를 연다.
        /// </summary>
        public static void GoRemoteAS()
        {
            GoWebPage("http://vendor.example/support.php", Properties.Resources.Str018);
        }

        /// <summary>
        /// 홈페이지를 연다.
        /// </summary>
        public static void GoHomePage()
        {
            GoWebPage("http://vendor.example", Properties.Resources.Str019);
        }

        /// <summary>
        /// 거래처명에 (주)또는(유) 제거
        /// </summary>
        /// <param name="CompName">거래처명</param>
        /// <returns>거래처명 축약</returns>
        public static string GetCompNameAlias(string CompName)
        {
            // Every occurrence of the three markers is removed anywhere in the name. If nothing is
            // left, the original is returned, so "(주)" alone stays "(주)".
            string strAliasName = CompName.Replace("(주)", "").Replace("(유)", "").Replace("㈜", "");

            if (strAliasName.Equals(""))
            {
                return CompName;
            }

            return strAliasName;
        }

        /// <summary>
        /// 문자열 s 를 count만큼 반복
        /// </summary>
        /// <param name="count"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string StrDup(int count, string s)
        {

            // An empty or null s, or a count of zero or less, gives an empty string. For example,
            // StrDup(3, "ab") gives "ababab", and a single-character s takes the string(char,
            // count) path.
            if (!string.IsNullOrEmpty(s) && count > 0) //null 또는 blank가 아니면...
            {
                if (s.Length > 1)
                {
                    StringBuilder oSb = new StringBuilder(s.Length * count);
                    for (int i = 0; i <= count - 1; i++) oSb.Append(s);

                    return oSb.ToString();
                }
                else
                {
                    return new string(Convert.ToChar(s), count);
                }
            }

            return string.Empty;
        }
    }

}
