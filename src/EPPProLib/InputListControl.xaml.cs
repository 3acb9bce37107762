/*
 * A WPF user control, exposed to COM, with OK, Cancel and list text-input handlers wired in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EPPProLib
{
    /// <summary>
    /// InputListControl.xaml の相互作用ロジック
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class InputListControl : System.Windows.Controls.UserControl
    {
        public InputListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The three handlers have empty bodies, so clicking OK or Cancel, or typing text, does
        /// nothing in this class.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void textBoxOnListBoxItem_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {

        }
    }
}
