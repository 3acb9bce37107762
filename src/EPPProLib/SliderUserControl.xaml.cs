/*
 * Code-behind for the WPF slider control; it only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace EPPProLib
{
    /// <summary>
    /// SliderUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class SliderUserControl : UserControl
    {
        public SliderUserControl()
        {
            InitializeComponent();
        }
    }
}
