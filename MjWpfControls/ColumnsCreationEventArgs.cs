/*
 * Event data that carries a page width, fixed at construction, and a settable list of ColumnInfo
 * entries. A handler can supply that list; it stays null until one assigns it.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Grid;

namespace MjWpfControls
{
    public class ColumnsCreationEventArgs : EventArgs
    {
        int pageWidth;
        List<ColumnInfo> columnsInfo;

        public Int32 PageWidth
        {
            get { return this.pageWidth; }
        }
        public ColumnsCreationEventArgs(Int32 pageWidth)
        {
            this.pageWidth = pageWidth;
        }

        public List<ColumnInfo> ColumnsInfo
        {
            get { return this.columnsInfo; }
            set { this.columnsInfo = value; }
        }
    }
}
