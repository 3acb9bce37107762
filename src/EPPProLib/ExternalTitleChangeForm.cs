/*
 * Dialog for editing one file item's title and tooltip. The constructor copies both values into a
 * BindDataClass, which becomes the control's DataContext once the control has loaded. OK copies
 * the edited values back to the same item and closes; Cancel closes and leaves the item unchanged.
 */
using EPPProLib;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EPPProLib
{
    /// <summary>
    /// グループタイトル変更フォーム
    /// </summary>
    /// 
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class ExternalTitleChangeForm : Form
    {
        /// <summary>
        /// Working copy bound to the control; edits land here and reach ExFN_Item only when OK is
        /// pressed.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public ExternalTitleChangeControl.BindDataClass ExBindDataG;
        [System.Runtime.InteropServices.ComVisible(true)]
        public ExternalFileListControl.FileNameItem ExFN_Item;
   

        public ExternalTitleChangeForm(ExternalFileListControl.FileNameItem FN_Item)
        {
            InitializeComponent();
            ExFN_Item = FN_Item;
            ExBindDataG = new ExternalTitleChangeControl.BindDataClass()
            {
                TitleText = FN_Item.ItemTitle,
                ToolTipText = FN_Item.ItemToolTipText
            };
            externalTitleChangeControl1.Loaded += externalTitleChangeControl1_Loaded;
            TopMost = true;
        }

        private void externalTitleChangeControl1_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

            externalTitleChangeControl1.DataContext = this.ExBindDataG;
            externalTitleChangeControl1.OkButton.Click += OkButton_Click;
            externalTitleChangeControl1.CancelButton.Click += CancelButton_Click;
        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
            this.Close();            
        }

        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The caller sees the edited values through the FileNameItem reference it passed in,
            // not through a return value.
            this.ExFN_Item.ItemTitle = this.ExBindDataG.TitleText;
            this.ExFN_Item.ItemToolTipText = this.ExBindDataG.ToolTipText;
            this.Close();
        }
    }
}
