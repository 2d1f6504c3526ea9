using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MjWpfControls.CommInfo
{
    /// <summary>
    /// 입력 칸을 겹쳐쓰기(Overtype) 방식으로 만든다.
    /// 글자를 치면 커서 뒤의 글자를 바꾸어 쓰므로, 날짜처럼 자리가 정해진 값을 고치기 쉽다.
    /// </summary>
    public static class MakeOverType
    {
        public static void Make(Control _control)
        {
            // The first TextBox found depth-first is used. If there are no visual children yet,
            // nothing is hooked.
            TextBox textBox = _control as TextBox ?? FindTextBox(_control);
            if (textBox == null)
                return;

            // 여러 번 불려도 한 번만 연결한다.
            textBox.PreviewTextInput -= TextBox_PreviewTextInput;
            textBox.PreviewTextInput += TextBox_PreviewTextInput;
        }

        private static void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // 선택한 글자가 없고 커서 뒤에 글자가 있으면, 입력할 글자 수만큼 선택해서 바꾸어 쓴다.
            if (textBox.SelectionLength == 0 && textBox.CaretIndex < textBox.Text.Length)
            {
                // Clamp to the characters after the caret. With caret 3 in a 4-character text and
                // "56" typed, only 1 character is selected, so the second one is appended.
                int len = System.Math.Min(e.Text.Length, textBox.Text.Length - textBox.CaretIndex);
                // Selecting in the preview makes the TextBox replace the selection with the typed
                // text.
                textBox.Select(textBox.CaretIndex, len);
            }
        }

        // 컨트롤 템플릿 안의 TextBox (DatePicker 의 PART_TextBox 등) 를 찾는다.
        private static TextBox FindTextBox(Visual _parent)
        {
            int count = VisualTreeHelper.GetChildrenCount(_parent);
            for (int i = 0; i < count; i++)
            {
                Visual child = VisualTreeHelper.GetChild(_parent, i) as Visual;
                if (child == null)
                    continue;

                TextBox textBox = child as TextBox ?? FindTextBox(child);
                if (textBox != null)
                    return textBox;
            }
            return null;
        }
    }
}
