// 대체품(stand-in): DevExpress WPF 메뉴(DevExpress.Xpf.Bars) 대신. MjWpfControls 가 부르는 형식과 멤버만 둔다.
using System;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    public interface IControllerAction
    {
    }

    public class BarItem : FrameworkContentElement, IControllerAction
    {
        public object Content { get; set; }
        public ImageSource Glyph { get; set; }
        /// <summary>
        /// ItemClick is never raised here, since nothing in this stub invokes it.
        /// </summary>
        public event ItemClickEventHandler ItemClick;
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarItemLinkSeparator : FrameworkContentElement, IControllerAction
    {
    }

    public class RemoveBarItemAndLinkAction : DependencyObject, IControllerAction
    {
        public string ItemName { get; set; }
    }

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public BarItem Item { get; set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
