using System.Windows;

namespace ZalneVia
{
    public static class MsgBox
    {
        /// <summary>
        /// 오류 메시지 상자를 띄운다.
        /// </summary>
        /// <param name="msg">메시지</param>
        /// <param name="caption">제목</param>
        public static void ShowError(string msg, string caption)
        {
            // Only an OK button is shown, so the call returns when the user closes the box.
            MessageBox.Show(msg, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
