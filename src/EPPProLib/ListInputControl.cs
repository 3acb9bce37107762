/*
 * Defines a WinForms user control with a bold title label docked to the top and a checked list box
 * docked to the bottom. Both are private and laid out in InitializeComponent, and Dispose releases
 * the designer container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EPPProLib
{
    [ComVisible(true)]
    public class ListInputControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckedListBox inputCheckedListBox;
        private System.Windows.Forms.Label titleLabel;

        public ListInputControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.inputCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // inputCheckedListBox
            // 
            this.inputCheckedListBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.inputCheckedListBox.Font = new System.Drawing.Font("ＭＳ 明朝", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.inputCheckedListBox.FormattingEnabled = true;
            this.inputCheckedListBox.Location = new System.Drawing.Point(0, 24);
            this.inputCheckedListBox.Name = "inputCheckedListBox";
            this.inputCheckedListBox.Size = new System.Drawing.Size(234, 130);
            this.inputCheckedListBox.TabIndex = 0;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.titleLabel.Location = new System.Drawing.Point(0, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(76, 16);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "タイトル";
            // 
            // ListInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.inputCheckedListBox);
            this.Name = "ListInputControl";
            this.Size = new System.Drawing.Size(234, 154);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
