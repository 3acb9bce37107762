/*
 * Code-behind for a WPF user control whose two tree views, markSetTreeView and nameSetTreeView,
 * are edited through right-click menus and whose flag images toggle between on and off bitmaps.
 * The constructor builds the bitmap pairs and both context menus, then hooks every top-level item
 * of the two trees. A right-click records the clicked item, its owning item and its level, and
 * gives the item the matching menu. The menu handlers then insert, move or remove entries in the
 * recorded owner's Items, so they depend on a right-click having run first. Clicking a flag image
 * swaps in a new image carrying the opposite bitmap and marks its panel flag_ON or flag_OFF.
 */
using EPPProLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shell;


namespace EPPProLib {
    /// <summary>
    /// baseDataSetControl
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class baseDataSetControl : System.Windows.Controls.UserControl {
        
        private System.Windows.Controls.ContextMenu level_0_treeviewContextMenu;
        private System.Windows.Controls.ContextMenu level_1_treeviewContextMenu;
        private StackPanel nowClickStackPanel;
        private Image nowStackPanelClickImage;
        /// <summary>
        /// Each element pairs an on (uid, bitmap) with an off (uid, bitmap); getReversedPair looks
        /// up either half by uid to reach the other.
        /// </summary>
        private List<Tuple<Tuple<string, System.Drawing.Bitmap>, Tuple<string, System.Drawing.Bitmap>>> bitmapTagPairGroupList;
        /// <summary>
        /// Set by the right-click handler and read by every menu handler: _Top is the item whose
        /// Items are edited, _This the item that was clicked. For a top-level item both refer to
        /// the same item.
        /// </summary>
        private TreeViewItem contexMenuOpenTreeViewItem_Top;
        private TreeViewItem contexMenuOpenTreeViewItem_This;
        /// <summary>
        /// 0 for a top-level item, 1 for a child; StackPanel_MouseRightButtonDown reads it.
        /// </summary>
        private int levelOfTreeViewItem;
        
        public baseDataSetControl() : base() {
            InitializeComponent();

            // The list must exist before bitmapTagPairGroupMaking fills it.
            bitmapTagPairGroupList = new List<Tuple<Tuple<string, System.Drawing.Bitmap>, Tuple<string, System.Drawing.Bitmap>>>();
            bitmapTagPairGroupMaking();

            // Each menu is built once and shared, so every item of one level gets the same
            // ContextMenu instance.
            set_level_0_treeviewContextMenu(out level_0_treeviewContextMenu);
            set_level_1_treeviewContextMenu(out level_1_treeviewContextMenu);

            // Every top-level item must be a TreeViewItem, or the as cast gives null and the
            // hookup throws. Child items are not hooked; their right-clicks reach their top-level
            // item's handler as the event travels up the element tree.
            foreach (var o in this.markSetTreeView.Items)
            {
                TreeViewItem thisTreeViewItem = o as TreeViewItem;
                thisTreeViewItem.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(charactorTreeViewItem_MouseRightButtonDown);
            }
            foreach (var o in this.nameSetTreeView.Items)
            {
                var thisTreeViewItem = o as TreeViewItem;
                thisTreeViewItem.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(charactorTreeViewItem_MouseRightButtonDown);
            }
        }

        private void charactorTreeViewItem_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press may land on an item's header panel or flag image; the item is the nearest
            // TreeViewItem above it.
            DependencyObject clicked = e.OriginalSource as DependencyObject;
            while (clicked != null && !(clicked is TreeViewItem)) clicked = VisualTreeHelper.GetParent(clicked);
            // The handler sits on a TreeViewItem that contains the press, so the walk ends at that
            // item at the latest.
            var thisItem = clicked as TreeViewItem;
            // Parent is the logical parent, so an item placed in another item's Items gets the
            // level 1 menu with that parent as _Top, while a top-level item's parent is the
            // TreeView and takes the else branch. Deeper nesting is handled like level 1, with the
            // immediate parent as _Top.
            if(thisItem.Parent != null && thisItem.Parent is TreeViewItem)
            {
                this.contexMenuOpenTreeViewItem_Top = thisItem.Parent as TreeViewItem;
                this.levelOfTreeViewItem = 1;
                // The menu is assigned here, on button down, so the item already carries the right
                // one when its context menu opens.
                thisItem.ContextMenu = level_1_treeviewContextMenu;
            }
            else
            {
                this.contexMenuOpenTreeViewItem_Top = thisItem;
                this.levelOfTreeViewItem = 0;
                thisItem.ContextMenu = level_0_treeviewContextMenu;
            }
            this.contexMenuOpenTreeViewItem_This = thisItem;
            // Selecting the item makes the tree highlight the entry the menu will act on.
            thisItem.IsSelected = true;
        }
        
