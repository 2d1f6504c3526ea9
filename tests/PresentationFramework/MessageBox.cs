// 테스트 전용 대체품: WPF 의 PresentationFramework 어셈블리 대신 (서명 없음, 버전 4.0.0.0).
// Mono 에는 WPF 가 없어 System.Windows.MessageBox 를 부르는 메서드(Database, DatabaseUI, AppDbPatch ...)를
// 읽지 못한다. 테스트 출력 폴더에 이 어셈블리를 두면 Mono 가 대신 읽는다.
// MessageBox 는 내용을 콘솔에 쓰고, 질문(YesNo)에는 Yes, 그 밖에는 OK 로 답한다. 열거형 값은 WPF 와 같다.
using System;

namespace System.Windows
{
    /// <summary>
    /// The numeric values match the WPF enums, because callers built against WPF pass and compare
    /// these numbers.
    /// </summary>
    public enum MessageBoxButton { OK = 0, YesNo = 4 }

    public enum MessageBoxImage { None = 0, Question = 32 }

    public enum MessageBoxResult { OK = 1, Yes = 6, No = 7 }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            Console.WriteLine("[MessageBox] {0}: {1}", caption, messageBoxText);
            // Questions always answer Yes, so confirmation paths run unattended. Every other call
            // answers OK.
            return button == MessageBoxButton.YesNo ? MessageBoxResult.Yes : MessageBoxResult.OK;
        }

        /// <summary>
        /// defaultResult is ignored. The answer depends only on the button.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return Show(messageBoxText, caption, button, icon);
        }
    }
}
