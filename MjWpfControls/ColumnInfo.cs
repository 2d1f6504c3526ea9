/*
 * Holds the display settings for one column next to the DevExpress GridColumn they describe:
 * caption, bound field, width, visibility, editor settings and foreground brush. The column is
 * fixed at construction and can only be read. Every other value is a plain settable field with no
 * checks, so callers fill them in after creating the object.
 */
using DevExpress.Xpf.Grid;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Settings;

namespace MjWpfControls
{
    public class ColumnInfo
    {
        GridColumn gridViewColumn;
        string columnCaption;
        string fieldName;
        int columnWidth;
        bool isVisible;
        BaseEditSettings editSetting;

        Brush columnsForeGround;

        /// <summary>
        /// Only the column reference is set here. Width stays 0, IsVisible stays false, and the
        /// caption, field, editor settings and brush stay null until assigned.
        /// </summary>
        public ColumnInfo(GridColumn gridViewColumn)
        {
            this.gridViewColumn = gridViewColumn;
        }

        public GridColumn GridViewColumn
        {
            get { return this.gridViewColumn; }
        }
        public string ColumnCaption
        {
            get { return this.columnCaption; }
            set { this.columnCaption = value; }
        }

        public string FieldName
        {
            get { return this.fieldName; }
            set { this.fieldName = value; }
        }
        public int ColumnWidth
        {
            get { return this.columnWidth; }
            set { this.columnWidth = value; }
        }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; }
        }
        public BaseEditSettings EditSetting
        {
            get { return this.editSetting; }
            set { this.editSetting = value; }
        }


        public Brush ColumnsForeGround
        {
            get { return this.columnsForeGround; }
            set { this.columnsForeGround = value; }
        }
    }
}
