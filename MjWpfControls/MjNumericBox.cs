/*
 * TextBox that refuses any keystroke or paste whose result would not be empty or a plain number.
 * Typed text is checked in OnPreviewTextInput, pasted text in the handler the constructor adds,
 * and Space in OnPreviewKeyDown.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MjWpfControls
{
    /// <summary>
    /// 숫자만 입력받는 TextBox (호출하는 쪽에서 Double.Parse(Text) 로 읽는다)
    /// </summary>
    public class MjNumericBox : TextBox
    {
        public MjNumericBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        // 입력 후의 글자가 숫자로 읽히는지 확인한다.
        private bool IsNumericText(string _input)
        {
            // Builds the text as it would be after the input replaces the selection; for Text
            // "12.5" with one character selected from index 1 and input "7", the result is "17.5".
            string text = this.Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, _input);
            double value;
            // AllowDecimalPoint alone rejects signs, thousands separators and exponents, so "-3"
            // or "1,000" is refused; the decimal symbol follows the current culture.
            return text == string.Empty
                || double.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out value);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsNumericText(e.Text))
                e.Handled = true;

            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // 공백은 TextInput 으로 오지 않으므로 따로 막는다.
            if (e.Key == Key.Space)
                e.Handled = true;

            base.OnPreviewKeyDown(e);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
            // Clipboard data that is not text gives null and cancels the paste.
            if (text == null || !IsNumericText(text.Trim()))
                e.CancelCommand();
            else
                e.DataObject = new DataObject(DataFormats.UnicodeText, text.Trim());   // 앞뒤 공백·줄바꿈 없이 붙인다.
        }
    }
}
