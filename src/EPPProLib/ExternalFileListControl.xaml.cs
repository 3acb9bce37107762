/*
 * A WPF user control that keeps a list of external document entries (file name, folder, display
 * title, check state and tooltips) in a ListBox. It lets the user add, open, retitle, move and
 * delete entries, and it saves the list to an XML file together with the host form's position and
 * size, then reloads it. The control reads and writes the host form's geometry only through
 * delegates, which the host must assign first. Each entry's row is a StackPanel from the item
 * template, and the order of its children shows whether the file or folder is missing. That order
 * is set after load, and it is saved and restored by name whenever an entry is reinserted. The
 * width of each row's TextBlock is recalculated when the list or a row changes size. Several
 * helpers call Application.DoEvents so that the ListBox creates item containers before
 * ItemContainerGenerator looks them up. The context-menu handlers share the row index and panel
 * that were recorded when the menu opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;  
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;

namespace EPPProLib
{
    /// <summary>
    /// ExternalFileListControl.xaml の相互作用ロジック
    /// </summary>
    [ComVisible(true)]
    public partial class ExternalFileListControl : UserControl
    {
        /// <summary>
        /// After a save, ExternalFileListPropertySetFromXML is called on this object. If it is
        /// unset, that call fails inside the save's try block and the error is shown in a message
        /// box.
        /// </summary>
        [ComVisible(true)]
        public ExternalFileDataClass exFileData;

        // 親フォーム情報取得までのデリゲータ定義
        [ComVisible(true)]
        public Func<int> getFormHeight;
        /// <summary>
        /// All six form delegates are invoked by the ParentForm properties without a null check, so
        /// the host must assign them before loading reads the design section or saving reads the
        /// geometry.
        /// </summary>
        [ComVisible(true)]
        public Action<int> setFormHeight;
        [ComVisible(true)]
        public Func<int> getFormWidth;
        [ComVisible(true)]
        public Action<int> setFormWidth;
        [ComVisible(true)]
        public Func<Point> getFormPosition;
        [ComVisible(true)]
        public Action<Point> setFormPosition;

        // ファイルアイテム毎の StackPanel(クラス)の元幅とテキストボックスの幅との差
        const int StackPanelOffset = 8;

        // ListBoxItem に登録されている StackPanel を保持しておくためのメンバ変数
        StackPanel contextMenuStackPanel;

        // 右クリックメニューから呼ばれたときのindex情報を保持しておくためのメンバ変数
        int contextMenuIndex;
        
        public ExternalFileListControl()
        {
            InitializeComponent();
        }

        // ファイル名リストにファイルアイテムを追加
        // 新規アイテムは末尾に追加
        private void fileNameAdd_Click(object sender, RoutedEventArgs e)
        {
            // This is the Windows Forms dialog, so its result is compared with
            // System.Windows.Forms.DialogResult and not with a nullable bool.
            System.Windows.Forms.OpenFileDialog ofd =
                new System.Windows.Forms.OpenFileDialog();

            // FilterIndex is 1-based, so 1 selects the first pair in Filter (the document types)
            // instead of All Files.
            ofd.FilterIndex = 1;
            ofd.Title = "ファイル選択";
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so the chosen folder does not become the working directory.
            ofd.RestoreDirectory = true;
            ofd.Filter = "文書ファイル(*.txt,*.doc,*.docx,*.rtf)" +
                "|*.txt;*.doc;*.docx;*.rtf|All Files (*.*)|*.*";

            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen path is split into folder and name. The name is also the initial
                // title, the folder is the row tooltip, and the new entry starts unchecked.
                FileNameItem fni = new FileNameItem();
                fni.ItemFileName = Path.GetFileName(ofd.FileName);
                fni.ItemTitle = fni.ItemFileName;
                fni.ItemPath = Path.GetDirectoryName(ofd.FileName);
                fni.ItemToolTipText = fni.ItemPath;
                fni.ItemDirectoryButtonToolTipText = fni.ItemPath;
                fni.ItemFileButtonToolTipText = fni.ItemFileName;
                fni.ItemChecked = false;
                this.fileNameList.Items.Add(fni);
                // The entry just appended is at index Count - 1, and its text width is fitted at
                // once. SetOfOneItemObjectWidth pumps messages first so that the row exists.
                SetOfOneItemObjectWidth(this.fileNameList.Items[this.fileNameList.Items.Count - 1]);
            }
        }

        /// <summary>
        /// 指定したListBoxにあるアイテム1つの横幅を設定する
        /// </summary>
        /// <param name="pItemObj">ListBoxの要素</param>
        private void SetOfOneItemObjectWidth(object pItemObj)
        {
            // Pumping pending messages lets the ListBox create the container for a newly added
            // item. The TextBlock lookup below needs that container to exist already.
            System.Windows.Forms.Application.DoEvents();
            TextBlock tTB = getTextBlockFromListBoxItem(pItemObj);

            // The new width is the row width minus the widths of its check box and buttons, as
            // computed by setTextBlockWidth.
            tTB.Width = this.setTextBlockWidth(tTB.Parent as StackPanel);
        }

        /// <summary>
        /// Holds no value of its own: get and set pass straight through to the host delegates, so
        /// each read asks the form again.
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
        public Point ParentFormPosition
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

        // ボタン群 ファイル表示
        private void exFileButton_Click(object sender, RoutedEventArgs e)
        {
            // The row panel is captured here so its children can be reordered if the file turns
            // out to be missing.
            StackPanel pStackPanel = ((sender as Button).Parent) as StackPanel;
            // The index is found by matching this button against the same-named button in each
            // row. The result is -1 when no row matches.
            int fileListIndex = this.getFileListIndexFromButton(sender as Button);
            string filePath = (fileNameList.Items[fileListIndex] as FileNameItem).ItemPath;
            string fileName = (fileNameList.Items[fileListIndex] as FileNameItem).ItemFileName;
            // The stored folder and file name are joined with a backslash. An entry whose folder
            // is "C:\docs" and name is "a.txt" gives "C:\docs\a.txt".
            string pathName = filePath + @"\" + fileName;

            if (File.Exists(pathName))
            {
                // Path.GetExtension keeps the leading dot, and the case is compared exactly.
                // "memo.txt" is started directly, while "MEMO.TXT" falls to the default branch and
                // opens in Word.
                switch (Path.GetExtension(pathName))
                {
                    case ".txt":
                        // Process.Start on a document path lets the shell open it with the program
                        // associated with its extension.
                        Process.Start(pathName);
                        break;

                    default:
                        try
                        {
                            // Word is started by its class id and cast to the Word Application
                            // interface, so every file other than .txt is opened in Word; a
                            // failure while starting Word or opening the document is shown in a
                            // message.
                            Microsoft.Office.Interop.Word.Application wapp = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(typeof(Microsoft.Office.Interop.Word.ApplicationClass).GUID));
                            // The instance created from the class id starts hidden, so it is made
                            // visible before the document is opened in it.
                            wapp.Visible = true;

                            Microsoft.Office.Interop.Word.Documents documents = wapp.Documents;
                            documents.Open(pathName);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message, "予期しないエラー");
                        }
                        break;
                }
            }
            else
            {
                // These two orders match the ones StackPanelOrderSetOnFilePathExit applies after
                // load. A missing file or folder found by a click therefore shows the same layout
                // as one found at load time.
                System.Windows.Forms.MessageBox.Show(
                        "ファイル： " + fileName + " は存在しません。");
                if (Directory.Exists(filePath))
                {
                    this.changeOrderOnStackPanel(
                        pStackPanel,
                        new string[4] { "exFileCheck", "exFileButton", "exFileTextBlock", "exDirectoryButton" });
                }
                else
                {
                    this.changeOrderOnStackPanel(
                        pStackPanel,
                        new string[4] { "exFileCheck", "exDirectoryButton", "exFileButton", "exFileTextBlock" });
                }
            }
        }

        // ボタン群 フォルダー表示
        private void exDirectoryButton_Click(object sender, RoutedEventArgs e)
        {
            StackPanel pStackPanel = ((sender as Button).Parent) as StackPanel;
            int fileListIndex = this.getFileListIndexFromButton(sender as Button);
            string filePath = (fileNameList.Items[fileListIndex] as FileNameItem).ItemPath;

            if (Directory.Exists(filePath))
            {
                // Process.Start on a folder path opens that folder in the shell's file browser.
                Process.Start(filePath);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                    "フォルダー： " + filePath + " は存在しません。");
                // A missing folder gets the same order as the missing-folder case at load, with
                // the directory button moved in front of the file button.
                this.changeOrderOnStackPanel(
                    pStackPanel,
                    new string[4] { "exFileCheck", "exDirectoryButton", "exFileButton", "exFileTextBlock" });
            }
        }

        // StackPanelの子要素の順序を変更する。事前に入っていた要素は削除される
        private void changeOrderOnStackPanel(StackPanel targetStackPanel, string[] nameArray)
        {
            // A null panel or an empty name list leaves the panel untouched.
            if (targetStackPanel == null)
            {
                return;
            }

            if (((nameArray == null) || (nameArray.Length == 0)))
            {
                return;
            }

            // 指定されたオブジェクトを保持するための変数
            UIElement[] tArray = new UIElement[nameArray.Length];

            // targetStackPanelから指定したオブジェクトを集める
            for (int i = 0; i < nameArray.Length; ++i)
            {
                // For each requested name, every child is scanned and its Name property is read
                // through reflection. If two children share a name, the later one wins. A name
                // that matches no child leaves its slot in tArray null.
                foreach (object a in targetStackPanel.Children)
                {
                    // This assumes every child of the row exposes a public Name property, as
                    // FrameworkElement does.
                    if ((string)(a.GetType().GetProperty("Name").GetValue(a, null)) == nameArray[i])
                    {
                        tArray[i] = a as UIElement;
                    }
                }
            }

            // targetStackPanel内をクリア
            targetStackPanel.Children.Clear();
            // targetStackPanelに指定したオブジェクトを追加
            foreach (UIElement a in tArray)
            {
                targetStackPanel.Children.Add(a);
            }
        }

        /// <summary>
        /// 引数で指定したStackPanel内の各要素のName属性を配列にして返す
        /// </summary>
        /// <param name="targetStackPanel">調査したいStackPanel</param>
        /// <returns>StackPanel内の各要素のName属性の配列</returns>
        private string[] getNameStringArrayOnStackPanel(StackPanel targetStackPanel)
        {
            // 戻り値用の List<string>型 のオブジェクトを作成
            List<string> tList = new List<string>();

            // Returns the names in the current child order. Together with changeOrderOnStackPanel
            // this forms a save-and-restore pair. A reinserted entry gets a fresh row built from
            // the item template, so its order is recorded first and reapplied afterwards.
            foreach (object a in targetStackPanel.Children)
            {
                PropertyInfo pInfo = a.GetType().GetProperty("Name");
                tList.Add((string)(pInfo.GetValue(a, null)));
            }

            // 戻り値用のオブジェクトを返す
            return tList.ToArray();
        }

        // チェックボックスのロードイベント(xamlから)
        private void exFileCheck_Loaded(object sender, RoutedEventArgs e)
        {
            // Both indices start equal to the entry's position in Items when its check box loads.
            // IndexOf returns -1 if the entry is no longer in the list.
            FileNameItem thisItem = (sender as CheckBox).DataContext as FileNameItem;
            thisItem.OriginalIndex = this.fileNameList.Items.IndexOf(thisItem);
            thisItem.RealIndex = thisItem.OriginalIndex;
        }

        // 各ファイル名アイテムのスタックパネルのロードイベント(xamlから)
        private void exStackPanel_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as StackPanel).Width = (this.fileNameList.ActualWidth - StackPanelOffset);
            // Each row's Loaded event attaches this handler again. Every attachment runs on each
            // list resize and queues its own width pass for every entry.
            this.fileNameList.SizeChanged += new SizeChangedEventHandler(fileNameList_SizeChanged);
        }

        // StackPanel の横幅を変更するイベント(fileNameList)
        // StackPanel の横幅変更完了前に処理呼ばれることがあるため
        // StackPanel の横幅を変更し、処理を完了させて処理をもう一度呼ぶ Dispatcher を利用する
        private void fileNameList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each entry's width work is queued on the dispatcher instead of running now. The
            // queued call receives the entry object and finds its row again when it runs.
            foreach (object itemObject in this.fileNameList.Items)
            {
                Action<object> pAction = new Action<object>(this.StackPanelWidthSetOnListBox);
                this.fileNameList.Dispatcher.BeginInvoke(pAction, itemObject);
            }
        }

        /// <summary>
        /// The TextBlock is shrunk to 1 so it cannot hold the row open. The row is then set to the
        /// list width minus StackPanelOffset, and messages are pumped so layout applies. For a list
        /// 300 wide, the row becomes 292. If the row was already 292, exStackPanel_SizeChanged will
        /// not fire, so the old TextBlock width is put back here. Otherwise that handler
        /// recalculates it.
        /// </summary>
        private void StackPanelWidthSetOnListBox(object tListBoxItem)
        {
            StackPanel thisSP = getStackPanelFromItemObjectOfListBox(tListBoxItem);
            // A detached TextBlock stands in when the row has none, so the width steps below still
            // have an object to act on.
            TextBlock thisTB = new TextBlock();
            double prevSPWidth;
            double prevTBWidth;
            foreach (object a in thisSP.Children)
            {
                if (a is TextBlock)
                {
                    thisTB = a as TextBlock;
                    break;
                }
            }
            prevSPWidth = thisSP.ActualWidth;
            prevTBWidth = thisTB.ActualWidth;
            // TextBlockの幅を無理矢理1にしてStackPanelの隙間を0にする
            thisTB.Width = 1;
            // 自身の StackPanel 幅設定
            thisSP.Width = (this.fileNameList.ActualWidth - StackPanelOffset);
            System.Windows.Forms.Application.DoEvents();
            // Widths are compared as exact doubles, so any difference at all counts as a change,
            // and the TextBlock width is then left to the row's SizeChanged handler.
            if (prevSPWidth == thisSP.ActualWidth) // 変更前に得られた横幅と変更された横幅が等しい場合
            {
                // TextBlockの幅を戻す
                thisTB.Width = prevTBWidth;
            }
        }

        // 各ファイル名アイテムの StackPanel のサイズ変更イベント(xamlから)
        // TextBlock の幅を StackPanel に合うように変更
        private void exStackPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the first TextBlock in the row is resized, and the scan stops there.
            foreach (object a in (sender as StackPanel).Children)
            {
                if (a is TextBlock)
                {
                    (a as TextBlock).Width = this.setTextBlockWidth(sender as StackPanel);
                    break;
                }
            }
        }

        // 各ファイル名アイテムの TextBlock のロードイベント(xamlから)
        // TextBlock の幅を StackPanel に合うように変更
        private void exFileTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBlock).Width = this.setTextBlockWidth((sender as TextBlock).Parent as StackPanel);
        }

        // TextBlock に設定する横幅を求める
        private double setTextBlockWidth(StackPanel itemStack)
        {
            // 前に置かれるコントロールの幅の合計
            double controlsWidth = 0.0;

            // The widths of every CheckBox and Button in the row are summed, wherever they sit,
            // and subtracted from the row's ActualWidth. A row 292 wide with a 16-wide check box
            // and two 24-wide buttons gives 228. ActualWidth is 0 before layout, so the result
            // depends on layout having run.
            foreach (object a in itemStack.Children)
            {
                if (a is CheckBox)
                {
                    controlsWidth = controlsWidth + (a as CheckBox).ActualWidth;
                    continue;
                }
                if (a is Button)
                {
                    controlsWidth = controlsWidth + (a as Button).ActualWidth;
                }
            }

            return itemStack.ActualWidth - controlsWidth;
        }

        // 各ファイル名アイテムのフォルダー表示(xamlから)
        private void exDirectoryButton_Loaded(object sender, RoutedEventArgs e)
        {
        }

        // 各ファイル名アイテムのファイル表示(xamlから)
        private void exFileButton_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// メニューアイテムのイベント処理
        /// </summary>
        private void ChangeTitle_Click(object sender, RoutedEventArgs e)
        {
            // メニューからの呼び出し時に登録しておいた ListBoxItem の FileNameItem
            FileNameItem thisFileNameItem = fileNameList.Items[contextMenuIndex] as FileNameItem;
            // メニューからの呼び出し時に登録しておいた StackPanel
            string[] strStackPanel = this.getNameStringArrayOnStackPanel(this.contextMenuStackPanel);

            // The dialog receives the entry instance itself, and the code below reinserts that
            // same instance.
            ExternalTitleChangeForm changeTitleForm = new ExternalTitleChangeForm(thisFileNameItem);
            changeTitleForm.ShowDialog();

            // ListBox に新しい FileNameItem を入れて古いやつは消す
            fileNameList.Items.Insert(contextMenuIndex, thisFileNameItem);
            // After the insert, the old entry has shifted to contextMenuIndex + 1 and is removed.
            // This leaves a freshly generated row showing the entry's current values.
            fileNameList.Items.RemoveAt(contextMenuIndex + 1);

            // 古い StackPanelの要素の順番を元に戻す
            StackPanel tStackPanel = this.getStackPanelFromItemObjectOfListBox(fileNameList.Items[contextMenuIndex]);
            // The new row comes from the template in default order, so the order recorded before
            // the dialog opened is reapplied.
            this.changeOrderOnStackPanel(tStackPanel, strStackPanel);

            // ListBoxが置き換わるのでフォーカスを外しても忘れないようselectedに再設定
            this.fileNameList.SelectedIndex = contextMenuIndex;
            // フォーカスを置いた色変更
            this.oneItemTextBlockColorChange(fileNameList.SelectedItem);
            // The width pass runs directly on the rebuilt row instead of waiting for a resize
            // event.
            this.StackPanelWidthSetOnListBox(this.fileNameList.Items[contextMenuIndex]);
        }

        /// <summary>
        /// ファイルアイテムのメニュー項目の右クリックイベント
        /// </summary>
        /// <param name="sender">TextBlock</param>
        private void exFileTextBlock_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // These two fields are the only link between the right-clicked row and the menu
            // handlers. Change Title, Delete, Up and Down all read them.
            contextMenuIndex = getFileListIndexFromTextBlock(sender as TextBlock);
            contextMenuStackPanel = ((sender as TextBlock).Parent) as StackPanel;
        }

        /// <summary>
        /// 子要素を掘り下げて指定した型のオブジェクトを取得する
        /// </summary>
        /// <typeparam name="T">引数で渡したい子の型</typeparam>
        /// <param name="obj">探査の起点とする親</param>
        /// <returns>得られた子型のオブジェクト</returns>
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // A depth-first search that checks each child before descending into it and returns
            // the first match. It returns null when the subtree has no element of type T.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if ((child != null) && (child is T))
                {
                    return (T)child;
                }

                // The child's whole subtree is searched before the next sibling is checked.
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return null;
        }


        /// <summary>
        /// StackPanel を返すメソッド
        /// </summary>
        /// <param name="itemObj">ListBoxのアイテム</param>
        /// <returns>登録されている StackPanel</returns>
        private StackPanel getStackPanelFromItemObjectOfListBox(object itemObj)
        {
            StackPanel tSP;
            System.Windows.Forms.Application.DoEvents();
            // The ListBoxItem's template holds a ContentPresenter that displays the item's data
            // template. FindName on that template, scoped to the presenter, finds the named
            // element in this row's instance.
            ListBoxItem pLBI = (ListBoxItem)this.fileNameList.ItemContainerGenerator.ContainerFromItem(itemObj);

            ContentPresenter itemCP = this.FindVisualChild<ContentPresenter>(pLBI);
            // "exStackPanel" must match the panel's name in the item data template.
            tSP = (StackPanel)itemCP.ContentTemplate.FindName("exStackPanel", itemCP);

            return tSP;
        }

        // fileNameList.Items の index を返すメソッド
        private int getFileListIndexFromButton(Button obj)
        {
            // Each row's same-named button is compared with obj. With three entries and a match in
            // the second row, the result is 1. If the loop ends without a match, tIndex equals
            // Count and -1 is returned.
            int tIndex = 0;

            // Every item container is walked, so this is linear in the list length and needs every
            // container to be realized; the list therefore does not virtualize.
            foreach (object a in this.fileNameList.Items)
            {
                ListBoxItem fLBI = (ListBoxItem)this.fileNameList.ItemContainerGenerator.ContainerFromItem(a);
                ContentPresenter fCP = this.FindVisualChild<ContentPresenter>(fLBI);
                Button fB = (Button)fCP.ContentTemplate.FindName(obj.Name, fCP);

                if (obj.Equals(fB))
                {
                    break;
                }

                ++tIndex;
            }

            if (tIndex >= this.fileNameList.Items.Count)
            {
                return -1;
            }

            return tIndex;
        }

        // fileNameList.Items の index を返すメソッド
        private int getFileListIndexFromTextBlock(TextBlock obj)
        {
            // Works like getFileListIndexFromButton but matches the TextBlock. A right-clicked
            // text block in the first row gives 0, and no match gives -1.
            int tIndex = 0;

            foreach (object a in this.fileNameList.Items)
            {
                ListBoxItem fLBI = (ListBoxItem)this.fileNameList.ItemContainerGenerator.ContainerFromItem(a);
                ContentPresenter fCP = this.FindVisualChild<ContentPresenter>(fLBI);
                TextBlock fTB = (TextBlock)fCP.ContentTemplate.FindName(obj.Name, fCP);

                if (obj.Equals(fTB))
                {
                    break;
                }

                ++tIndex;
            }

            if (tIndex >= this.fileNameList.Items.Count)
            {
                return -1;
            }

            return tIndex;
        }

        /// <summary>
        /// Unlike getStackPanelFromItemObjectOfListBox, this does not pump messages, so callers
        /// make sure the item's container already exists.
        /// </summary>
        private TextBlock getTextBlockFromListBoxItem(object pLBIobj)
        {
            ListBoxItem fLBI = (ListBoxItem)this.fileNameList.ItemContainerGenerator.ContainerFromItem(pLBIobj);
            ContentPresenter fCP = this.FindVisualChild<ContentPresenter>(fLBI);
            TextBlock fTB = (TextBlock)fCP.ContentTemplate.FindName("exFileTextBlock", fCP);

            return fTB;
        }

        // 保存ボタンイベント
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// XMLに設定を出力する
        /// </summary>
        [ComVisible(true)]
        public void ExternalFileListSaveToXML()
        {
            // xmlドキュメントを元に要素作成
            XElement tXEle =
                new XElement("EPuPnProLib",
                    new XElement("ExternalFileList",
                        from a in this.fileNameList.Items.Cast<FileNameItem>().ToList()
                        select new XElement("Item",
                            new XAttribute("ItemChecked", (a.ItemChecked).ToString()),
                            new XElement("ItemFileName", a.ItemFileName),
                            new XElement("ItemPath", a.ItemPath),
                            new XElement("ItemTitle", a.ItemTitle),
                            new XElement("ItemToolTipText", a.ItemToolTipText),
                            new XElement("ItemDirectoryButtonToolTipText", a.ItemDirectoryButtonToolTipText),
                            new XElement("ItemFileButtonToolTipText", a.ItemFileButtonToolTipText)
                        )
                    ),
                    new XElement("ExternalFileListDesign",
                        new XElement("FormXPosition", this.ParentFormPosition.X.ToString()),
                        new XElement("FormYPosition", this.ParentFormPosition.Y.ToString()),
                        new XElement("FormHeight", this.ParentFormHeight),
                        new XElement("FormWidth", this.ParentFormWidth)
                    )
                );

            // ファイル出力パス指定
            string tPath = PPProDataClass.allPath + @"\" + ExternalFileDataClass.ExternalFileListSaveFileName;

            // xml実際にファイル出力
            try
            {
                // When the folder and the file both exist, the old backup is deleted and the
                // current file is copied to ".Bak", so one earlier version is kept. When the
                // folder is missing it is created, and no backup is made.
                if (Directory.Exists(PPProDataClass.allPath))
                {
                    if (File.Exists(tPath))
                    {
                        if (File.Exists(tPath + ".Bak"))
                        {
                            File.Delete(tPath + ".Bak");
                        }
                        File.Copy(tPath, tPath + ".Bak");
                    }
                }
                else
                {
                    Directory.CreateDirectory(PPProDataClass.allPath);
                }
                // Save overwrites the file in full with the root element built above.
                tXEle.Save(tPath);
                // The data object reloads from the file just written, so its copy matches the
                // saved list.
                exFileData.ExternalFileListPropertySetFromXML();
            }
            catch (Exception ex)
            {
                // Any failure in the backup, write or reload is reported here. The file may
                // already have been written when only the reload fails.
                System.Windows.Forms.MessageBox.Show(ex.Message, "予期しないエラー");
            }
        }

        // キャンセルボタンイベント
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// XMLから設定を読み込む
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fileNameList_Loaded(object sender, RoutedEventArgs e)
        {
            // ファイル読み込みパス指定
            string tPath = PPProDataClass.allPath + @"\" + ExternalFileDataClass.ExternalFileListSaveFileName;

            // ファイルの存在チェック
            if (!File.Exists(tPath))
            {
                // When no settings file exists, the list stays empty and the SizeChanged handler
                // is left as it was, because it is only detached further down.
                System.Windows.Forms.MessageBox.Show(
                    "外部ファイル設定用ファイルが存在しません。");
                return;
            }

            // ロードイベントでは各ファイル名ごとの横幅を動的に変更出来ない為
            // ListBoxの横幅変更時に実施するイベントを削除し、戻し時の横幅を考慮しないようにする
            this.fileNameList.SizeChanged -= this.fileNameList_SizeChanged;

            // xml読み込み
            XDocument tXDoc;
            // DTDs are refused and no resolver is set, so the reader fetches no external entities.
            using (XmlReader tReader = XmlReader.Create(tPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                tXDoc = XDocument.Load(tReader);
            }
            // For each top-level section, its child elements are visited. Each child of
            // ExternalFileList becomes one entry. A missing ItemChecked attribute makes the bool
            // conversion throw, while a missing child element only leaves that string null.
            foreach (XElement a in tXDoc.Root.Elements())
            {
                foreach (XElement b in a.Elements())
                {
                    // The inner loop also visits the design section's children, but this name
                    // check skips them.
                    if (a.Name == "ExternalFileList")
                    {
                        FileNameItem tNameItem = new FileNameItem
                        {
                            ItemChecked = (bool)b.Attribute("ItemChecked"),
                            ItemFileName = (string)b.Element("ItemFileName"),
                            ItemPath = (string)b.Element("ItemPath"),
                            ItemTitle = (string)b.Element("ItemTitle"),
                            ItemToolTipText = (string)b.Element("ItemToolTipText"),
                            ItemDirectoryButtonToolTipText = (string)b.Element("ItemDirectoryButtonToolTipText"),
                            ItemFileButtonToolTipText = (string)b.Element("ItemFileButtonToolTipText")
                        };
                        this.fileNameList.Items.Add(tNameItem);
                    }
                }
                // The position is read as doubles and the size as ints. They are written through
                // the host delegates, so loading moves and resizes the host form.
                if (a.Name == "ExternalFileListDesign")
                {
                    this.ParentFormPosition = new Point((double)a.Element("FormXPosition"), (double)a.Element("FormYPosition"));
                    this.ParentFormHeight = (int)a.Element("FormHeight");
                    this.ParentFormWidth = (int)a.Element("FormWidth");
                }
                // This runs after each top-level section, so entries already added get their
                // reorder queued again for each later section. Applying the same order a second
                // time leaves a row unchanged.
                this.StackPanelOrderSetOfListBox(this.fileNameList);
            }
            
            // ListBoxの横幅を変更するイベントを戻す
            this.fileNameList.SizeChanged += this.fileNameList_SizeChanged;
        }

        /// <summary>
        /// 指定したListBoxにあるアイテムのスタックパネルを順序正しく設定する
        /// (非同期)
        /// </summary>
        /// <param name="tListBox">順序を設定したい ListBox</param>
        [ComVisible(true)]
        public void StackPanelOrderSetOfListBox(ListBox tListBox)
        {
            // The path and file name are captured when the work is queued. The reorder then runs
            // through the dispatcher after the rows have been generated.
            foreach (object thisListBoxItem in tListBox.Items)
            {
                Action<object, string, string> stackPanelOrder 
                    = new Action<object, string, string>(this.StackPanelOrderSetOnFilePathExit);
                tListBox.Dispatcher.BeginInvoke(
                    stackPanelOrder,
                    thisListBoxItem,
                    (thisListBoxItem as FileNameItem).ItemPath,
                    (thisListBoxItem as FileNameItem).ItemFileName
                );
            }
        }

        /// <summary>
        /// ファイルが存在しないときの表示用にスタック内の順番を設定する
        /// (非同期)
        /// </summary>
        /// <param name="tListBoxItem">配下のスタックパネルを順番設定したい ListBoxItem</param>
        /// <param name="tPathName">ファイルのパス名</param>
        /// <param name="tFileName">ファイルの名称</param>
        [ComVisible(true)]
        public void StackPanelOrderSetOnFilePathExit(object tListBoxItem, string tPathName, string tFileName)
        {
            // A missing folder puts the directory button first. A folder that exists but lacks the
            // file moves the directory button to the end. When both exist, the template order is
            // left alone.
            StackPanel thisStackPanel = getStackPanelFromItemObjectOfListBox(tListBoxItem);
            
            // ディレクトリが存在しないならフォルダーボタンだけ表示せず、ファイルボタンはファイル名を表示
            if (!Directory.Exists(tPathName))
            {
                this.changeOrderOnStackPanel(
                    thisStackPanel,
                    new string[4] { "exFileCheck", "exDirectoryButton", "exFileButton", "exFileTextBlock" });
                // The early return keeps a missing folder from also getting the missing-file
                // order.
                return;
            }
            // ファイルが存在しないならファイルボタンはファイル名を表示
            if (!File.Exists(tPathName + @"\" + tFileName))
            {
                this.changeOrderOnStackPanel(
                    thisStackPanel,
                    new string[4] { "exFileCheck", "exFileButton", "exFileTextBlock", "exDirectoryButton" });
            }
        }

        /// <summary>
        /// ListBox 内のアイテムを削除する
        /// </summary>
        private void DeleteListItem_Click(object sender, RoutedEventArgs e)
        {
            // The entry at the index recorded when the context menu opened is removed without
            // confirmation.
            this.fileNameList.Items.RemoveAt(this.contextMenuIndex);
        }

        /// <summary>
        /// ListBoxItem をリストの上の方に移動する
        /// </summary>
        private void UpListItem_Click(object sender, RoutedEventArgs e)
        {
            // The first entry cannot move up, and a negative index is ignored.
            if (this.contextMenuIndex <= 0) {
                return;
            }

            // Removing and reinserting the entry clears its selection, so whether it was selected
            // is recorded first.
            bool wasSelected = false;
            // 移動させる選択しがフォーカスされているかどうか
            if (this.fileNameList.SelectedIndex == this.contextMenuIndex)
                wasSelected = true;

            // ListBoxItem の StackPanel の順番を記録する
            string[] panelOrder = this.getNameStringArrayOnStackPanel(this.contextMenuStackPanel);

            // ListBox のアイテムの位置を変える
            // ListBoxItem をオブジェクトに保存する
            object movedItem = this.fileNameList.Items[this.contextMenuIndex];

            // 移動させたいアイテムをListBoxから削除
            this.fileNameList.Items.RemoveAt(this.contextMenuIndex);
            // 任意の場所にアイテムを挿入
            this.fileNameList.Items.Insert(this.contextMenuIndex - 1, movedItem);

            // 選択状態の色表示を同期させる
            if (wasSelected)
            {
                // The selection follows the entry. An entry moved from index 3 to 2 is reselected
                // at 2 and highlighted.
                this.fileNameList.SelectedIndex = this.contextMenuIndex - 1;
                this.oneItemTextBlockColorChange(this.fileNameList.SelectedItem);
            }

            // ListBoxItem の StackPanel の順番を戻す
            StackPanel tStackPanel = 
                this.getStackPanelFromItemObjectOfListBox(this.fileNameList.Items[this.contextMenuIndex - 1]);
            // The reinserted entry has a new row in template order, so the order recorded before
            // the move is restored.
            this.changeOrderOnStackPanel(tStackPanel, panelOrder);
            // The width pass runs directly on the new row at its new position.
            this.StackPanelWidthSetOnListBox(this.fileNameList.Items[this.contextMenuIndex - 1]);
        }

        /// <summary>
        /// ListBoxItem をリストの下の方に移動する
        /// </summary>
        private void DownListItem_Click(object sender, RoutedEventArgs e)
        {
            // The last entry cannot move down. With five entries, index 4 returns here.
            if (this.contextMenuIndex >= (this.fileNameList.Items.Count - 1))
            {
                return;
            }

            // Recorded before the move, because RemoveAt clears the entry's selection.
            bool wasSelected = false;
            // 移動させる選択しがフォーカスされているかどうか
            if (this.fileNameList.SelectedIndex == this.contextMenuIndex)
                wasSelected = true;

            // ListBoxItem の StackPanel の順番を記録する
            string[] panelOrder = this.getNameStringArrayOnStackPanel(this.contextMenuStackPanel);

            // ListBox のアイテムの位置を変える
            // ListBoxItem をオブジェクトに保存する
            object movedItem = this.fileNameList.Items[this.contextMenuIndex];

            // 移動させたいアイテムをListBoxから削除
            this.fileNameList.Items.RemoveAt(this.contextMenuIndex);
            // 任意の場所にアイテムを挿入
            this.fileNameList.Items.Insert(this.contextMenuIndex + 1, movedItem);

            // 選択状態の色表示を同期させる
            if (wasSelected)
            {
                // The selection follows the entry to index + 1. An entry at index 1 is reselected
                // at 2.
                this.fileNameList.SelectedIndex = this.contextMenuIndex + 1;
                this.oneItemTextBlockColorChange(this.fileNameList.SelectedItem);
            }


            // ListBoxItem の StackPanel の順番を戻す
            StackPanel tStackPanel =
                this.getStackPanelFromItemObjectOfListBox(this.fileNameList.Items[this.contextMenuIndex + 1]);
            // The order recorded from the right-clicked row is reapplied to the entry's new row.
            this.changeOrderOnStackPanel(tStackPanel, panelOrder);
            this.StackPanelWidthSetOnListBox(this.fileNameList.Items[this.contextMenuIndex + 1]);
        }

        /// <summary>
        /// ファイル名アイテムの TextBlock を右クリックされたときに
        /// その項目にフォーカスさせるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exFileTextBlock_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right click highlights and selects the row under the mouse.
            this.oneItemTextBlockColorChange(sender as TextBlock);
        }

        /// <summary>
        /// ファイル名アイテムの TextBlock を左クリックされたときに
        /// その項目にフォーカスさせるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exFileTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click highlights the row and makes it the ListBox selection.
            this.oneItemTextBlockColorChange(sender as TextBlock);
        }

        /// <summary>
        /// ListBoxの特定のListBoxItemにフォーカスを移したときに
        /// ファイル名のTextBlockを変更する
        /// </summary>
        /// <param name="itemObj">ListBoxのListBoxItem</param>
        private void oneItemTextBlockColorChange(object itemObj)
        {
            // Messages are pumped before the lookup so that a newly generated container exists. A
            // call with SelectedItem, whose static type is object, resolves to this overload. A
            // TextBlock argument resolves to the other overload.
            System.Windows.Forms.Application.DoEvents();
            oneItemTextBlockColorChange(this.getTextBlockFromListBoxItem(itemObj));
        }

        /// <summary>
        /// ListBoxのListBoxItem内にあるTextBlockのフォーカス設定を変更する
        /// </summary>
        /// <param name="textBlockOnItem">ListBoxItemのTextBlock</param>        
        private void oneItemTextBlockColorChange(TextBlock textBlockOnItem)
        {
            // Every row's TextBlock is repainted. The matching one turns Green and becomes
            // SelectedItem, and all others turn LightGreen. If none matches, every row is
            // LightGreen and the selection is left as it was.
            foreach (object a in this.fileNameList.Items)
            {
                TextBlock bTB = this.getTextBlockFromListBoxItem(a);
                if (bTB.Equals(textBlockOnItem))
                {
                    bTB.Background = new SolidColorBrush(Colors.Green);
                    this.fileNameList.SelectedItem = a;
                }
                else
                {
                    bTB.Background = new SolidColorBrush(Colors.LightGreen);
                }
            }
        }

        /// <summary>
        /// ファイル名リストの各アイテムの情報
        /// </summary>
        [ComVisible(true)]
        public class FileNameItem : ICloneable
        {
            /// <summary>
            /// These two are plain fields. Clone does not copy them, so a clone starts with both at
            /// 0, and they are not written to the XML.
            /// </summary>
            public int OriginalIndex;
            public int RealIndex;

            public string ItemTitle { get; set; }
            public bool ItemChecked { get; set; }
            /// <summary>
            /// checkBoxContent and ItemTBWidth are not part of the saved XML, so they are empty
            /// again after a reload.
            /// </summary>
            public string checkBoxContent { get; set; }
            public int ItemTBWidth { get; set; }
            public string ItemPath { get; set; }
            public string ItemFileName { get; set; }
            public string ItemToolTipText { get; set; }
            public string ItemDirectoryButtonToolTipText { get; set; }
            public string ItemFileButtonToolTipText { get; set; }

            /// <summary>
            /// Copies the nine properties into a new entry. The strings are immutable, so changing
            /// a property on the clone does not affect the original.
            /// </summary>
            public object Clone()
            {
                return new FileNameItem
                {
                    ItemTitle = this.ItemTitle,
                    ItemChecked = this.ItemChecked,
                    checkBoxContent = this.checkBoxContent,
                    ItemTBWidth = this.ItemTBWidth,
                    ItemPath = this.ItemPath,
                    ItemFileName = this.ItemFileName,
                    ItemToolTipText = this.ItemToolTipText,
                    ItemDirectoryButtonToolTipText = this.ItemDirectoryButtonToolTipText,
                    ItemFileButtonToolTipText = this.ItemFileButtonToolTipText
                };
            }
        }
    }
}
