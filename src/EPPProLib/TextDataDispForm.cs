/*
 * Shows a list of NameUnitClass names as a tree, plus the text passages that contain the selected
 * name with each occurrence highlighted. The tree's root node is labelled with a target mark.
 * After construction, textDataDispOnForm must be called to fill the tree; it also keeps the text
 * list that the selection handler later indexes into. Selecting a child node rebuilds the flow
 * document and adds a header paragraph whenever the source file changes. Selecting the root node
 * attaches a menu that re-sorts the static nameUnitQueryList or sends it out as text. The form
 * restores its saved position and size when the hosted control loads, closes itself when it loses
 * focus, and saves its layout on closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

using NWC = EPPProLib.NameWorkClass;

namespace EPPProLib
{
    public class TextDataDispForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set from the targetMark passed to textDataDispOnForm, or from LastTargetMark when that
        /// is not null.
        /// </summary>
        public String pickupMark;
        public NameWorkClass.NameUnitClass nameUnit;
        private System.Windows.Point initialPoint;
        private int initialHeight;
        private int initialWidth;

        private HatchForm hatchForm;
        private LinkedList<NWC.NameUnitClass> textDispPartsNameLinkedList;
        /// <summary>
        /// Static, so every instance of this form shares it and it outlives a closed form.
        /// treeViewItem_TextDisp replaces it with the items in the order last shown, and the sort
        /// and output menu handlers read it. When it holds at least one item, textDataDispOnForm
        /// shows it in place of the list passed in.
        /// </summary>
        public static List<NWC.NameUnitClass> nameUnitQueryList;//Querey型リストからList型に変更した

        /// <summary>
        /// When not null, LastPartsNameLinkedList, LastAllTargetTextDataList and LastTargetMark
        /// take the place of the matching arguments of textDataDispOnForm.
        /// </summary>
        public LinkedList<NWC.NameUnitClass> LastPartsNameLinkedList;
        public List<NWC.NameUnitClass.TargetTextDataClass> LastAllTargetTextDataList;

        /// <summary>
        /// Text list kept from the last textDataDispOnForm call. Each child node's
        /// TextIndexOfTextList values index into this list.
        /// </summary>
        List<NWC.NameUnitClass.TargetTextDataClass> pAllTargetTextDataList;
        public String LastTargetMark;

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Integration.ElementHost elementHost1;
        public TextDataDisp_UserControl textDataDisp_UserControl1;

        /// <summary>
        /// Wires the tree's selection and key handlers, the control's Loaded event and the form's
        /// Deactivate event. The tree is not filled here; textDataDispOnForm does that.
        /// </summary>
        public TextDataDispForm(HatchForm htform, LinkedList<NWC.NameUnitClass> partsNameLinkedList)
        {
            InitializeComponent();

            this.textDataDisp_UserControl1.TextDataTreeView.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(TextDataTreeView_SelectedItemChanged);
            this.textDataDisp_UserControl1.Loaded += new RoutedEventHandler(textDataDisp_UserControl1_Loaded);
            this.Deactivate += new EventHandler(TextDataDispForm_Deactivate);
            textDataDisp_UserControl1.TextDataTreeView.PreviewKeyDown += new KeyEventHandler(TextDataTreeView_PreviewKeyDown);

            this.hatchForm = htform;
            this.textDispPartsNameLinkedList = partsNameLinkedList;
        }

        /// <summary>
        /// Moves the selection to the previous or next sibling under the same parent. e.Handled is
        /// not set, so the TreeView's own arrow-key handling still follows. Any exception ends the
        /// handler with no change.
        /// </summary>
        private void TextDataTreeView_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                TextDataTreeViewItem tvi = this.textDataDisp_UserControl1.TextDataTreeView.SelectedItem as TextDataTreeViewItem;
                ItemsControl itc = ItemsControl.ItemsControlFromItemContainer(tvi);
                int ind = itc.Items.IndexOf(tvi);

                switch (e.Key)
                {
                    case System.Windows.Input.Key.Up:
                        // Up does nothing at the first item (ind 0). With three siblings and ind
                        // 2, Down is skipped because 2 is not below Count - 1 = 2.
                        if (ind > 0)
                        {
                            (itc.Items[ind - 1] as TextDataTreeViewItem).IsSelected = true;
                        }
                        break;
                    case System.Windows.Input.Key.Down:
                        if (ind < itc.Items.Count - 1)
                        {
                            (itc.Items[ind + 1] as TextDataTreeViewItem).IsSelected = true;
                        }
                        break;

                }//switch


            }
            catch (Exception)
            {
            }

        }//void0TextDataTreeView_PreviewKeyDown

        /// <summary>
        /// Clicking any other window closes this form, which also runs FormClosing and saves the
        /// layout.
        /// </summary>
        private void TextDataDispForm_Deactivate(object sender, EventArgs e)
        {
            this.Close();
        }

        private void textDataDisp_UserControl1_Loaded(object sender, RoutedEventArgs e)
        {
            // Position and size come from the layout stored in XML by the hosted control and are
            // applied only once that WPF control has loaded.
            this.textDataDisp_UserControl1.TextDataDispDesignSetFromXML(out this.initialPoint, out this.initialHeight, out this.initialWidth);
            this.Left = (int)this.initialPoint.X;
            this.Top = (int)this.initialPoint.Y;
            this.Height = this.initialHeight;
            this.Width = this.initialWidth;
        }

        /// <summary>
        /// Rebuilds the text pane for the selected child node, then sets which node carries the
        /// root context menu.
        /// </summary>
        private void TextDataTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                this.textDataDisp_UserControl1.TextDataFlowDocument.Blocks.Clear();

                // Each entry names one text in pAllTargetTextDataList and the word positions at
                // which the selected name starts in that text.
                List<NWC.NameUnitClass.TextIndexAndNameIndexClass> tiAndNIList
                    = ((TextDataTreeViewItem)this.textDataDisp_UserControl1.TextDataTreeView.SelectedItem).TextDataNUC.TextIndexAndNameIndexList;
                string lastTitle = null;
                string lastPath = null;
                foreach (NWC.NameUnitClass.TextIndexAndNameIndexClass singTiANI in tiAndNIList)
                {
                    string fileTitle = pAllTargetTextDataList[singTiANI.TextIndexOfTextList].fileTitle;
                    string fileAllPath = pAllTargetTextDataList[singTiANI.TextIndexOfTextList].fileAllPath;

                    string fileTitleAndPath = "";
                    // A header is added only when title or path differ from the previous entry.
                    // Adjacent entries from the same file therefore share one header, while the
                    // same file reappearing after another gets a new header.
                    if (lastTitle != fileTitle || lastPath != fileAllPath)  //一つ上のtextと異なるかどうか
                    {
                        // A null or empty path is shown as {内部}, and "" is kept as lastPath for
                        // comparison with the next entry.
                        if (fileAllPath == null || fileAllPath == "")
                        {
                            fileTitleAndPath = "{内部}";
                            fileAllPath = "";
                        }
                        else
                        {
                            fileTitleAndPath = fileTitle + Environment.NewLine + "[" + fileAllPath + "]";
                        }

                        Paragraph titleEqPara = new Paragraph();
                        titleEqPara.Background = new SolidColorBrush(Colors.LightBlue);
                        titleEqPara.FontSize = 20;
                        titleEqPara.Inlines.Add(fileTitleAndPath);
                        this.textDataDisp_UserControl1.TextDataFlowDocument.Blocks.Add(titleEqPara);

                    }
                    lastTitle = fileTitle;
                    lastPath = fileAllPath;

                    // The highlight length is the number of words in the selected name's NameStr,
                    // so each match covers that many words from its start index.
                    this.textDataDisp_UserControl1.TextDataFlowDocument.Blocks.Add
                        (
                            this.setPartsColor
                                (pAllTargetTextDataList[singTiANI.TextIndexOfTextList].pickUpText, singTiANI.NameIndexGroupOfText
                                , ((TextDataTreeViewItem)this.textDataDisp_UserControl1.TextDataTreeView.SelectedItem).TextDataNUC.NameStr.Length
                                , Brushes.LightGreen, 20, 18)
                        );

                }//foreach

                //テキスト表示を先頭へスクロール
                this.textDataDisp_UserControl1.TextDataRichTextBox.ScrollToHome();

            }
            catch (Exception)
            {
                // On any failure the document is cleared rather than left partly built.
                this.textDataDisp_UserControl1.TextDataFlowDocument.Blocks.Clear();
            }
            finally
            {
                // A child node's Parent is the root, so selecting a child removes the root's menu.
                // Selecting the root creates the menu only if it has none yet.
                if (this.textDataDisp_UserControl1.TextDataTreeView.SelectedItem is TextDataTreeViewItem)
                {
                    ((this.textDataDisp_UserControl1.TextDataTreeView.SelectedItem as TextDataTreeViewItem).Parent as TreeViewItem).ContextMenu = null;
                }
                else
                {
                    TreeViewItem rootItem = this.textDataDisp_UserControl1.TextDataTreeView.SelectedItem as TreeViewItem;
                    if (rootItem.ContextMenu == null)
                    {
                        rootItem.ContextMenu = this.setContextMenuOfRootItem();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one paragraph that alternates plain runs with highlighted runs of pColorLen
        /// words. For example, with words a b c d e f, starts {1,4} and length 2, the first pass
        /// gives plain "a" and highlight "b c" and moves p to 3. The second pass gives plain "d"
        /// and highlight "e f" and moves p to 6, and the tail run is empty. Starts must ascend. If
        /// a start lies inside the previous highlight, Take gets a negative count and yields no
        /// words for the gap.
        /// </summary>
        private Paragraph setPartsColor(string[] pTextWords, IEnumerable<int> pIntGroup, int pColorLen, Brush pColor, int pColorFontSize, int pAllFontSize)
        {
            Paragraph para = new Paragraph();
            para.FontFamily = new FontFamily("ＭＳ Ｐ明朝");
            // Line height is the body font size plus 4 points, so the larger highlighted runs fit.
            para.LineHeight = pAllFontSize + 4;
            para.FontSize = pAllFontSize;
            int p = 0;

            foreach (int intIN in pIntGroup)
            {
                string nText = string.Join(" ", pTextWords.Skip(p).Take(intIN - p));
                string moveText = string.Join(" ", pTextWords.Skip(intIN).Take(pColorLen));

                para.Inlines.Add(new Run(" " + nText + " "));
                para.Inlines.Add(new Run(moveText) { Background = pColor, FontSize = pColorFontSize });

                p = intIN + pColorLen;
            }
            para.Inlines.Add(new Run(" " + string.Join(" ", pTextWords.Skip(p))));

            return para;
        }

        /// <summary>
        /// Fills the tree for a target mark and keeps the text list used by the selection handler.
        /// Any exception is swallowed, leaving the tree as it was at that point.
        /// </summary>
        public void textDataDispOnForm(string targetMark, LinkedList<NWC.NameUnitClass> partsNameLinkedList, List<NWC.NameUnitClass.TargetTextDataClass> allTargetTextDataList)
        {
            try
            {
                this.pickupMark = targetMark;

                //クラス変数参照に変換（アセンブリ切り替えへの対応策）
                if (this.LastPartsNameLinkedList != null)
                {
                    partsNameLinkedList = this.LastPartsNameLinkedList;
                }
                if (this.LastAllTargetTextDataList != null)
                {
                    allTargetTextDataList = this.LastAllTargetTextDataList;
                }
                if (this.LastTargetMark != null)
                {
                    targetMark = this.LastTargetMark;
                    pickupMark = this.LastTargetMark;
                }

                pAllTargetTextDataList = allTargetTextDataList;

                // Items[0] is the root node supplied by the hosted control; it takes the target
                // mark as its header and gets its children rebuilt.
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;

                topTreeViewItem.Header = targetMark;


                // The static list from an earlier display or sort wins over the list passed in
                // whenever it has at least one item.
                if (nameUnitQueryList == null || nameUnitQueryList.Count < 1)
                {
                    treeViewItem_TextDisp(topTreeViewItem, partsNameLinkedList);
                }
                else
                {
                    treeViewItem_TextDisp(topTreeViewItem, nameUnitQueryList);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Eight sort items over nameUnitQueryList, then a separator, then two items that send the
        /// names out as text. A new menu is built per call, each with its own handlers.
        /// </summary>
        private ContextMenu setContextMenuOfRootItem()
        {
            ContextMenu rootContextMenu = new ContextMenu();

            MenuItem rootContextMenuItem1 = new MenuItem();
            rootContextMenuItem1.Header = "末尾単語：昇順ソート";
            rootContextMenuItem1.Click += new RoutedEventHandler(LastWordAscendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem1);

            MenuItem rootContextMenuItem2 = new MenuItem();
            rootContextMenuItem2.Header = "末尾単語：降順ソート";
            rootContextMenuItem2.Click += new RoutedEventHandler(LastWordDescendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem2);

            MenuItem rootContextMenuItem3 = new MenuItem();
            rootContextMenuItem3.Header = "名称：昇順ソート";
            rootContextMenuItem3.Click += new RoutedEventHandler(NameAscendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem3);

            MenuItem rootContextMenuItem4 = new MenuItem();
            rootContextMenuItem4.Header = "名称：降順ソート";
            rootContextMenuItem4.Click += new RoutedEventHandler(NameDescendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem4);

            MenuItem rootContextMenuItem5 = new MenuItem();
            rootContextMenuItem5.Header = "名称カウント数：昇順ソート";
            rootContextMenuItem5.Click += new RoutedEventHandler(NameCountAscendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem5);

            MenuItem rootContextMenuItem6 = new MenuItem();
            rootContextMenuItem6.Header = "名称カウント数：降順ソート";
            rootContextMenuItem6.Click += new RoutedEventHandler(NameCountDescendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem6);

            MenuItem rootContextMenuItem7 = new MenuItem();
            rootContextMenuItem7.Header = "名称単語数：昇順ソート";
            rootContextMenuItem7.Click += new RoutedEventHandler(WordCountAscendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem7);

            MenuItem rootContextMenuItem8 = new MenuItem();
            rootContextMenuItem8.Header = "名称単語数：降順ソート";
            rootContextMenuItem8.Click += new RoutedEventHandler(WordCountDescendingSort_Click);
            rootContextMenu.Items.Add(rootContextMenuItem8);

            rootContextMenu.Items.Add(new Separator());

            MenuItem rootContextMenuItem9 = new MenuItem();
            rootContextMenuItem9.Header = "抽出名称：リスト出力";
            rootContextMenuItem9.Click += new RoutedEventHandler(NameListOutput_Click);
            rootContextMenu.Items.Add(rootContextMenuItem9);

            MenuItem rootContextMenuItem10 = new MenuItem();
            rootContextMenuItem10.Header = "抽出名称＋カウント数：リスト出力";
            rootContextMenuItem10.Click += new RoutedEventHandler(NameAndCountListOutput_Click);
            rootContextMenu.Items.Add(rootContextMenuItem10);

            return rootContextMenu;
        }

        /// <summary>
        /// Orders by the number of words in NameStr, longest first. OrderBy is stable, so equal
        /// counts keep their current order. nameUnitQueryList is replaced only after
        /// treeViewItem_TextDisp has enumerated this deferred query.
        /// </summary>
        private void WordCountDescendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby item.NameStr.Length descending
                    select item;
                        
                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the descending word-count sort but shortest first.
        /// </summary>
        private void WordCountAscendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby item.NameStr.Length ascending
                    select item;

                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Orders by the last word of NameStr, using the default string comparison, in descending
        /// order.
        /// </summary>
        private void LastWordDescendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby item.NameStr.Last() descending
                    select item;

                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Orders by the last word of NameStr in ascending order.
        /// </summary>
        private void LastWordAscendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby item.NameStr.Last() ascending
                    select item;

                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes one line per item in the current order: the name words joined by spaces, a tab,
        /// then the count. For NameStr {"upper","arm"} and a count of 3, the line is "upper
        /// arm\t3". The whole text goes to DoSendMessage.
        /// </summary>
        private void NameAndCountListOutput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string outString = "";
                foreach (NWC.NameUnitClass item in nameUnitQueryList)
                {
                    outString += string.Join(" ", item.NameStr) + "\t" + item.NameCount.ToString() + System.Environment.NewLine;
                }
                TextDataDisp_UserControl.DoSendMessage(outString);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Same as the name-and-count output, but each line holds only the space-joined name.
        /// </summary>
        private void NameListOutput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string outString = "";
                foreach (NWC.NameUnitClass item in nameUnitQueryList)
                {
                    outString += string.Join(" ", item.NameStr) + System.Environment.NewLine;
                }
                TextDataDisp_UserControl.DoSendMessage(outString);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Orders by NameCount, largest first; ties keep their current order.
        /// </summary>
        private void NameCountDescendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby item.NameCount descending
                    select item;

                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Orders by NameCount, smallest first.
        /// </summary>
        private void NameCountAscendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby item.NameCount ascending
                    select item;

                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Orders by the space-joined name string, in descending order.
        /// </summary>
        private void NameDescendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby string.Join(" ", item.NameStr) descending
                    select item;

                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Orders by the space-joined name string, in ascending order.
        /// </summary>
        private void NameAscendingSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem topTreeViewItem = this.textDataDisp_UserControl1.TextDataTreeView.Items[0] as TreeViewItem;
                IEnumerable<NWC.NameUnitClass> sortQuery =
                    from item in nameUnitQueryList
                    orderby string.Join(" ", item.NameStr) ascending
                    select item;

                this.treeViewItem_TextDisp(topTreeViewItem, sortQuery);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the root's children with one node per item, headed by the name and its count,
        /// such as "upper arm {3}". Selecting the first child raises SelectedItemChanged, so the
        /// text pane shows that name at once. An empty sequence makes Items[0] throw before
        /// nameUnitQueryList is replaced.
        /// </summary>
        private void treeViewItem_TextDisp(TreeViewItem topTreeViewItem, IEnumerable<NWC.NameUnitClass> sortQuery)
        {
            topTreeViewItem.Items.Clear();

            List<NWC.NameUnitClass> newQuery = new List<NWC.NameUnitClass>();

            foreach (NWC.NameUnitClass nuc in sortQuery)
            {
                string childTreeViewItemStr = string.Join(" ", nuc.NameStr) + " {" + nuc.NameCount.ToString() + "}";
                TextDataTreeViewItem childTreeViewItem = new TextDataTreeViewItem(nuc);
                childTreeViewItem.Header = childTreeViewItemStr;
                topTreeViewItem.Items.Add(childTreeViewItem);

                newQuery.Add(nuc);
            }

            topTreeViewItem.IsExpanded = true;
            (topTreeViewItem.Items[0] as TextDataTreeViewItem).IsSelected = true;

            // Stored as a materialized list in display order, so the next sort starts from what is
            // shown now.
            nameUnitQueryList = newQuery;
        }

        /// <summary>
        /// Saves the current position and size through the hosted control, so the next Loaded
        /// restores them.
        /// </summary>
        private void TextDataDispForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            this.textDataDisp_UserControl1.TextDataDispDesignSaveToXML(new System.Windows.Point(this.Left, this.Top), this.Height, this.Width);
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
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.textDataDisp_UserControl1 = new TextDataDisp_UserControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Margin = new System.Windows.Forms.Padding(0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(501, 298);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Child = this.textDataDisp_UserControl1;
            // 
            // TextDataDispForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(501, 298);
            this.Controls.Add(this.elementHost1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TextDataDispForm";
            this.Text = "EPPPro抽出文";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TextDataDispForm_FormClosing);
            this.ResumeLayout(false);
        }
    }//public class TextDataDispForm : System.Windows.Forms.Form

    /// <summary>
    /// Tree node that carries the NameUnitClass it displays. The selection handler reads the name's
    /// words and text positions from the selected node.
    /// </summary>
    public class TextDataTreeViewItem : TreeViewItem
    {
        public NWC.NameUnitClass TextDataNUC;
        public TextDataTreeViewItem(NWC.NameUnitClass nuc)
        {
            this.TextDataNUC = nuc;
        }
    }
}//namespace EPPProLib
