// 대체품(stand-in): DevExpress WPF 편집기(DevExpress.Xpf.Editors, .Settings) 대신.
// MjWpfControls 가 부르는 형식과 멤버만 빌드되도록 둔 것으로, 실제 편집 기능은 없다.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { Numeric }

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
    }

    public class SpinEventArgs : RoutedEventArgs
    {
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class BaseEdit : Control
    {
        /// <summary>
        /// EditValue and DisplayFormatString are plain properties here, not dependency properties
        /// as in DevExpress, so they cannot be binding or style targets and raise no change
        /// notification; SelectAll selects nothing.
        /// </summary>
        public object EditValue { get; set; }
        public string DisplayFormatString { get; set; }
        public virtual void SelectAll() { }
    }

    public class TextEdit : BaseEdit
    {
        // 편집기의 값은 EditValue 하나이며, Text 는 그 값을 DisplayFormatString 으로 보인 글자이다.
        public virtual string Text
        {
            get
            {
                IFormattable value = EditValue as IFormattable;
                return value != null && !string.IsNullOrEmpty(DisplayFormatString) ? value.ToString(DisplayFormatString, null) : Convert.ToString(EditValue);
            }
            set { EditValue = value; }
        }
        public string Mask { get; set; }
        public int SelectionLength { get; set; }
        public int CaretIndex { get; set; }
    }

    public class ButtonEdit : TextEdit
    {
        /// <summary>
        /// Spin is never raised here, since nothing in this stub invokes it.
        /// </summary>
        public event SpinEventHandler Spin;
    }

    public class DateEdit : ButtonEdit
    {
        public DateTime DateTime
        {
            get { return EditValue == null ? DateTime.MinValue : Convert.ToDateTime(EditValue); }
            set { EditValue = value; }
        }

        public override string Text
        {
            get { return base.Text; }
            set { EditValue = string.IsNullOrEmpty(value) ? null : (object)DateTime.Parse(value); }
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
        public string DisplayFormat { get; set; }
    }

    public class TextEditSettings : BaseEditSettings
    {
        public MaskType MaskType { get; set; }
        public string Mask { get; set; } = string.Empty;
        public bool MaskUseAsDisplayFormat { get; set; }
        public bool AllowSpinOnMouseWheel { get; set; }
    }

    public class DateEditSettings : TextEditSettings
    {
    }

    public class ComboBoxEditSettings : TextEditSettings
    {
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public object ItemsSource { get; set; }
    }
}
