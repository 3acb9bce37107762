/*
 * Hosts a WPF InputListControl inside a WinForms ElementHost and uses it to edit a list of text
 * rows, each a horizontal StackPanel holding a CheckBox followed by a TextBox. The WPF control and
 * its host are created in the Load handler, so setInputLine and setInputList work only after the
 * form has loaded. Both of them clear the list, add rows, then call forFormFit and
 * cursorPositionInListBox. Typing into the last row appends a new blank row, and the arrow keys,
 * Ctrl+C and mouse clicks keep the ListBox selection in step with the focused text box. OK
 * collects the rows according to the InputMode given to the constructor and passes them as a
 * List<string> to the stored callback before closing; Cancel closes without calling it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace EPPProLib
{
    [ComVisible(true)]
    public class InputListControlForm : Form
    {

        /// <summary>
        /// Height threshold in pixels, compared with the row count times 23. Above it the list gets
        /// a scrollbar and its height is capped at FormHeightMax + 30. The form height is always
        /// set to FormHeightMax + 140.
        /// </summary>
        int FormHeightMax = 460;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost inputListBoxSettingElementHost;
        [ComVisible(true)]
        public InputListControl inpListCtrl;
        /// <summary>
        /// Receives the collected row texts when OK is pressed; it is never called on Cancel.
        /// </summary>
        private Action<List<String>> inpStringList;
        /// <summary>
        /// Picks which collector OkButton_Click runs; a value outside the three handled cases makes
        /// OK only close the form.
        /// </summary>
        private InputMode inputmode;
        private InputPositionName inputpos;

        /// <summary>
        /// Only stores the callback and options; the WPF content is not built until the Load event
        /// fires.
        /// </summary>
        public InputListControlForm(Action<List<String>> iSList,InputMode imode,
             InputPositionName ipos = InputPositionName.末尾に追加)
        {
            InitializeComponent();
            inpStringList = iSList;
            inputmode = imode;
            inputpos = ipos;
        }
        /// <summary>
        /// Replaces all rows with addLineCounter blank, checked LightBlue rows under the given
        /// title; a count of 0 leaves the list empty. Example: addLineCounter 3 gives 3 rows, so
        /// forFormFit sizes the list to 3 * 23 + 30 = 99 pixels.
        /// </summary>
        [ComVisible(true)]
        public void setInputLine(string title, int addLineCounter = 1)
        {
            inpListCtrl.inputListBox.Items.Clear();
            inpListCtrl.inputListLabel.Content = title;
            for (int i = 0; i < addLineCounter; i++)
            {
                inpListCtrl.inputListBox.Items.Add(makeOneStackPanel(true, System.Windows.Media.Brushes.LightBlue));
            }
            forFormFit();
            cursorPositionInListBox();
        }

        /// <summary>
        /// Builds one checked GreenYellow row per tree item holding its text, then appends
        /// addCounter blank LightBlue rows. Example: 4 items with addCounter 1 give 5 rows. A null
        /// list still clears the rows and sets the title, leaving the list empty.
        /// </summary>
        [ComVisible(true)]
        public void setInputList(List<myTreeviewItem> tviList, string title, int addCounter = 0)
        {
            inpListCtrl.inputListBox.Items.Clear();
            inpListCtrl.inputListLabel.Content = title;
            if (tviList == null)
            {
                forFormFit();
                cursorPositionInListBox();
                return;
            }
            foreach (var mtvi in tviList)
            {
                var ipStackPanel = setMytviOnStackPanel(mtvi, true);
                inpListCtrl.inputListBox.Items.Add(ipStackPanel);
            }
            for (int i = 0; i < addCounter; i++)
            {
                var stackPanel = makeOneStackPanel(true, System.Windows.Media.Brushes.LightBlue);
                inpListCtrl.inputListBox.Items.Add(stackPanel);
            }
            forFormFit();
            cursorPositionInListBox();

        }
        /// <summary>
        /// Runs as PreviewKeyDown on every row text box. Up and Down move the ListBox selection
        /// with wrap-around, then focus the newly selected row's text box; Ctrl+C flips the
        /// selected row's checkbox. Example with 5 rows: Up from index 0 goes to 4, and Down from
        /// index 4 goes to 0.
        /// </summary>
        private void InputListControlFormTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Up)
            {
                if (inpListCtrl.inputListBox.SelectedIndex > 0)
                {
                    inpListCtrl.inputListBox.SelectedIndex--;
                }
                else if (inpListCtrl.inputListBox.SelectedIndex == 0)
                {
                    inpListCtrl.inputListBox.SelectedIndex = inpListCtrl.inputListBox.Items.Count - 1;
                }
                setTextBoxFocus();
            }else if(e.Key == System.Windows.Input.Key.Down)
            {
                if (inpListCtrl.inputListBox.SelectedIndex >= inpListCtrl.inputListBox.Items.Count - 1)
                {
                    inpListCtrl.inputListBox.SelectedIndex = 0;
                }
                else
                {
                    inpListCtrl.inputListBox.SelectedIndex++;
                }
                setTextBoxFocus();
            }else if((e.Key == System.Windows.Input.Key.C) && (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control))
            {
                toggleCheckBox();
            }
        }
        /// <summary>
        /// An indeterminate (null) checkbox stays null; otherwise checked and unchecked swap. Needs
        /// a valid SelectedIndex.
        /// </summary>
        private void toggleCheckBox()
        {
            System.Windows.Controls.CheckBox eachCheckBox = getCheckBoxFromStackPanel(inpListCtrl.inputListBox.Items[inpListCtrl.inputListBox.SelectedIndex] as StackPanel);
            eachCheckBox.IsChecked = eachCheckBox.IsChecked == null ? null : !eachCheckBox.IsChecked;
        }
        /// <summary>
        /// Needs SelectedIndex to point at an existing row, since it indexes Items directly.
        /// </summary>
        private void setTextBoxFocus()
        {
            StackPanel stackpanel = inpListCtrl.inputListBox.Items[inpListCtrl.inputListBox.SelectedIndex] as StackPanel;
            System.Windows.Controls.TextBox ctlTextBox = getTextBoxFromStackPanel(stackpanel);
            ctlTextBox.Focus();
        }

        /// <summary>
        /// Selects the row whose text box was clicked so later arrow keys and Ctrl+C act on that
        /// row, then gives that text box focus.
        /// </summary>
        private void InputListControlFormTextBox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StackPanel stackpanel = (sender as System.Windows.Controls.TextBox).Parent as StackPanel;
            int n = inpListCtrl.inputListBox.Items.IndexOf(stackpanel);
            inpListCtrl.inputListBox.SelectedIndex = n;
            (sender as System.Windows.Controls.TextBox).Focus();
        }
        /// <summary>
        /// Child order matters: the checkbox is added first and the text box second, and
        /// addTreeViewFromListAndOneLine relies on meeting the checkbox before the text box. The
        /// getter methods find children by type.
        /// </summary>
        private StackPanel makeOneStackPanel(bool chckFlag, System.Windows.Media.Brush stackColor)
        {
            //チェック用
            StackPanel stack = new StackPanel();
            stack.Orientation = System.Windows.Controls.Orientation.Horizontal;
            System.Windows.Controls.CheckBox chkBox = new System.Windows.Controls.CheckBox();
            chkBox.Margin = new System.Windows.Thickness(4, 6, 4, 4);
            chkBox.IsChecked = chckFlag;
            stack.Children.Add(chkBox);
            System.Windows.Controls.TextBox newTextBox = new System.Windows.Controls.TextBox();
            newTextBox.FontSize = 14;
            newTextBox.Height = 20;
            newTextBox.Width = 248;
            // Preview events let the row handlers see keys and clicks before the text box
            // processes them.
            newTextBox.PreviewKeyDown += InputListControlFormTextBox_KeyDown;
            newTextBox.PreviewMouseDown += InputListControlFormTextBox_MouseDown;
            // TextChanged on the last row is what keeps a blank row at the end of the list.
            newTextBox.TextChanged += ptxb_TextChanged;
            stack.Children.Add(newTextBox);
            stack.Background = stackColor;
            return stack;
        }

        /// <summary>
        /// Returns a row that is not yet in the ListBox; the caller adds it.
        /// </summary>
        private StackPanel setMytviOnStackPanel(myTreeviewItem mtvi, bool chckFlag = false)
        {
            System.Windows.Controls.TextBox textbox = null;
            StackPanel stackPanel = makeOneStackPanel(chckFlag, System.Windows.Media.Brushes.GreenYellow);
            foreach (var chTxb in stackPanel.Children)
            {
                if (chTxb is System.Windows.Controls.TextBox)
                {
                    textbox = chTxb as System.Windows.Controls.TextBox;
                }
            }
            if (textbox != null)
            {
                // The handler is detached while the text is set because the new row has no ListBox
                // parent yet, so ptxb_TextChanged would find no list to add to. Reattaching it
                // keeps later edits in this row able to add rows.
                textbox.TextChanged -= ptxb_TextChanged;
                textbox.Text = mtvi.textOfTextBlock;
                textbox.TextChanged += ptxb_TextChanged;
            }

            return stackPanel;
        }

        /// <summary>
        /// 末尾のテキストボックスを追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ComVisible(true)]
        public void ptxb_TextChanged(System.Object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Adds a blank LightBlue row only when the edited row is the last one, so the list
            // always ends with a row ready for input. Example: with 3 rows, an edit in index 2
            // gives n1 = 2 and n2 = 3, so a fourth row is added; edits in index 0 or 1 add
            // nothing.
            System.Windows.Controls.ListBox currentListBox = (((sender as System.Windows.Controls.TextBox).Parent as StackPanel).Parent as System.Windows.Controls.ListBox);
            StackPanel stackpanel = (sender as System.Windows.Controls.TextBox).Parent as StackPanel;
            int n1 = currentListBox.Items.IndexOf(stackpanel);
            int n2 = currentListBox.Items.Count;
            if (n1 == n2 - 1)
            {
                inpListCtrl.inputListBox.Items.Add(makeOneStackPanel(true, System.Windows.Media.Brushes.LightBlue));
                forFormFit();

            }
        }
        /// <summary>
        /// Creates the WPF control, wires its buttons, and puts it in a docked ElementHost. TopMost
        /// and FixedToolWindow set here override the borderless style from InitializeComponent.
        /// </summary>
        private void InputListControlForm_Load(object sender, EventArgs e)
        {
            inpListCtrl = new InputListControl();
            inpListCtrl.CancelButton.Click += CancelButton_Click;
            inpListCtrl.OkButton.Click += OkButton_Click;
            this.inputListBoxSettingElementHost = new System.Windows.Forms.Integration.ElementHost();
            inputListBoxSettingElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            inputListBoxSettingElementHost.Location = new System.Drawing.Point(0, 0);
            inputListBoxSettingElementHost.Size = new System.Drawing.Size(284, 262);
            inputListBoxSettingElementHost.TabIndex = 0;
            inputListBoxSettingElementHost.Child = inpListCtrl;
            this.Controls.Add(inputListBoxSettingElementHost);
            TopMost = true;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;

            // The ListBox template and layout are only ready after Loaded, so sizing and focus are
            // repeated there.
            inpListCtrl.inputListBox.Loaded += inputListBox_Loaded;
            // The title label doubles as a drag handle: mouse down records the cursor position and
            // mouse move shifts the form by the cursor's change.
            inpListCtrl.inputListLabel.MouseLeftButtonDown += inputListLabel_MouseLeftButtonDown;
            inpListCtrl.inputListLabel.MouseMove += inputListLabel_MouseMove;

            forFormFit();
            cursorPositionInListBox();
        }
        /// <summary>
        /// Runs the collector for inputmode, then closes the form whatever the mode. ChangeOneLine
        /// may close without calling the callback.
        /// </summary>
        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            switch (inputmode)
            {
                case InputMode.List_Add_OneLine:
                    addTreeViewFromListAndOneLine();
                    break;
                case InputMode.Lines:
                    addTreeViewFromInsertLines(inputpos);
                    break;
            case InputMode.ChangeOneLine:
                changeTreeViewFromOneLine();
                break;
            }
            this.Close();
        }
        /// <summary>
        /// 指定されたスタックパネル内のテキストボックスを取得
        /// </summary>
        /// <param name="pstackPanel"></param>
        /// <returns></returns>
        [ComVisible(true)]
        public System.Windows.Controls.TextBox getTextBoxFromStackPanel(StackPanel pstackPanel)
        {
            // Returns the first TextBox child of the row, or null for a null or childless panel or
            // for one without a text box.
            System.Windows.Controls.TextBox ctlTextBox = null;
            if(pstackPanel == null|| pstackPanel.Children == null||pstackPanel.Children.Count < 1)
            {
                return ctlTextBox;
            }
            foreach (var childOfPanel in pstackPanel.Children)
            {
                if (childOfPanel is System.Windows.Controls.TextBox)
                {
                    ctlTextBox = childOfPanel as System.Windows.Controls.TextBox;
                    break;
                }
            }
            return ctlTextBox;
        }

        [ComVisible(true)]
        public System.Windows.Controls.CheckBox getCheckBoxFromStackPanel(StackPanel pstackPanel)
        {
            // Same search as getTextBoxFromStackPanel, but for the first CheckBox child.
            System.Windows.Controls.CheckBox ctlCheckBox = null;
            if (pstackPanel == null || pstackPanel.Children == null || pstackPanel.Children.Count < 1)
            {
                return ctlCheckBox;
            }
            foreach (var childOfPanel in pstackPanel.Children)
            {
                if (childOfPanel is System.Windows.Controls.CheckBox)
                {
                    ctlCheckBox = childOfPanel as System.Windows.Controls.CheckBox;
                    break;
                }
            }
            return ctlCheckBox;
        }

        /// <summary>
        /// Reads only the first row. The callback gets a one-element list when that row's text is
        /// non-empty and its checkbox is checked; otherwise it is not called at all.
        /// </summary>
        [ComVisible(true)]
        private void changeTreeViewFromOneLine()
        {
            // With no row there is nothing to change, and OK only closes the form.
            if (inpListCtrl.inputListBox.Items.Count < 1)
            {
                return;
            }
            var textBox = getTextBoxFromStackPanel(inpListCtrl.inputListBox.Items[0] as StackPanel);
            string getStr = textBox.Text;
            var checkBox = getCheckBoxFromStackPanel(inpListCtrl.inputListBox.Items[0] as StackPanel);
            bool chckBool = checkBox.IsChecked.Value;
            if (((getStr != null) && (getStr != "")) && (chckBool))
            {
                List<String> singleStrList = new List<string>();
                singleStrList.Add(getStr);
                inpStringList(singleStrList);
            }
        }
        /// <summary>
        /// Lines mode collects rows exactly as List_Add_OneLine does.
        /// </summary>
        private void addTreeViewFromInsertLines(InputPositionName ipos)
        {
            addTreeViewFromListAndOneLine();
        }

        /// <summary>
        /// リストボックスに入ったテキスト
        /// </summary>
        [ComVisible(true)]
        private void addTreeViewFromListAndOneLine()
        {
            // Produces one string per row in list order, so the result's count always equals the
            // row count, including the trailing blank row. Checked rows give their text and
            // unchecked rows give "". Example: rows "a" checked, "b" unchecked and a blank checked
            // row give ["a", "", ""]. The callback is called even when the list is empty.
            List<string> tvStrList = new List<string>();
            
            //stackpanel
            foreach (StackPanel rowStackPanel in inpListCtrl.inputListBox.Items)
            {
                String str = "";
                foreach (var item in rowStackPanel.Children)
                {
                    if (item is System.Windows.Controls.CheckBox)
                    {
                        if ((item as System.Windows.Controls.CheckBox).IsChecked == true)
                        {
                            foreach (var item1 in rowStackPanel.Children)
                            {
                                if (item1 is System.Windows.Controls.TextBox)
                                {
                                    str = (item1 as System.Windows.Controls.TextBox).Text;
                                }
                            }
                        }
                        else
                        {
                            // Stops looking at this row's children and leaves str as ""; since the
                            // checkbox comes first, the text box is never read.
                            break;
                        }
                    }
                }
                tvStrList.Add(str);
            }
            inpStringList(tvStrList);
        }

        /// <summary>
        /// While the left button is held, moves the form by the cursor's change since the last
        /// event and stores the new position. Example: the cursor moving from (100, 100) to (110,
        /// 95) shifts the form 10 pixels right and 5 up.
        /// </summary>
        private void inputListLabel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.Left = this.Left + (System.Windows.Forms.Cursor.Position.X - mousePoint.X);
                this.Top = this.Top + (System.Windows.Forms.Cursor.Position.Y - mousePoint.Y);
                mousePoint = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            }
        }

        private void inputListLabel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mousePoint = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
        }
        /// <summary>
        /// Last cursor position in screen coordinates, set on mouse down over the label and after
        /// each drag step.
        /// </summary>
        private System.Drawing.Point mousePoint;
        /// <summary>
        /// The ListBox KeyDown handler is attached here, once the list is loaded. It sends focus
        /// back into the selected row's text box when a key reaches the list itself.
        /// </summary>
        private void inputListBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            inpListCtrl.inputListBox.KeyDown += inputListBox_KeyDown;
            this.forFormFit();
            cursorPositionInListBox();
        }

        private void inputListBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (inpListCtrl.inputListBox.Items.Count > 0)
            {
                setTextBoxFocus();
            }
        }


        /// <summary>
        /// Closes without calling inpStringList, so no rows are returned.
        /// </summary>
        private void CancelButton_Click(Object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 高さを
        /// </summary>
        private void forFormFit()
        {
            // The value 50 is used only when the ListBox is missing; otherwise each row counts as
            // 23 pixels. Example: 10 rows give 230, which is below 460, so the list is 260 high
            // with no scrollbar. 25 rows give 575, so the list is capped at 490 with a visible
            // scrollbar, the host is set to 575 + 210 = 785, and the form stays 600 high.
            var maxHeight = 50;
            if(inpListCtrl.inputListBox != null)
            {
                maxHeight = inpListCtrl.inputListBox.Items.Count * 23;

            }
            // Assumes a ListBox template whose root Border wraps a ScrollViewer. Before the template
            // is applied, or with another template, the border is null and the scrollbar setting
            // is left alone.
            var border = System.Windows.Media.VisualTreeHelper.GetChildrenCount(inpListCtrl.inputListBox) < 1 ? null : (System.Windows.Media.VisualTreeHelper.GetChild(inpListCtrl.inputListBox, 0) as System.Windows.Controls.Border);
            if (border != null)
            {
                var scrollView = border.Child as System.Windows.Controls.ScrollViewer;
                if (scrollView != null)
                {
                    scrollView.VerticalScrollBarVisibility = maxHeight > FormHeightMax ? System.Windows.Controls.ScrollBarVisibility.Visible : System.Windows.Controls.ScrollBarVisibility.Hidden;
                }
            }

            inpListCtrl.inputListBox.Height = maxHeight > FormHeightMax ? FormHeightMax + 30 : maxHeight + 30;
            // ActualWidth is 0 until WPF has laid the control out, which is one reason this method
            // runs again from inputListBox_Loaded. The form is made 20 pixels wider than the
            // content.
            int wd = (int)(inpListCtrl.inputListStackPanel.ActualWidth);
            inputListBoxSettingElementHost.SetBounds(0, 0, wd, maxHeight + 210, System.Windows.Forms.BoundsSpecified.Size);
            this.Width = wd + 20;
            this.Height = FormHeightMax + 140;
            this.Text = "基本設定編集";
        }

        /// <summary>
        /// Puts the caret in the first row's text box. When nothing was selected, it also selects
        /// row 0 and places the caret at the start of the text.
        /// </summary>
        private void cursorPositionInListBox()
        {
            //最初のカーソル位置指定
            if (inpListCtrl.inputListBox.Items.Count > 0)
            {
                StackPanel myStackpanel = inpListCtrl.inputListBox.Items[0] as StackPanel;
                bool unselectedFlag = false;
                if(inpListCtrl.inputListBox.SelectedIndex < 0)
                {
                    unselectedFlag = true;
                    inpListCtrl.inputListBox.SelectedIndex = 0;
                }
                else
                {
                    unselectedFlag = false;
                }
                // Any exception while focusing is swallowed, so the caller still finishes.
                try
                {
                    System.Windows.Controls.TextBox ctlTextBox =  getTextBoxFromStackPanel(myStackpanel);
                    myStackpanel.Focus();
                    ctlTextBox.Focus();
                    if (unselectedFlag)
                    {
                        ctlTextBox.Select(0, 0);
                    }
                    ctlTextBox.Focus();
                }
                catch (Exception)
                {
                }
                // These keystrokes go to the focused control. When that is a row text box they
                // pass through InputListControlFormTextBox_KeyDown, which moves the selection down
                // and back up, so it ends on the row where it started with that row's text box
                // focused. With a single row both keys wrap to row 0.
                System.Windows.Forms.SendKeys.Send("{DOWN}");
                System.Windows.Forms.SendKeys.Send("{UP}");
            }
        }

        private void InputListControlForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup makes the form borderless and TopMost. The Load handler later builds the
        /// content and changes the border style, and forFormFit replaces this client size.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GreenYellow;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InputListControlForm";
            this.Text = "InputListControlForm";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.InputListControlForm_FormClosed);
            this.Load += new System.EventHandler(this.InputListControlForm_Load);
            this.ResumeLayout(false);
        }
    }
}
