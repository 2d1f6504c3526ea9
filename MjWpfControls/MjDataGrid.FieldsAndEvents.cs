/*
 * Holds the state fields and runtime behaviour of a DevExpress GridControl subclass. On the first
 * load outside the designer, OnLoaded subscribes the handlers for unbound row numbers, column
 * changes, the column menu and end of sorting. It also turns off mouse-wheel spinning in text
 * editors, sets the layout store mode and captures the current layout string. OnPreviewKeyDown
 * keeps the caret inside edit-style grids at the first and last visible columns, can copy the
 * focused cell on Ctrl+C, and records whether Enter was the last key; a column change clears that
 * record. Column and band menus lose several built-in items, and when layout restore is on, custom
 * buttons are added that all route to customItem_ItemClick.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ZalneVia;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using System.Data;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using System.Windows.Input;
using DevExpress.Xpf.Grid.Themes;

namespace MjWpfControls
{
    public partial class MjDataGrid : GridControl
    {
        public IConfigManager m_cfgGrid;
        /// <summary>
        /// Set by OnPreviewKeyDown after base handling and reset to false by
        /// MjDataGrid_CurrentColumnChanged; early returns in the key handler leave it unchanged.
        /// </summary>
        public bool IsEnterKeyPressed { get; set; }
        bool m_isRestoreLayout = false;
        /// <summary>
        /// Read by ColumnMenuCustomize with equality tests, not bit tests, to choose which custom
        /// items the column menu gets.
        /// </summary>
        MjGridMenuStyle m_mjGridMenuStyle = MjGridMenuStyle.RestoreLayout | MjGridMenuStyle.OnlyInitMenu;
        MemoryStream m_defaultLayoutStream;
        public bool PrintYN { get; set; }
        public bool IsPrintNoColumn { get; set; }
        /// <summary>
        /// Guards OnLoaded so handler subscriptions and layout capture happen only once, even if
        /// the control is loaded again.
        /// </summary>
        bool m_isOnLoaded;

        public bool m_bGridInited = false;
        /// <summary>
        /// Layout string captured at the end of the first OnLoaded, after the store mode has been
        /// set to All.
        /// </summary>
        string m_sLoadedLayout; 

        MjDataGridStyle m_eStyle = MjDataGridStyle.FilterStyle;

        /// <summary>
        /// True between preview mouse down and mouse up; view_ShownEditor uses it to select all
        /// text only in editors opened by the mouse.
        /// </summary>
        bool m_bMouseDown;
        double m_dDefaultRowHeight;
        double m_dDefaultRowFont;

        bool m_bUseAlternatingRows = true;

        string[] m_PriceAverage;
        public bool isCellValueChangedNotEvent;
        bool m_bPercent;
        bool m_isAllowSubTotalColor;
        bool m_isDecNum;
        string[] m_totalSummaryCustomTypeCalcAvgColumns;
        string[] noneCalcFieldNames;
        int[] horizontalMergeRows;
        string[] horizontalStandardMergeColFieldNames;
        string[] horizontalMergeColFieldNames;
        string[] m_excelLastMergeRowDatas;

        string[] m_sBoxColumnNames;
        string[] m_sPackColumnNames;
        int m_iPcode;
        double m_dBoxQty;
        double m_dBoxPackQty;
        double m_dBowlQty;
        double m_dBowlPackQty;
        double m_dPieceQty;
        double m_dTotalBoxQty;
        double m_dTotalBowlQty;
        double m_dTotalPieceQty;


        public bool IsSubNameUsed
        {
            // False when SubName is null or empty.
            get { return !string.IsNullOrEmpty(this.SubName); }
        }
        public string GridName
        {
            // For example, Name "grid1" with SubName "A" gives "grid1_A", and with no SubName it
            // gives just "grid1".
            get
            {
                if (this.IsSubNameUsed)
                    return this.Name + "_" + this.SubName;
                else
                    return this.Name;
            }
        }
      
        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The base handler always runs; the rest is skipped on repeat loads and in the
            // designer.
            base.OnLoaded(sender, e);

            if ( m_isOnLoaded ||  DesignerProperties.GetIsInDesignMode(this))
                return;

            this.CustomUnboundColumnData += MjDataGrid_CustomUnboundColumnData;
            this.CurrentColumnChanged += MjDataGrid_CurrentColumnChanged;

            // View is dereferenced here, so a view must already be assigned when the control
            // loads.
            this.View.ShowGridMenu += MjDataGrid_ShowGridMenu;
            this.View.ShowFilterPanelMode = DevExpress.Xpf.Grid.ShowFilterPanelMode.Never;

            this.EndSorting += MjDataGrid_EndSorting;

            DisableMouseWheelDatachanging();

            // The store mode is set before GetLayoutString is called, so the captured layout is
            // taken under mode All.
            DXSerializer.SetStoreLayoutMode(this, DevExpress.Xpf.Core.Serialization.StoreLayoutMode.All);

            m_sLoadedLayout = GetLayoutString();

            m_isOnLoaded = true;
        }

        void DisableMouseWheelDatachanging()
        {
            // Only columns present at load time are visited; columns added later keep mouse-wheel
            // spinning. The as-cast skips any column whose edit settings are not TextEditSettings.
            foreach (var col in this.Columns)
            {
                TextEditSettings settings = col.ActualEditSettings as TextEditSettings;
                if (settings != null)
                {
                    settings.AllowSpinOnMouseWheel = false;
                }
            }
        }

        void MjDataGrid_EndSorting(object sender, RoutedEventArgs e)
        {
            // Moves to the first row after sorting only when enabled through
            // SetEndSrotingMoveFirstScroll and at least one row is visible.
            if (this.m_MoveFirstScroll == true && this.VisibleRowCount > 0)
                this.View.MoveFirstRow();
        }
        public void SetEndSrotingMoveFirstScroll(bool _bMoveFirst = true)
        {
            // Calling it with no argument turns the move-to-first-row-after-sort behaviour on.
            this.m_MoveFirstScroll = _bMoveFirst;
        }

        public bool isRowSelectedSummary = false;
        public static int SumCount = 0;

        double sumVal = 0;
        int iSumCount = 0;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {

            // Only plain Tab is redirected to the next cell; Shift+Tab and other modified Tabs
            // fall through to default handling.
            if (this.m_IsMoveColumnTabKey && e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                e.Handled = true;
                this.View.MoveNextCell();
                return;
            }

            // In edit style, unmodified Left and Right at the edge visible columns are swallowed,
            // so navigation cannot leave the grid sideways. Inside a TextEdit they still move the
            // caret.
            if (this.m_eStyle == MjDataGridStyle.EditStyle)
            {
                var dg = (this.View as TableView);

                if (e.Key == Key.Right && e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    // Right on the last visible column is swallowed unless a TextEdit is active
                    // with its caret before the end. For text "123", caret 1 lets Right move the
                    // caret; caret 3, or all three characters selected, swallows it.
                    if (this.CurrentColumn == dg.VisibleColumns[dg.VisibleColumns.Count - 1])
                    {
                        // The exact type is compared, so an editor derived from TextEdit counts as
                        // a non-text editor here.
                        if (dg.ActiveEditor == null || dg.ActiveEditor.GetType() != typeof(TextEdit))
                        {
                            e.Handled = true;
                            return;
                        }

                        TextEdit textedit = (TextEdit)dg.ActiveEditor;
                        if (textedit.SelectionLength >= textedit.Text.Length
                            || textedit.CaretIndex >= textedit.Text.Length)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                else if (e.Key == Key.Left && e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    // Left on the first visible column is swallowed unless a TextEdit is active
                    // with its caret past position 0.
                    if (this.CurrentColumn == dg.VisibleColumns[0])
                    {
                        if (dg.ActiveEditor == null || dg.ActiveEditor.GetType() != typeof(TextEdit))
                        {
                            e.Handled = true;
                            return;
                        }

                        if (((TextEdit)dg.ActiveEditor).CaretIndex == 0)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }

            // With the CellCopy setting on, Ctrl+C copies the focused cell's text itself.
            // Keyboard.Modifiers must be exactly Control, so Ctrl+Shift+C is not taken.
            if (Properties.Settings1.Default.CellCopy
                && Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.C)
            {
                TableView tv = this.View as TableView;
                // Assumes the view is a TableView; the value is read from the focused row handle
                // and focused column.
                object val = tv.Grid.GetCellValue(tv.FocusedRowHandle
                               , tv.FocusedColumn);
                if (val != null && !string.IsNullOrEmpty(val.ToString()))
                {
                  
                    try
                    {
                        // Setting the clipboard can throw when another process holds it. On
                        // failure the base handler still runs and the key is marked handled.
                        Clipboard.SetDataObject(val.ToString());
                    }
                    catch (Exception)
                    {
                        base.OnPreviewKeyDown(e);
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    // A null or empty cell swallows the key without touching the clipboard, and
                    // this early return skips base handling.
                    e.Handled = true;
                    return;
                }

                // The key is marked handled, but the base handler at the end still runs with
                // Handled already true.
                e.Handled = true;

            }
            base.OnPreviewKeyDown(e);

            // Recorded only on paths that reach this point; the earlier returns leave the previous
            // value in place.
            if (e.Key == Key.Return)
                this.IsEnterKeyPressed = true;
            else
                this.IsEnterKeyPressed = false;
        }


        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            m_bMouseDown = true;
            base.OnPreviewMouseDown(e);
        }
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            m_bMouseDown = false;
            base.OnPreviewMouseUp(e);
        }


        #region About view

        void view_ShownEditor(object sender, EditorEventArgs e)
        {
            if (m_bMouseDown)
            {
                // The select-all is queued on the Dispatcher, so it runs after the current input
                // processing rather than inside the ShownEditor event.
                this.Dispatcher.BeginInvoke(new Action
                (
                     () => { e.Editor.SelectAll(); }
                ));
            }
        }
        #endregion

        void MjDataGrid_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            if (e.Column.FieldName == "RowNumber")
            {
                // Converts the list-source index to a row handle and then to a visible index, plus
                // one. Numbers therefore follow the current sort and filter: the third visible row
                // shows 3.
                e.Value = this.GetRowVisibleIndexByHandle(this.GetRowHandleByListIndex(e.ListSourceRowIndex)) + 1;
            }
        }

        #region RowHeightChange

        void MjDataGrid_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            this.IsEnterKeyPressed = false;
        }

        #endregion

        void ColumnMenuCustomize()
        {
            // These built-in items are removed from every column menu, whatever the layout-restore
            // setting.
            View.ColumnMenuCustomizations.Add(new RemoveBarItemAndLinkAction()
            { ItemName = "ItemGroupColumn" });
            View.ColumnMenuCustomizations.Add(new RemoveBarItemAndLinkAction()
            { ItemName = "ItemGroupBox" });
            View.ColumnMenuCustomizations.Add(new RemoveBarItemAndLinkAction()
            { ItemName = "BestFit" });
            View.ColumnMenuCustomizations.Add(new RemoveBarItemAndLinkAction()
            { ItemName = "BestFitColumns" });
            View.ColumnMenuCustomizations.Add(new RemoveBarItemAndLinkAction()
            { ItemName = "SearchPanel" });

            if (m_isRestoreLayout == false)
                return;

            BarButtonItem customItem;

            // OnlyInitMenu hides the column chooser and adds none of the row-height, font,
            // alternate-row, cell-copy or print items.
            if (m_mjGridMenuStyle == MjGridMenuStyle.OnlyInitMenu)
            {
                View.ColumnMenuCustomizations.Add(new RemoveBarItemAndLinkAction() { ItemName = "ItemColumnChooser" });
            }
            else
            {
                View.ColumnMenuCustomizations.Add(new BarItemLinkSeparator());

                customItem = new BarButtonItem();
                customItem.Name = "custItem_RowHeightChange";
                customItem.Content = Properties.Resources.Str001;
                customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/설정_16.png"));
            
             
                customItem.ItemClick += customItem_ItemClick;

                View.ColumnMenuCustomizations.Add(customItem);
                customItem = new BarButtonItem();
                customItem.Name = "custItem_FontSizeChange";
                customItem.Content = Properties.Resources.Str002;
                customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/설정_16.png"));
             
              
                customItem.ItemClick += customItem_ItemClick;
                View.ColumnMenuCustomizations.Add(customItem);

                customItem = new BarButtonItem();
                customItem.Name = "custItem_AlternateRowBackgroundck";
                customItem.Content = Properties.Resources.Str050;

                customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/설정_16.png"));
            
               
                customItem.ItemClick += customItem_ItemClick;
                View.ColumnMenuCustomizations.Add(customItem);

                // The alternate-row background item appears only while alternating rows are in
                // use.
                if (this.m_bUseAlternatingRows)
                {
                    customItem = new BarButtonItem();
                    customItem.Name = "custItem_AlternateRowBackground";
                    customItem.Content = Properties.Resources.Str003;

                    customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/설정_16.png"));
               

                    customItem.ItemClick += customItem_ItemClick;
                    View.ColumnMenuCustomizations.Add(customItem);
                }

                customItem = new BarButtonItem();
                customItem.Name = "custItem_CellCopy";

                // The caption is picked from the CellCopy setting at the moment this menu is
                // built.
                if (Properties.Settings1.Default.CellCopy)
                    customItem.Content = Properties.Resources.Str116;
                else
                    customItem.Content = Properties.Resources.Str115;

                customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/설정_16.png"));
              

                customItem.ItemClick += customItem_ItemClick;
                View.ColumnMenuCustomizations.Add(customItem);

                // The print option item and its separator are added for every style except
                // NonPrintSettings.
                if (m_mjGridMenuStyle != MjGridMenuStyle.NonPrintSettings)
                {
                    View.ColumnMenuCustomizations.Add(new BarItemLinkSeparator());

                    customItem = new BarButtonItem();
                    customItem.Name = "custItem_PrintOptionWindow";
                    customItem.Content = Properties.Resources.Str004;
                    customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/인쇄_16.png"));
              

                    customItem.ItemClick += customItem_ItemClick;
                    View.ColumnMenuCustomizations.Add(customItem);
                }
            }

            // Reset layout and the refresh-clears-sort item are added whenever layout restore is
            // on, whatever the menu style.
            View.ColumnMenuCustomizations.Add(new BarItemLinkSeparator());

            customItem = new BarButtonItem();
            customItem.Name = "custItem_ResetLayout";
            customItem.Content = Properties.Resources.Str005;
            customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/설정_16.png"));
            
            customItem.ItemClick += customItem_ItemClick;
            View.ColumnMenuCustomizations.Add(customItem);

            customItem = new BarButtonItem();
            customItem.Name = "custItem_IfRefreshDataDoesClearSort";
            customItem.Content = Properties.Resources.Str118;
            customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/설정_16.png"));

            customItem.ItemClick += customItem_ItemClick;
            View.ColumnMenuCustomizations.Add(customItem);

        }

        private bool m_IsRefreshDataClearSort = false;


        double m_dTotalAmount = 0, m_dTotalQty = 0;

        int RowCountJH = 0;

        /// <summary>
        /// Runs on each menu opening and builds new items each time, only for column menus. The
        /// grid must be bound to a DataTable with rows, layout restore must be on, and the table
        /// must have an isSubTotal column.
        /// </summary>
        void MjDataGrid_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType != GridMenuType.Column)
                return;

            DataTable dt = this.ItemsSource as DataTable;
            if (dt == null || dt.Rows.Count == 0)
                return;

            if (m_isRestoreLayout == false)
                return;


            if (dt.Columns.Contains("isSubTotal"))
            {
                e.Customizations.Add(new BarItemLinkSeparator());

                BarButtonItem customItem = new BarButtonItem();
                customItem.Name = "custItem_ShowOnlySubTotal";
                customItem.Content = Properties.Resources.Str006;
                customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/소계_16.png"));
              
                customItem.ItemClick += customItem_ItemClick;
                e.Customizations.Add(customItem);

                customItem = new BarButtonItem();
                customItem.Name = "custItem_CancelShowOnlySubTotal";
                customItem.Content = Properties.Resources.Str007;
                customItem.Glyph = new BitmapImage(new Uri("pack://application:,,,/MjWpfControls;component/Images/소계만보기_16.png"));
             
                customItem.ItemClick += customItem_ItemClick;
                e.Customizations.Add(customItem);
            }
        }

        void BandMenuCustomize()
        {
            // Casts View to TableView, so band menus require a table view. The removals make the
            // band menu drop group box, search panel, filter editor and column chooser.
            var bandMenu = ((TableView)View).BandMenuCustomizations;
            bandMenu.Add(new RemoveBarItemAndLinkAction() { ItemName = "ItemGroupBox" });
            bandMenu.Add(new RemoveBarItemAndLinkAction() { ItemName = "SearchPanel" });
            bandMenu.Add(new RemoveBarItemAndLinkAction() { ItemName = "FilterEditor" });
            bandMenu.Add(new RemoveBarItemAndLinkAction() { ItemName = "ItemColumnChooser" });
        }
    }
}
