/*
 * Shows a modal dialog for choosing Top, Middle or Bottom vertical alignment with three radio
 * buttons. The constructor stores the current alignment, the load handler checks the matching
 * button, and OK copies the checked choice into VerticalType. Callers read VerticalType after the
 * dialog reports true.
 */
namespace MjWpfControls
{
	using System.Windows;
	using System.Windows.Markup;

	/// <summary>
	/// Interaction logic for MJDataGridContentAlignmentPopup.xaml
	/// </summary>
	internal partial class MJDataGridContentAlignmentPopup : Window
	{
		/// <summary>
		/// Starts at the enum's default value, not the one passed in, so it keeps that default when
		/// no button is checked on OK.
		/// </summary>
		public MjVerticalAlignment VerticalType = new MjVerticalAlignment();
        private MjVerticalAlignment m_Vertical;
		
		public MJDataGridContentAlignmentPopup(MjVerticalAlignment _type)
        {
			this.InitializeComponent();
            m_Vertical = _type;
        }
               
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			if (rdoVertical1.IsChecked == true)
			{
				VerticalType = MjVerticalAlignment.Top;
			}
			else if (rdoVertical2.IsChecked == true)
			{
				VerticalType = MjVerticalAlignment.Middle;
			}
			else if (rdoVertical3.IsChecked == true)
			{
				VerticalType = MjVerticalAlignment.Bottom;
			}
			// Setting DialogResult on a window shown with ShowDialog also closes it.
			this.DialogResult = true;
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}
        
		private void MJDataGridContentAlignmentPopup_Loaded(object sender, RoutedEventArgs e)
		{
            if (m_Vertical == MjVerticalAlignment.Top)
			{
				rdoVertical1.IsChecked = true;
			}
			else if (m_Vertical == MjVerticalAlignment.Middle)
			{
				rdoVertical2.IsChecked = true;
			}
			else if (m_Vertical == MjVerticalAlignment.Bottom)
			{
				rdoVertical3.IsChecked = true;
			}
		}

        private void MJDataGridContentAlignmentPopup_Rendered(object sender, System.EventArgs e)
        { 
             
        }
    }
}