        /// <summary>
        /// Menu for top-level items: it adds at the head or tail of the item's own children, or
        /// clears them all.
        /// </summary>
        private void set_level_0_treeviewContextMenu(out ContextMenu cntmenu)
        {
            var cm_0 = new ContextMenu();
            var miAddToHead_0 = new System.Windows.Controls.MenuItem() { Header = "先頭に追加" };
            miAddToHead_0.Click += new System.Windows.RoutedEventHandler(addToHeadMenuItem_Click);
            cm_0.Items.Add(miAddToHead_0);
            var miAddToTail_0 = new System.Windows.Controls.MenuItem() { Header = "末尾に追加" };
            miAddToTail_0.Click += new System.Windows.RoutedEventHandler(addToTailMenuItem_Click);
            cm_0.Items.Add(miAddToTail_0);
            var miItemsAllClear_0 = new System.Windows.Controls.MenuItem() { Header = "全削除" };
            miItemsAllClear_0.Click += new System.Windows.RoutedEventHandler(allItemsClear_Click);
            cm_0.Items.Add(miItemsAllClear_0);
            cntmenu = cm_0;
        }

        /// <summary>
        /// Menu for child items: an add submenu for before, after, head and tail, followed by move
        /// and delete entries that act on the clicked item within its parent.
        /// </summary>
        private void set_level_1_treeviewContextMenu(out ContextMenu cntmenu)
        {
            var cm_1 = new ContextMenu();
            var miAdd = new System.Windows.Controls.MenuItem() { Header = "追加" };
            var miAddToBefore_1 = new System.Windows.Controls.MenuItem() { Header = "前に追加" };
            miAddToBefore_1.Click += new System.Windows.RoutedEventHandler(addToBefore_Click);
            miAdd.Items.Add(miAddToBefore_1);
            var miAddToAfter_1 = new System.Windows.Controls.MenuItem() { Header = "後に追加" };
            miAddToAfter_1.Click += new System.Windows.RoutedEventHandler(addToAfter_Click);
            miAdd.Items.Add(miAddToAfter_1);
            var miAddToHead_1 = new System.Windows.Controls.MenuItem() { Header = "先頭に追加" };
            miAddToHead_1.Click += new System.Windows.RoutedEventHandler(addToHeadMenuItem_Click);
            miAdd.Items.Add(miAddToHead_1);
            var miAddToTail_1 = new System.Windows.Controls.MenuItem() { Header = "末尾に追加" };
            miAddToTail_1.Click += new System.Windows.RoutedEventHandler(addToTailMenuItem_Click);
            miAdd.Items.Add(miAddToTail_1);
            cm_1.Items.Add(miAdd);
            var miItemsMoveForward_1 = new System.Windows.Controls.MenuItem() { Header = "前に移動" };
            miItemsMoveForward_1.Click += new System.Windows.RoutedEventHandler(ItemsMoveForward_Click);
            cm_1.Items.Add(miItemsMoveForward_1);
            var miItemsMoveBackward_1 = new System.Windows.Controls.MenuItem() { Header = "後に移動" };
            cm_1.Items.Add(miItemsMoveBackward_1);
            var miItemsMoveToHead_1 = new System.Windows.Controls.MenuItem() { Header = "先頭に移動" };
            cm_1.Items.Add(miItemsMoveToHead_1);
            var miItemsMoveToTail_1 = new System.Windows.Controls.MenuItem() { Header = "末尾に移動" };
            cm_1.Items.Add(miItemsMoveToTail_1);
            var miItemsClear_1 = new System.Windows.Controls.MenuItem() { Header = "選択部分の削除" };
            miItemsClear_1.Click += new System.Windows.RoutedEventHandler(thisItemsClear_Click);
            cm_1.Items.Add(miItemsClear_1);
            cntmenu = cm_1;
        }

