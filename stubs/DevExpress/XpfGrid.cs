// 대체품(stand-in): DevExpress WPF 그리드(DevExpress.Xpf.Grid, .Native, .Themes) 대신.
// MjWpfControls 가 부르는 형식과 멤버만 빌드되도록 둔 것으로, 그리기·정렬·필터·내보내기 기능은 없다.
// GridControl 은 MjDataGrid 가 상속하는 WPF Control 이다.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]

namespace DevExpress.Xpf.Grid
{
    public enum ShowFilterPanelMode { Never }
    public enum GridMenuType { Column }

    public class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty ActualWidthProperty = DependencyProperty.Register("ActualWidth", typeof(double), typeof(BaseColumn));
        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register("VisibleIndex", typeof(int), typeof(BaseColumn));
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(BaseColumn));

        public object Header { get; set; }
        public double Width { get; set; }
        public double ActualWidth { get; set; }
        public int VisibleIndex { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowInColumnChooser { get; set; } = true;
        public bool AllowPrinting { get; set; } = true;
        public Style CellStyle { get; set; }
    }

    public class ColumnBase : BaseColumn
    {
        public string FieldName { get; set; }
        public BaseEditSettings EditSettings { get; set; }
        public BaseEditSettings ActualEditSettings { get { return EditSettings ?? new TextEditSettings(); } }
        public ColumnSortOrder SortOrder { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public bool AllowCellMerge { get; set; }
    }

    public class GridColumn : ColumnBase
    {
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] { get { return GetColumnByFieldName(fieldName); } }

        public GridColumn GetColumnByFieldName(string fieldName)
        {
            foreach (GridColumn column in this)
            {
                if (column.FieldName == fieldName)
                    return column;
            }
            return null;
        }
    }

    public class GridSummaryItem : DependencyObject
    {
        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; }
        public string ShowInGroupColumnFooter { get; set; }
    }

    public class GridSummaryItemCollection : ObservableCollection<GridSummaryItem>
    {
        public GridSummaryItem Add(SummaryItemType summaryType, string fieldName)
        {
            GridSummaryItem item = new GridSummaryItem { SummaryType = summaryType, FieldName = fieldName };
            Add(item);
            return item;
        }
    }

    public class FormatCondition : DependencyObject
    {
        public string FieldName { get; set; }
        public string Expression { get; set; }
        public ConditionRule ValueRule { get; set; }
        public object Value1 { get; set; }
        public Format Format { get; set; }
    }

    public class GridColumnDataEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public int ListSourceRowIndex { get; set; }
        public object Value { get; set; }
    }

    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CurrentColumnChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void CurrentColumnChangedEventHandler(object sender, CurrentColumnChangedEventArgs e);

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public object OldItem { get; set; }
        public object NewItem { get; set; }
    }

    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);

    public class EditorEventArgs : RoutedEventArgs
    {
        public BaseEdit Editor { get; set; }
    }

    public delegate void EditorEventHandler(object sender, EditorEventArgs e);

    public class GridCellValidationEventArgs : RoutedEventArgs
    {
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
    }

    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuType MenuType { get; set; }
        public ObservableCollection<IControllerAction> Customizations { get; } = new ObservableCollection<IControllerAction>();
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class DataViewBase : Control
    {
        public ObservableCollection<IControllerAction> ColumnMenuCustomizations { get; } = new ObservableCollection<IControllerAction>();
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public int FocusedRowHandle { get; set; }
        public GridColumn FocusedColumn { get; set; }
        public BaseEdit ActiveEditor { get; set; }
        public GridControl Grid { get; set; }

        public event GridMenuEventHandler ShowGridMenu;
        public event EditorEventHandler ShownEditor;

        /// <summary>
        /// These three do nothing in this stub, IsRowSelected is always false and the cell lookup
        /// always gives null, whereas the DevExpress view moves focus, opens the editor and reports
        /// real selection and cell elements.
        /// </summary>
        public void MoveFirstRow() { }
        public void MoveNextCell() { }
        public void ShowEditor() { }
        public bool IsRowSelected(int rowHandle) { return false; }
        public FrameworkElement GetCellElementByRowHandleAndColumn(int rowHandle, GridColumn column) { return null; }
    }

    public class GridViewBase : DataViewBase
    {
        public ObservableCollection<GridColumn> VisibleColumns { get; } = new ObservableCollection<GridColumn>();
        public Style RowStyle { get; set; } = new Style(typeof(RowControl));
        public bool AutoMoveRowFocus { get; set; } = true;
    }

    public class TableView : GridViewBase
    {
        public ObservableCollection<IControllerAction> BandMenuCustomizations { get; } = new ObservableCollection<IControllerAction>();
        public ObservableCollection<FormatCondition> FormatConditions { get; } = new ObservableCollection<FormatCondition>();
        public Brush AlternateRowBackground { get; set; } = Brushes.White;
        public bool ShowHorizontalLines { get; set; } = true;
        public bool ShowVerticalLines { get; set; } = true;
        public bool AllowCellMerge { get; set; }
        public bool PrintAutoWidth { get; set; } = true;

        /// <summary>
        /// Neither export writes a file here; the DevExpress TableView writes the grid's data to
        /// filePath.
        /// </summary>
        public void ExportToXls(string filePath, DevExpress.XtraPrinting.XlsExportOptions options) { }
        public void ExportToXlsx(string filePath, DevExpress.XtraPrinting.XlsxExportOptions options) { }
    }

    public class GridControl : Control
    {
        public GridControl()
        {
            View = new TableView { Grid = this };
            Loaded += OnLoaded;
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridSummaryItemCollection TotalSummary { get; } = new GridSummaryItemCollection();
        public GridSummaryItemCollection GroupSummary { get; } = new GridSummaryItemCollection();
        public DataViewBase View { get; set; }
        public GridColumn CurrentColumn { get; set; }
        public string FilterString { get; set; } = string.Empty;
        public int VisibleRowCount { get; protected set; }

        object m_itemsSource;
        public object ItemsSource
        {
            get { return m_itemsSource; }
            set
            {
                object oldValue = m_itemsSource;
                m_itemsSource = value;
                OnItemsSourceChanged(oldValue, value);
            }
        }

        /// <summary>
        /// This stub never raises these events; the DevExpress grid raises them as it loads, sorts,
        /// summarises and displays data.
        /// </summary>
        public event GridColumnDataEventHandler CustomUnboundColumnData;
        public event CurrentColumnChangedEventHandler CurrentColumnChanged;
        public event RoutedEventHandler EndSorting;
        public event CustomSummaryEventHandler CustomSummary;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        protected virtual void OnLoaded(object sender, RoutedEventArgs e) { }
        protected virtual void OnItemsSourceChanged(object oldValue, object newValue) { }

        /// <summary>
        /// Cell reads always give null or an empty string and SetCellValue changes nothing, unlike
        /// DevExpress, which reads and writes the bound data.
        /// </summary>
        public object GetCellValue(int rowHandle, GridColumn column) { return null; }
        public object GetCellValue(int rowHandle, string fieldName) { return null; }
        public string GetCellDisplayText(int rowHandle, GridColumn column) { return string.Empty; }
        public object GetCellValueByListIndex(int listIndex, GridColumn column) { return null; }
        public void SetCellValue(int rowHandle, GridColumn column, object value) { }
        /// <summary>
        /// Handles, list indexes and visible indexes are equal here; in DevExpress they differ once
        /// rows are sorted, filtered or grouped.
        /// </summary>
        public int GetRowHandleByListIndex(int listIndex) { return listIndex; }
        public int GetRowVisibleIndexByHandle(int rowHandle) { return rowHandle; }
        public int GetRowHandleByVisibleIndex(int visibleIndex) { return visibleIndex; }
        public object GetRow(int rowHandle) { return null; }
        /// <summary>
        /// Sorting does nothing and the summary value is always null here.
        /// </summary>
        public void SortBy(GridColumn column, ColumnSortOrder sortOrder) { }
        public void ClearSorting() { }
        public object GetTotalSummaryValue(GridSummaryItem item) { return null; }
        public void SelectItem(int rowHandle) { }
        public void UnselectItem(int rowHandle) { }
        /// <summary>
        /// Always an empty array, where DevExpress returns the selected rows' handles.
        /// </summary>
        public int[] GetSelectedRowHandles() { return new int[0]; }
        public bool IsGroupRowHandle(int rowHandle) { return rowHandle < 0; }
        public void BeginDataUpdate() { }
        public void EndDataUpdate() { }
        /// <summary>
        /// Layout saving and restoring do nothing in this stub; DevExpress writes and reads the
        /// grid layout.
        /// </summary>
        public void SaveLayoutToStream(Stream stream) { }
        public void RestoreLayoutFromStream(Stream stream) { }
        public void SaveLayoutToXml(string path) { }
        public void RestoreLayoutFromXml(string path) { }
    }
}

namespace DevExpress.Xpf.Grid
{
    public class RowControl : Control
    {
    }

    public class LightweightCellEditor : Control
    {
    }
}

namespace DevExpress.Xpf.Grid.Native
{
    // 가져오기(using)만 되는 이름공간
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Grid.Themes
{
    public enum GridRowThemeKeys { RowStyle, LightweightCellStyle }

    public class GridRowThemeKeyExtension : ResourceKey
    {
        public GridRowThemeKeys ResourceKey { get; set; }
        public override System.Reflection.Assembly Assembly { get { return typeof(GridRowThemeKeyExtension).Assembly; } }
    }
}
