/*
 * Edits two WPF tree views of string lists and stores them in an XML file. The constructor builds
 * two shared context menus and adds fixed head items to each tree. It then adds child items to
 * those heads from the XML file at PPProDataClass.fileAllPath. A right-click on any item's header
 * records that item in treeViewItemOnContextMenu, and every menu handler acts on it or on its
 * topTreeViewItem. Adding and editing open an InputListControlForm with a callback (add_Items,
 * edit_oneItem or edit_allItem) that takes a list of strings and changes the tree. When
 * baseDockPanel unloads, both trees go to setBaseDataAction and are written back to XML with a
 * backup, together with the parent form's position and size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using MessageBox = System.Windows.Forms.MessageBox;
using WPOINT = System.Windows.Point;
using Windows = System.Windows;

namespace EPPProLib
{
    /// <summary>
    /// fundamentalDataSetControl.xaml の相互作用ロジック
    /// </summary>
    [ComVisible(true)]
    public partial class fundamentalDataSetControl : UserControl
    {
        /// <summary>
        /// Image uid strings. Head items of markSetTreeView get flagOn01 and head items of
        /// nameSetTreeView get flagOn02. add_Items looks for flagOn01 or flagOn02 among the
        /// children of the insertion-string lists and sets the other children to flagOff02.
        /// </summary>
        private const string flagOn01 = "flagOn01";
        private const string flagOff01 = "flagOff01";
        private const string flagOn02 = "flagOn02";
        private const string flagOff02 = "flagOff02";

        /// <summary>
        /// Both menus are built once in the constructor and shared by every item. Level 0 belongs
        /// to head items and level 1 to child items. Opening an input form hides one of them, and
        /// inputListForm_Disposed makes both visible again.
        /// </summary>
        private ContextMenu level_0_treeviewContextMenu;
        private ContextMenu level_1_treeviewContextMenu;

        /// <summary>
        /// The item whose header last got a right mouse button press, set by
        /// tvItemStackPanel_MouseRightButtonDown. Every menu handler and form callback reads it, so
        /// it is null until the first right-click.
        /// </summary>
        private myTreeviewItem treeViewItemOnContextMenu;

        /// <summary>
        /// Set by level1_InputLines before the form is shown, and read later by add_Items when the
        /// form's callback runs.
        /// </summary>
        private InputPositionName addPosition;

        /// <summary>
        /// The member names match the head item titles created in initialTreeViewDataMake, which
        /// also become the XML element names.
        /// </summary>
        private enum TREE_ITEM_NAME
        {
            符号中立文字ペア,
            符号末尾中立文字列,
            符号接続詞文字列,
            ストップワード配列,
            ワード末尾ストップ文字列,
            強制抽出ワード配列,
            前方挿入文字列,
            後方挿入文字列,
            ワード注釈用文字ペア
        };

        /// <summary>
        /// Called twice on unload: with markSetTreeView and true, then with nameSetTreeView and
        /// false.
        /// </summary>
        [ComVisible(true)]
        public Action<TreeView, bool> setBaseDataAction;


        //----------------外部使用環境用のインターフェース
        [ComVisible(true)]
        public Func<int> getFormHeight;
        /// <summary>
        /// These delegates back ParentFormHeight, ParentFormWidth and ParentFormPosition and are
        /// not assigned anywhere in this class. The host must set them before the control unloads,
        /// or reading the properties in treeviewItemToXML throws a NullReferenceException.
        /// </summary>
        [ComVisible(true)]
        public Action<int> setFormHeight;
        [ComVisible(true)]
        public Func<int> getFormWidth;
        [ComVisible(true)]
        public Action<int> setFormWidth;
        [ComVisible(true)]
        public Func<WPOINT> getFormPosition;
        [ComVisible(true)]
        public Action<WPOINT> setFormPosition;
        //----------------外部使用環境用のインターフェース


        public fundamentalDataSetControl(Action<TreeView, bool> sbd)
        {
            // Must run first, because the trees and baseDockPanel used below are created from the
            // XAML here.
            InitializeComponent();

            setBaseDataAction = sbd;               

            // The menus are built before any item exists, because initialTreeViewDataMake and the
            // XML load attach them to each new item.
            set_level_0_treeviewContextMenu(out level_0_treeviewContextMenu);
            set_level_1_treeviewContextMenu(out level_1_treeviewContextMenu);

            // The head items must exist before the XML is read. setItemFromXML only fills a head
            // whose title equals the XML element name, and an element with no matching head is
            // ignored.
            initialTreeViewDataMake();

            ReadXMLBaseDataToTreeView();
            // Unloading the panel is what saves the trees and closes any open input form.
            this.baseDockPanel.Unloaded += baseDockPanel_Unloaded;
        }

        /// <summary>
        /// Holds only the most recently opened input form. Each open replaces the reference, and
        /// the form is closed on unload.
        /// </summary>
        private InputListControlForm inputListForm;

        /// <summary>
        /// Restores both menus, whichever one the form hid.
        /// </summary>
        private void inputListForm_Disposed(object sender, EventArgs e)
        {
            level_0_treeviewContextMenu.Visibility = level_1_treeviewContextMenu.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Expects a root whose markSetTreeView and nameSetTreeView children each hold one element
        /// per head title. Each of those has a uidOfImage attribute and Item children that carry a
        /// Text element and their own uidOfImage. Other root children, such as
        /// fundamentalDataSetDesign, are skipped. If the file is missing, only a message is shown
        /// and the trees keep just their empty heads.
        /// </summary>
        private void ReadXMLBaseDataToTreeView()
        {
            if (!File.Exists(PPProDataClass.fileAllPath))
            {
                MessageBox.Show("設定ファイルが存在しません。");
            }
            else
            {
                // There is no try here, so malformed XML throws out of the constructor.
                XElement xelm = XDocument.Load(PPProDataClass.fileAllPath).Root;

                //------ここからXMLファイルから各オブジェクトにデータをセットする--------
                foreach (XElement xele in xelm.Elements())
                {
                    if (xele.Name.LocalName == "markSetTreeView" || xele.Name.LocalName == "nameSetTreeView")
                    {
                        foreach (XElement xel in xele.Elements())
                        {
                            // Repeats the outer test only to pick which tree the element belongs
                            // to.
                            if (xele.Name.LocalName == "markSetTreeView")
                            {
                                setHeadItemUidImageFromXML(this.markSetTreeView, xel.Name.LocalName, (string)xel.Attribute("uidOfImage"));
                                setItemFromXML(this.markSetTreeView, xel.Name.LocalName, xel);
                            }
                            else if (xele.Name.LocalName == "nameSetTreeView")
                            {
                                setHeadItemUidImageFromXML(this.nameSetTreeView, xel.Name.LocalName, (string)xel.Attribute("uidOfImage"));
                                setItemFromXML(this.nameSetTreeView, xel.Name.LocalName, xel);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the image uid of the first head whose title equals the element name. A missing
        /// attribute gives null through the explicit string cast.
        /// </summary>
        private void setHeadItemUidImageFromXML(TreeView tv, string name, string imageUid)
        {
            for (int tvi = 0; tvi < tv.Items.Count; tvi++)
            {
                if ((tv.Items[tvi] as myTreeviewItem).textOfTextBlock == name)
                {
                    (tv.Items[tvi] as myTreeviewItem).uidOfImage = imageUid;
                    break;
                }
            }
        }
        /// <summary>
        /// Appends one child per XML element under the matching head, after any children already
        /// there. Each child gets the level 1 menu and the right-click handler, the same wiring as
        /// items added from the menus, so the handlers can act on loaded items too.
        /// </summary>
        private void setItemFromXML(TreeView tv, string name, XElement xe)
        {
            for (int tvi = 0; tvi < tv.Items.Count; tvi++)
            {
                if ((tv.Items[tvi] as myTreeviewItem).textOfTextBlock == name)
                {
                    myTreeviewItem headItem = tv.Items[tvi] as myTreeviewItem;

                    //XMLから各変数へ納める
                    foreach (XElement xle in xe.Elements())
                    {
                        // A missing Text element or uidOfImage attribute becomes null through the
                        // explicit string casts.
                        myTreeviewItem ti = new myTreeviewItem((string)xle.Element("Text"), (string)xle.Attribute("uidOfImage"));
                        ti.ContextMenu = level_1_treeviewContextMenu;
                        (ti.Header as StackPanel).MouseRightButtonDown += tvItemStackPanel_MouseRightButtonDown;
                        headItem.Items.Add(ti);
                    }
                    break;
                }
            }
        }



        /// <summary>
        /// The trees are handed to setBaseDataAction before they are saved. The input form is
        /// closed only after saving.
        /// </summary>
        private void baseDockPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            setBaseDataAction(this.markSetTreeView, true);
            setBaseDataAction(this.nameSetTreeView, false);

            treeviewItemToXML();

            if (inputListForm != null)
                inputListForm.Close();
        }

        /// <summary>
        /// Writes the same shape ReadXMLBaseDataToTreeView reads, plus a fundamentalDataSetDesign
        /// element with the parent form's position and size. Head titles become element names, so a
        /// title has to be a valid XML name.
        /// </summary>
        private void treeviewItemToXML()
        {
            //------------markSetTreeView,nameSetTreeView----------
            List<myTreeviewItem> msvList = (from myTreeviewItem c in this.markSetTreeView.Items select c).ToList();

            List<myTreeviewItem> nsvList = (from myTreeviewItem c in this.nameSetTreeView.Items select c).ToList();


			// The Text element of children under 前方挿入文字列 and 後方挿入文字列 gets xml:space="preserve" so
			// their spaces are declared significant. For every other head, setOneSpaceAttrib
			// returns null, and XElement ignores null content.
			XElement fndXelm = new XElement("EPuPnProLib",
				new XElement(this.markSetTreeView.Name,
                    from pitm in msvList
					select new XElement(pitm.textOfTextBlock,// headItem名
					new XAttribute("uidOfImage", pitm.uidOfImage),
						from citem in (from myTreeviewItem ci in pitm.Items select ci).ToList()
						select new XElement("Item",
						new XAttribute("uidOfImage", citem.uidOfImage),
						new XElement("Text", citem.textOfTextBlock)
						)
					)
				),
				new XElement(this.nameSetTreeView.Name,
					from pitm in nsvList
					select new XElement(pitm.textOfTextBlock,// headItem名
					new XAttribute("uidOfImage", pitm.uidOfImage),
						from citem in (from myTreeviewItem ci in pitm.Items select ci).ToList()
						select new XElement("Item",
						new XAttribute("uidOfImage", citem.uidOfImage),
						new XElement("Text", setOneSpaceAttrib(pitm.textOfTextBlock, new string[] { "前方挿入文字列", "後方挿入文字列" }), citem.textOfTextBlock)
						)
					)
				),
				new XElement("fundamentalDataSetDesign",
                    new XElement("FormXPosition", this.ParentFormPosition.X.ToString()),
                    new XElement("FormYPosition", this.ParentFormPosition.Y.ToString()),
                    new XElement("FormHeight", this.ParentFormHeight),
                    new XElement("FormWidth", this.ParentFormWidth)
                )

			);

            // Only the file steps are inside the try; building fndXelm above can still throw past
            // it. Any failure in copying, creating the directory or saving shows the exception
            // message instead of throwing.
            try
			{
				// If the directory exists, an existing file is first copied to a ".Bak" file next
				// to it, and any older backup is deleted first because File.Copy will not
				// overwrite. If the directory is missing, it is created and no backup is made.
				if (System.IO.Directory.Exists(PPProDataClass.allPath))
				{
					if (System.IO.File.Exists(PPProDataClass.fileAllPath))
					{
						if (System.IO.File.Exists(PPProDataClass.fileAllPath + ".Bak"))
							System.IO.File.Delete(PPProDataClass.fileAllPath + ".Bak");
						System.IO.File.Copy(PPProDataClass.fileAllPath, PPProDataClass.fileAllPath + ".Bak");
					}
				}
				else
				{

					System.IO.Directory.CreateDirectory(PPProDataClass.allPath);

				}
				fndXelm.Save(PPProDataClass.fileAllPath);
			}
			catch (Exception ei)
			{
				MessageBox.Show(ei.Message, "予期しないエラー");
			}

		}

        /// <summary>
        /// Returns the xml:space="preserve" attribute only when itemName equals one of targetItems.
        /// Otherwise it returns null, which the XElement constructors above skip.
        /// </summary>
        private XAttribute setOneSpaceAttrib(string itemName,string[] targetItems)
        {
            if (targetItems.Any(n => n == itemName))
            {
                return new XAttribute(XNamespace.Xml + "space", "preserve");
            }
            return null;
        }

        /// <summary>
        /// Each of these properties forwards to the host-supplied delegate of the same kind, with
        /// no storage of its own.
        /// </summary>
        [ComVisible(true)]
		public int ParentFormHeight
		{
			get
			{
                return this.getFormHeight();
			}
			set
			{
                this.setFormHeight(value);
            }
		}

		[ComVisible(true)]
		public int ParentFormWidth
		{
			get
			{
                return this.getFormWidth();
			}
			set
			{
                this.setFormWidth(value);
			}
		}

		[ComVisible(true)]
		public WPOINT ParentFormPosition
		{
			get
			{
                return this.getFormPosition();
			}
			set
			{
                this.setFormPosition(value);
			}
		}

		#region set_LevelX_treeviewContextMenu
		/// <summary>
		/// Head item menu with add at head or tail, ascending and descending sort, edit all, and
		/// delete all. The add labels are the enum member names plus an access key, and the same
		/// enum value later titles the input line.
		/// </summary>
		private void set_level_0_treeviewContextMenu(out ContextMenu cntmenu)
        {
            System.Windows.Controls.ContextMenu ctm = new System.Windows.Controls.ContextMenu();

            MenuItem mi_setHeadPositon = new MenuItem();
            mi_setHeadPositon.Header = InputPositionName.先頭に追加.ToString() + "(_A)";
            // The level 1 menu shares these add handlers. They work from either menu because
            // add_Items acts on topTreeViewItem.
            mi_setHeadPositon.Click += addToHeadMenuItem_Click;
            ctm.Items.Add(mi_setHeadPositon);
            MenuItem mi_setTailPositon = new MenuItem();
            mi_setTailPositon.Header = InputPositionName.末尾に追加.ToString() + "(_B)";
            mi_setTailPositon.Click += addToTailMenuItem_Click;
            ctm.Items.Add(mi_setTailPositon);

            ctm.Items.Add(new Separator());

            MenuItem mi_upSort = new MenuItem();
            mi_upSort.Header = "昇順ソート(_U)";
            mi_upSort.Click += upSortMenuItem_Click;
            ctm.Items.Add(mi_upSort);
            MenuItem mi_downSort = new MenuItem();
            mi_downSort.Header = "降順ソート(_R)";
            mi_downSort.Click += downSortMenuItem_Click;
            ctm.Items.Add(mi_downSort);

            ctm.Items.Add(new Separator());

            MenuItem mi_all_edit = new MenuItem();
            mi_all_edit.Header = "全編集(_E)";
            mi_all_edit.Click += level0_allItemsTeisei_Click;
            ctm.Items.Add(mi_all_edit);

            ctm.Items.Add(new Separator());

            MenuItem mi_thisClear = new MenuItem();
            mi_thisClear.Header = "全削除(_D)";
            mi_thisClear.Click += allItemsClear_Click;
            ctm.Items.Add(mi_thisClear);

            cntmenu = ctm;
        }
        /// <summary>
        /// Copies the children of the right-clicked item's head into a list and opens the edit-all
        /// form with them, titled with the head's name.
        /// </summary>
        private void level0_allItemsTeisei_Click(object sender, RoutedEventArgs e)
        {
            List<myTreeviewItem> allItemList = new List<myTreeviewItem>();
            foreach (myTreeviewItem item in this.treeViewItemOnContextMenu.topTreeViewItem.Items)
            {
                allItemList.Add(item);
            }
            level0_allTeiseiTreeViewItem(ref allItemList, this.treeViewItemOnContextMenu.topTreeViewItem.textOfTextBlock);
        }
        /// <summary>
        /// Opens a one-line form whose result goes to edit_oneItem. The form's TextChanged handler
        /// is detached before the current text is filled in, so the prefill does not trigger it.
        /// </summary>
        private void level1_ChangeOneLine()
        {
            level_1_treeviewContextMenu.Visibility = Visibility.Hidden;
            inputListForm = new InputListControlForm(edit_oneItem, InputMode.ChangeOneLine, InputPositionName.文字訂正);
            inputListForm.Disposed += inputListForm_Disposed;
            inputListForm.Show();
            inputListForm.setInputLine(InputPositionName.文字訂正.ToString(), 1);

            TextBox tb = inputListForm.getTextBoxFromStackPanel(inputListForm.inpListCtrl.inputListBox.Items[0] as StackPanel);
            tb.TextChanged -= inputListForm.ptxb_TextChanged;
            tb.Text = treeViewItemOnContextMenu.textOfTextBlock;
        }
        /// <summary>
        /// Used by both menus. It records the position in addPosition first because add_Items reads
        /// it only when the form calls back.
        /// </summary>
        private void level1_InputLines(InputPositionName inpPosName = InputPositionName.末尾に追加)
        {
            addPosition = inpPosName;
            level_1_treeviewContextMenu.Visibility = Visibility.Hidden;
            inputListForm = new InputListControlForm(add_Items,InputMode.Lines, inpPosName);//Linesは複数行入力ができる入力行            
            inputListForm.Disposed += inputListForm_Disposed;
            inputListForm.Show();
            inputListForm.setInputLine(inpPosName.ToString(), 1);
        }
        /// <summary>
        /// Opens a list form prefilled with the current children. edit_allItem then rebuilds the
        /// head's children from the returned lines.
        /// </summary>
        private void level0_allTeiseiTreeViewItem(ref List<myTreeviewItem> mytviList, string itemName = "")
        {
            level_0_treeviewContextMenu.Visibility = Visibility.Hidden;
            inputListForm = new InputListControlForm(edit_allItem, InputMode.List_Add_OneLine, InputPositionName.末尾に追加);
            inputListForm.Disposed += inputListForm_Disposed;
            // For example, "前方挿入文字列" gives the title "全編集：前方挿入文字列", and an empty name gives just
            // "全編集".
            itemName = itemName == "" ? "全編集" : "全編集：" + itemName;
            inputListForm.Show();
            inputListForm.setInputList(mytviList, itemName, 1);
        }

        /// <summary>
        /// Uses only the first returned string as the new text of the right-clicked item, which
        /// keeps its image uid. An empty string is accepted as it is.
        /// </summary>
        [ComVisible(true)]
        private void edit_oneItem(List<string> itemStringList)
        {
            this.treeViewItemOnContextMenu.textOfTextBlock = itemStringList[0];
        }

        [ComVisible(true)]
        private void add_Items(List<string> itemStringList)
        {
            // When the right-clicked item is the head itself (it equals its topTreeViewItem), it
            // is not among its own children. IndexOf then gives -1, so the range check below is
            // made only for child items.
            int itemIndex = this.treeViewItemOnContextMenu.topTreeViewItem.Items.IndexOf(this.treeViewItemOnContextMenu);
            int itemMaxIndex = this.treeViewItemOnContextMenu.topTreeViewItem.Items.Count - 1;//最後の項目番号

            if (this.treeViewItemOnContextMenu != this.treeViewItemOnContextMenu.topTreeViewItem)
            {
                if (itemIndex < 0 || itemIndex > itemMaxIndex)
                {
                    MessageBox.Show("itemIndex不正");
                    return;
                }
            }

            myTreeviewItem trgItm = null;
            bool flagOnItemFlg = false;
            // In the two insertion-string lists, only one child keeps an "on" image. The first
            // child with flagOn01 or flagOn02 is remembered before inserting, and afterwards every
            // other child, new ones included, is set to flagOff02. If none was on, all end up off.
            if (this.treeViewItemOnContextMenu.topTreeViewItem.textOfTextBlock.Equals("前方挿入文字列") || this.treeViewItemOnContextMenu.topTreeViewItem.textOfTextBlock.Equals("後方挿入文字列"))
            {
                flagOnItemFlg = true;
                foreach (myTreeviewItem item in this.treeViewItemOnContextMenu.topTreeViewItem.Items)
                {
                    if (item.uidOfImage.Equals(flagOn01) || item.uidOfImage.Equals(flagOn02))
                    {
                        trgItm = item;
                        break;
                    }
                }
            }
            
            bool flg = false;//追加処理を実行出来たかどうかのフラグ

            // Tail and head always succeed. 後に追加 and 前に追加 are handled here only when the item is
            // the last or the first child. In any other case flg stays false and the middle insert
            // below runs.
            switch (addPosition)
            {
                case InputPositionName.末尾に追加:
                    foreach (string inpStr in itemStringList)
                    {
                        if (inpStr != null && inpStr != "")
                        {
                            myTreeviewItem item = new myTreeviewItem(inpStr, treeViewItemOnContextMenu.topTreeViewItem.DefaultUidOfImage);
                            item.ContextMenu = level_1_treeviewContextMenu;
                            (item.Header as StackPanel).MouseRightButtonDown += tvItemStackPanel_MouseRightButtonDown;
                            treeViewItemOnContextMenu.topTreeViewItem.Items.Add(item);
                        }
                    }
                    flg = true;
                    break;
                case InputPositionName.後に追加:
                    if (itemIndex == itemMaxIndex)
                    {
                        foreach (string inpStr in itemStringList)
                        {
                            if (inpStr != null && inpStr != "")
                            {
                                myTreeviewItem item = new myTreeviewItem(inpStr, treeViewItemOnContextMenu.topTreeViewItem.DefaultUidOfImage);
                                item.ContextMenu = level_1_treeviewContextMenu;
                                (item.Header as StackPanel).MouseRightButtonDown += tvItemStackPanel_MouseRightButtonDown;
                                treeViewItemOnContextMenu.topTreeViewItem.Items.Add(item);
                            }
                        }
                        flg = true;
                    }
                    break;
                case InputPositionName.先頭に追加:                    
                    addHeadTreeViewFromList(treeViewItemOnContextMenu.topTreeViewItem, itemStringList);
                    flg = true;
                    break;
                // For example, with children A, B, C: 前に追加 on A (index 0) prepends. On B (index 1)
                // it falls through to addMiddleTreeViewFromList with index 1, giving A, x, B, C.
                case InputPositionName.前に追加:
                    if (itemIndex == 0)
                    {
                        addHeadTreeViewFromList(treeViewItemOnContextMenu.topTreeViewItem, itemStringList);
                        flg = true;
                    }
                    break;
            }
            // The head check keeps an index of -1 out of addMiddleTreeViewFromList. 後に追加 passes
            // itemIndex + 1, so 後に追加 on B in A, B, C inserts at 2 and gives A, B, x, C.
            if (!flg && this.treeViewItemOnContextMenu != this.treeViewItemOnContextMenu.topTreeViewItem)
            {
                if (addPosition == InputPositionName.前に追加)
                {
                    addMiddleTreeViewFromList(treeViewItemOnContextMenu.topTreeViewItem, itemStringList, itemIndex);
                }
                else
                {
                    addMiddleTreeViewFromList(treeViewItemOnContextMenu.topTreeViewItem, itemStringList, itemIndex + 1);
                }
            }

            if (flagOnItemFlg)
            {
                foreach (myTreeviewItem item in this.treeViewItemOnContextMenu.topTreeViewItem.Items)
                {
                    if (trgItm != item)
                        item.uidOfImage = flagOff02;
                }
            }
        }

        /// <summary>
        /// Saves the current children, clears the head, adds the new non-empty strings in list
        /// order, then re-adds the saved children after them.
        /// </summary>
        private void addHeadTreeViewFromList(myTreeviewItem OrgtvItem, List<string> addStringList)
        {
            List<myTreeviewItem> orgtvItms = new List<myTreeviewItem>();
            foreach (myTreeviewItem item in OrgtvItem.Items)
            {
                orgtvItms.Add(item);
            }
            OrgtvItem.Items.Clear();
            foreach (string inpStr in addStringList)
            {
                if (inpStr != null && inpStr != "")
                {
                    myTreeviewItem item = new myTreeviewItem(inpStr, OrgtvItem.DefaultUidOfImage);
                    item.ContextMenu = level_1_treeviewContextMenu;
                    (item.Header as StackPanel).MouseRightButtonDown += tvItemStackPanel_MouseRightButtonDown;
                    OrgtvItem.Items.Add(item);
                }
            }
            foreach (myTreeviewItem item in orgtvItms)
            {
                OrgtvItem.Items.Add(item);
            }
        }
        /// <summary>
        /// secondHeadIndex is the first child that must end up after the new items. Children from
        /// there on are detached, the new items are appended, and the detached children are
        /// appended again.
        /// </summary>
        private void addMiddleTreeViewFromList(myTreeviewItem OrgtvItem, List<string> addStringList, int secondHeadIndex)
        {
            //Itemsを分割しつつ、項目を入れる
            List<myTreeviewItem> orgtvItms = new List<myTreeviewItem>();
            int itmLen = OrgtvItem.Items.Count;

            // The loop removes at the same index each pass because later children shift down. It
            // runs itmLen - secondHeadIndex times, and if secondHeadIndex is at or past the end,
            // nothing moves and the new items are simply appended.
            for (int i = secondHeadIndex; i < itmLen; i++)
            {
                orgtvItms.Add(OrgtvItem.Items[secondHeadIndex] as myTreeviewItem);
                OrgtvItem.Items.RemoveAt(secondHeadIndex);
            }
            foreach (string inpStr in addStringList)
            {
                if (inpStr != null && inpStr != "")
                {
                    myTreeviewItem item = new myTreeviewItem(inpStr, OrgtvItem.DefaultUidOfImage);
                    item.ContextMenu = level_1_treeviewContextMenu;
                    (item.Header as StackPanel).MouseRightButtonDown += tvItemStackPanel_MouseRightButtonDown;
                    OrgtvItem.Items.Add(item);
                }
            }
            foreach (myTreeviewItem item in orgtvItms)
            {
                OrgtvItem.Items.Add(item);
            }
        }


        /// <summary>
        /// Matches returned line i to original child i by position, keeping that child's image uid.
        /// Lines beyond the originals get the head's default uid. An empty line drops its item but
        /// still uses up an original's slot. Example: originals A(on) and B(off) with lines "a2",
        /// "", "c" give a2 with A's uid, B removed, and c with the default uid.
        /// </summary>
        private void edit_allItem(List<string> itemStringList)
        {
            int strCnt = 0;
            List<myTreeviewItem> tviList = new List<myTreeviewItem>();
            List<myTreeviewItem> orgtvItms = (from myTreeviewItem c in this.treeViewItemOnContextMenu.topTreeViewItem.Items select c).ToList();

            foreach (string strLine in itemStringList)
            {
                myTreeviewItem tvi = null;//追加する所 空に
                myTreeviewItem orgtvItem = null;
                if (orgtvItms == null || orgtvItms.Count < 1 || strCnt >= orgtvItms.Count)
                {//新しく作る
                    if (strLine != "")
                    {
                        tvi = new myTreeviewItem(strLine, this.treeViewItemOnContextMenu.topTreeViewItem.DefaultUidOfImage);
                    }
                }
                else
                {//書きかえる
                    orgtvItem = orgtvItms[strCnt];
                    if (strLine != "")
                    {
                        tvi = new myTreeviewItem(strLine, orgtvItem.uidOfImage);
                    }
                    strCnt++;
                }
                if (tvi != null)
                {
                    tviList.Add(tvi);
                }
            }
            // The children are cleared even when nothing is left, so returning only blank lines
            // deletes every child.
            this.treeViewItemOnContextMenu.topTreeViewItem.Items.Clear();
            if (tviList.Count < 1)
            {
                return;
            }
            foreach (myTreeviewItem item in tviList)
            {
                item.ContextMenu = level_1_treeviewContextMenu;
                (item.Header as StackPanel).MouseRightButtonDown += tvItemStackPanel_MouseRightButtonDown;
                this.treeViewItemOnContextMenu.topTreeViewItem.Items.Add(item);
            }
        }

        /// <summary>
        /// Child item menu with an Add submenu offering four positions, four move commands, text
        /// correction, and delete of the right-clicked item.
        /// </summary>
        private void set_level_1_treeviewContextMenu(out ContextMenu cntmenu)
        {
            System.Windows.Controls.ContextMenu ctm = new System.Windows.Controls.ContextMenu();

            var mi_add = new MenuItem();
            mi_add.Header = "追加(_A)";

            var mi_setInputBefoPosition = new MenuItem();
            mi_setInputBefoPosition.Header = InputPositionName.前に追加.ToString() + "(_F)";
            mi_setInputBefoPosition.Click += addToBefore_Click;
            mi_add.Items.Add(mi_setInputBefoPosition);
            var mi_setInputAfterPosition = new MenuItem();
            mi_setInputAfterPosition.Header = InputPositionName.後に追加.ToString() + "(_B)";
            mi_setInputAfterPosition.Click += addToAfter_Click;
            mi_add.Items.Add(mi_setInputAfterPosition);


            var mi_setHeadPositon = new MenuItem();
            mi_setHeadPositon.Header = InputPositionName.先頭に追加.ToString() + "(_H)";
            mi_setHeadPositon.Click += addToHeadMenuItem_Click;
            mi_add.Items.Add(mi_setHeadPositon);
            var mi_setTailPositon = new MenuItem();
            mi_setTailPositon.Header = InputPositionName.末尾に追加.ToString() + "(_T)";
            mi_setTailPositon.Click += addToTailMenuItem_Click;
            mi_add.Items.Add(mi_setTailPositon);


            ctm.Items.Add(mi_add);

            var mi_setForwardTagOrder = new MenuItem();
            mi_setForwardTagOrder.Header = "前に移動(_F)";
            mi_setForwardTagOrder.Click += ItemsMoveForward_Click;
            ctm.Items.Add(mi_setForwardTagOrder);
            var mi_setBackwardTagOrder = new MenuItem();
            mi_setBackwardTagOrder.Header = "後に移動(_B)";
            mi_setBackwardTagOrder.Click += ItemsMoveBackward_Click;
            ctm.Items.Add(mi_setBackwardTagOrder);
            var mi_setFrontTagOrder = new MenuItem();
            mi_setFrontTagOrder.Header = "先頭に移動(_H)";
            mi_setFrontTagOrder.Click += ItemsMoveToHead_Click;
            ctm.Items.Add(mi_setFrontTagOrder);
            var mi_setBackTagOrder = new MenuItem();
            mi_setBackTagOrder.Header = "末尾に移動(_T)";
            mi_setBackTagOrder.Click += ItemsMoveToTail_Click;
            ctm.Items.Add(mi_setBackTagOrder);


            ctm.Items.Add(new Separator());

            MenuItem mi_thisRepair = new MenuItem();
            mi_thisRepair.Header = "文字訂正(_R)";
            mi_thisRepair.Click += thisItemsRepair_Click;
            ctm.Items.Add(mi_thisRepair);

            ctm.Items.Add(new Separator());

            MenuItem mi_thisClear = new MenuItem();
            mi_thisClear.Header = "選択部分の削除(_D)";
            mi_thisClear.Click += thisItemsClear_Click;
            ctm.Items.Add(mi_thisClear);

            cntmenu = ctm;
        }
        private void addToHeadMenuItem_Click(object sender, RoutedEventArgs e)
        {
            level1_InputLines(InputPositionName.先頭に追加);
        }
        private void addToTailMenuItem_Click(object sender, RoutedEventArgs e)
        {
            level1_InputLines(InputPositionName.末尾に追加);
        }
        /// <summary>
        /// Does nothing with fewer than two children. The same item objects are re-added in order
        /// of their text, using the default string comparer, so image uids go with their items.
        /// </summary>
        private void upSortMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.treeViewItemOnContextMenu.topTreeViewItem.Items.Count < 2)
            {
                return;
            }
            var cLst = (from myTreeviewItem c in this.treeViewItemOnContextMenu.topTreeViewItem.Items select c).ToList().OrderBy(c => c.textOfTextBlock);

            this.treeViewItemOnContextMenu.topTreeViewItem.Items.Clear();
            foreach (var i in cLst)
            {
                this.treeViewItemOnContextMenu.topTreeViewItem.Items.Add(i);
            }

        }
        /// <summary>
        /// Same as the ascending sort, only in reverse order.
        /// </summary>
        private void downSortMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.treeViewItemOnContextMenu.topTreeViewItem.Items.Count < 2)
            {
                return;
            }
            var cLst = (from myTreeviewItem c in this.treeViewItemOnContextMenu.topTreeViewItem.Items select c).ToList().OrderByDescending(c => c.textOfTextBlock);

            this.treeViewItemOnContextMenu.topTreeViewItem.Items.Clear();
            foreach (var i in cLst)
            {
                this.treeViewItemOnContextMenu.topTreeViewItem.Items.Add(i);
            }
        }
        /// <summary>
        /// Asks for confirmation only when the head has children, and clears them only on Yes.
        /// </summary>
        private void allItemsClear_Click(object sender, RoutedEventArgs e)
        {
            if (this.treeViewItemOnContextMenu.topTreeViewItem.Items.Count > 0)
            {
                string messageBoxText = "全部削除して良いですか?";
                string caption = "削除モード";
                System.Windows.Forms.MessageBoxButtons button = System.Windows.Forms.MessageBoxButtons.YesNo;

                if (MessageBox.Show(messageBoxText, caption, button) == System.Windows.Forms.DialogResult.Yes)
                {
                    this.treeViewItemOnContextMenu.topTreeViewItem.Items.Clear();
                }
            }
        }
        /// <summary>
        /// After a Yes, removes only the right-clicked item from its head's children.
        /// </summary>
        private void thisItemsClear_Click(object sender, RoutedEventArgs e)
        {
            string messageBoxText = "削除して良いですか?";
            string caption = "削除モード";
            System.Windows.Forms.MessageBoxButtons button = System.Windows.Forms.MessageBoxButtons.YesNo;

            if (MessageBox.Show(messageBoxText, caption, button) == System.Windows.Forms.DialogResult.Yes)
            {
                this.treeViewItemOnContextMenu.topTreeViewItem.Items.Remove(treeViewItemOnContextMenu);
            }
        }
        private void addToBefore_Click(object sender, RoutedEventArgs e)
        {
            level1_InputLines(InputPositionName.前に追加);
        }
        private void addToAfter_Click(object sender, RoutedEventArgs e)
        {
            level1_InputLines(InputPositionName.後に追加);
        }
        /// <summary>
        /// Moves the item one place toward the head.
        /// </summary>
        private void ItemsMoveForward_Click(object sender, RoutedEventArgs e)
        {
            moveItemIndex(ref treeViewItemOnContextMenu, -1);
        }

        /// <summary>
        /// Moves the item one place toward the tail.
        /// </summary>
        private void ItemsMoveBackward_Click(object sender, RoutedEventArgs e)
        {
            moveItemIndex(ref treeViewItemOnContextMenu, 1);
        }

        private void ItemsMoveToHead_Click(object sender, RoutedEventArgs e)
        {
            // A shift of minus the current index lands at index 0.
            int itmIndex = this.treeViewItemOnContextMenu.topTreeViewItem.Items.IndexOf(treeViewItemOnContextMenu);
            moveItemIndex(ref treeViewItemOnContextMenu, -itmIndex);
        }
        private void ItemsMoveToTail_Click(object sender, RoutedEventArgs e)
        {
            // A shift of Count - index - 1 lands on the last index. For example, with 5 children
            // at index 1 the shift is 3, which gives index 4.
            int itmIndex = this.treeViewItemOnContextMenu.topTreeViewItem.Items.IndexOf(treeViewItemOnContextMenu);
            moveItemIndex(ref treeViewItemOnContextMenu, treeViewItemOnContextMenu.topTreeViewItem.Items.Count - itmIndex - 1);
        }

        /// <summary>
        /// Does nothing for a zero shift, for a head item, or when the target index would fall
        /// outside the children. Otherwise it rebuilds the child list with the item moved.
        /// </summary>
        private void moveItemIndex(ref myTreeviewItem mtvi, int movelength)
        {
            if (movelength == 0) return;
            if (mtvi.Equals(mtvi.topTreeViewItem)) return;

            int itmIndex = mtvi.topTreeViewItem.Items.IndexOf(mtvi);
            if (itmIndex + movelength < 0 || itmIndex + movelength >= mtvi.topTreeViewItem.Items.Count)
            {
                return;
            }

            myTreeviewItem orgtvItms = mtvi.topTreeViewItem;

            List<myTreeviewItem> orgtvItmsLst = (from myTreeviewItem c in orgtvItms.Items select c).ToList();
            // The item is removed before inserting, so the target is counted in the shortened
            // list. For example, moving B by +1 in A, B, C, D gives A, C, D, then inserts at 2 to
            // get A, C, B, D.
            orgtvItmsLst.RemoveAt(itmIndex);

            orgtvItmsLst.Insert(itmIndex + movelength, mtvi);
            orgtvItms.Items.Clear();

            foreach (myTreeviewItem ii in orgtvItmsLst)
            {
                orgtvItms.Items.Add(ii);
            }
        }

        private void thisItemsRepair_Click(object sender, RoutedEventArgs e)
        {
            level1_ChangeOneLine();
        }
        #endregion set_LevelX_treeviewContextMenu

        /// <summary>
        /// Every item's header StackPanel gets this handler, so the pressed item is recorded before
        /// its context menu opens and the menu handlers act on it.
        /// </summary>
        private void tvItemStackPanel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.treeViewItemOnContextMenu = (sender as StackPanel).Parent as myTreeviewItem;
        }

        /// <summary>
        /// Creates the fixed head items: three in markSetTreeView with flagOn01 and six in
        /// nameSetTreeView with flagOn02. Their titles are what the XML load matches and what
        /// add_Items and treeviewItemToXML compare against.
        /// </summary>
        private void initialTreeViewDataMake()
        {
            treeviewDataSetting(ref markSetTreeView, "符号中立文字ペア", flagOn01);
            treeviewDataSetting(ref markSetTreeView, "符号末尾中立文字列", flagOn01);
            treeviewDataSetting(ref markSetTreeView, "符号接続詞文字列", flagOn01);

            treeviewDataSetting(ref nameSetTreeView, "ストップワード配列", flagOn02);
            treeviewDataSetting(ref nameSetTreeView, "ワード末尾ストップ文字列", flagOn02);
            treeviewDataSetting(ref nameSetTreeView, "強制抽出ワード配列", flagOn02);
            treeviewDataSetting(ref nameSetTreeView, "前方挿入文字列", flagOn02);
            treeviewDataSetting(ref nameSetTreeView, "後方挿入文字列", flagOn02);
            treeviewDataSetting(ref nameSetTreeView, "ワード注釈用文字ペア", flagOn02);
        }
        /// <summary>
        /// Makes one expanded head item with the level 0 menu and the right-click handler, and adds
        /// it to the given tree.
        /// </summary>
        private void treeviewDataSetting(ref System.Windows.Controls.TreeView setTreeview, string title, String imageUid)
        {
            myTreeviewItem tstvi = new myTreeviewItem(title, imageUid);
            tstvi.ContextMenu = level_0_treeviewContextMenu;
            (tstvi.Header as StackPanel).MouseRightButtonDown += tvItemStackPanel_MouseRightButtonDown;
            setTreeview.Items.Add(tstvi);
            tstvi.IsExpanded = true;
        }
    }
}
