/*
 * Shows a borderless topmost dialog that hosts the priority control and preselects a radio button
 * from the two flags passed in. When its close button is clicked, it reports both radio states
 * through setPriority and then closes.
 */
using System;
using System.Windows.Forms;
using System.Windows.Controls;

namespace EPPProLib
{
    public partial class PrioritySetForm : Form
    {
        /// <summary>
        /// Optional callback that receives (internal checked, external checked) on close; it is
        /// skipped when null.
        /// </summary>
        public Action<bool, bool> setPriority;

        public PrioritySetForm(bool internalPriority, bool externalPriority)
        {
            InitializeComponent();
            // Internal wins when both flags are true. When both are false, neither radio button is
            // touched and the XAML defaults stay.
            if (internalPriority)
            {
                this.prioritySetControl1.InternalPriorityRadioButton.IsChecked = true;
                this.prioritySetControl1.ExternalPriorityRadioButton.IsChecked = false;
            }
            else
            {
                if (externalPriority)
                {
                    this.prioritySetControl1.InternalPriorityRadioButton.IsChecked = false;
                    this.prioritySetControl1.ExternalPriorityRadioButton.IsChecked = true;
                }
            }

        }

        private void PrioritySetForm_Load(object sender, EventArgs e)
        {
            // Attached in Load, after InitializeComponent has created the hosted control.
            this.prioritySetControl1.CloseButton.Click += CloseButton_Click;

        }

        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if(setPriority != null)
            {
                setPriority(this.prioritySetControl1.InternalPriorityRadioButton.IsChecked.Value, this.prioritySetControl1.ExternalPriorityRadioButton.IsChecked.Value);
            }
            this.Close();
        }
    }
}