        /// <summary>
        /// Collapses every MenuItem whose Header string equals an entry of outItem, searching
        /// submenus depth-first; a submenu whose own header matches is collapsed whole and not
        /// searched. Each element must be a MenuItem, because the foreach cast throws on anything
        /// else. For example, outItem {"全削除"} on the level 0 menu hides its third entry.
        /// </summary>
        private void contextMenuOutItemSet(ItemCollection icolt, string[] outItem)
        {
            //コレクションから外部除外用アイテム文字列リストと一致するものを探し、非表示にする。
            //ヘッダ名のみ一致で判定（要注意）
            //Items（ItemCollection）を再帰用語でたどる処理
            foreach (MenuItem itm in icolt)
            {
                if (outItem.Where(c => c == itm.Header as string).Count() > 0)
                {
                    itm.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (itm.Items != null && itm.Items.Count > 0)
                {
                    contextMenuOutItemSet(itm.Items, outItem);
                }
            }
        }

        /// <summary>
        /// Uids beginning with on mark the set state. flagImage_MouseLeftButtonUp tests for
        /// onImage01 and onImage02 by name, so an added group also needs its on uid listed there.
        /// </summary>
        private void bitmapTagPairGroupMaking()
        {
            //list<tuple<tuple<uid,bitmap>,tuple<uid,bitmap>>>
            Tuple<string, System.Drawing.Bitmap> onPair01 = Tuple.Create<string, System.Drawing.Bitmap>("onImage01", Properties.Resources.TreeViewFlag01);
            Tuple<string, System.Drawing.Bitmap> offPair01 = Tuple.Create<string, System.Drawing.Bitmap>("offImage01", Properties.Resources.flagOffBitmap01);
            Tuple<Tuple<string, System.Drawing.Bitmap>, Tuple<string, System.Drawing.Bitmap>> pairGroup01 = Tuple.Create<Tuple<string, System.Drawing.Bitmap>, Tuple<string, System.Drawing.Bitmap>>(onPair01, offPair01);
            this.bitmapTagPairGroupList.Add(pairGroup01);

            Tuple<string, System.Drawing.Bitmap> onPair02 = Tuple.Create<string, System.Drawing.Bitmap>("onImage02", Properties.Resources.TreeViewFlag02);
            Tuple<string, System.Drawing.Bitmap> offPair02 = Tuple.Create<string, System.Drawing.Bitmap>("offImage02", Properties.Resources.flagOffBitmap02);
            Tuple<Tuple<string, System.Drawing.Bitmap>, Tuple<string, System.Drawing.Bitmap>> pairGroup02 = Tuple.Create<Tuple<string, System.Drawing.Bitmap>, Tuple<string, System.Drawing.Bitmap>>(onPair02, offPair02);
            this.bitmapTagPairGroupList.Add(pairGroup02);
        }

        private void markSetTreeView_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void nameSetTreeView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Gives every TreeViewItem in the collection its own new one-entry menu, replacing any it
        /// had; every element must be a TreeViewItem for the foreach cast.
        /// </summary>
        private void setContextMenu_0(ItemCollection tviArray)
        {
            foreach (TreeViewItem tvi in tviArray)
            {
                var miNewitem_0 = new MenuItem() { Header = "setContextMenu_0 新アイテム" };

                //ラベルタブのコンテキストメニュー
                var cm_0 = new ContextMenu();
                cm_0.Items.Add(miNewitem_0);
                tvi.ContextMenu = cm_0;
            }
        }

        /// <summary>
        /// Finds the group holding currentUid and returns its other half; a uid matching no group
        /// falls back to the first group's on half. For example, offImage02 gives (onImage02,
        /// TreeViewFlag02) and onImage01 gives (offImage01, flagOffBitmap01).
        /// </summary>
        private Tuple<string, System.Drawing.Bitmap> getReversedPair(string currentUid)
        {
            foreach (var item in bitmapTagPairGroupList)
            {
                if (item.Item1.Item1 == currentUid) return item.Item2;
                if (item.Item2.Item1 == currentUid) return item.Item1;
            }
            return bitmapTagPairGroupList[0].Item1;
        }

        private void flagImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender must be an Image whose parent is a StackPanel, or the casts throw; the
            // clicked image is discarded and replaced rather than given a new Source.
            var img = (Image)sender;
            var pnl = (StackPanel)img.Parent;
            pnl.Children.Remove(img);

            var newImg = new Image();
            newImg.Width = 20;

            //UidによってBitmapを切替
            BitmapImage bmpImage = new BitmapImage();
            bmpImage.BeginInit();
            var reversedPair = this.getReversedPair(img.Uid);
            // The System.Drawing bitmap is written to memory as BMP so the WPF BitmapImage can
            // decode it.
            var bmStream = new System.IO.MemoryStream();
            reversedPair.Item2.Save(bmStream, System.Drawing.Imaging.ImageFormat.Bmp);
            // Rewinds the stream so decoding starts at the first byte, not at the end where Save
            // left it.
            bmStream.Position = 0;
            bmpImage.StreamSource = bmStream;
            newImg.Uid = reversedPair.Item1;

            // The panel's Uid follows the new image: an on uid gives flag_ON, any other gives
            // flag_OFF.
            if (newImg.Uid == "onImage01" || newImg.Uid == "onImage02")
            {
                pnl.Uid = "flag_ON";
            }
            else
            {
                pnl.Uid = "flag_OFF";
            }

            // Set before EndInit because BitmapImage applies these properties only between
            // BeginInit and EndInit; decoding at 20 pixels matches the image's width.
            bmpImage.DecodePixelWidth = 20;
            bmpImage.EndInit();
            newImg.Source = bmpImage;
            // The replacement gets the same handler, so each later click flips the flag again.
            newImg.MouseUp += new MouseButtonEventHandler(flagImage_MouseLeftButtonUp);
            // Index 0 keeps the flag first in the panel, which is where
            // StackPanel_MouseRightButtonDown looks for the first Image.
            pnl.Children.Insert(0, newImg);
        }
        
