using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime;
using System.Reflection;

namespace EPPProLib
{
    /// <summary>
    /// UserControl_AboutBox.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControl_AboutBox : UserControl
    {
        public UserControl_AboutBox()
        {
            InitializeComponent();
        }
    }//class UserControl_AboutBox : System.Windows.Controls.UserControl

    public class UserControl_AboutBox_Form : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private UserControl_AboutBox userControl_AboutBox1;

        /// <summary>
        /// The labels are filled after InitializeComponent because the hosted control is created
        /// there.
        /// </summary>
        public UserControl_AboutBox_Form()
        {
            this.InitializeComponent();
            // AssemblyName.Version is the assembly version, not the file version.
            AssemblyName aName = Assembly.GetExecutingAssembly().GetName();
            this.userControl_AboutBox1.versionLabel.Content = aName.Version.ToString();

            System.Object[] productObject;
            productObject = Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(System.Reflection.AssemblyProductAttribute), false);
            string productName = "ＰＰＰｒｏＬｉｂｒａｒｙ";
            // GetCustomAttributes returns an empty array when the attribute is absent, so the
            // Length check keeps the default string.
            if (productObject != null && productObject.Length > 0)
            {
                productName = ((AssemblyProductAttribute)productObject[0]).Product;
            }
            this.userControl_AboutBox1.appliNameLabel.Content = productName;

            System.Object[] copyrightObject;
            copyrightObject = Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(System.Reflection.AssemblyCopyrightAttribute), false);
            string copyrightStr = "T.Sample";
            if (copyrightObject != null && copyrightObject.Length > 0)
            {
                copyrightStr = ((AssemblyCopyrightAttribute)copyrightObject[0]).Copyright;
            }
            this.userControl_AboutBox1.copyrightLabel.Content = copyrightStr;

            System.Object[] companyObject;
            companyObject = Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(System.Reflection.AssemblyCompanyAttribute), false);
            string companyStr = "Sample Studio";
            if (companyObject != null && companyObject.Length > 0)
            {
                companyStr = ((AssemblyCompanyAttribute)companyObject[0]).Company;
            }
            this.userControl_AboutBox1.orgNameLabel.Content = companyStr;

            // The description is read through Attribute.GetCustomAttribute as a single attribute,
            // with no fallback string.
            AssemblyDescriptionAttribute description = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(
                Assembly.GetExecutingAssembly(), typeof(AssemblyDescriptionAttribute));
            this.userControl_AboutBox1.appliNoteText.Text = description.Description;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControl_AboutBox_Form));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.userControl_AboutBox1 = new UserControl_AboutBox();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(330, 262);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.userControl_AboutBox1;
            // 
            // UserControl_AboutBox_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(332, 262);
            this.Controls.Add(this.elementHost1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserControl_AboutBox_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "バージョン情報";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }//public class UserControl_AboutBox_Form : System.Windows.Forms.Form
}//namespace EPPProLib
