using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MjWpfForms
{
    /// <summary>
    /// 오래 걸리는 작업 동안 띄워 두는 작은 대기 창 (모달이 아님).
    /// 만들면 바로 보이고, 작업이 끝나면 Close() 로 닫는다.
    /// </summary>
    public class WaitDialog : Window
    {
        public WaitDialog(Window _owner, string _message)
        {
            this.Title = "잠시 기다려 주십시오";
            this.Content = new TextBlock { Text = _message, Margin = new Thickness(30, 20, 30, 20), FontSize = 14 };
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStyle = WindowStyle.ToolWindow;
            this.ShowInTaskbar = false;
            // Topmost keeps the dialog above other windows whether or not it has an owner.
            this.Topmost = true;

            // 주 창이 아직 없으면(프로그램 시작 중) 화면 가운데에 띄운다.
            if (_owner != null && _owner.IsLoaded)
            {
                this.Owner = _owner;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            // Show is used rather than ShowDialog, so the constructor returns at once and the
            // caller's work runs while the dialog stays up.
            Show();

            // 이어지는 작업이 UI 스레드를 잡기 전에 창을 한 번 그린다.
            Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }
    }
}
