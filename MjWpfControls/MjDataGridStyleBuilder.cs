/*
 * Holds grid style settings: menu style, alternating rows, header colours, default row height and
 * font size. The constructor turns on alternating rows and header colouring, sets the header
 * background to RGB 204, 226, 244 and picks the Normal menu style. HeaderForeColor,
 * DefaultRowHeight and DefaultFontSzie keep their type defaults.
 */
using System.CodeDom;
using System.Windows.Media;

namespace MjWpfControls
{
    public class MjDataGridStyleBuilder
    {
        public MjDataGrid.MjGridMenuStyle mjGridMenuStyle; 
        public bool UseAlternatingRows { get; set; }
        public bool IsChangeHeaderColor { get; set; }
        public System.Windows.Media.Color HeaderBackColor { get; set; }
        public System.Windows.Media.Color HeaderForeColor { get; set; }
        public double DefaultRowHeight { get; set; }
        public double DefaultFontSzie { get; set; }
        public MjDataGridStyleBuilder()
        {
            this.UseAlternatingRows = true;
            this.IsChangeHeaderColor = true;
            this.HeaderBackColor = System.Windows.Media.Color.FromRgb(204, 226, 244);
            this.mjGridMenuStyle = MjDataGrid.MjGridMenuStyle.Normal;
        }
    }
}
