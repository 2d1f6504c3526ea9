/*
 * XtraReports control that stores a maximum and a current progress value, 100 and 0 by default,
 * and sets a blue background in the constructor. The DefaultValue attributes match those initial
 * values. Progress is not limited to MaxValue here.
 */
using System;
using System.Drawing;
using DevExpress.XtraReports.UI;
using System.Drawing.Design;

namespace MjWpfControls
{
    public class XRProgressBar : XRControl
    {
        private double maxVal = 100;
        private double progress = 0;

        [System.ComponentModel.DefaultValue(100.0)]
        public double MaxValue
        {
            get { return this.maxVal; }
            set { this.maxVal = value; }
        }

        [System.ComponentModel.DefaultValue(0.0)]
        public double Progress
        {
            get { return this.progress; }
            set { this.progress = value; }
        }

        public XRProgressBar()
        {
            this.BackColor = Color.Blue;
        }
    }
}