        private void treeviewStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void markSetTabItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void addToHeadMenuItem_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem newTreeViewItem = new TreeViewItem();
            // InputBox returns an empty string on cancel, so cancelling and empty input both add
            // nothing. On a level 0 item the new entry becomes its first child; on a level 1 item
            // it becomes its parent's first child.
            string addItemString = Microsoft.VisualBasic.Interaction.InputBox("", "先頭追加", "", 200, 100);
            if (addItemString != null && addItemString.Length > 0)
            {
                newTreeViewItem.Header = addItemString;
                this.contexMenuOpenTreeViewItem_Top.Items.Insert(0, newTreeViewItem);
            }
        }
        private void addToTailMenuItem_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem newTreeViewItem = new TreeViewItem();
            string addItemString = Microsoft.VisualBasic.Interaction.InputBox("", "末尾追加", "", 200, 100);
            if (addItemString != null && addItemString.Length > 0)
            {
                newTreeViewItem.Header = addItemString;
                // Inserting at Count appends: with 3 children, the new one lands at index 3.
                this.contexMenuOpenTreeViewItem_Top.Items.Insert(this.contexMenuOpenTreeViewItem_Top.Items.Count, newTreeViewItem);
            }
        }
        private void allItemsClear_Click(object sender, RoutedEventArgs e)
        {
            // Removes every child of the recorded top item; only the level 0 menu offers this.
            this.contexMenuOpenTreeViewItem_Top.Items.Clear();
        }
        private void thisItemsClear_Click(object sender, RoutedEventArgs e)
        {
            // Removes the clicked child from its recorded parent's Items.
            this.contexMenuOpenTreeViewItem_Top.Items.Remove(contexMenuOpenTreeViewItem_This);
        }
        private void ItemsMoveForward_Click(object sender, RoutedEventArgs e)
        {
            // Moves the clicked item up one place: at index 2 it is removed and reinserted at 1,
            // while at index 0 (or -1 once it has left the parent) nothing happens. Removal comes
            // first because an element already in the collection cannot be inserted a second time.
            int nowIndex = contexMenuOpenTreeViewItem_Top.Items.IndexOf(contexMenuOpenTreeViewItem_This);
            if (nowIndex > 0)
            {
                contexMenuOpenTreeViewItem_Top.Items.Remove(contexMenuOpenTreeViewItem_This);
                contexMenuOpenTreeViewItem_Top.Items.Insert(nowIndex - 1, contexMenuOpenTreeViewItem_This);
            }
        }
        private void ItemsMoveBackward_Click(object sender, RoutedEventArgs e)
        {
        }
        private void addToBefore_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem newTreeViewItem = new TreeViewItem();
            string addItemString = Microsoft.VisualBasic.Interaction.InputBox("", "前に追加", "", 200, 100);
            if (addItemString != null && addItemString.Length > 0)
            {
                newTreeViewItem.Header = addItemString;
                // Inserting at the clicked item's index puts the new entry before it: with the
                // clicked item at 1, the new one takes 1 and the clicked item moves to 2.
                int nowIndex = contexMenuOpenTreeViewItem_Top.Items.IndexOf(contexMenuOpenTreeViewItem_This);
                contexMenuOpenTreeViewItem_Top.Items.Insert(nowIndex, newTreeViewItem);
            }
        }
        private void addToAfter_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem newTreeViewItem = new TreeViewItem();
            string addItemString = Microsoft.VisualBasic.Interaction.InputBox("", "後に追加", "", 200, 100);
            if (addItemString != null && addItemString.Length > 0)
            {
                newTreeViewItem.Header = addItemString;
                // Index + 1 places the new entry right after the clicked one; when the clicked
                // item is last, this equals Count and appends.
                int nowIndex = contexMenuOpenTreeViewItem_Top.Items.IndexOf(contexMenuOpenTreeViewItem_This);
                contexMenuOpenTreeViewItem_Top.Items.Insert(nowIndex + 1, newTreeViewItem);
            }
        }

        private void Image_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Image_SourceUpdated");
        }

        private void StackPanel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a StackPanel; otherwise nowClickStackPanel is null and the loop
            // below throws.
            this.nowClickStackPanel = sender as StackPanel;
            // When this panel sits inside a tree item, its handler runs before
            // charactorTreeViewItem_MouseRightButtonDown as the event travels up, so
            // levelOfTreeViewItem still holds the level from the previous right-click.
            if (this.levelOfTreeViewItem == 1)
            {
                System.Windows.Forms.MessageBox.Show("StackPanel=" + this.nowClickStackPanel.Uid);
            }
            // Remembers the first Image child; a panel with none leaves the previous value in
            // place.
            foreach (var item in nowClickStackPanel.Children)
            {
                if (item is Image)
                {
                    this.nowStackPanelClickImage = item as Image;
                    break;
                }
            }
        }
    }
}
