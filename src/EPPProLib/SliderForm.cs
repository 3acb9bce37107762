/*
 * Hosts the WPF slider control in a borderless topmost form and links the slider to a getter and
 * setter supplied by the caller. When the grid loads, the slider takes its start value from
 * sizeGetAction, or 20 if none is set. Every later change is pushed to sizeSetAction.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Controls;


namespace EPPProLib
{
    [ComVisible(true)]
    public partial class SliderForm : Form
    {
        /// <summary>
        /// Optional; called with the new slider value on each change.
        /// </summary>
        [ComVisible(true)]
        public Action<double> sizeSetAction;
        [ComVisible(true)]
        public Func<double> sizeGetAction;

        public SliderForm()
        {
            InitializeComponent();
        }

        private void SliderForm_Load(object sender, EventArgs e)
        {
            this.TopMost = true;

            this.sliderUserControl1.sliderMainGrid.Loaded += sliderMainGrid_Loaded;
            this.sliderUserControl1.closeButton.Click += closeButton_Click;
            this.sliderUserControl1.HeightSetSlider.ValueChanged += HeightSetSlider_ValueChanged;
        }

        private void HeightSetSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (sizeSetAction!=null)
            {
                sizeSetAction(this.sliderUserControl1.HeightSetSlider.Value);
            }
        }

        private void closeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void sliderMainGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sizes the form to the grid before the value is set; ActualWidth and ActualHeight are
            // valid only once the grid has been laid out.
            forFormFit();
            if (sizeGetAction != null)
            {
                // If this value differs from the current one, ValueChanged fires and forwards it
                // to sizeSetAction.
                this.sliderUserControl1.HeightSetSlider.Value = sizeGetAction();
            }
            else
            {
                this.sliderUserControl1.HeightSetSlider.Value = 20;

            }
                

        }

        private void forFormFit()
        {
            // The cast truncates the grid's size to whole pixels; for example, 300.6 becomes 300.
            this.Width = (int)this.sliderUserControl1.sliderMainGrid.ActualWidth;
            this.Height = (int)this.sliderUserControl1.sliderMainGrid.ActualHeight;
        }
    }
}
