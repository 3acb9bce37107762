/*
 * Windows Forms window that hosts the WPF fundamentalDataSetControl through an ElementHost and
 * allows one open instance at a time through a named mutex. Load checks the mutex, creates the
 * control with setBaseDataAction and sizes it to the form. It then hands the control delegates
 * that read and set the form's position and size, and finally applies a saved position and size
 * from the settings XML. Resize keeps the hosted panel matched to the form, and closing the form
 * closes the mutex handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EPPProLib
{
    [ComVisible(true)]
    public partial class baseDataSettingForm : Form
    {
        /// <summary>
        /// Passed to fundamentalDataSetControl on Load; the parameterless constructor leaves it
        /// null, and that null is passed on unchanged.
        /// </summary>
        [ComVisible(true)]
        public Action<System.Windows.Controls.TreeView, bool> setBaseDataAction;
        private System.Windows.Forms.Integration.ElementHost baseSettingElementHost;
        private fundamentalDataSetControl baseSettingControl;
        private System.Threading.Mutex objMutex;

        public baseDataSettingForm(Action<System.Windows.Controls.TreeView, bool> sbd)
        {
            InitializeComponent();
            setBaseDataAction = sbd;
        }
        public baseDataSettingForm()
        {
            InitializeComponent();
        }

        private void baseDataSettingForm_Load(object sender, EventArgs e)
        {
            bool createdNew;
            // createdNew is false when a mutex of this name already exists, such as one held by an
            // open instance of this form; the new form then closes at once without building its
            // control.
            this.objMutex = new System.Threading.Mutex(true, "EbDSF", out createdNew);
            if (createdNew == false)
            {
                this.Close();
                return;
            }

            baseSettingControl = new fundamentalDataSetControl(this.setBaseDataAction);
            baseSettingElementHost = new System.Windows.Forms.Integration.ElementHost();
            baseSettingElementHost.Child = baseSettingControl;
            this.Controls.Add(baseSettingElementHost);

            this.Activate();
            this.forFormFit();

            //set function after setting "baseSettingControl"
            this.baseSettingControl.getFormPosition = new Func<System.Windows.Point>(() => { return new System.Windows.Point(this.Location.X, this.Location.Y); });
            this.baseSettingControl.setFormPosition = new Action<System.Windows.Point>((pos) => { this.Location = new System.Drawing.Point((int)pos.X, (int)pos.Y); });
            this.baseSettingControl.getFormHeight = new Func<int>(() => { return this.Height; });
            this.baseSettingControl.setFormHeight = new Action<int>((h) => { this.Height = h; });
            this.baseSettingControl.getFormWidth = new Func<int>(() => { return this.Width; });
            this.baseSettingControl.setFormWidth = new Action<int>((w) => { this.Width = w; });

            // Runs last so the saved size replaces the default one; each Height or Width change
            // raises Resize, which now refits the hosted control because it exists.
            setFormDesign();
        }

        //設定ファイルを読んでフォームのデザインを設定する
        private void setFormDesign()
        {
            // Without the settings file, the form keeps its designer size and current position.
            if (!File.Exists(PPProDataClass.fileAllPath)) return;
            var xDoc = XDocument.Load(PPProDataClass.fileAllPath);
            foreach (var item in xDoc.Root.Elements())
            {
                if (item.Name.LocalName == "fundamentalDataSetDesign")
                {
                    // All four elements must be present and hold integers, because the int casts
                    // throw otherwise; if several fundamentalDataSetDesign elements exist, the
                    // last one wins.
                    this.Location = new System.Drawing.Point((int)item.Element("FormXPosition"), (int)item.Element("FormYPosition"));
                    this.Height = (int)item.Element("FormHeight");
                    this.Width = (int)item.Element("FormWidth");
                }
            }
        }

        private void baseDataSettingForm_Resize(object sender, EventArgs e)
        {
            // A resize before Load, such as auto-scaling, comes before the hosted control exists;
            // Load fits the form itself.
            if (this.baseSettingControl != null) this.forFormFit();
        }

        private void forFormFit()
        {
            // The panel takes the form's outer size less 10 in height, and the host is shifted up
            // by 6: a 300 by 300 form gives a 300 by 290 panel and host bounds (0, -6, 300, 300).
            var w = this.Width;
            var h = this.Height;
            this.baseSettingControl.baseDockPanel.Width = w;
            this.baseSettingControl.baseDockPanel.Height = h - 10;
            this.baseSettingElementHost.SetBounds(0, -6, w, h);
        }

        private void baseDataSettingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the handle frees the name once no other handle holds it, so a later form can
            // create the mutex anew.
            this.objMutex.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.objMutex.Close();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
