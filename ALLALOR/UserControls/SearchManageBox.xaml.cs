/*
 * Builds one SQL condition string from a search box with three parts: a combo of SearchItem
 * fields, a combo of operators and a text box. Setting fills the field combo and restores both
 * saved combo indices from an optional IConfigManager. The selection handlers write the indices
 * back under keys built from the control's Name. Pressing Enter raises Query, and the handler is
 * expected to call GetSQL. GetSQL validates the input, has GetOPSQL build the operator part, and
 * returns "1!=1" whenever the input is rejected.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Collections;

using ZalneVia;

namespace ALLALOR.UserControls
{
    /// <summary>
    /// SearchManageBox.xaml에 대한 상호 작용 논리
    /// </summary>
    [DefaultEvent("Query")]
    public partial class SearchManageBox : UserControl
    {
        /// <summary>
        /// One choice in the field combo: Value is the column expression put into the SQL (it may
        /// be a comma-separated list of columns), and Text is what the combo displays through
        /// ToString.
        /// </summary>
        public class SearchItem 
        {
            private string _value;
            private string _text;
            /// <summary>
            /// When true, GetSQL strips thousands commas and requires parseable numbers, and
            /// GetOPSQL leaves values unquoted.
            /// </summary>
            private bool _isNumeric;

            public SearchItem(string value, string text, bool isNumeric = false)
            {
                _value = value;
                _text = text;
                _isNumeric = isNumeric;
            }

            public string Value { get { return _value; } }
            public string Text { get { return _text; } }

            public bool IsNumeric { get { return _isNumeric; } }

            public override string ToString()
            {
                return _text;
            }
        }
    
        public delegate void QueryEventHandler(object sender, EventArgs e);

        public event QueryEventHandler Query;

        /// <summary>
        /// Stays null unless Setting received a config, in which case the selection handlers
        /// persist nothing.
        /// </summary>
        private IConfigManager m_cfgFile;

        public SearchManageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every element of _items must be a SearchItem, or the foreach cast throws. The operator
        /// combo's items are not touched here, so they must already exist.
        /// </summary>
        public void Setting(ArrayList _items, int _defaultIndex, IConfigManager _cfgFile= null)
        {            
            int _defIndex= _defaultIndex;
            int _defIndex2 = 0;

            cmbSearchKey.Items.Clear();
            foreach (SearchItem item in _items)
            {
                cmbSearchKey.Items.Add(item);
            }

            //기본 선택을 읽어온다.
            if(_cfgFile != null)
            {
                m_cfgFile = _cfgFile;
                
                // Keys are prefixed with the control's Name, so two boxes with the same Name share
                // the same saved indices.
                String key = this.Name + "_SelectedIndex1";

                _defIndex = Int32.Parse(_cfgFile.GetValue(key, _defaultIndex.ToString())) ;

                key = this.Name + "_SelectedIndex2";

                _defIndex2 = Int32.Parse(_cfgFile.GetValue(key, "0"));
            }

            // A saved or default index outside the item range, for example 5 with three items,
            // falls back to 0, so something is always selected when items exist.
            if(_defIndex >= 0 && _defIndex < cmbSearchKey.Items.Count)
                cmbSearchKey.SelectedIndex = _defIndex;
            else
                cmbSearchKey.SelectedIndex = 0;

            if (_defIndex2 >= 0 && _defIndex2 < cmbSearchOp.Items.Count)
                cmbSearchOp.SelectedIndex = _defIndex2;
            else
                cmbSearchOp.SelectedIndex = 0;
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;

                // Raised with null sender and null args, so handlers cannot rely on either.
                if(Query != null)
                    Query(null, null);
            }
        }

        private void cmbSearchKey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips selections where nothing was deselected, such as the first selection on a
            // freshly filled combo, so the restore in Setting does not immediately write the value
            // back.
            if (e.RemovedItems.Count == 0)
                return;

            if (m_cfgFile != null)
                m_cfgFile.SetValue(this.Name + "_SelectedIndex1", cmbSearchKey.SelectedIndex.ToString());
        }

        private void cmbSearchOp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count == 0)
                return;

            if (m_cfgFile != null)
                m_cfgFile.SetValue(this.Name + "_SelectedIndex2", cmbSearchOp.SelectedIndex.ToString());
        }

        public bool IsEmpty()
        {
            return String.IsNullOrEmpty(txtSearch.Text);
        }

        /// <summary>
        /// Returns "1!=1", a condition that matches no rows, after showing a message, whenever
        /// validation fails. A caller can therefore always append the result to a WHERE clause.
        /// </summary>
        public string GetSQL()
        {
            SearchItem csiItem = (SearchItem)cmbSearchKey.SelectedItem;
            

            string field_name = csiItem.Value;
            string op_code = cmbSearchOp.Text;
            string search_data = txtSearch.Text;
            string ret = String.Empty;

            // The operator combo's text must contain a colon. Only the part before it, trimmed, is
            // the operator code; for example "*s* : contains" gives "*s*".
            op_code = op_code.Substring(0, op_code.IndexOf(":")).Trim();

            bool notop = false;

            // A leading "NOT " in any letter case is cut off and applied later to the whole
            // condition. For example "not abc" searches "abc" with notop set.
            if (search_data.StartsWith("NOT ", StringComparison.CurrentCultureIgnoreCase))
            {
                search_data = search_data.Substring(4);
                notop = true;
            }

            // Typing exactly two single quotes means "search for blank". It is only accepted with
            // = or ≠ and without NOT, and it then becomes an empty search value.
            if (search_data.Equals("''"))
            {
                if(op_code != "=" && op_code != "≠")
                {
                    MessageBox.Show("검색방식이 {= 또는 ≠}일 경우만 공란검색이 가능합니다.");
                    return "1!=1";
                }

                if (notop)
                {
                    MessageBox.Show("공란검색시엔 NOT연산을 사용할 수 없습니다.\n\n※ 검색방식{≠}을 사용하면 같은 결과가 나옵니다.");
                    return "1!=1";
                }

                search_data = "";
            }
            

            if(csiItem.IsNumeric)
            {
                // For numeric fields, "1,000" becomes "1000"; IN keeps its commas because they
                // separate the list values.
                if(op_code != "IN")
                    search_data = search_data.Replace(",", "");

                // Range and IN values are checked piece by piece in GetOPSQL instead, because the
                // whole text ("1~10" or "1,2") is not a single number.
                if(op_code != "~" && op_code != "IN")
                {                    
                    double dbl;
                    if (search_data == String.Empty || Double.TryParse(search_data, out dbl) == false)
                    {
                        MessageBox.Show("선택된 검색조건은 숫자형만 입력가능합니다.");
                        return "1!=1";
                    }
                }
            }
            

            string op = GetOPSQL(op_code, search_data, csiItem.IsNumeric);

            if (op.Equals(""))
                return "1!=1";

            int commaIndex = 0;

            // A comma at position 0 is not treated as a separator, so such a field string stays on
            // the single-field path.
            if(field_name.IndexOf(",") > 0 )
            {
                commaIndex = field_name.IndexOf(",");
            }
                     
            if( commaIndex == 0)
            {
                // A blank search with = also matches NULL. For field F this gives "(F = '' OR F IS
                // NULL)", while ≠ gives just "F <> ''".
                if(search_data.Equals("") && op_code.Equals("="))
                    ret = "(" + field_name + " = '' OR " + field_name + " IS NULL)";
                else
                {
                    if (notop)
                        ret = "NOT ";
                    else
                        ret = "";

                    ret = ret + field_name + op;
                }                
            }
            else
            {
                // With several columns, the same operator is applied to each and the results are
                // ORed inside parentheses. For "A,B" and "x" with *s* this gives "(A LIKE '%x%' OR
                // B LIKE '%x%')".
                string[] field_names = field_name.Split(',');

                if (notop)
                    ret = "NOT ";
                else
                    ret = "";

                ret = ret + "(" + field_names[0] + op;

                if (search_data.Equals("") && op_code.Equals("="))
                    ret = ret + " OR " + field_names[0] + " IS NULL";

                for (int i = 1; i < field_names.Length; i++)
                {
                    ret = ret + " OR " + field_names[i] + op ;

                    if (search_data.Equals("") && op_code.Equals("="))
                        ret = ret + " OR " + field_names[i] + " IS NULL" ;
                }

                ret += ")";
                
            }           

            return ret;
        }

        /// <summary>
        /// Returns the text that follows the column name, starting with a space, or an empty string
        /// after showing a message when the input is rejected. GetSQL turns that empty string into
        /// "1!=1".
        /// </summary>
        private string GetOPSQL(string opcode, string sData, bool isNumb = false)
        {
            string result = string.Empty;
            // Single quotes are doubled before any splitting, so every branch, including each
            // range or IN piece, uses the escaped text.
            string sDataEscaped = sData.Replace("'", "''");
            string strQuote;

            if (isNumb)
                strQuote = "";
            else
                strQuote = "'";

            switch (opcode)
	        {
                // LIKE patterns are always quoted, even for numeric fields, because they wrap the
                // value in % wildcards.
                case "*s*":
                        result = " LIKE '%" + sDataEscaped + "%'";
                    break;
                case "*s":
                        result = " LIKE '%"  + sDataEscaped + "'";
                    break;
                 case "s*":
                        result = " LIKE '"  + sDataEscaped + "%'";
                        break; 
                case "=":
                        result = " = " + strQuote  + sDataEscaped + strQuote;
                        break;
                case ">":
                        result = " > " + strQuote  + sDataEscaped + strQuote;
                        break;
                case ">=":
                        result = " >= " + strQuote  + sDataEscaped + strQuote;
                        break;
                case "<":
                        result = " < " + strQuote + sDataEscaped + strQuote;
                        break;
                case "<=":
                        result = " <= " + strQuote  + sDataEscaped + strQuote;
                        break;
                case "≠":
                        result = " <> " + strQuote + sDataEscaped + strQuote;
                        break;
                case "~":
                        // Exactly one tilde is required. For example "1~10" on a numeric field
                        // gives " BETWEEN 1 AND 10", and "a~c" on a text field gives " BETWEEN 'a'
                        // AND 'c'".
                        string[] datas = sDataEscaped.Split('~');

                        if(datas.Length != 2)
                        {
                            MessageBox.Show("구간검색 입력형식이 잘못되었습니다.\n\n입력예: 1~10  또는 가~다");
                            return "";
                        }
                        else if(isNumb)
                        {
                            double numb;
                            for (int t = 0; t < 2; t++)
                            {
                                if (datas[t].Equals("") || Double.TryParse(datas[t], out numb) == false)
                                {
                                    MessageBox.Show("선택된 검색조건은 숫자형만 입력 가능합니다.");
                                    return "";
                                }
                            }
                        }

                        result = " BETWEEN " + strQuote+ datas[0].Trim() + strQuote + " AND " + strQuote + datas[1].Trim() + strQuote;
                        break;
                case "IN":

                        // The comma split happens after escaping. For example "1, 2,3" on a
                        // numeric field gives " IN (1,2,3)", and each piece is trimmed.
                        string[] indatas = sDataEscaped.Split(',');


                        if (isNumb)
                        {
                            double numb;
                            for (int t = 0; t < indatas.Length; t++)
                            {
                                if (indatas[t].Equals("") || Double.TryParse(indatas[t], out numb) == false)
                                {
                                    MessageBox.Show("선택된 검색조건은 숫자형만 입력가능합니다.");
                                    return "";
                                }
                            }
                        }

                        result = " IN (" + strQuote + indatas[0].Trim() + strQuote  ;

                        for(int i = 1; i< indatas.Length; i++)
                        {
                            result = result + "," + strQuote + indatas[i].Trim()+ strQuote;
                        }

                        result +=")";
                        break;
               
                default:
			        MessageBox.Show("fixme");
			        break;
	        }

            return result;
        }

        private void txtSearch_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting all text on focus lets a new search term replace the old one without
            // clearing it first.
            txtSearch.SelectAll();
        }

        private void txtSearch_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Taking focus here and marking the click handled stops the mouse-down from placing
            // the caret, which would undo the SelectAll done on focus. Once the box has focus,
            // clicks behave normally.
            if (!txtSearch.IsKeyboardFocusWithin)
            {
                txtSearch.Focus();
                e.Handled = true;
            }
        }


    }    
}
