/*
 * Event data with three settable values: an XtraReports control, a modified flag and a field name.
 * A handler can receive a report control and report back whether it changed it.
 */
using System;
using DevExpress.XtraReports.UI;

namespace MjWpfControls
{
    public class ControlCustomizationEventArgs : EventArgs
    {
        XRControl owner;
        Boolean isModified;
        String fieldName;

        public XRControl Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        public Boolean IsModified
        {
            get { return this.isModified; }
            set { this.isModified = value; }
        }

        public String FieldName
        {
            get { return this.fieldName; }
            set { this.fieldName = value; }
        }
    }
}
