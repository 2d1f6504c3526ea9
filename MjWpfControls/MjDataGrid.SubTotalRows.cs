/*
 * Inserts subtotal and grand-total rows directly into a DataTable and marks each row's role in an
 * "isSubTotal" column: 0 for data rows, 1 for subtotal rows and 2 for the grand-total row. The
 * single-key and multi-key methods walk the rows once in order, keeping running sums and non-empty
 * counts for the current group. When a grouping value changes they insert a subtotal row at that
 * index, and after the last row they add one more for the final group. A group is only a run of
 * consecutive rows with equal key values, so rows should arrive ordered by those keys. The
 * grand-total method adds up every row not marked 1 and appends one row at the end, with each
 * method wrapping its edits in the grid's BeginDataUpdate/EndDataUpdate.
 */
using System;
using System.Data;
using System.Windows;

namespace MjWpfControls
{
    public partial class MjDataGrid : DevExpress.Xpf.Grid.GridControl
    {
        ///소계 넣기
        public void AddSubTotalRowSingleIndicate(DataTable _table, string _indiCatorColumnName, string[] _sumColumnName, string _printText = "[소계]",
            string _printTextColumnName = "", bool _bTextAddYn = false,string[] _sColDataCopys=null,string[] _printTextArray=null, string[] _avgColumnNames = null, string _passCalcColumnName = "", object _passCalcValue = null
            , string[] _BoxColumnNames = null, string[] _PackColumnNames = null, string _PieceColumnName = "", string _TotalCoulmnName = "")
        {
            // Holds the label text built from the last data row of a finished group; it is reset
            // to empty after each use, so each subtotal starts fresh.
            string sTitle = string.Empty;

            // Only the untouched default label is swapped for the localized resource Str047, and
            // only when a culture other than ko-KR is set; a label passed by the caller is kept as
            // is.
            if (_printText == "[소계]" && Properties.Resources.Culture != null
            && Properties.Resources.Culture.Name != "ko-KR")
            {
                _printText = Properties.Resources.Str047;
            }

            // Both checks show a message box and return before the table is touched. An empty sum
            // array is accepted only when average columns are given.
            if (_sumColumnName.Length == 0 && _avgColumnNames == null)
            {
                MessageBox.Show("합계를 보여줄 컬럼명이 없습니다.\n\n합계를 낼 칼럼명을 인자로 넘겨주세요.");
                return;
            }
            if (_indiCatorColumnName == string.Empty)
            {
                MessageBox.Show("소계를 구분할 컬럼명이 입력되지 않았습니다.\n\n다시 셋팅해주세요.");
                return;
            }

            //isSubTotal 추가
            if (!_table.Columns.Contains("isSubTotal"))
            {
                // When the marker column is new, every existing row holds DBNull, whose ToString
                // is an empty string. The checks below therefore treat such rows as data rows, not
                // subtotals.
                DataColumn column = new DataColumn("isSubTotal", typeof(Int32));
                _table.Columns.Add(column);
            }

            // Without an explicit label column, the label goes into the grouping key column
            // itself.
            if (_printTextColumnName == string.Empty)
            {
                _printTextColumnName = _indiCatorColumnName;
            }

            


            // The marker column has already been added by this point, even for an empty table.
            if (_table.Rows.Count == 0)
                return;

            // rowcnt must grow with every insert inside the loop; otherwise the original rows
            // pushed down by InsertAt would fall past the loop's end.
            int rowcnt = _table.Rows.Count;
            // formerkind is the key of the group being summed; it starts from the first row and
            // changes only at a break.
            String formerkind = _table.Rows[0][_indiCatorColumnName].ToString();
            int i = 0;
            // Counts the data rows summed since the last group break, and is reset at each break.
            // Together with oneline it decides whether a subtotal row is inserted at all.
            int countmadebefore = 0;


            // Sums and averages share one set of arrays: indexes below _sumColumnName.Length are
            // sums, and the rest are averages. For example, sums {"qty","amt"} with averages
            // {"price"} give count 3, and index 2 is divided by its count.
            int count = _sumColumnName.Length;
            if (_avgColumnNames != null)
            {
                count += _avgColumnNames.Length;
            }
            string[] sumname = new string[count];
            double[] sumtotal = new double[count];
            // Per-column count of non-empty values summed in the current group; it is the divisor
            // for the average columns.
            int[] sumtotalavg = new int[count];
            // subBoxNum, subPackNum and subSaveBox hold the unit breakdown of subTotalNum.
            // subTotalNum is the running value of _TotalCoulmnName, and subSavePack and
            // subSavePiece hold the two size values read from _PackColumnNames of the latest
            // summed row.
            double subBoxNum = 0;
            double subPackNum = 0;            
            double subTotalNum = 0;
            double subSaveBox = 0,subSavePack=0, subSavePiece=0;

            for (int j = 0; j < count; j++)
            {
                if (j < _sumColumnName.Length)
                {
                    sumname[j] = _sumColumnName[j];
                }
                else
                {
                    sumname[j] = _avgColumnNames[j - _sumColumnName.Length];
                }
                sumtotalavg[j] = 0;
            }

            string[] sPrintTextArray = _printTextArray;
            // Every path after this point reaches EndDataUpdate, so the grid is told once about
            // all inserts; the early returns above happen before it.
            base.BeginDataUpdate();
            for (i = 0; i < rowcnt; i++)
            {
                // Rows already marked as subtotals, for example by an earlier call, are skipped
                // entirely. They are neither summed nor used to detect a key change.
                if (_table.Rows[i]["isSubTotal"].ToString() == "1")
                    continue;

                // An empty formerkind never triggers a break; the else branch instead adopts the
                // first non-empty key it meets.
                if (formerkind != string.Empty && formerkind != _table.Rows[i][_indiCatorColumnName].ToString())
                {
                    DataRow subtotalrow = _table.NewRow();

                    // Writes the finished group's values and clears the accumulators. Average
                    // example: amounts 10, empty, 20 give a sum of 30 over a count of 2, so 15 is
                    // written.
                    for (int j = 0; j < sumtotal.Length; j++)
                    {
                        double wantedvalue = 0;
                        if (j < _sumColumnName.Length)
                            wantedvalue = sumtotal[j];
                        else
                        {
                            if (sumtotalavg[j] > 0)
                                wantedvalue = sumtotal[j] / sumtotalavg[j];
                        }
                        subtotalrow[sumname[j]] = wantedvalue;
                        sumtotal[j] = 0;
                        sumtotalavg[j] = 0;
                    }

                    // With exactly two summed data rows and oneline false, the row built above is
                    // discarded and nothing is inserted. The new key is adopted, and stepping i
                    // back makes the loop re-read the current row as the new group's first row.
                    if (countmadebefore == 2 && !oneline)
                    {
                        countmadebefore = 0;
                        formerkind = _table.Rows[i][_indiCatorColumnName].ToString();                        
                        i--;    // 이 행은 다음 소계의 첫 행이므로 다시 읽어 합계에 넣는다.
                        continue;
                    }
                    else
                    {
                        countmadebefore = 0;
                        // Uses non-short-circuit &, which gives the same result as && here.
                        // Without _bTextAddYn the label is just _printText.
                        if (_printTextColumnName != "" & _bTextAddYn)
                        {
                            // The title comes from row i-1, the last data row of the finished
                            // group. Because sTitle is normally empty here, any non-empty label
                            // value differs from it, so the listed columns are joined with spaces:
                            // values "East" and "A" give "East A". If the label value is empty,
                            // that empty value is taken.
                            if (sPrintTextArray != null && sPrintTextArray.Length > 0)
                            {
                                if (sTitle != _table.Rows[i - 1][_printTextColumnName].ToString())
                                {
                                    for (int xx = 0; xx < sPrintTextArray.Length; xx++)
                                    {
                                        if (!string.IsNullOrEmpty(sTitle))
                                        {
                                            sTitle += " ";
                                        }
                                        sTitle += _table.Rows[i - 1][sPrintTextArray[xx]].ToString();
                                    }
                                }
                                else
                                {
                                    sTitle = _table.Rows[i - 1][_printTextColumnName].ToString();
                                }
                            }
                            else
                            {
                                sTitle = _table.Rows[i - 1][_printTextColumnName].ToString();
                            }
                        }
                        else
                        {
                            sTitle = string.Empty;
                        }
                        formerkind = _table.Rows[i][_indiCatorColumnName].ToString();
                        // With _printText "Subtotal" and title "East A", the label becomes
                        // "Subtotal - {East A}"; an empty title leaves just "Subtotal".
                        if (sTitle == "")
                        {
                            subtotalrow[_printTextColumnName] = _printText;
                        }
                        else
                        {
                            subtotalrow[_printTextColumnName] = _printText + " - {" + sTitle + "}";
                            sTitle = string.Empty;
                        }
                        // When the label column is comp_name, the comp_alias column, if present,
                        // gets the same label.
                        if (_printTextColumnName == "comp_name" && _table.Columns.Contains("comp_alias"))
                        {
                            subtotalrow["comp_alias"] = _printText;
                        }


                        // The subtotal takes index i, pushing the new group's first row to i+1.
                        // After rowcnt++, the loop's i++ lands on that row, and because formerkind
                        // already holds its key it is summed into the new group.
                        _table.Rows.InsertAt(subtotalrow, i);
                        rowcnt++;
                        _table.Rows[i]["isSubTotal"] = "1";
                        // Copies each listed column's non-empty value from the last data row of
                        // the finished group (i-1) into the subtotal row; empty values are left
                        // blank.
                        if (_sColDataCopys != null)
                        {
                            foreach (string sTmp in _sColDataCopys)
                            {
                                if (i > 0 && _table.Rows[i - 1][sTmp].ToString() != "")
                                {
                                    _table.Rows[i][sTmp] = _table.Rows[i - 1][sTmp];
                                }
                            }
                        }
                    }
                    
                }
                else
                {
                    // 첫 행의 구분값이 비어 있었으면, 값이 있는 첫 행의 값으로 구분한다.
                    if (formerkind == string.Empty)
                        formerkind = _table.Rows[i][_indiCatorColumnName].ToString();

                    // A row whose pass column value differs from _passCalcValue is skipped, with
                    // both compared as strings, so a null _passCalcValue becomes an empty string.
                    // The skipped row stays in its group but is not summed, not counted and not
                    // marked 0.
                    if (_passCalcColumnName != "" && _table.Columns.Contains(_passCalcColumnName) && _table.Rows[i][_passCalcColumnName].ToString() != Convert.ToString(_passCalcValue))
                    {
                        continue;
                    }

                    // Reads the two size values from _PackColumnNames[0] and [1], with an empty
                    // cell read as 0. Non-empty text goes through Double.Parse with the current
                    // culture and must be numeric.
                    if (_PackColumnNames != null)
                    {
                        if (_table.Rows[i][_PackColumnNames[0]].ToString() == "")
                        {
                            subSavePack = 0;
                        }
                        else
                        {
                            subSavePack = Double.Parse(_table.Rows[i][_PackColumnNames[0]].ToString());
                        }

                        if (_table.Rows[i][_PackColumnNames[1]].ToString() == "")
                        {
                            subSavePiece = 0;
                        }
                        else
                        {
                            subSavePiece = Double.Parse(_table.Rows[i][_PackColumnNames[1]].ToString());
                        }
                    }


                    // Only non-empty cells add to the sum and the count, so an empty cell lowers
                    // neither an average's numerator nor its divisor.
                    for (int j = 0; j < sumtotal.Length; j++)
                    {
                        if (_table.Rows[i][sumname[j]].ToString() != string.Empty)
                        {
                            sumtotal[j] += Double.Parse(_table.Rows[i][sumname[j]].ToString());
                            sumtotalavg[j]++;

                            // subTotalNum follows the running sum of the total column within the
                            // current group.
                            if (sumname[j] == _TotalCoulmnName)
                            {
                                subTotalNum = sumtotal[j];
                            }

                            // After the last column of a row, and only if that cell was non-empty,
                            // the total is split into units. Example: total 27 with sizes 10 and 3
                            // gives 2, then truncate(7/3)=2, then remainder 27-20-6=1. These
                            // values overwrite the sums at the indexes of _BoxColumnNames[0], [1]
                            // and _PieceColumnName, so those names must be among the summed
                            // columns.
                            if (j == (sumtotal.Length -1))
                            {
                                if (subSavePack != 0)
                                {
                                    subBoxNum = Math.Truncate(subTotalNum / subSavePack);
                                    sumtotal[Array.IndexOf(sumname, _BoxColumnNames[0])] = subBoxNum;
                                }
                                    
                                if (subSavePiece != 0)
                                {
                                    subPackNum = Math.Truncate((subTotalNum - subSavePack * subBoxNum) / subSavePiece);
                                    sumtotal[Array.IndexOf(sumname, _BoxColumnNames[1])] = subPackNum;
                                }
                                   
                                if (subSavePack != 0 || subSavePiece != 0)
                                {
                                    subSaveBox = subTotalNum - (subSavePack * subBoxNum) - (subSavePiece * subPackNum);
                                    sumtotal[Array.IndexOf(sumname, _PieceColumnName)] = subSaveBox;
                                }
                            }
                        }
                        // Marks the row as a data row, so a later grand total counts it.
                        _table.Rows[i]["isSubTotal"] = "0";
                    }
                    // Incremented once per summed data row; rows skipped by the pass filter do not
                    // count.
                    ++countmadebefore;
                }
            }

            // The loop can only end with i equal to rowcnt, so this block always adds the final
            // group's subtotal, which no key change follows.
            if (i == rowcnt)
            {
                DataRow subrow = _table.NewRow();

                // The same two-row rule as in the loop: values are computed into subrow, but the
                // method ends the data update and returns without inserting it.
                if (countmadebefore == 2 && !oneline)
                {
                    for (int j = 0; j < sumtotal.Length; j++)
                    {
                        double wantedvalue = 0;
                        if (j < _sumColumnName.Length)
                            wantedvalue = sumtotal[j];
                        else
                        {
                            if (sumtotalavg[j] > 0)
                                wantedvalue = sumtotal[j] / sumtotalavg[j];
                        }
                        subrow[sumname[j]] = wantedvalue;
                    }

                    countmadebefore = 0;

                    base.EndDataUpdate();
                    return;
                }

                // The title is built the same way as at a break, from the table's last row (i-1).
                if (_printTextColumnName != "" & _bTextAddYn)
                {
                    if (sPrintTextArray != null && sPrintTextArray.Length > 0)
                    {
                        if (sTitle != _table.Rows[i - 1][_printTextColumnName].ToString())
                        {
                            for (int xx = 0; xx < sPrintTextArray.Length; xx++)
                            {
                                if (!string.IsNullOrEmpty(sTitle))
                                {
                                    sTitle += " ";
                                }
                                sTitle += _table.Rows[i-1][sPrintTextArray[xx]].ToString();
                            }                            
                        }
                        else
                        {                      
                            sTitle = _table.Rows[i - 1][_printTextColumnName].ToString();
                        }
                    }
                    else
                    {                      
                        sTitle = _table.Rows[i-1][_printTextColumnName].ToString();
                    }
                }
                else
                {
                    sTitle = string.Empty;
                }

                if (sTitle == "")
                {
                    subrow[_printTextColumnName] = _printText;
                }
                else
                {
                    subrow[_printTextColumnName] = _printText + " - {" + sTitle + "}";
                    sTitle = string.Empty;
                }
                if (_printTextColumnName == "comp_name" && _table.Columns.Contains("comp_alias"))
                {
                    subrow["comp_alias"] = _printText;
                }

                // Recomputes the unit breakdown from the final values for the last subtotal. When
                // neither size is set, all three parts are zeroed so the override below writes 0.
                if (subSavePack != 0)
                {
                    subBoxNum = Math.Truncate(subTotalNum / subSavePack);
                }

                if (subSavePiece != 0)
                {
                    subPackNum = Math.Truncate((subTotalNum - subSavePack * subBoxNum) / subSavePiece);
                }

                if (subSavePack != 0 || subSavePiece != 0)
                {
                    subSaveBox = subTotalNum - (subSavePack * subBoxNum) - (subSavePiece * subPackNum);
                }
                else
                {
                    subSaveBox = 0;
                    subBoxNum=0;
                    subPackNum=0;
                }
                
                

                // Writes sums and averages, then overwrites the box, pack and piece columns with
                // the breakdown, but only when _BoxColumnNames is given.
                for (int j = 0; j < sumtotal.Length; j++)
                {
                    double wantedvalue = 0;

                    if (j < _sumColumnName.Length)
                        wantedvalue = sumtotal[j];
                    else
                    {
                        if (sumtotalavg[j] > 0)
                            wantedvalue = sumtotal[j] / sumtotalavg[j];
                    }
                    subrow[sumname[j]] = wantedvalue;

                    if (_BoxColumnNames != null)
                    {
                        if (sumname[j] == _BoxColumnNames[0])
                        {
                            subrow[sumname[j]] = subBoxNum;

                        }
                        else if (sumname[j] == _BoxColumnNames[1])
                        {
                            subrow[sumname[j]] = subPackNum;
                        }
                        else if (sumname[j] == _PieceColumnName)
                        {
                            subrow[sumname[j]] = subSaveBox;
                        }
                    }
                    
                }

                // i equals rowcnt here, so InsertAt appends at the end of the table.
                _table.Rows.InsertAt(subrow, i);
                _table.Rows[i]["isSubTotal"] = "1";


                // Copies non-empty values of the listed columns from the table's last data row
                // into the final subtotal.
                if (_sColDataCopys != null && i > 0)
                {
                    foreach (string sTmp in _sColDataCopys)
                    {
                        if (_table.Rows[i-1][sTmp].ToString() != "")
                        {
                            _table.Rows[i][sTmp] = _table.Rows[i - 1][sTmp];
                        }
                    }
                }
            }
            base.EndDataUpdate();
        }

        

