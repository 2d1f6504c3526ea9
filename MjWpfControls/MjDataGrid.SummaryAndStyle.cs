/*
 * Computes a DevExpress grid's footer totals by hand, and adjusts row height and font size, cell
 * and column colors, column visibility, focus and Enter-driven selection. The custom summary
 * handler keeps running state in instance fields across the grid's Start, Calculate and Finalize
 * calls for total items. That state holds a plain sum and count, an amount-over-quantity average,
 * and a box, bowl and piece breakdown of per-product piece counts. Each row size change builds a
 * new row style on top of the current one, and SetRowHeight and SetRowFontSize read the current
 * values back from that style and may call each other to keep height and font matched through two
 * parallel lookup arrays. Cell colors change only rendered cell elements, while column colors go
 * through a new column cell style.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ZalneVia;
using DevExpress;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using DevExpress.Xpf.Printing;
using System.Windows.Controls;
using DevExpress.Xpf.Grid.Themes;
using DevExpress.Xpf.Utils.Themes;
using DevExpress.Utils;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Utils;

namespace MjWpfControls
{
    public partial class MjDataGrid : GridControl
    {
        #region B.Event

        /// <summary>
        /// Handles total summaries only: group summaries and an empty grid return without setting a
        /// value. Shared fields carry state between calls. Start clears the plain sum and count,
        /// each Calculate call adds one row, and Finalize writes the result and clears the average
        /// and box accumulators. A row counts only if it passes the isSubTotal test, and only if it
        /// is selected when isRowSelectedSummary is set.
        /// </summary>
        private void MjDataGrid_CustomSummary(object sender, CustomSummaryEventArgs e)
        {
            if (e.IsGroupSummary)
                return;
            if (this.VisibleRowCount == 0)
                return;

            if (e.IsTotalSummary)
            {
                // Fields listed in noneCalcFieldNames report 0 at every stage and never reach the
                // accumulation below.
                if (noneCalcFieldNames != null)
                {
                    GridSummaryItem gridSummaryItem = e.Item as GridSummaryItem;
                    if (noneCalcFieldNames.Contains(gridSummaryItem.FieldName))
                    {
                        e.TotalValue = 0;
                        return;
                    }
                }

                // The running sum and count are single fields shared by every summary item, so
                // each item's pass restarts them here. The price-average accumulators are reset at
                // Finalize, and the box totals at row 0 and at Finalize.
                if (e.SummaryProcess == CustomSummaryProcess.Start)
                {
                    e.TotalValue = 0;
                    sumVal = 0;
                    iSumCount = 0;
                }
                if (e.SummaryProcess == CustomSummaryProcess.Calculate)
                {
                    // With an isSubTotal value present, a row counts if the value is "0".
                    // Otherwise it counts only when the filter string contains "<>". Under the
                    // exact text "[isSubTotal] <> 0" only rows with "1" count, and under any other
                    // "<>" filter every such row counts. Example: "2" with no filter is skipped,
                    // and "1" under "[isSubTotal] <> 0" is counted.
                    if (this.GetCellValue(e.RowHandle, "isSubTotal") != null)
                    {
                        string sVal = this.GetCellValue(e.RowHandle, "isSubTotal").ToString();

                        bool isValue = false;
                        if (!sVal.Equals(string.Empty) && sVal.Equals("0"))
                        {
                            isValue = true;
                        }
                        else
                        {
                            if (this.FilterString.Contains("<>"))
                            {
                                if (this.FilterString.Contains("[isSubTotal] <> 0"))
                                {
                                    if (!sVal.Equals(string.Empty) && sVal.Equals("1"))
                                    {
                                        isValue = true;
                                    }
                                }
                                else
                                {
                                    isValue = true;
                                }
                            }
                        }
                        if (isValue)
                        {
                            string sFieldName = (e.Item as GridSummaryItem).FieldName;
                            int rowHandle = e.RowHandle;

                            // With isRowSelectedSummary set, unselected rows return early and add
                            // nothing to the sum, the price average or the box breakdown.
                            if (isRowSelectedSummary && !this.View.IsRowSelected(e.RowHandle))
                                return;

                            if (e.FieldValue != null && e.FieldValue.ToString() != "")
                            {
                                sumVal = sumVal + Convert.ToDouble(e.FieldValue); //총합
                                iSumCount++;
                            }

                            // m_PriceAverage holds the amount column, the quantity column and the
                            // summary field, in that order. Only the item on field [2] adds the
                            // row's amount and quantity, read from the underlying DataRow. Both
                            // m_bPercent cases add the same way, and the times-100 scaling is
                            // applied only at Finalize.
                            if (m_PriceAverage != null)
                            {
                                if (sFieldName == m_PriceAverage[2])
                                {
                                    DataRowView curRow = e.Row as DataRowView;

                                    if (curRow != null)
                                    {
                                        if (m_bPercent)
                                        {
                                            m_dTotalAmount += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[0]]);
                                            m_dTotalQty += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[1]]);
                                        }
                                        else
                                        {
                                            m_dTotalAmount += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[0]]);
                                            m_dTotalQty += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[1]]);
                                        }
                                    }
                                }
                            }

                            // The box breakdown runs only during the summary item on
                            // m_sBoxColumnNames[0]. The bowl and piece items read the totals it
                            // leaves behind when they finalize. Consecutive rows with the same
                            // pcode have their pieces (m_sTotalColumnName) pooled. Each run is
                            // split into boxes and bowls using the pack sizes in
                            // m_sPackColumnNames[0] and [1], when pcode changes and again at the
                            // closing row.
                            if (m_sBoxColumnNames != null)
                            {
                                if (sFieldName == m_sBoxColumnNames[0])
                                {
                                    DataRowView curRow = e.Row as DataRowView;
                                    // In this branch the closing flush happens at handle
                                    // VisibleRowCount - 2, one row before the last visible row. In
                                    // the branch for rows without an isSubTotal value, it happens
                                    // at VisibleRowCount - 1.
                                    if (e.RowHandle == this.VisibleRowCount - 2)
                                    {
                                        // 앞 행과 상품이 다르면, 앞 상품의 박스·볼 수를 먼저 (앞 상품의 입수로) 계산한다.
                                        if (e.RowHandle > 0 && m_iPcode != GMod.ConvertToInt(curRow.Row["pcode"]))
                                        {
                                            // Split example with 30 pieces, box pack 12 and bowl
                                            // pack 5: boxes = Truncate(30 / 12) = 2, bowls =
                                            // Truncate((30 - 24) / 5) = 1, and leftover pieces =
                                            // 30 - 24 - 5 = 1. A zero pack size skips its
                                            // division, so that count stays at the 0 left by the
                                            // last reset.
                                            if (m_dBoxPackQty != 0)
                                                m_dBoxQty = Math.Truncate(m_dPieceQty / m_dBoxPackQty);

                                            if (m_dBowlPackQty != 0)
                                                m_dBowlQty = Math.Truncate((m_dPieceQty - (m_dBoxQty * m_dBoxPackQty)) / m_dBowlPackQty);

                                            m_dPieceQty = m_dPieceQty - (m_dBoxQty * m_dBoxPackQty) - (m_dBowlQty * m_dBowlPackQty);

                                            m_dTotalBoxQty += m_dBoxQty;
                                            m_dTotalBowlQty += m_dBowlQty;

                                            // Leftover pieces enter the piece total only when the
                                            // product has a box or bowl pack size. With both at 0,
                                            // its pieces appear in no total.
                                            if (m_dBoxPackQty != 0 || m_dBowlPackQty != 0)
                                                m_dTotalPieceQty += m_dPieceQty;

                                            // Clearing the per-product counters lets the current
                                            // row start its own run.
                                            m_dBoxQty = 0;
                                            m_dBowlQty = 0;
                                            m_dPieceQty = 0;
                                        }

                                        // The closing row's own pieces are then added and split
                                        // with its own pack sizes, which ends the final run.
                                        m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);

                                        m_dBoxPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[0]]);
                                        m_dBowlPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[1]]);

                                        if (m_dBoxPackQty != 0)
                                            m_dBoxQty = Math.Truncate(m_dPieceQty / m_dBoxPackQty);

                                        if (m_dBowlPackQty != 0)
                                            m_dBowlQty = Math.Truncate((m_dPieceQty - (m_dBoxQty * m_dBoxPackQty)) / m_dBowlPackQty);

                                        m_dPieceQty = m_dPieceQty - (m_dBoxQty * m_dBoxPackQty) - (m_dBowlQty * m_dBowlPackQty);

                                        m_dTotalBoxQty += m_dBoxQty;
                                        m_dTotalBowlQty += m_dBowlQty;

                                        if (m_dBoxPackQty != 0 || m_dBowlPackQty != 0)
                                            m_dTotalPieceQty += m_dPieceQty;

                                        // Pack sizes are cleared too, so nothing from this pass
                                        // carries into the next. The grand totals wait for
                                        // Finalize.
                                        m_dBoxQty = 0;
                                        m_dBoxPackQty = 0;
                                        m_dBowlQty = 0;
                                        m_dBowlPackQty = 0;
                                        m_dPieceQty = 0;
                                    }
                                    else
                                    {
                                        // Row 0 opens a new pass. It clears the grand totals and
                                        // starts the first run with this row's pieces, pack sizes
                                        // and pcode. The piece count is added to rather than set,
                                        // so it relies on the previous pass having zeroed
                                        // m_dPieceQty.
                                        if (e.RowHandle == 0)
                                        {
                                            m_dTotalBoxQty = 0;
                                            m_dTotalBowlQty = 0;
                                            m_dTotalPieceQty = 0;

                                            m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);

                                            m_dBoxPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[0]]);
                                            m_dBowlPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[1]]);

                                            m_iPcode = GMod.ConvertToInt(curRow.Row["pcode"]);
                                        }
                                        else
                                        {
                                            // A new pcode closes the previous run with the
                                            // previous product's pack sizes, then loads this
                                            // product's pack sizes, pieces and pcode. Rows with
                                            // the same pcode that are not adjacent form separate
                                            // runs, and each is truncated on its own.
                                            if (m_iPcode != GMod.ConvertToInt(curRow.Row["pcode"]))
                                            {
                                                if (m_dBoxPackQty != 0)
                                                    m_dBoxQty = Math.Truncate(m_dPieceQty / m_dBoxPackQty);

                                                if (m_dBowlPackQty != 0)
                                                    m_dBowlQty = Math.Truncate((m_dPieceQty - (m_dBoxQty * m_dBoxPackQty)) / m_dBowlPackQty);

                                                m_dPieceQty = m_dPieceQty - (m_dBoxQty * m_dBoxPackQty) - (m_dBowlQty * m_dBowlPackQty);

                                                m_dTotalBoxQty += m_dBoxQty;
                                                m_dTotalBowlQty += m_dBowlQty;

                                                if (m_dBoxPackQty != 0 || m_dBowlPackQty != 0)
                                                    m_dTotalPieceQty += m_dPieceQty;

                                                m_dBoxQty = 0;
                                                m_dBowlQty = 0;
                                                m_dPieceQty = 0;

                                                m_dBoxPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[0]]);
                                                m_dBowlPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[1]]);

                                                m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);

                                                m_iPcode = GMod.ConvertToInt(curRow.Row["pcode"]);
                                            }
                                            else
                                            {
                                                // Same product as the previous row: only the piece
                                                // count grows, and the split waits until the run
                                                // ends.
                                                m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Rows with no isSubTotal value skip the subtotal test but otherwise take
                        // the same steps as above: the selection check, the plain sum, the price
                        // average and the box breakdown.
                        string sFieldName = (e.Item as GridSummaryItem).FieldName;
                        int rowHandle = e.RowHandle;

                        if (isRowSelectedSummary && !this.View.IsRowSelected(e.RowHandle))
                            return;

                        if (e.FieldValue != null && e.FieldValue.ToString() != "")
                        {
                            sumVal = sumVal + Convert.ToDouble(e.FieldValue); //총합
                            iSumCount++;
                        }

                        if (m_PriceAverage != null)
                        {
                            if (sFieldName == m_PriceAverage[2])
                            {
                                DataRowView curRow = e.Row as DataRowView;

                                if (curRow != null)
                                {
                                    if (m_bPercent)
                                    {
                                        m_dTotalAmount += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[0]]);
                                        m_dTotalQty += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[1]]);
                                    }
                                    else
                                    {
                                        m_dTotalAmount += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[0]]);
                                        m_dTotalQty += GMod.ConvertToDouble(curRow.Row[m_PriceAverage[1]]);
                                    }
                                }
                            }
                        }

                        if (m_sBoxColumnNames != null)
                        {
                            if (sFieldName == m_sBoxColumnNames[0])
                            {
                                DataRowView curRow = e.Row as DataRowView;
                                // Here the closing row is handle VisibleRowCount - 1, the final
                                // visible row.
                                if (e.RowHandle == this.VisibleRowCount - 1)
                                {
                                    // 앞 행과 상품이 다르면, 앞 상품의 박스·볼 수를 먼저 (앞 상품의 입수로) 계산한다.
                                    if (e.RowHandle > 0 && m_iPcode != GMod.ConvertToInt(curRow.Row["pcode"]))
                                    {
                                        if (m_dBoxPackQty != 0)
                                            m_dBoxQty = Math.Truncate(m_dPieceQty / m_dBoxPackQty);

                                        if (m_dBowlPackQty != 0)
                                            m_dBowlQty = Math.Truncate((m_dPieceQty - (m_dBoxQty * m_dBoxPackQty)) / m_dBowlPackQty);

                                        m_dPieceQty = m_dPieceQty - (m_dBoxQty * m_dBoxPackQty) - (m_dBowlQty * m_dBowlPackQty);

                                        m_dTotalBoxQty += m_dBoxQty;
                                        m_dTotalBowlQty += m_dBowlQty;

                                        if (m_dBoxPackQty != 0 || m_dBowlPackQty != 0)
                                            m_dTotalPieceQty += m_dPieceQty;

                                        m_dBoxQty = 0;
                                        m_dBowlQty = 0;
                                        m_dPieceQty = 0;
                                    }

                                    m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);

                                    m_dBoxPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[0]]);
                                    m_dBowlPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[1]]);

                                    if (m_dBoxPackQty != 0)
                                        m_dBoxQty = Math.Truncate(m_dPieceQty / m_dBoxPackQty);

                                    if (m_dBowlPackQty != 0)
                                        m_dBowlQty = Math.Truncate((m_dPieceQty - (m_dBoxQty * m_dBoxPackQty)) / m_dBowlPackQty);

                                    m_dPieceQty = m_dPieceQty - (m_dBoxQty * m_dBoxPackQty) - (m_dBowlQty * m_dBowlPackQty);

                                    m_dTotalBoxQty += m_dBoxQty;
                                    m_dTotalBowlQty += m_dBowlQty;

                                    if (m_dBoxPackQty != 0 || m_dBowlPackQty != 0)
                                        m_dTotalPieceQty += m_dPieceQty;

                                    m_dBoxQty = 0;
                                    m_dBoxPackQty = 0;
                                    m_dBowlQty = 0;
                                    m_dBowlPackQty = 0;
                                    m_dPieceQty = 0;
                                }
                                else
                                {
                                    // As in the branch above, row 0 clears the grand totals and
                                    // starts the first run.
                                    if (e.RowHandle == 0)
                                    {
                                        m_dTotalBoxQty = 0;
                                        m_dTotalBowlQty = 0;
                                        m_dTotalPieceQty = 0;

                                        m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);

                                        m_dBoxPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[0]]);
                                        m_dBowlPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[1]]);

                                        m_iPcode = GMod.ConvertToInt(curRow.Row["pcode"]);
                                    }
                                    else
                                    {
                                        if (m_iPcode != GMod.ConvertToInt(curRow.Row["pcode"]))
                                        {
                                            if (m_dBoxPackQty != 0)
                                                m_dBoxQty = Math.Truncate(m_dPieceQty / m_dBoxPackQty);

                                            if (m_dBowlPackQty != 0)
                                                m_dBowlQty = Math.Truncate((m_dPieceQty - (m_dBoxQty * m_dBoxPackQty)) / m_dBowlPackQty);

                                            m_dPieceQty = m_dPieceQty - (m_dBoxQty * m_dBoxPackQty) - (m_dBowlQty * m_dBowlPackQty);

                                            m_dTotalBoxQty += m_dBoxQty;
                                            m_dTotalBowlQty += m_dBowlQty;

                                            if (m_dBoxPackQty != 0 || m_dBowlPackQty != 0)
                                                m_dTotalPieceQty += m_dPieceQty;

                                            m_dBoxQty = 0;
                                            m_dBowlQty = 0;
                                            m_dPieceQty = 0;

                                            m_dBoxPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[0]]);
                                            m_dBowlPackQty = GMod.ConvertToDouble(curRow.Row[m_sPackColumnNames[1]]);

                                            m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);

                                            m_iPcode = GMod.ConvertToInt(curRow.Row["pcode"]);
                                        }
                                        else
                                        {
                                            m_dPieceQty += GMod.ConvertToDouble(curRow.Row[m_sTotalColumnName]);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                else if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                {
                    // Later checks overwrite earlier ones, so a field matching the price-average
                    // or box settings reports that value instead of the sum or mean.
                    GridSummaryItem item = e.Item as GridSummaryItem;

                    // Columns listed in m_totalSummaryCustomTypeCalcAvgColumns report the mean of
                    // non-empty values: 10, 20 and an empty cell give 30 / 2 = 15. With nothing
                    // counted, the sum, 0, is reported.
                    if (m_totalSummaryCustomTypeCalcAvgColumns != null && m_totalSummaryCustomTypeCalcAvgColumns.Contains(item.FieldName) && iSumCount > 0)
                    {
                        e.TotalValue = sumVal / iSumCount;
                    }
                    else
                    {
                        e.TotalValue = sumVal; //총합
                    }

                    // This is a weighted price: total amount over total quantity, times 100 when
                    // m_bPercent is set. Amount 5000 and quantity 40 give 125, or 12500 as a
                    // percent. With quantity 0 the earlier value stays, and both accumulators are
                    // cleared either way.
                    if (m_PriceAverage != null)
                    {
                        if (item.FieldName == m_PriceAverage[2])
                        {
                            if (m_dTotalQty != 0)
                            {
                                e.TotalValue = (m_dTotalAmount / m_dTotalQty);
                                if (m_bPercent)
                                {
                                    e.TotalValue = (m_dTotalAmount / m_dTotalQty) * 100;
                                }
                            }

                            m_dTotalAmount = 0;
                            m_dTotalQty = 0;
                        }
                    }

                    // Each of the three box fields reports its grand total and clears it. Those
                    // totals come from the box item's Calculate pass, so that pass has to run
                    // before these items finalize.
                    if (m_sBoxColumnNames != null)
                    {
                        if (item.FieldName == m_sBoxColumnNames[0])
                        {
                            e.TotalValue = m_dTotalBoxQty;
                            m_dTotalBoxQty = 0;
                        }
                        if (item.FieldName == m_sBoxColumnNames[1])
                        {
                            e.TotalValue = m_dTotalBowlQty;
                            m_dTotalBowlQty = 0;
                        }
                        if (item.FieldName == m_sPieceColumnName)
                        {
                            e.TotalValue = m_dTotalPieceQty;
                            m_dTotalPieceQty = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first total summary item whose FieldName equals the given name and returns the
        /// grid's computed value for it. Returns null when TotalSummary is null or nothing matches.
        /// </summary>
        public object GetTotalSummaryValue2(string sFeildName)
        {
            if (TotalSummary == null)
                return null;

            for (int i = 0; i < TotalSummary.Count; i++)
            {
                if (TotalSummary[i].FieldName == sFeildName)
                {
                    return GetTotalSummaryValue(TotalSummary[i]);
                }
            }

            return null;
        }

        #endregion

        #region C.Row Style

        /// <summary>
        /// Returns a new, unapplied RowControl style, since WPF seals a style once it is in use and
        /// setters can no longer be added to it. Without a RowControl RowStyle, the new style is
        /// based on the theme row style. Otherwise it is based on the current RowStyle and also
        /// copies its setters. Each call therefore adds one BasedOn level, and the setter list
        /// grows by whatever the caller adds.
        /// </summary>
        private Style GetRowStyle(TableView _tv)
        {
            Style rowStyle;
            int iIdx = 0;
            if (_tv.RowStyle == null || _tv.RowStyle.TargetType != typeof(RowControl))
            {
                Style style = CreateRowStyle();
                rowStyle = new Style(typeof(RowControl), style);
            }
            else
            {
                rowStyle = new Style(typeof(RowControl), _tv.RowStyle);
                iIdx = _tv.RowStyle.Setters.Count;
                if (iIdx > 0)
                {
                    for (int i = 0; i < iIdx; i++)
                    {
                        rowStyle.Setters.Add(_tv.RowStyle.Setters[i]);
                    }
                }
            }
            return rowStyle;
        }

        /// <summary>
        /// Builds an empty RowControl style based on the theme's grid row style. TryFindResource
        /// returns null when the key is missing, which leaves BasedOn unset.
        /// </summary>
        private Style CreateRowStyle()
        {
            Style style = new Style();
            style.TargetType = typeof(RowControl);
            GridRowThemeKeyExtension key = new GridRowThemeKeyExtension() { ResourceKey = GridRowThemeKeys.RowStyle };
            style.BasedOn = this.TryFindResource(key) as Style;     // 테마의 행 스타일을 바탕으로 한다.
            return style;    
        }

        /// <summary>
        /// Sets the row height, then looks up the font paired with that height. If that font is
        /// smaller than the current one, the font is reduced to it. With a pair of height 20 and
        /// font 12, setting height 20 while the font is 14 drops the font to 12.
        /// </summary>
        public void SetRowHeight(double _size)
        {
            TableView tv = (TableView)this.View;
            Style rowStyle = GetRowStyle(tv);
            rowStyle.Setters.Add(new Setter() { Property = RowControl.HeightProperty, Value = _size });
            tv.RowStyle = rowStyle;

            double fontSize = GetNormalFontSize(_size);
            double nowFontSize = GMod.ConvertToDouble(GetRowChangedStyle(SizeChangeType.FontSize));
            if (fontSize < nowFontSize)
            {
               SetRowFontSize(fontSize);
            }
        }

        /// <summary>
        /// Sets the font size, then enlarges the row height when the height paired with this font
        /// exceeds the current height. A font not in the table pairs with 0, so the height is left
        /// alone. The two methods can call each other, each only when the paired value passes the
        /// current one.
        /// </summary>
        public void SetRowFontSize(double _size)
        {
            TableView tv = (TableView)this.View;
            Style rowStyle = GetRowStyle(tv);
            rowStyle.Setters.Add(new Setter() { Property = Control.FontSizeProperty, Value = _size });
            tv.RowStyle = rowStyle;

            double heightSize = GetNormalHeightSize(_size);
            double nowHeightSize = GMod.ConvertToDouble(GetRowChangedStyle(SizeChangeType.HeightSize));
            if (heightSize > nowHeightSize)
            {                
                SetRowHeight(heightSize);
            }
        }

        /// <summary>
        /// Sets height and font together in one new style, with no pairing check between them.
        /// </summary>
        public void SetRowSize(double _heightSize, double _fontSize)
        {
            TableView tv = (TableView)this.View;
            Style rowStyle = GetRowStyle(tv);
            rowStyle.Setters.Add(new Setter() { Property = RowControl.HeightProperty, Value = _heightSize });
            rowStyle.Setters.Add(new Setter() { Property = Control.FontSizeProperty, Value = _fontSize });
            tv.RowStyle = rowStyle;
        }

        /// <summary>
        /// Reads the current row height and font size back from the row style's setters, defaulting
        /// to 20 and 12 when none is present. With several setters for one property, the loop keeps
        /// the last one, which is the newest one appended by the methods above. Returns either
        /// number alone, or "Height=h;Font=f" for saving.
        /// </summary>
        public string GetRowChangedStyle(SizeChangeType _type = SizeChangeType.SaveString, TableView _tv = null)
        {
            TableView tv;
            if (_tv == null)
                tv = (TableView)this.View;
            else
                tv = _tv;
            double dHSize = 20;
            double dFSize = 12;
            int iIdx = (tv.RowStyle == null) ? 0 : tv.RowStyle.Setters.Count;
            if (iIdx > 0)
            {
                for (int i = 0; i < iIdx; i++)
                {
                    Setter rsetter = (Setter)tv.RowStyle.Setters[i];
                    if(rsetter.Property == RowControl.HeightProperty)
                        dHSize = (double)rsetter.Value;
                    else if(rsetter.Property == Control.FontSizeProperty)
                        dFSize = (double)rsetter.Value;
                }
            }

            switch (_type)
            {
                case SizeChangeType.HeightSize:                    
                    return dHSize.ToString();
                case SizeChangeType.FontSize:
                    return dFSize.ToString();
                default:
                    return "Height=" + dHSize + ";Font=" + dFSize;
            }
        }

        /// <summary>
        /// Finds the height at the same index as an exact font size, treating m_dfontSizes and
        /// m_dHeightSizes as parallel arrays. It returns 0 when there is no exact match.
        /// </summary>
        public double GetNormalHeightSize(double _fontSize)
        {
            double result = 0;

            for (int i = 0; i < m_dfontSizes.Length; i++)
            {
                if (_fontSize == m_dfontSizes[i])
                {
                    result = m_dHeightSizes[i];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a height to a font by index in the parallel arrays. It checks, in order, an exact
        /// match, a height below the first entry, the last entry, and a height between two entries,
        /// which takes the lower entry's font. With heights 20, 25, 30 and fonts 12, 14, 16: height
        /// 27 gives 14, height 15 gives 12 and height 35 gives 16. The between test expects heights
        /// in ascending order.
        /// </summary>
        public double GetNormalFontSize(double _heightSize)
        {
            double result = 0;

            for (int i = 0; i < m_dHeightSizes.Length; i++)
            {
                if (_heightSize == m_dHeightSizes[i])
                {
                    result = m_dfontSizes[i];
                    break;
                }
                else if (_heightSize < m_dHeightSizes[0])
                {
                    result = m_dfontSizes[0];
                    break;
                }
                else if (i == m_dHeightSizes.Length - 1)
                {
                    result = m_dfontSizes[m_dHeightSizes.Length - 1];
                    break;
                }
                else if (_heightSize > m_dHeightSizes[i] && _heightSize < m_dHeightSizes[i + 1])
                {
                    result = m_dfontSizes[i];
                    break;
                }
            }

            return result;
        }  
        #endregion

        #region D.Cell Color

        /// <summary>
        /// Colors one rendered cell element directly rather than through a style. When no
        /// LightweightCellEditor is found for that row and column, nothing changes.
        /// </summary>
        public void SetCellColor(int _rowHandle, string _fieldName, Brush _backColor, Brush _foreColor)
        {
            LightweightCellEditor cell = View.GetCellElementByRowHandleAndColumn(_rowHandle, Columns[_fieldName]) as LightweightCellEditor;
            if (cell == null)
                return;
            cell.Foreground = _foreColor;
            cell.Background = _backColor;
        }

        /// <summary>
        /// Uses the same lookup as SetCellColor but changes only the background.
        /// </summary>
        public void SetCellBackColor(int _rowHandle, string _fieldName, Brush _backColor)
        {
            LightweightCellEditor cell = View.GetCellElementByRowHandleAndColumn(_rowHandle, Columns[_fieldName]) as LightweightCellEditor;
            if (cell == null)
                return;
            cell.Background = _backColor;
        }

        /// <summary>
        /// Uses the same lookup as SetCellColor but changes only the foreground.
        /// </summary>
        public void SetCellForeColor(int _rowHandle, string _fieldName, Brush _foreColor)
        {
            LightweightCellEditor cell = View.GetCellElementByRowHandleAndColumn(_rowHandle, Columns[_fieldName]) as LightweightCellEditor;
            if (cell == null)
                return;
            cell.Foreground = _foreColor;
        }

        /// <summary>
        /// Returns a new LightweightCellEditor style based on the column's CellStyle, or on the
        /// theme's lightweight cell style when the column has none. Unlike TryFindResource,
        /// FindResource throws when the key is missing.
        /// </summary>
        private Style GetCellStyle(GridColumn _column)
        {
            Style cellStyle;
            if (_column.CellStyle == null)
            {
                GridRowThemeKeyExtension key = new GridRowThemeKeyExtension() { ResourceKey = GridRowThemeKeys.LightweightCellStyle };
                cellStyle = (Style)this.FindResource(key);
            }
            else
            {
                cellStyle = _column.CellStyle;
            }
            return new Style(typeof(LightweightCellEditor), cellStyle);
        }

        /// <summary>
        /// Replaces the column's cell style with one that adds background and foreground setters
        /// over the previous style. Earlier column colors remain underneath as BasedOn levels.
        /// </summary>
        public void SetColumnColor(string _fieldName, Brush _backColor, Brush _foreColor)
        {
            Style cellStyle = GetCellStyle(Columns[_fieldName]);
            cellStyle.Setters.Add(new Setter { Property = LightweightCellEditor.BackgroundProperty, Value = _backColor });
            cellStyle.Setters.Add(new Setter { Property = Control.ForegroundProperty, Value = _foreColor });
            Columns[_fieldName].CellStyle = cellStyle;
        }

        public void SetColumnBackColor(string _fieldName, Brush _backColor)
        {
            Style cellStyle = GetCellStyle(Columns[_fieldName]);
            cellStyle.Setters.Add(new Setter { Property = LightweightCellEditor.BackgroundProperty, Value = _backColor });
            Columns[_fieldName].CellStyle = cellStyle;
        }

        public void SetColumnForeColor(string _fieldName, Brush _foreColor)
        {
            Style cellStyle = GetCellStyle(Columns[_fieldName]);
            cellStyle.Setters.Add(new Setter { Property = Control.ForegroundProperty, Value = _foreColor });
            Columns[_fieldName].CellStyle = cellStyle;
        }
        #endregion

        #region E.Column Func

        /// <summary>
        /// Hiding also removes the column from printing and the column chooser, and passing false
        /// restores all three.
        /// </summary>
        public void SetColumnHidden(string _columnName, bool _isHidden = true)
        {
            Columns[_columnName].Visible = !_isHidden;
            Columns[_columnName].AllowPrinting = !_isHidden;
            Columns[_columnName].ShowInColumnChooser = !_isHidden;
        }

        #endregion

        #region F.Refresh Data 후 업무 관련 함수

        //TabStop이 true인 첫번째 컬럼을 반환
        public GridColumn GetFirstTabColumn(IsTabStopColumnDelegate _isTabStopColumn)
        {
            // Walks Columns in collection order and returns the first visible column the delegate
            // accepts, or null when none qualifies.
            foreach (var col in Columns)
            {
                if (col.Visible && _isTabStopColumn(col.FieldName))
                    return col;
            }
            return null;
        }

        /// <summary>
        /// Puts focus and the editor back on the validated cell from a 50 ms DispatcherTimer tick,
        /// which runs after the current validation call has returned. The timer stops on its first
        /// tick, so the move happens once.
        /// </summary>
        public void StayCurrentCell(GridCellValidationEventArgs e)
        {
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(50);
            timer.Start();
            timer.Tick += (sender, args) =>
            {
                timer.Stop();
                CurrentColumn = e.Column;
                View.FocusedRowHandle = e.RowHandle;
                View.ShowEditor();
            };
        }

        /// <summary>
        /// Moves the selection along with focus while Enter is down or IsEnterKeyPressed is set:
        /// the row above the new focused row is unselected and the focused row is selected. Nothing
        /// happens when the new item is null or the focused row is already selected.
        /// </summary>
        public void RowChangedSelection(CurrentItemChangedEventArgs e)
        {
            if (!Keyboard.IsKeyDown(Key.Enter) && !IsEnterKeyPressed)
                return;

            if (e.NewItem == null || View.IsRowSelected(View.FocusedRowHandle))
                return;

            if (e.OldItem != null)
            {
                // The row one handle above the focused row is taken as the previously focused one,
                // which matches a move down by a single row.
                int handle = View.FocusedRowHandle - 1;
                if (handle != int.MinValue)
                    UnselectItem(handle);
            }
            SelectItem(View.FocusedRowHandle);
        }

        public void SetPrintOptonSettings()
        {
        }
        #endregion

        /// <summary>
        /// Returns the selected data rows in ascending row-handle order rather than selection
        /// order. Group rows are dropped, and null is returned when GetSelectedRowHandles returns
        /// null.
        /// </summary>
        public System.Collections.IList SortedSelectedItems
        {
            get
            {
                int[] handles = GetSelectedRowHandles();
                if (handles == null) return null;
                Array.Sort(handles);
                List<object> items = new List<object>();
                foreach (int handle in handles)
                {
                    if (!IsGroupRowHandle(handle))
                        items.Add(GetRow(handle));
                }
                return items;
            }
        }
    }
}
