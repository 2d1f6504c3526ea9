/*
 * Handles the grid's context-menu commands and saves and restores its per-grid layout, display
 * sizes and print options, plus HTML export of the grid as a report. Each setting is stored under
 * GridName-based keys in an IConfigManager when one was given to SetMjStyle, ChangeLayout or a
 * call, and otherwise in an XML file at m_LayoutFilePath. SetMjStyle must run first: it fixes the
 * default row height and font, snapshots the untouched layout for RestoreDefaultLayout, and
 * registers the serializer filters before the first restore. MjSaveLayout writes values in the
 * same "key=value;" form that RestoreLayout parses, so the two must change together.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.Xpf.Bars;
using ZalneVia;
using DevExpress.XtraPrinting;
using System.Windows;
using System.IO;
using System.Data;


namespace MjWpfControls
{
    public partial class MjDataGrid : GridControl
    {
         #region 메뉴관련 메서드
         /// <summary>
         /// Dispatches on the clicked item's Name through a series of independent if blocks; at
         /// most one name matches. The reset branch returns early, and the others fall through to
         /// the end. Several popups are placed at the grid's top-left corner in screen coordinates
         /// and owned by the grid's window, so they open over the grid and stay in front of it.
         /// </summary>
         void customItem_ItemClick(object sender, ItemClickEventArgs e)
         {
             // Reset removes only the stored layout; it does not redraw the grid. The removed
             // settings take effect the next time a restore runs.
             if (e.Item.Name == "custItem_ResetLayout")
             {
                 if (MessageBox.Show(Properties.Resources.Str008, Properties.Resources.Str009, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                     return;
                 // With a config manager, the GridName keys are deleted; without one, the layout
                 // file is deleted, but only when a path is set and the file exists.
                 if (m_cfgGrid != null)
                     ClearLayout(m_cfgGrid);
                 else
                 {
                     if (m_LayoutFilePath != String.Empty)
                     {
                         if (File.Exists(m_LayoutFilePath))
                         {
                             File.Delete(m_LayoutFilePath);
                         }
                     }
                 }
                 MessageBox.Show(Properties.Resources.Str010, Properties.Resources.Str011);

                 // Raising this flag makes MjSaveLayout return at once, so a later save cannot
                 // write the current layout back over the reset.
                 this.m_bGridInited = true;

                 return;
             }
             if (e.Item.Name == "custItem_SetupAllowPrint")
             {
                 // The column selection dialog receives the grid itself, so it can change the
                 // grid's columns directly.
                 PrintColumnSelectWindow frmColSelWindow = new PrintColumnSelectWindow(this);
                 frmColSelWindow.Owner = Window.GetWindow(this);
                 frmColSelWindow.ShowDialog();
             }
             if (e.Item.Name == "custItem_ShowOnlySubTotal")
             {
                 // The test is only whether the filter contains "=". If the filter is empty or
                 // "[isSubTotal] <> 0", it becomes "[isSubTotal] = 0". Any filter containing "=",
                 // including one a user typed, is cleared instead.
                 if (FilterString.Contains("=") == false)
                 {
                     this.FilterString = "[isSubTotal] = 0";
                     OnShowOnlySubTotalClick(true);
                 }
                 else
                 {
                     this.FilterString = "";
                     OnShowOnlySubTotalClick(false);
                 }
             }
             if (e.Item.Name == "custItem_CancelShowOnlySubTotal")
             {
                 // Mirrors the branch above using "<>". A filter of "[isSubTotal] = 0" holds no
                 // "<>", so one click switches it to "[isSubTotal] <> 0" rather than clearing it.
                 if (FilterString.Contains("<>") == false)
                 {
                     this.FilterString = "[isSubTotal] <> 0";
                     OnCancelShowOnlySubTotalClick(true);
                 }
                 else
                 {
                     this.FilterString = "";
                     OnCancelShowOnlySubTotalClick(false);
                 }
             }
             if (e.Item.Name == "custItem_RowHeightChange")
             {
                 // The popup opens with the grid's current height value from GetRowChangedStyle.
                 // The new size is applied only if the dialog returns true.
                 MJDataGridSizePopup frmHeight = new MJDataGridSizePopup(SizeChangeType.HeightSize, GetRowChangedStyle(SizeChangeType.HeightSize));
                 Point p = PointToScreen(new Point(0.0, 0.0));
                 frmHeight.Left = p.X;
                 frmHeight.Top = p.Y;
                 frmHeight.Owner = Window.GetWindow(this);

                 if (frmHeight.ShowDialog() == true)
                 {
                     SetRowHeight(frmHeight.ChangeSize);
                 }
             }
             if (e.Item.Name == "custItem_FontSizeChange")
             {
                 MJDataGridSizePopup frmFont = new MJDataGridSizePopup(SizeChangeType.FontSize, GetRowChangedStyle(SizeChangeType.FontSize));
                 Point p = PointToScreen(new Point(0.0, 0.0));
                 frmFont.Left = p.X;
                 frmFont.Top = p.Y;
                 frmFont.Owner = Window.GetWindow(this);

                 if (frmFont.ShowDialog() == true)
                 {
                     SetRowFontSize(frmFont.ChangeSize);
                 }
             }
             if (e.Item.Name == "custItem_AlternateRowBackground")
             {
                 // When the alternate-row feature is switched off in settings, colour picking is
                 // refused with an error message and nothing changes.
                 if (Properties.Settings1.Default.AlternateRowBackgroundck == false)
                 {
                     ZalneVia.MsgBox.ShowError(Properties.Resources.Str113, "");
                     return;
                 }

                 MJDataGridAlternateRowBackgroundPopup frmColor = new MJDataGridAlternateRowBackgroundPopup(Properties.Settings1.Default.AlternateRowBackground);
                 Point p = PointToScreen(new Point(0.0, 0.0));
                 frmColor.Left = p.X;
                 frmColor.Top = p.Y;
                 frmColor.Owner = Window.GetWindow(this);

                 if (frmColor.ShowDialog() == true)
                 {
                     // The chosen colour is saved only when it differs from the stored one, so
                     // confirming an unchanged colour does not write the settings.
                     if (Properties.Settings1.Default.AlternateRowBackground != frmColor.mColor)
                     {
                         Properties.Settings1.Default.AlternateRowBackground = frmColor.mColor;
                         Properties.Settings1.Default.Save();
                     }

                     TableView view = View as TableView;
                     // The view's brush is replaced only when its colour differs from the chosen
                     // one.
                     if (((SolidColorBrush)view.AlternateRowBackground).Color != frmColor.mColor)
                     {
                         view.AlternateRowBackground = new SolidColorBrush(frmColor.mColor);
                     }
                 }
             }

             if (e.Item.Name == "custItem_AlternateRowBackgroundck") //교대 행 페인트
             {
                 MJDataGridAlternateRowBackgroundPopup frmColor = new MJDataGridAlternateRowBackgroundPopup(Properties.Settings1.Default.AlternateRowBackground);
                 frmColor.Close();   // 이 메뉴는 색 창을 띄우지 않으므로, 만든 창을 닫아 프로그램 창 목록에 남기지 않는다.
                 TableView view = View as TableView;

                 // Answering No turns the feature off. White is stored both as the painted brush
                 // and as the saved colour, and it works as the off marker.
                 if (MessageBox.Show(Properties.Resources.Str112, Properties.Resources.Str050, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                 {
                     view.AlternateRowBackground = new SolidColorBrush(Colors.White);
                     Properties.Settings1.Default.AlternateRowBackgroundck = false;
                     Properties.Settings1.Default.AlternateRowBackground= Colors.White;
                     Properties.Settings1.Default.Save();
                     return;
                 }

                 Properties.Settings1.Default.AlternateRowBackgroundck = true;

                 // 끌 때 흰색으로 저장했으면 기본색으로, 아니면 저장된 색으로 칠한다.
                 if (Properties.Settings1.Default.AlternateRowBackground == Colors.White)
                 {
                     Properties.Settings1.Default.AlternateRowBackground = (Color)ColorConverter.ConvertFromString("#FFE1F6FD"); 
                 }
                 // A white colour was stored when the feature was last switched off. Because of
                 // that, a user-chosen white is replaced by the default colour whenever the
                 // feature is switched back on.
                 view.AlternateRowBackground = new SolidColorBrush(Properties.Settings1.Default.AlternateRowBackground);

                 Properties.Settings1.Default.Save();
                 
             }

             if (e.Item.Name == "custItem_PrintOptionWindow")
             {
                 // The print option window receives the grid. Unlike the other popups, it is owned
                 // by the owner of the grid's window, not by the grid's window itself.
                 MjDataGridPrintOptionWindow frmWindow = new MjDataGridPrintOptionWindow(this);
                 Point p = PointToScreen(new Point(0.0, 0.0));
                 frmWindow.Left = p.X;
                 frmWindow.Top = p.Y;
                 frmWindow.Owner = Window.GetWindow(this).Owner;

                 frmWindow.ShowDialog();
             }

             if (e.Item.Name == "custItem_CellCopy")
             {
                 TableView view = View as TableView;
                 // Each branch flips the saved CellCopy setting only after a confirmation. It then
                 // updates the menu item's caption to the resource string that matches the new
                 // state.
                 if (Properties.Settings1.Default.CellCopy == true)
                 {
                     if (MessageBox.Show(Properties.Resources.Str117, Properties.Resources.Str051, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                         return;

                     Properties.Settings1.Default.CellCopy = false;
                     Properties.Settings1.Default.Save();
                     e.Item.Content = Properties.Resources.Str115;
                 }
                 else
                 {
                     if (MessageBox.Show(Properties.Resources.Str114, Properties.Resources.Str051, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                         return;

                     Properties.Settings1.Default.CellCopy = true;
                     Properties.Settings1.Default.Save();
                     e.Item.Content = Properties.Resources.Str116;
                 }
             }

             if (e.Item.Name == "custItem_IfRefreshDataDoesClearSort")
             {
                 // The popup receives m_cfgGrid and presumably writes the sort-reset key there. On
                 // OK, the key is read again so the field matches the stored value. A missing key
                 // reads as false.
                 MjDataGridRefreshDataClearSortPopup frmRefreshClearSort = new MjDataGridRefreshDataClearSortPopup(m_cfgGrid);
                 Point p = PointToScreen(new Point(0.0, 0.0));
                 frmRefreshClearSort.Left = p.X;
                 frmRefreshClearSort.Top = p.Y;
                 frmRefreshClearSort.Owner = Window.GetWindow(this);

                 if (frmRefreshClearSort.ShowDialog() == true)
                 {
                     m_IsRefreshDataClearSort = Boolean.Parse(m_cfgGrid.GetValue("그리드_조회_정렬초기화", false.ToString()));
                 }
             }
         }

         /// <summary>
         /// Deletes the six GridName-based keys written by MjSaveLayout and SendEmail. Name-based
         /// keys that RestoreLayout reads as fallbacks are left in place, so with IsSubNameUsed a
         /// later restore can still pick them up.
         /// </summary>
         public void ClearLayout(IConfigManager _cfgGrid)
         {
             _cfgGrid.DeleteKey(this.GridName);
             _cfgGrid.DeleteKey(this.GridName + "_DisPrinting");
             _cfgGrid.DeleteKey(this.GridName + "_RowChanged");
             _cfgGrid.DeleteKey(this.GridName + "_PrintContent");
             _cfgGrid.DeleteKey(this.GridName + "_ScaleFactor");
             _cfgGrid.DeleteKey(this.GridName + "_FScaleFactor");
         }

         /// <summary>
         /// Restores from whichever config manager was last set by SetMjStyle or ChangeLayout. If
         /// none was set, it uses the layout file.
         /// </summary>
         public void RestoreLayout()
         {
             RestoreLayout(this.m_cfgGrid);
         }

         /// <summary>
         /// Restores in three independent stages: the serialized layout, then the non-printing
         /// columns, then the row and print settings. Each stage has its own error handling, so a
         /// failure in one does not stop the next. Without a config manager, only the XML layout
         /// file is restored.
         /// </summary>
         public void RestoreLayout(IConfigManager _cfgGrid)
         {
             if (_cfgGrid != null)
             {
                 // 레이아웃
                 try
                 {
                     // When IsSubNameUsed is true, a value stored under the control's Name serves
                     // as the fallback when no GridName-keyed value exists. Otherwise, a missing
                     // key yields an empty string and that stage is skipped.
                     string sDefault = IsSubNameUsed == true ? _cfgGrid.GetValue(this.Name, String.Empty) : String.Empty;
                     String layoutString = _cfgGrid.GetValue(this.GridName, sDefault);

                     if (layoutString != String.Empty)
                     {
                         // The stored text is written into a memory stream and rewound to position
                         // 0, so RestoreLayoutFromStream reads it from the start.
                         using (MemoryStream stream = new MemoryStream())
                         {
                             StreamWriter writer = new StreamWriter(stream);
                             writer.Write(layoutString);
                             writer.Flush();
                             stream.Position = 0;

                             this.RestoreLayoutFromStream(stream);
                         }
                     }
                 }
                 catch (Exception ex)
                 {
                     GMod.ExceptionCommon(ex, true, "그리드 레이아웃 복원 오류");
                 }

                 String sDefaultDisPrinting = IsSubNameUsed == true ? _cfgGrid.GetValue(this.Name + "_DisPrinting", String.Empty) : String.Empty;

                 String printString = _cfgGrid.GetValue(this.GridName + "_DisPrinting", sDefaultDisPrinting);

                 if (printString != String.Empty)
                 {
                     // The stored list has the form "FieldA;FieldB;". The empty entry after the
                     // last semicolon ends the loop.
                     String[] arr = printString.Split(';');

                     foreach (String columnName in arr)
                     {
                         // The loop stops at the first empty entry instead of skipping it, so an
                         // empty entry in the middle drops every name after it.
                         if (columnName == String.Empty)
                             break;

                         try
                         {
                             // Field names with no matching column are ignored. An exception is
                             // reported and also stops the remaining names.
                             if (this.Columns.GetColumnByFieldName(columnName) != null)
                             {
                                 this.Columns[columnName].AllowPrinting = false;
                             }
                         }
                         catch (Exception ex)
                         {
                             GMod.ExceptionCommon(ex, true, "그리드 AllowPrinting 복원오류" + columnName);
                             break;
                         }
                     }
                 }

                 // The row-changed string holds "key=value" pairs separated by semicolons, for
                 // example "Height=24;Font=12;WorkWrap=True;PrintDate=False".
                 String sDefaultRowChanged = IsSubNameUsed == true ? _cfgGrid.GetValue(this.Name + "_RowChanged", String.Empty) : String.Empty;

                 string rowChangedString = _cfgGrid.GetValue(this.GridName + "_RowChanged", sDefaultRowChanged);

                 // Every value starts from a baseline, so keys absent from the string keep it: the
                 // SetMjStyle defaults for row height and font, and the current print options.
                 // WorkWrap and PrintDate are the exceptions and default to true.
                 double _newRowHeight = this.m_dDefaultRowHeight;
                 double _newRowFONT = this.m_dDefaultRowFont;
                 Boolean _newWorkWrap = true;
                 Double _newPrintTitleFont = this.mjdatagridprintoption.PrintTitleFont;
                 Double _newPrintHeaderFont = this.mjdatagridprintoption.PrintHeaderFont;
                 Double _newPrintHeaderFont_Left = this.mjdatagridprintoption.PrintHeaderFont_Left;
                 Double _newPrintHeaderFont_Center = this.mjdatagridprintoption.PrintHeaderFont_Center;
                 Double _newPrintHeaderFont_Right = this.mjdatagridprintoption.PrintHeaderFont_Right;                 
                 MjVerticalAlignment _newPrintVerticalAlignment = this.mjdatagridprintoption.PrintVerticalAlignment;
                 Double _newPrintTextFont = this.mjdatagridprintoption.PrintTextFont;
                 Double _newPrintLineHeight = this.mjdatagridprintoption.PrintLineHeight;
                 Boolean _newPrintDate = true;
                     

                 try
                 {
                     // An empty string splits into one empty entry, which ends the loop at once.
                     // The baselines are then applied unchanged, which resets the row size to the
                     // defaults.
                     String[] settings = rowChangedString.Split(';');

                     foreach (String setting in settings)
                     {
                         if (setting == String.Empty)
                             break;

                         // Unknown keys are ignored. A pair without "=" or a number that fails to
                         // parse throws, and the catch then skips every assignment below.
                         String[] keyValue = setting.Split('=');

                         if (keyValue[0] == "Height")
                         {
                             _newRowHeight = double.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "Font")
                         {
                             _newRowFONT = double.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "WorkWrap")
                         {
                             _newWorkWrap = Boolean.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "PrintTitleFont")
                         {
                             _newPrintTitleFont = double.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "PrintHeaderFont")
                         {
                             _newPrintHeaderFont = double.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "PrintHeaderFont_Left")
                         {
                             _newPrintHeaderFont_Left = double.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "PrintHeaderFont_Center")
                         {
                             _newPrintHeaderFont_Center = double.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "PrintHeaderFont_Right")
                         {
                             _newPrintHeaderFont_Right = double.Parse(keyValue[1]);
                         }                         
                         else if (keyValue[0] == "PrintVerticalAlignment")
                         {
                             // Only Top, Middle and Bottom are recognised. Any other text leaves
                             // the current alignment unchanged.
                             if (keyValue[1] == "Top")
                             {
                                 _newPrintVerticalAlignment = MjVerticalAlignment.Top;
                             }
                             else if (keyValue[1] == "Middle")
                             {
                                 _newPrintVerticalAlignment = MjVerticalAlignment.Middle;
                             }
                             else if (keyValue[1] == "Bottom")
                             {
                                 _newPrintVerticalAlignment = MjVerticalAlignment.Bottom;
                             }
                         }
                         else if (keyValue[0] == "PrintDate")
                         {
                             _newPrintDate = Boolean.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "PrintTextFontSize")
                         {
                             _newPrintTextFont = double.Parse(keyValue[1]);
                         }
                         else if (keyValue[0] == "PrintLineHeight")
                         {
                             _newPrintLineHeight = double.Parse(keyValue[1]);
                         }
                     }

                     // The parsed values are applied only after the whole string has parsed, so a
                     // bad entry leaves the row size and all print options untouched.
                     this.SetRowSize(_newRowHeight, _newRowFONT);
                     this.mjdatagridprintoption.WorkWrap = _newWorkWrap;
                     this.mjdatagridprintoption.PrintTitleFont = _newPrintTitleFont;
                     this.mjdatagridprintoption.PrintHeaderFont = _newPrintHeaderFont;
                     this.mjdatagridprintoption.PrintHeaderFont_Left = _newPrintHeaderFont_Left;
                     this.mjdatagridprintoption.PrintHeaderFont_Center = _newPrintHeaderFont_Center;
                     this.mjdatagridprintoption.PrintHeaderFont_Right = _newPrintHeaderFont_Right;                     
                     this.mjdatagridprintoption.PrintVerticalAlignment = _newPrintVerticalAlignment;
                     this.mjdatagridprintoption.PrintDate = _newPrintDate;
                     this.mjdatagridprintoption.PrintTextFont = _newPrintTextFont;
                     this.mjdatagridprintoption.PrintLineHeight = _newPrintLineHeight;
                 }
                 catch (Exception ex)
                 {
                     GMod.ExceptionCommon(ex, true, "그리드 RowChanged 복원오류");
                 }
             }
             else
             {
                 // Without a config manager, a missing file path is reported to the user. A path
                 // whose file does not exist yet is silently accepted.
                 if (m_LayoutFilePath == String.Empty)
                 {
                     MessageBox.Show(Properties.Resources.Str012);
                     return;
                 }

                 if (File.Exists(m_LayoutFilePath) == false)
                 {
                     return;
                 }

                 try
                 {
                     this.RestoreLayoutFromXml(m_LayoutFilePath);
                 }
                 catch (Exception ex)
                 {
                     GMod.ExceptionCommon(ex, true ,"");
                 }
             }
         }

         /// <summary>
         /// Takes no config manager, so layout storage falls back to the file path that
         /// UpdateLayoutFilePath sets from the window.
         /// </summary>
         public void SetMjStyle(Control _win, MjDataGridStyle _eStyle, CustomSummaryType _useCustomSummary = CustomSummaryType.None, Boolean _isRestoreLayout = true, String _configFileSuffix = null, Boolean _isReLoad = false, Boolean _isMoveColumnTabKey=true)
         {
             SetMjStyle(null, _win, _eStyle, _useCustomSummary, _isRestoreLayout, _configFileSuffix, _isReLoad, _isMoveColumnTabKey);
         }

         public void SetMjStyle(IConfigManager _cfgGrid, Control _win, MjDataGridStyle _eStyle, CustomSummaryType _useCustomSummary = CustomSummaryType.None, Boolean _isRestoreLayout = true, String _configFileSuffix = null, Boolean _isReLoad = false, Boolean _isMoveColumnTabKey = true)
         {
             // Runs the builder-based setup with a default builder. When the summary type is
             // Normal, it then adds the custom summary handler; the builder overloads never add
             // it.
             SetMjStyle(_cfgGrid, _win, _eStyle, new MjDataGridStyleBuilder(), _isRestoreLayout, _configFileSuffix, _isReLoad, _isMoveColumnTabKey);

             if (_useCustomSummary == CustomSummaryType.Normal)
             {
                 CustomSummary += new CustomSummaryEventHandler(MjDataGrid_CustomSummary);
             }
         }

         public void SetMjStyle(Control _win, MjDataGridStyle _eStyle, MjDataGridStyleBuilder _builder, Boolean _isRestoreLayout = true, String _configFileSuffix = null, Boolean _isReLoad = false, Boolean _isMoveColumnTabKey = true)
         {
             SetMjStyle(null, _win, _eStyle, _builder, _isRestoreLayout, _configFileSuffix, _isReLoad, _isMoveColumnTabKey);
         }

         /// <summary>
         /// Main setup. It must run before any save or restore, because it sets the default row
         /// size, the config source and the default-layout snapshot those rely on.
         /// </summary>
         public void SetMjStyle(IConfigManager _cfgGrid, Control _win, MjDataGridStyle _eStyle, MjDataGridStyleBuilder _builder, Boolean _isRestoreLayout = true, String _configFileSuffix = null, Boolean _isReLoad = false, Boolean _isMoveColumnTabKey = true)
         {
             // Builder values at or below the thresholds are treated as unset. For example, a row
             // height of 18 or 20 becomes 22 while 24 is kept, and a font size of 8 becomes 12
             // while 10 is kept.
             if (_builder.DefaultRowHeight > 20)
             {
                 this.m_dDefaultRowHeight = _builder.DefaultRowHeight;
             }
             else
             {
                 this.m_dDefaultRowHeight = 22;               
             }

             if (_builder.DefaultFontSzie > 8)
             {
                 this.m_dDefaultRowFont = _builder.DefaultFontSzie;
             }
             else
             {
                 this.m_dDefaultRowFont = 12;
             }
             
             m_cfgGrid = _cfgGrid;
             m_isRestoreLayout = _isRestoreLayout;
             m_eStyle = _eStyle;
             this.m_mjGridMenuStyle = _builder.mjGridMenuStyle;
             TableView view = this.View as TableView;

             // The layout is captured before any saved layout is restored, so RestoreDefaultLayout
             // returns to the grid's initial state. Truncating the stream first keeps an earlier
             // snapshot from being mixed into a new one when setup runs again.
             if (m_defaultLayoutStream == null)
                m_defaultLayoutStream = new MemoryStream();
             m_defaultLayoutStream.SetLength(0);     // 다시 부를 때는 앞의 레이아웃을 바꾸어 쓴다.
             this.SaveLayoutToStream(m_defaultLayoutStream);

             // In report and single-select styles, row focus is not moved automatically.
             if (_eStyle == MjDataGridStyle.ReportStyle || _eStyle == MjDataGridStyle.SingleSelectStyle)
                 view.AutoMoveRowFocus = false;

             if (_eStyle == MjDataGridStyle.EditStyle)
             {
                 view.ShownEditor += view_ShownEditor;
             }


             // Saved layouts are restored only when a window is supplied and restoring is
             // requested. The serializer filters are attached only in that case.
             if (_win != null && m_isRestoreLayout)
             {
                 foreach (GridColumn column in this.Columns)
                 {
                     // Each column only lets its width, visible index and visibility through the
                     // DevExpress layout serializer.
                     column.AddHandler(DXSerializer.AllowPropertyEvent, new
                      AllowPropertyEventHandler(column_AllowProperty));
                 }
                 // Every grid-level property is excluded from serialization, so a saved layout
                 // carries only the column properties allowed above.
                 this.AddHandler(DXSerializer.AllowPropertyEvent, new
                  AllowPropertyEventHandler(grid_AllowProperty));

                 // The file path is resolved before RestoreLayout, because the file fallback needs
                 // it when m_cfgGrid is null.
                 UpdateLayoutFilePath(_win, _configFileSuffix);
                 RestoreLayout();
             }

             // The saved application-wide colour is used, not a per-grid value.
             if (_builder.UseAlternatingRows)
             {
                 view.AlternateRowBackground = new SolidColorBrush(Properties.Settings1.Default.AlternateRowBackground);
                 m_bUseAlternatingRows = true;
             }

             // A reload leaves the column and band menus alone, which avoids customizing them a
             // second time.
             if (_isReLoad == false)
             {
                 ColumnMenuCustomize();
                 BandMenuCustomize();
             }

             // The sort-reset option is read only from a config manager. Without one, the field
             // keeps its existing value.
             if (m_cfgGrid != null)
                 m_IsRefreshDataClearSort = Boolean.Parse(m_cfgGrid.GetValue("그리드_조회_정렬초기화", false.ToString()));
             m_IsMoveColumnTabKey = _isMoveColumnTabKey;
         }

         /// <summary>
         /// Switches to another config source and reapplies everything stored there. Later saves
         /// also go to the new source.
         /// </summary>
         public void ChangeLayout(IConfigManager _cfgGrid)
         {
             m_cfgGrid = _cfgGrid;
             RestoreLayout(this.m_cfgGrid);
         }
         // view의 layout을 초기상태로 돌림
         public void RestoreDefaultLayout()
         {
             if (m_defaultLayoutStream == null)
             {
                 MessageBox.Show("그리드 기본 레이아웃 복원 실패!");
                 return;
             }

             try
             {
                 // The snapshot stream is shared across calls, so it must be rewound before each
                 // read.
                 m_defaultLayoutStream.Position = 0;
                 this.RestoreLayoutFromStream(m_defaultLayoutStream);
             }
             catch (Exception ex)
             {
                 GMod.ExceptionCommon(ex, true, "");
             }

             // The snapshot carries no print flags, so printing is turned back on for every
             // visible column listed in the column chooser. Hidden or chooser-excluded columns
             // keep their current flag.
             foreach (GridColumn column in this.Columns)
             {
                 if (column.AllowPrinting == false && column.Visible == true && column.ShowInColumnChooser == true)
                 {
                     column.AllowPrinting = true;
                 }
             }
         }
  

         #endregion

         #region 레이아웃 관련 메서드들
         public void MjSaveLayout()
         {
             MjSaveLayout(this.m_cfgGrid);
         }

         /// <summary>
         /// Saves nothing before the grid is loaded or after a reset. With a config manager, the
         /// layout, the non-printing columns and the row and print settings go to three keys.
         /// Otherwise, the XML file is used.
         /// </summary>
         public void MjSaveLayout(IConfigManager _cfgGrid)
         {
             if (this.m_bGridInited || this.IsLoaded == false)
                 return;

             if (_cfgGrid != null)
             {
                 String str = GetLayoutString();

                 // The layout key is written only when serialization produced text and that text
                 // differs from m_sLoadedLayout. The other two keys are written on every save.
                 if(str != String.Empty && str != this.m_sLoadedLayout)
                 {
                     _cfgGrid.SetValue(this.GridName, str);
                 }

                 _cfgGrid.SetValue(this.GridName + "_DisPrinting", GetDisAllowPrintingString());
                 // GetRowChangedStyle(SaveString) provides the leading part of the string. The
                 // remaining keys must match the names RestoreLayout parses; note that
                 // PrintTextFont is stored under "PrintTextFontSize".
                 _cfgGrid.SetValue(this.GridName + "_RowChanged", GetRowChangedStyle(SizeChangeType.SaveString) + ";WorkWrap=" + this.mjdatagridprintoption.WorkWrap.ToString() + ";PrintTitleFont=" + this.mjdatagridprintoption.PrintTitleFont.ToString() + ";PrintHeaderFont=" + this.mjdatagridprintoption.PrintHeaderFont.ToString() +
                     ";PrintHeaderFont_Left=" + this.mjdatagridprintoption.PrintHeaderFont_Left.ToString() + ";PrintHeaderFont_Center=" + this.mjdatagridprintoption.PrintHeaderFont_Center.ToString() + ";PrintHeaderFont_Right=" + this.mjdatagridprintoption.PrintHeaderFont_Right.ToString() +
                     ";PrintVerticalAlignment=" + this.mjdatagridprintoption.PrintVerticalAlignment.ToString() + ";PrintDate=" + this.mjdatagridprintoption.PrintDate.ToString() + ";PrintTextFontSize=" + this.mjdatagridprintoption.PrintTextFont.ToString() + ";PrintLineHeight=" + this.mjdatagridprintoption.PrintLineHeight.ToString());
             }
             else
             {
                 // Without a config manager and without a path, the user is told and nothing is
                 // saved.
                 if (m_LayoutFilePath == String.Empty)
                 {
                     MessageBox.Show(Properties.Resources.Str012);
                     return;
                 }

                 try
                 {
                     this.SaveLayoutToXml(m_LayoutFilePath);
                 }
                 catch (Exception ex)
                 {
                     GMod.ExceptionCommon(ex, true, "");
                 }
             }
         }

         /// <summary>
         /// Serializes the layout to memory and reads it back as text. If serialization fails, the
         /// error is reported and an empty string is returned, which MjSaveLayout then declines to
         /// store.
         /// </summary>
         private String GetLayoutString()
         {
             String layoutString = String.Empty;

             try
             {
                 using (MemoryStream stream = new MemoryStream())
                 {
                     this.SaveLayoutToStream(stream);
                     stream.Position = 0;

                     using (StreamReader sr = new StreamReader(stream))
                     {
                         layoutString = sr.ReadToEnd();
                     }
                 }
             }
             catch (Exception ex)
             {
                 GMod.ExceptionCommon(ex, true, "");
             }

             return layoutString;
         }

         /// <summary>
         /// Builds "FieldA;FieldB;" from columns whose printing is off, in the order the Columns
         /// collection returns them. The trailing semicolon is what RestoreLayout's empty-entry
         /// stop relies on.
         /// </summary>
         private String GetDisAllowPrintingString()
         {
             String disPrintString = String.Empty;

             foreach (GridColumn column in this.Columns)
             {
                // When IsPrintNoColumn is true, the RowNumber column is listed whenever its
                // printing is off, even if it is hidden. Every other column, and RowNumber
                // otherwise, is listed only if it is visible and shown in the column chooser.
                if(  this.IsPrintNoColumn == true )
                {
                    if( column.FieldName == "RowNumber" )
                    {
                        if (column.AllowPrinting == false )//AllowPrinting 출력 여부
                        {
                            disPrintString += column.FieldName + ";";
                        }
                    }
                    else if (column.AllowPrinting == false && column.Visible == true && column.ShowInColumnChooser == true)//AllowPrinting 출력 여부
                    {
                        disPrintString += column.FieldName +";";
                    }
                }
                else if (column.AllowPrinting == false && column.Visible == true && column.ShowInColumnChooser == true)
                {
                    disPrintString += column.FieldName + ";";
                }

             }

             return disPrintString;
         }

         /// <summary>
         /// Attached as the column-level AllowProperty filter in SetMjStyle. Returning true only
         /// for these three properties confines column layout data to widths, order and visibility.
         /// </summary>
         private void column_AllowProperty(object sender, AllowPropertyEventArgs e)
         {
             e.Allow = e.DependencyProperty == BaseColumn.ActualWidthProperty ||
              e.DependencyProperty == BaseColumn.VisibleIndexProperty ||
              e.DependencyProperty == BaseColumn.VisibleProperty;
         }

         /// <summary>
         /// Attached at grid level in SetMjStyle to keep every grid property out of the layout.
         /// </summary>
         private void grid_AllowProperty(object sender, AllowPropertyEventArgs e)
         {
             e.Allow = false;
         }


         #endregion

         #region E-Mail
         /// <summary>
         /// Builds a report from the grid's items with the current print options and writes it as
         /// HTML to _filePath. It reads m_cfgGrid directly, so it relies on a config manager having
         /// been set.
         /// </summary>
         public void SendEmail(MjDataGridPrintContent cont, String _filePath)
         {            
             Boolean isScaleFactorDifferent = false; //ScaleFactor 판단
             
             // The print option values are converted to Single through their string form, because
             // the report content fields are Single.
             Single CellFontSize = GMod.ConvertToFloat(this.mjdatagridprintoption.PrintTextFont.ToString());
             Single CellHeightSize = GMod.ConvertToFloat(this.mjdatagridprintoption.PrintLineHeight.ToString());
             Single TitleFontSize = GMod.ConvertToFloat(this.mjdatagridprintoption.PrintTitleFont.ToString());
             Single HeaderFontSize = GMod.ConvertToFloat(this.mjdatagridprintoption.PrintHeaderFont.ToString());
             Single HeaderFontSizeLeft = GMod.ConvertToFloat(this.mjdatagridprintoption.PrintHeaderFont_Left.ToString());
             Single HeaderFontSizeCenter = GMod.ConvertToFloat(this.mjdatagridprintoption.PrintHeaderFont_Center.ToString());
             Single HeaderFontSizeRight = GMod.ConvertToFloat(this.mjdatagridprintoption.PrintHeaderFont_Right.ToString());

             cont = GetPrintContent(cont, m_cfgGrid);//리포트의 구성요소들

             // Scale factors stored as "0" (or missing and defaulted to "0") mean "none saved".
             // The Name-keyed values are fallbacks only when IsSubNameUsed is true.
             String sDefaultScaleFactor = IsSubNameUsed == true ? m_cfgGrid.GetValue(this.Name + "_ScaleFactor", "0") : "0";
             cont.fScaleFactor = float.Parse(m_cfgGrid.GetValue(this.GridName + "_ScaleFactor", sDefaultScaleFactor));

             String sDefaultFirstScaleFactor = IsSubNameUsed == true ? m_cfgGrid.GetValue(this.Name + "_FScaleFactor", "0") : "0";
             cont.fFristScaleFactor = float.Parse( m_cfgGrid.GetValue(this.GridName + "_FScaleFactor", sDefaultFirstScaleFactor) );

             List<GridColumn> listGC = new List<GridColumn>();

             // The flag is held for as long as the cell values are temporarily changed for the
             // report. The finally block restores both the values and the flag.
             isCellValueChangedNotEvent = true;

             try
             {
             // Passing true changes the affected cells for output and collects them in listGC. The
             // finally block passes false with the same list to put them back.
             MaskP2TypeDivision_100(listGC, true);//Division type 출력시 100으로 변경




             cont.CellFontSize = CellFontSize;
             cont.CellHeightSize = CellHeightSize;
             cont.bWorkWrap = this.mjdatagridprintoption.WorkWrap;
             cont.TitleFontSize = TitleFontSize;
             cont.Vertical = this.mjdatagridprintoption.PrintVerticalAlignment;
             cont.AutoFitToPagesWidth = 0; //가로 출력시 가로 폭을 한페이지에 넣기를 끔



             MjDataReportHelper repHelper = new MjDataReportHelper();
             // The report helper receives the grid's horizontal merge rows and field names, so the
             // report reproduces those merged cells.
             repHelper.SetHorizontalMerges(horizontalMergeRows, horizontalStandardMergeColFieldNames, horizontalMergeColFieldNames);

             // The border width is raised to at least 2; wider borders are kept.
             if (cont.xrBorder.Width < 2 )
             {
                 cont.xrBorder.Width = 2;
             }   

             XtraReport rep = repHelper.GenerateReport(this, this.ItemsSource, cont);

             // Building the document gives the report its own scale factor, which the saved values
             // are then compared against.
             rep.CreateDocument(false);

             // The saved first scale factor is compared with the report's own factor as text. For
             // example, saved "0.8" and computed 0.8 count as the same; saved "0" or a computed
             // 0.75 count as different.
             if (cont.fFristScaleFactor != 0)
             {
                 if (cont.fFristScaleFactor.ToString() != rep.PrintingSystem.Document.ScaleFactor.ToString() )
                 {
                     isScaleFactorDifferent = true;
                 }
             }
             else
             {
                 isScaleFactorDifferent = true;
             }

             // When they match, the saved working factor (if non-zero) is applied. When they
             // differ, the report's factor is stored as the new first factor and the document
             // keeps it for now.
             if (!isScaleFactorDifferent)
             {
                 if (cont.fScaleFactor != 0)
                 {
                     rep.PrintingSystem.Document.ScaleFactor = cont.fScaleFactor;
                 }
             }
             else
             {
                 this.m_cfgGrid.SetValue(this.GridName + "_FScaleFactor", rep.PrintingSystem.Document.ScaleFactor.ToString());
             }

             SetScaleFactor(rep, m_cfgGrid);//ScalFactor를 한페이지에 모두 걸리게 설정

             // The export runs inside the try, so the finally block restores the cells whether or
             // not it succeeds.
             rep.ExportToHtml(_filePath);
             }
             finally
             {
             // 보고서 생성이나 내보내기에 실패해도 셀 값과 셀 변경 이벤트를 되돌린다.
             MaskP2TypeDivision_100(listGC, false);

             isCellValueChangedNotEvent = false;
             }
         }
         #endregion
    }
}
