/*
 * Windows Forms window that hosts the WPF external file list control and manages how it closes. On
 * Load it hands the control the startup data and delegates for reading and changing the form's
 * position, height and width. It also subscribes to the control's Save and Cancel buttons. Either
 * button sets ClosingFlag before calling Close, so FormClosing lets that close through; any other
 * close asks whether to save first.
 */
using EPPProLib;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace EPPProLib
{
    /// <summary>
    /// 設計・工程情報外部ファイルリスト表示&編集フォーム設計調整クラス
    /// </summary>
    /// 

    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class ExternalFileListForm : Form
    {
        /// <summary>
        /// 起動時データ
        /// </summary>
        /// 
        ExternalFileDataClass exFileData;
        /// <summary>
        /// Set only by the Save and Cancel handlers just before Close, so FormClosing does not ask
        /// a second time.
        /// </summary>
        bool ClosingFlag;


        public ExternalFileListForm(ExternalFileDataClass exfdc)
        {
            InitializeComponent();
            exFileData = exfdc;
        }

        private void ExternalFileListForm_Load(object sender, EventArgs e)
        {
            externalFileListControl1.exFileData = exFileData;
            // These delegates let the WPF control read and move or resize its host form. The WPF
            // Point is truncated to whole pixels when set, so (12.7, 30.2) becomes (12, 30).
            externalFileListControl1.getFormPosition = () => new System.Windows.Point(this.Location.X, this.Location.Y);
            externalFileListControl1.setFormPosition = (pos) => this.Location = new Point((int)pos.X,(int)pos.Y);
            externalFileListControl1.getFormHeight = () => this.Height;
            externalFileListControl1.setFormHeight = (h) => {this.Height = h; };
            externalFileListControl1.getFormWidth = () => this.Width;
            externalFileListControl1.setFormWidth = (w) => { this.Width  = w; };
            externalFileListControl1.CancelButton.Click += CancelButton_Click;
            externalFileListControl1.SaveButton.Click += SaveButton_Click;

            this.TopMost = true;
        }

        private void externalFileListControl1_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        #region "取消・更新ボタン処理"
        private void SaveButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            externalFileListControl1.ExternalFileListSaveToXML();
            ClosingFlag = true;
            this.Close();
        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Choosing Cancel in this dialog leaves ClosingFlag false and the form open.
            var result = MessageBox.Show("更新しないで終了します。いいですか？", "重要", MessageBoxButtons.OKCancel);
            if(result == System.Windows.Forms.DialogResult.OK)
            {
                ClosingFlag = true;
                this.Close();
            }
        }
        #endregion
        private void ExternalFileListGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void ExternalFileListForm_SizeChanged(object sender, EventArgs e)
        {
        }

        private void ExternalFileListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ClosingFlag)
            {
                return;
            }
            // Cancel keeps the form open, Yes saves and then lets it close, and No closes without
            // saving.
            DialogResult r = MessageBox.Show("更新しますか？", "重要", MessageBoxButtons.YesNoCancel);
            if (r == System.Windows.Forms.DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            if (r == System.Windows.Forms.DialogResult.Yes)
            {
                externalFileListControl1.ExternalFileListSaveToXML();
            }
            
        }
    }
}