        ///소계 넣기
        public void AddSubTotalRowMutliIndicate(DataTable _table, string[] _indiCatorColumnName, string[] _sumColumnName, string _printText = "[소계]",
            string _printTextColumnName = "",string _sAddCol="",string _sAddData = "",bool _bAddKey = false,string _sHiddenKey = "",string[] _avgColumnNames = null, string _passCalcColumnName = ""
            , object _passCalcValue = null,bool _bChltmdansYn=false,string[] _sColDataCopys=null)
        {
            // sAddKey holds the ";"-joined key values of the current group; it is written into the
            // _sHiddenKey column of that group's subtotal row.
            string sTitle = string.Empty;
            string sAddKey = string.Empty;
            int i3 = 0;

            // Same default-label localization as above, using Str047.
            if (_printText == "[소계]" && Properties.Resources.Culture != null
            && Properties.Resources.Culture.Name != "ko-KR")
            {
                _printText = Properties.Resources.Str047;
            }

            if (_sumColumnName.Length == 0 && _avgColumnNames == null)
            {
                MessageBox.Show("합계를 보여줄 컬럼명이 없습니다.\n\n합계를 낼 칼럼명을 인자로 넘겨주세요.");
                return;
            }
            // With an empty key array there is nothing to group by, so the method reports it and
            // returns.
            if (_indiCatorColumnName.Length == 0)
            {
                MessageBox.Show("소계를 구분할 컬럼명이 입력되지 않았습니다.\n\n다시 셋팅해주세요.");
                return;
            }

            //isSubTotal 추가
            if (!_table.Columns.Contains("isSubTotal"))
            {
                DataColumn column = new DataColumn("isSubTotal", typeof(Int32));
                _table.Columns.Add(column);
            }

            if (_printTextColumnName == string.Empty)
            {
                // The label defaults to the first key column.
                _printTextColumnName = _indiCatorColumnName[0];
            }


            if (_table.Rows.Count == 0)
                return;

            int rowcnt = _table.Rows.Count;

            // One stored value per key column, taken from the first row; together they identify
            // the current group.
            string[] formerkind = new string[_indiCatorColumnName.Length];
            for (int ix = 0; ix < _indiCatorColumnName.Length; ix++)
            {
                formerkind[ix] = _table.Rows[0][_indiCatorColumnName[ix]].ToString();
            }

            //그룹묶는 키이름 만들기
            if (_bAddKey)
            {
                // Keys "A" and "X" give "A;X". A leading empty value adds no separator, so "" and
                // "X" give "X".
                sAddKey = string.Empty;
                foreach (string sFormerKind in formerkind)
                {
                    if (sAddKey == "")
                    {
                        sAddKey = sFormerKind;
                    }
                    else
                    {
                        sAddKey = sAddKey + ";" + sFormerKind;
                    }
                }
            }

            int i = 0;


            // Same layout as above: sum columns first, then average columns.
            int count = _sumColumnName.Length;
            if (_avgColumnNames != null)
            {
                count += _avgColumnNames.Length;
            }
            string[] sumname = new string[count];
            double[] sumtotal = new double[count];
            int[] sumtotalavg = new int[count];

            for (int j = 0; j < count; j++)
            {
                if (j < _sumColumnName.Length)
                {
                    sumname[j] = _sumColumnName[j];
                }
                else
                {
                    sumname[j] = _avgColumnNames[j - _sumColumnName.Length];
                }
                sumtotalavg[j] = 0;

            }
            // stadd is the text written into _sAddCol of each subtotal row. For the literal
            // "ledgerreportuc;dealnum;remarks_m" it starts empty and is filled from the remarks_m
            // column of the group's data rows.
            string stadd = _sAddData;
            if (_sAddData == "ledgerreportuc;dealnum;remarks_m")
            {
                stadd = "";
            }

            int icount = 0;


            base.BeginDataUpdate();
            for (i = 0; i < rowcnt; i++)
            {

                // Set when any key column shows a new non-empty value, which closes the current
                // group.
                bool bStartNSum = false;

                //맨위로가면서 이전 로우와 것이 달라지면 소계 계산 시작
                if (_table.Columns.Contains("isPreBalance") && i > 0 && GMod.ConvertToInt(_table.Rows[i - 1]["isPreBalance"]) > 0)
                {
                    // When the previous row has a positive isPreBalance, the stored keys are reset
                    // to this row's values, so this row cannot open a break.
                    for (int sCntArr = 0; sCntArr < _indiCatorColumnName.Length; sCntArr++)
                    {
                        formerkind[sCntArr] = _table.Rows[i][_indiCatorColumnName[sCntArr]].ToString();
                    }                    
                }

                // Checks key columns from last to first and stops at the first change. An empty
                // cell never counts as a change: stored ("A","X") against row ("A","") is no
                // break.
                i3 = _indiCatorColumnName.Length - 1;
                for (; i3 >= 0; i3--)
                {
                    if (formerkind[i3] != _table.Rows[i][_indiCatorColumnName[i3]].ToString() && _table.Rows[i][_indiCatorColumnName[i3]].ToString() != string.Empty)
                    {
                        bStartNSum = true;
                        break;
                    }
                }

                if (bStartNSum == true)
                {
                    // Break rows right after a positive isPreBalance row, and rows already marked
                    // as subtotals, are skipped without updating the stored keys.
                    if (_table.Columns.Contains("isPreBalance") && GMod.ConvertToInt(_table.Rows[i - 1]["isPreBalance"]) > 0)
                        continue;

                    if (_table.Rows[i]["isSubTotal"].ToString() == "1")
                        continue;

                    // The stored keys move to the new group before the row is built, so the key
                    // rebuilt below describes the group starting here.
                    for (int i2 = 0; i2 < _indiCatorColumnName.Length; i2++)
                    {
                        formerkind[i2] = _table.Rows[i][_indiCatorColumnName[i2]].ToString();
                    }

                    DataRow subtotalrow = _table.NewRow();
                    subtotalrow[_printTextColumnName] = _printText;

                    if (_bAddKey)
                    {
                        // The finished group's key is written first, then sAddKey is rebuilt for
                        // the new group.
                        subtotalrow[_sHiddenKey] = sAddKey;

                        //그룹묶는 키이름 만들기
                        sAddKey = string.Empty;
                        foreach (string sFormerKind in formerkind)
                        {
                            if (sAddKey == "")
                            {
                                sAddKey = sFormerKind;
                            }
                            else
                            {
                                sAddKey = sAddKey + ";" + sFormerKind;
                            }
                        }
                    }

                    if (_printTextColumnName == "comp_name" && _table.Columns.Contains("comp_alias"))
                    {
                        subtotalrow["comp_alias"] = _printText;
                    }


                    double sumTotal = 0;
                    double wantedvalue = 0;
                    // Writes sums and averages for the finished group and clears the accumulators
                    // for the next one.
                    for (int j = 0; j < sumtotal.Length; j++)
                    {
                        wantedvalue = 0;
                        if (j < _sumColumnName.Length)
                            wantedvalue = sumtotal[j];
                        else
                        {
                            if (sumtotalavg[j] > 0)
                                wantedvalue = sumtotal[j] / sumtotalavg[j];
                        }
                        subtotalrow[sumname[j]] = wantedvalue;

                        sumTotal += sumtotal[j];
                        sumtotal[j] = 0;
                        sumtotalavg[j] = 0;
                    }


                    // Inserted before the new group's first row. After rowcnt++, the loop's i++
                    // reaches that row, which now matches the stored keys and is summed.
                    _table.Rows.InsertAt(subtotalrow, i);
                    rowcnt++;
                    _table.Rows[i]["isSubTotal"] = "1";
                    // The extra column gets stadd. For the special literal, stadd is then cleared,
                    // so each subtotal carries only remarks seen in its own group.
                    if (_sAddCol != "")
                    {
                        if (_table.Columns.Contains(_sAddCol))
                        {
                            _table.Rows[i][_sAddCol] = stadd;

                            if (_sAddData == "ledgerreportuc;dealnum;remarks_m")
                            {
                                stadd = "";
                            }
                        }
                    }
                }
                else
                {
                    // Same string-compare filter as above: rows whose pass value differs are left
                    // out of the sums.
                    if (_passCalcColumnName != "" && _table.Columns.Contains(_passCalcColumnName) && _table.Rows[i][_passCalcColumnName].ToString() != Convert.ToString(_passCalcValue))
                    {
                        continue;
                    }

                    for (int j = 0; j < sumtotal.Length; j++)
                    {
                        // Older subtotal rows reached here are not summed. The marker is set to 0
                        // only when empty, so existing values such as 2 are kept.
                        if (_table.Rows[i][sumname[j]].ToString() != string.Empty && _table.Rows[i]["isSubTotal"].ToString() != "1")
                        {
                            sumtotal[j] += Double.Parse(_table.Rows[i][sumname[j]].ToString());
                            sumtotalavg[j]++;
                        }
                        if (_table.Rows[i]["isSubTotal"].ToString() == string.Empty)
                        {
                            _table.Rows[i]["isSubTotal"] = "0";
                        }
                    }

                    // Keeps the latest non-empty remarks_m of the group for its subtotal row.
                    if (_sAddData == "ledgerreportuc;dealnum;remarks_m")
                    {
                        if (_table.Rows[i]["remarks_m"].ToString() != "")
                        {
                            stadd = _table.Rows[i]["remarks_m"].ToString();
                        }
                    }

                    icount += 1;
                }

                // Runs after either branch for any row marked 1: the subtotal just inserted, or an
                // older one reached through the else branch. Rows left by continue above never
                // reach it.
                if (_sColDataCopys != null)
                {
                    if (_table.Rows[i]["isSubTotal"].ToString() == "1")
                    {
                        foreach (string sTmp in _sColDataCopys)
                        {
                            if (i > 0 && _table.Rows[i - 1][sTmp].ToString() != "")
                            {
                                _table.Rows[i][sTmp] = _table.Rows[i - 1][sTmp];
                            }
                        }
                    }
                }
            }

            // Always true after the loop, so the final group always gets its subtotal; its key
            // comes from the last stored key values.
            if (i == rowcnt)
            {
                DataRow subrow = _table.NewRow();
                subrow[_printTextColumnName] = _printText;
                if (_bAddKey)
                {
                    sAddKey = string.Empty;
                    foreach (string sFormerKind in formerkind)
                    {
                        if (sAddKey == "")
                        {
                            sAddKey = sFormerKind;
                        }
                        else
                        {
                            sAddKey = sAddKey + ";" + sFormerKind;
                        }
                    }
                    subrow[_sHiddenKey] = sAddKey;
                }

                if (_printTextColumnName == "comp_name" && _table.Columns.Contains("comp_alias"))
                {
                    subrow["comp_alias"] = _printText;
                }

                double sumTotal = 0;
                double wantedvalue = 0;
                for (int j = 0; j < sumtotal.Length; j++)
                {
                    wantedvalue = 0;
                    if (j < _sumColumnName.Length)
                        wantedvalue = sumtotal[j];
                    else
                    {
                        if (sumtotalavg[j] > 0)
                            wantedvalue = sumtotal[j] / sumtotalavg[j];
                    }
                    subrow[sumname[j]] = wantedvalue;
                    sumTotal += wantedvalue;
                }

                // i equals rowcnt, so the final subtotal is appended at the end.
                _table.Rows.InsertAt(subrow, i);

                _table.Rows[i]["isSubTotal"] = "1";
                if (_sAddCol != "")
                {
                    if (_table.Columns.Contains(_sAddCol))
                    {
                        _table.Rows[i][_sAddCol] = stadd;

                        if (_sAddData == "ledgerreportuc;dealnum;remarks_m")
                        {
                            stadd = "";
                        }
                    }
                }


                if (_sColDataCopys != null)
                {
                    if (_table.Rows[i]["isSubTotal"].ToString() == "1")
                    {
                        foreach (string sTmp in _sColDataCopys)
                        {
                            if (i > 0 && _table.Rows[i - 1][sTmp].ToString() != "")
                            {
                                _table.Rows[i][sTmp] = _table.Rows[i - 1][sTmp];
                            }
                        }
                    }
                }
            }


            //이월을 하는경우
            if(_bChltmdansYn)
            {
                // A second pass over the whole table, inserts included. Each row marked 1 takes
                // the key values of the row above it; the key column that is also the label column
                // gets "_printText value", so "Subtotal" with "East" gives "Subtotal East".
                rowcnt = _table.Rows.Count;
                i = 0;
                for (; i < rowcnt; i++)
                {
                    if (_table.Rows[i]["isSubTotal"].ToString() == "1")
                    {
                        DataRow dr2 = (DataRow)(_table.Rows[i - 1]);
                        if (dr2 != null)
                        {
                            i3 = 0;
                            for (; i3 < _indiCatorColumnName.Length; i3++)
                            {
                                if (_printTextColumnName == _indiCatorColumnName[i3])
                                {
                                    _table.Rows[i][_indiCatorColumnName[i3]] = _printText + " " + dr2[_indiCatorColumnName[i3]].ToString();
                                }
                                else
                                {
                                    _table.Rows[i][_indiCatorColumnName[i3]] = dr2[_indiCatorColumnName[i3]];
                                }
                            }                            
                        }                         
                    }
                }//for
            }//if

            // Ends the single data update begun before the main loop.
            base.EndDataUpdate();
        }

