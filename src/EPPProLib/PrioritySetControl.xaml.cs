/*
 * Code-behind for a WPF control whose only work is loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace EPPProLib
{
    /// <summary>
    /// PrioritySetControl.xaml の相互作用ロジック
    /// </summary>
    public partial class PrioritySetControl : UserControl
    {
        public PrioritySetControl()
        {
            InitializeComponent();
        }
    }
}
