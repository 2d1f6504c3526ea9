// 대체품(stand-in): DevExpress WPF 공통(DevExpress.Xpf.Core, .Serialization, .ConditionalFormatting,
// DevExpress.Xpf.Utils, DevExpress.Utils, DevExpress.Xpf.Docking) 대신. MjWpfControls 가 부르는 형식과 멤버만 둔다.
using System;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum ConditionRule { Less }

    public class Format : DependencyObject
    {
        public Brush Foreground { get; set; }
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public enum StoreLayoutMode { All }

    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public DependencyProperty DependencyProperty { get; set; }
        public bool Allow { get; set; }
    }

    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    public static class DXSerializer
    {
        /// <summary>
        /// Registered so handlers can be attached, but nothing in this stub raises it.
        /// </summary>
        public static readonly RoutedEvent AllowPropertyEvent = EventManager.RegisterRoutedEvent("AllowProperty", RoutingStrategy.Direct, typeof(AllowPropertyEventHandler), typeof(DXSerializer));

        /// <summary>
        /// Does nothing here, unlike DevExpress, which stores the mode on the object as an attached
        /// property.
        /// </summary>
        public static void SetStoreLayoutMode(DependencyObject obj, StoreLayoutMode value) { }
    }
}

namespace DevExpress.Xpf.Utils.Themes
{
    // 가져오기(using)만 되는 이름공간
    internal static class NamespaceMarker { }
}

namespace DevExpress.Utils
{
    // 가져오기(using)만 되는 이름공간
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Docking
{
    // 가져오기(using)만 되는 이름공간
    internal static class NamespaceMarker { }
}