        //총계넣기
        public void AddGrandTotalSummaryRow(DataTable _table, string _indiCatorColumnName
            , string[] _sumColumnName, string _printText = "[합계]", string _printTextColumnName = "",string[] _avgColumnNames = null)
        {
            // The default grand-total label is replaced by resource Str048 under a culture other
            // than ko-KR.
            if (_printText == "[합계]" && Properties.Resources.Culture != null
            && Properties.Resources.Culture.Name != "ko-KR")
            {
                _printText = Properties.Resources.Str048;
            }

            // Unlike the subtotal methods there is no empty-table return, so a table without rows
            // still gets a grand-total row of zeros.
            if (_sumColumnName.Length == 0 && _avgColumnNames==null)
            {
                MessageBox.Show("합계를 보여줄 컬럼명이 없습니다.\n\n합계를 낼 칼럼명을 인자로 넘겨주세요.");
                return;
            }
            //isSubTotal 추가
            if (!_table.Columns.Contains("isSubTotal"))
            {
                DataColumn column = new DataColumn("isSubTotal", typeof(Int32));
                _table.Columns.Add(column);
            }

            // Without a label column, the label goes into the column named by
            // _indiCatorColumnName.
            if (string.IsNullOrEmpty(_printTextColumnName))
            {
                _printTextColumnName = _indiCatorColumnName;
            }
            // Same layout: sums first, then averages divided by their non-empty counts.
            int count = _sumColumnName.Length;
            if (_avgColumnNames != null)
            {
                count += _avgColumnNames.Length;
            }
            string[] sumname = new string[count];
            double[] sumtotal = new double[count];
            int[] sumtotalavg = new int[count];

            for (int j = 0; j < count; j++)
            {
                if (j < _sumColumnName.Length)
                {
                    sumname[j] = _sumColumnName[j];
                }
                else
                {
                    sumname[j] = _avgColumnNames[j - _sumColumnName.Length];
                }
                sumtotalavg[j] = 0;

            }

            // A row counts when its marker is empty (set to 0 here) or holds any integer other
            // than 1, so subtotal rows are not added twice. For example, data rows 5 and 7 plus
            // their subtotal 12 give 12.
            bool bPass = false;
            base.BeginDataUpdate();
            for (int i = 0; i < _table.Rows.Count; i++)
            {
                bPass = false;
                // Always true here, because the column was added above if it was missing.
                if (_table.Columns.Contains("isSubTotal"))
                {
                    if (_table.Rows[i]["isSubTotal"].ToString() == string.Empty)
                    {
                        _table.Rows[i]["isSubTotal"] = "0";
                        bPass = true;
                    }
                    else if(_table.Rows[i]["isSubTotal"].ToString() != string.Empty && int.Parse(_table.Rows[i]["isSubTotal"].ToString()) != 1)
                    {
                        bPass = true;
                    }
                }

                if (bPass)
                {
                    for (int j = 0; j < sumtotal.Length; j++)
                    {
                        if (_table.Rows[i][sumname[j]].ToString() != string.Empty)
                        {
                            sumtotal[j] += Double.Parse(_table.Rows[i][sumname[j]].ToString());
                            sumtotalavg[j]++;
                        }
                    }
                }
            }
            DataRow subrow = _table.NewRow();

            subrow[_printTextColumnName] = _printText;
            if (_printTextColumnName == "comp_name" && _table.Columns.Contains("comp_alias"))
            {
                subrow["comp_alias"] = _printText;
            }

            // Sums are written as-is; an average column with no non-empty values gets 0.
            for (int j = 0; j < sumtotal.Length; j++)
            {
                double wantedvalue = 0;
                if (j < _sumColumnName.Length)
                    wantedvalue = sumtotal[j];
                else
                {
                    if (sumtotalavg[j] > 0)
                        wantedvalue = sumtotal[j] / sumtotalavg[j];
                }
                subrow[sumname[j]] = wantedvalue;
            }

            // Appends at the end. The 2 marks this row as a grand total, distinct from data rows
            // (0) and subtotal rows (1).
            _table.Rows.InsertAt(subrow, _table.Rows.Count);
            _table.Rows[_table.Rows.Count - 1]["isSubTotal"] = "2";

            base.EndDataUpdate();
        }

        
    }
}
