/*
 * Checks and formats identifier strings: 13-digit JuMin numbers and 10-digit SaUp numbers by
 * weighted checksums, phone numbers by inserting hyphens, odd-length barcodes by a 3-and-1
 * weighted digit sum, plus email and password patterns. The Format methods call the matching
 * IsValid method first unless told not to, and IsValidSaUpJuMinNumb chooses a check by digit
 * count. Many checks talk to the user through MessageBox. When messages are on, a failed checksum
 * can still return true if the user agrees to accept the number, so results can depend on the
 * user's answer.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;

namespace ZalneVia
{
    public static class DataVerify
    {
        /// <summary>
        /// Null becomes an empty string and fails. NumberStyles.Any accepts signs, thousands
        /// separators, parentheses, exponents and surrounding spaces, so "1,234", " -5 " and "(3)"
        /// all count as numeric.
        /// </summary>
        public static bool IsNumeric(object Expression)
        {
            return Double.TryParse(
                    Convert.ToString(Expression),
                    System.Globalization.NumberStyles.Any,
                    System.Globalization.NumberFormatInfo.InvariantInfo,
                    out _
                );
        }

        public static bool IsValidZipCode(string _zipcode)
        {
            if (string.IsNullOrEmpty(_zipcode))
                return false;

            // Hyphens are removed before the numeric test, so "123-456" passes. Because IsNumeric
            // is lenient, "1,2" passes too.
            if (!IsNumeric(_zipcode.Replace("-", "")))
                return false;

            return true;
        }

        /// <summary>
        /// With vaildCheck on, the one-argument IsValidSaUpNumb runs, and it shows messages. A
        /// 12-character input is returned as is; otherwise the digits are split 3-2-rest, e.g.
        /// "1234567890" becomes "123-45-67890". outResult is left untouched when the method returns
        /// false.
        /// </summary>
        public static bool FormatSaUpNumb(string strNum, ref string outResult, bool vaildCheck = true)
        {
            if (vaildCheck && !IsValidSaUpNumb(strNum))
                return false;

            if (strNum.Length == 12)
            {
                outResult = strNum;
            }
            else
            {
                string retNum = strNum.Replace("-", "");
                outResult = retNum.Substring(0, 3) + "-" + retNum.Substring(3, 2) + "-" + retNum.Substring(5);
            }

            return true;
        }

        /// <summary>
        /// A 14-character input is returned as is; otherwise the digits are split 6-rest, e.g.
        /// "9001011234567" becomes "900101-1234567".
        /// </summary>
        public static bool FormatJuMinNumb(string strNum, ref string outResult, bool vaildCheck = true)
        {
            if (vaildCheck && !IsValidJuMinNumb(strNum))
                return false;

            if (strNum.Length == 14)
            {
                outResult = strNum;
            }
            else
            {
                string retNum = strNum.Replace("-", "");
                outResult = retNum.Substring(0, 6) + "-" + retNum.Substring(6);
            }

            return true;
        }


        /// <summary>
        ///    전화번호를 xxx-xxxx-xxxx 또는 02-xxx-xxxx 형식으로 맞춘다.
        /// </summary>
        /// <param name="strNum">번호(여기에 문자열이 있어도 알아서 포멧한다.)</param>
        /// <returns>하이폰이 포함된 번호</returns>
        public static string FormatTelNumb(string strNum)
        {
            int pos = 0;
            string retNum = string.Empty;


            // Input shorter than 6 or longer than 13 characters is returned unchanged.
            if (strNum.Length < 6 || strNum.Length >= 14)
                return strNum;

            if (!DataVerify.IsNumeric(strNum))
            {
                retNum = "";
                // Each character is tested on its own, so only the digits survive, e.g. "(02)123
                // 4567" becomes "021234567".
                for (int i = 0; i < strNum.Length; i++)
                {
                    if (DataVerify.IsNumeric(strNum.Substring(i, 1)))
                    {
                        retNum += strNum.Substring(i, 1);
                    }
                }
                
                // === 번호가 올바르지 않으면 변형하지 않는다 ===========
                if (retNum.Length <= 4)
                    return strNum;
                //======================================================
            }
            else
            {
                retNum = strNum;
            }

            // == 구분 설정 ==
            if (retNum.StartsWith("02") && retNum.Length > 6)
            { pos = 2; }
            else if (retNum.StartsWith("0") && retNum.Length >= 9)
            { pos = 3; }
            else
            { pos = 0; }

            // == 하이픈 넣은 번호로 만든다.
            if (pos == 0)
            {   //=== 지역번호가 없는 경우: 123-4567, 12-3456
                // For example, "1234567" becomes "123-4567".
                retNum = retNum.Substring(0, retNum.Length - 4) + "-" + retNum.Substring(retNum.Length - 4);
            }
            else
            {   //=== 지역번호가 있는 경우: 02-123-4567, 031-123-4567
                // The middle part is whatever lies between the prefix and the last 4 digits. For
                // example, "0212345678" becomes "02-1234-5678", and "0311234567" becomes
                // "031-123-4567".
                retNum = retNum.Substring(0, pos) + "-" + retNum.Substring(pos, retNum.Length - 4 - pos) + "-" + retNum.Substring(retNum.Length - 4);
            }

            return retNum;
        }



        /// <summary>
        /// 바코드 넘버링 Validation
        /// </summary>
        /// <param name="_barcode"></param>
        /// <returns></returns>
        public static bool IsValidBarCode(string _barcode)
        {
            // Only odd lengths can pass. Digits at odd positions (excluding the last) are weighted
            // by 3, digits at even positions are weighted by 1, and then the last digit is added;
            // the total must be a multiple of 10. For example, "4006381333931": 23*3 + 20 + 1 =
            // 90, so it is valid. A non-digit character throws instead of returning false.
            int i = 0, oddSum = 0, evenSum = 0;
            int length = _barcode.Length;

            if (length % 2 == 0)     // 바코드 넘버링이 홀수인가?
                return false;

            for (i = 1; i < length - 1; i += 2)
            {
                oddSum += Convert.ToInt32(_barcode.Substring(i, 1));
            }

            oddSum *= 3;

            for (i = 0; i < length - 2; i += 2)
            {
                evenSum += Convert.ToInt32(_barcode.Substring(i, 1));
            }

            if ((oddSum + evenSum + Convert.ToInt32(_barcode.Substring(length - 1, 1))) % 10 == 0)
                return true;

            return false;
        }


        /// <summary>
        /// 이메일 형식검사
        /// </summary>
        /// <param name="_email"></param>
        /// <returns></returns>
        public static bool IsValidEmail(string _email)
        {
            if (string.IsNullOrEmpty(_email))
                return false;

            Regex regex = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{1,12}$");
            return regex.IsMatch(_email);
        }


        /// <summary>
        /// 주민등록 번호 형식검사
        /// </summary>
        /// <param name="_jumin"></param>
        /// <returns></returns>
        public static bool IsValidJuMinNumb(string _jumin, bool _bMsg = true)
        {
            int sum = 0;
            string jumin_tmp = _jumin.Trim().Replace("-", "");


            if (jumin_tmp.Length != 13)
            {
                if (_bMsg)
                {
                    string msg = string.Format("'{0}'은 유효한 주민등록번호 길이가 아닙니다.", _jumin);
                    MessageBox.Show(msg, Properties.Resources.Str005);
                }
                return false;
            }


            // NumberStyles.None allows only plain digits, with no sign and no whitespace.
            if (!long.TryParse(jumin_tmp, System.Globalization.NumberStyles.None, System.Globalization.NumberFormatInfo.InvariantInfo, out _))
            {
                if (_bMsg)
                {
                    string msg = string.Format(Properties.Resources.Str006, _jumin);
                    MessageBox.Show(msg, Properties.Resources.Str005);
                }
                return false;
            }


            // When the first four digits read as a number of at least 2010 and the seventh digit
            // is 3, 4, 7 or 8, the number is accepted without the checksum.
            if (Convert.ToDouble(jumin_tmp.Substring(0, 4)) >= 2010)
            {
                if (jumin_tmp.Substring(6, 1).Equals("3") || jumin_tmp.Substring(6, 1).Equals("4")
                        || jumin_tmp.Substring(6, 1).Equals("7") || jumin_tmp.Substring(6, 1).Equals("8"))
                {
                    return true;
                }
            }


            // The first 12 digits are multiplied by the matching weight in "234567892345", and the
            // check value is 11 minus the sum mod 11. For example, "123456123456" sums to 206, 206
            // mod 11 = 8, so the check is 3 and "1234561234563" passes.
            for (int i = 0; i < 12; i++)
            {
                sum += Convert.ToInt32(jumin_tmp.Substring(i, 1)) * Convert.ToInt32("234567892345".Substring(i, 1));
            }

            sum = 11 - (sum % 11);


            if (sum == 10) sum = 0;
            else if (sum == 11) sum = 1;


            if (Convert.ToInt32(jumin_tmp.Substring(12, 1)) == sum)
            {
                return true;
            }
            else
            {
                if (_bMsg == true)
                {
                    string msg = string.Format("'{0}'은 유효한 주민등록번호가 아닙니다.\n오타가 있는지 확인바랍니다.\n\n그래도 이 번호를 허용하시겠습니까?", _jumin);
                    // The default button is No; answering Yes accepts the number even though its
                    // checksum failed.
                    if (MessageBoxResult.Yes == MessageBox.Show(msg, Properties.Resources.Str005, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }

            }
        }


        /// <summary>
        /// 주민등록 번호 형식검사
        /// </summary>
        /// <param name="_jumin"></param>
        /// <returns></returns>
        public static bool IsValidJuMinNumb(string _jumin)
        {
            // This one-argument form always shows messages and may ask the user.
            return IsValidJuMinNumb(_jumin, true);
        }



        /// <summary>
        /// 사업자 번호 형식검사
        /// </summary>
        /// <param name="_saupNumb"></param>
        /// <returns></returns>
        public static bool IsValidSaUpNumb(string _saupNumb)
        {
            // Passing false means not silent, so this form shows messages, which is the opposite
            // sense of the JuMin flag.
            return IsValidSaUpNumb(_saupNumb, false);
        }


        /// <summary>
        /// 사업자 번호 형식검사
        /// </summary>
        /// <param name="_saupNumb"></param>
        /// <param name="_isSilent">경고메시지 출력 여부</param>
        /// <returns></returns>
        public static bool IsValidSaUpNumb(string _saupNumb, bool _isSilent)
        {
            long sum = 0, sum2 = 0;
            string num = _saupNumb.Trim().Replace("-", "");

            if (num.Length != 10)
            {
                if (!_isSilent)
                {
                    string msg = string.Format("'{0}'은 유효한 사업자등록번호 길이가 아닙니다.", _saupNumb);
                    MessageBox.Show(msg, Properties.Resources.Str007);
                }
                return false;
            }


            if (!long.TryParse(num, System.Globalization.NumberStyles.None, System.Globalization.NumberFormatInfo.InvariantInfo, out _))
            {
                if (!_isSilent)
                {
                    string msg = string.Format(Properties.Resources.Str008, _saupNumb);
                    MessageBox.Show(msg, Properties.Resources.Str007);
                }
                return false;
            }


            // Numbers whose first two digits are "01" are rejected before the checksum.
            if (num.Substring(0, 2) == "01")
            {
                if (!_isSilent)
                {
                    string msg = string.Format("'{0}'은 유효한 사업자등록번호가 아닙니다.", _saupNumb);
                    MessageBox.Show(msg, Properties.Resources.Str007);
                }
                return false;
            }

            // 1 3 7 1 3 7 1 3 5 이 값은 사업자 등록번호 판별식 공식입니다.
            sum = (Convert.ToInt32(num.Substring(0, 1)))
                + (Convert.ToInt32(num.Substring(1, 1)) * 3)
                + (Convert.ToInt32(num.Substring(2, 1)) * 7)
                + (Convert.ToInt32(num.Substring(3, 1)))
                + (Convert.ToInt32(num.Substring(4, 1)) * 3)
                + (Convert.ToInt32(num.Substring(5, 1)) * 7)
                + (Convert.ToInt32(num.Substring(6, 1)))
                + (Convert.ToInt32(num.Substring(7, 1)) * 3);
            // The ninth digit times 5 adds both its tens and units digits (9*5 = 45 gives 4 + 5).
            // For example, "1234567891" gives 120 + 9 + 1 = 130, so it is valid.
            sum2 = Convert.ToInt32(num.Substring(8, 1)) * 5;


            if ((sum + (sum2 / 10 + sum2 % 10) + Convert.ToInt32(num.Substring(9, 1))) % 10 == 0)
            {
                return true;
            }

            if (_isSilent)
                return false;

            string msg2 = string.Format("'{0}'은 유효한 사업자등록번호가 아닙니다.\n오타가 있는지 확인바랍니다.\n\n그래도 이 번호를 허용하시겠습니까?", _saupNumb);
            if (MessageBoxResult.Yes == MessageBox.Show(msg2, Properties.Resources.Str007, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 사업자 주민번호 판별
        /// </summary>
        /// <param name="_saupJumin"></param>
        /// <returns></returns>
        public static bool IsValidSaUpJuMinNumb(string _saupJumin)
        {
            // 13 digits after removing hyphens are checked as JuMin, any other count as SaUp, and
            // both paths show messages.
            if (_saupJumin.Replace("-", "").Length == 13)
                return IsValidJuMinNumb(_saupJumin);
            else
                return IsValidSaUpNumb(_saupJumin);
        }



        /// <summary>
        /// An empty password passes only when simple passwords are allowed. Simple mode allows 1 to
        /// 16 characters from ASCII letters, digits and the listed symbols; otherwise 8 to 16 such
        /// characters are required and the password must not be all digits. Each failure shows a
        /// resource message.
        /// </summary>
        public static bool IsValidPassword(string _password, bool _allowSimplePassword = false)
        {
            // 패스워드의 길이가 0이고 간단한 패스워드로 허용이 되면 pass!!!
            if (_password == string.Empty && _allowSimplePassword)
            {
                return true;
            }

            if (_allowSimplePassword)
            {
                // 8자 미만으로 허용
                string regex = "^[0-9a-zA-Z~!@#\\$%\\^&\\*\\(\\)_\\+\\|`\\-=\\\\,.\\/<>\\?;':\"\\[\\]\\{\\}]{1,16}$";
                if (!Regex.IsMatch(_password, regex))
                {
                    MessageBox.Show(Properties.Resources.Str009);
                    return false;
                }
            }
            else
            {
                // 8자이상 허용 
                string regex = "^[0-9a-zA-Z~!@#\\$%\\^&\\*\\(\\)_\\+\\|`\\-=\\\\,.\\/<>\\?;':\"\\[\\]\\{\\}]{8,16}$";
                if (!Regex.IsMatch(_password, regex))
                {
                    MessageBox.Show(Properties.Resources.Str010);
                    return false;
                }
            }

            if (!_allowSimplePassword)
            {
                // If removing the digits leaves nothing, the password was all digits, e.g.
                // "12345678", and it is rejected.
                if (Regex.Replace(_password, "[0-9]", "").Equals(""))
                {
                    MessageBox.Show(Properties.Resources.Str011);
                    return false;
                }
            }

            return true;
        }

    }

}
