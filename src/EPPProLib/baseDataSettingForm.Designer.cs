namespace EPPProLib
{
    partial class baseDataSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "baseDataSettingForm";
            this.Text = "基本設定";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.baseDataSettingForm_FormClosed);
            this.Load += new System.EventHandler(this.baseDataSettingForm_Load);
            this.Resize += new System.EventHandler(this.baseDataSettingForm_Resize);
            this.ResumeLayout(false);
        }
    }
}
