/*
 * WPF control that shows text in a FlowDocument beside a tree view. The user can export that text
 * with a header built from the selected tree item's parent and the clicked button's label. A left
 * click copies it to the clipboard, and a right click opens Notepad and sends the text to its edit
 * box. The control also loads and saves the window position, size and splitter width in an XML
 * file under PPProDataClass.allPath, keeping a .Bak copy of the previous file, and can look up the
 * program registered to open .txt files.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

using System.IO;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;

using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Microsoft.Win32;


namespace EPPProLib
{
    /// <summary>
    /// TextDataDisp_UserControl.xaml の相互作用ロジック
    /// </summary>
    /// 


    public partial class TextDataDisp_UserControl : UserControl
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, String lParam);


        /// <summary>
        /// File name only; load and save both join it to PPProDataClass.allPath with a backslash.
        /// </summary>
        public static string xmlFileName = "ETextDataDispDesign.xml";

        /// <summary>
        /// Prefix for exported text; it keeps its last value when a click comes from a button whose
        /// parent is not a StackPanel.
        /// </summary>
        private System.String textDataHeader = "";

        #region "Main"
        public TextDataDisp_UserControl()
        {
            InitializeComponent();
        }

        private void ViewItem_Button_Click(object sender, RoutedEventArgs e)
        {
            if((sender as Button).Parent is StackPanel )
            {
                // The header uses the parent of the selected tree node, so a node must be selected
                // and nested under another node.
                setTextDataHeader((sender as Button).Parent as StackPanel, ((TextDataTreeView.SelectedItem as TreeViewItem).Parent as TreeViewItem));
            }
            // Passing true keeps the data on the clipboard after the application exits.
            System.Windows.Forms.Clipboard.SetDataObject(this.TotalTextDataAtItem, true);
            System.Windows.Forms.Clipboard.SetDataObject(this.TotalTextDataAtItem, true);
            (sender as Button).Background = Brushes.Yellow; // DISPテスト用
            (sender as Button).Foreground = Brushes.Black; // DISPテスト用
        }





        /// <summary>
        ///【検証テスト用】メモ帳で開く処理
        /// </summary>
        /// <param name="message"></param>
        public static void DoSendMessage(string message)
        {
            using (Process p1 = Process.Start(new ProcessStartInfo("notepad.exe")))
            {
                if (p1 != null)
                {
                    p1.WaitForInputIdle();
                    // After WaitForInputIdle, so the window exists, the text is passed as the
                    // string parameter of a message sent to the first child window of class Edit
                    // under Notepad's main window.
                    SendMessage(FindWindowEx(p1.MainWindowHandle, new IntPtr(0), "Edit", null), 0x0C, 0, message);
                }
            }
        }

        private void Button_MouseRightButtonDown(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Parent is StackPanel)
            {
                setTextDataHeader((sender as Button).Parent as StackPanel, ((TextDataTreeView.SelectedItem as TreeViewItem).Parent as TreeViewItem));
            }
            DoSendMessage(this.TotalTextDataAtItem);
        }

        private void setTextDataHeader(StackPanel spObj, TreeViewItem tvItemObj)
        {
            // Expects the StackPanel's first child to be a Border wrapping a TextBlock whose text
            // names the parameter.
            var ParamName = (((spObj.Children[0] as Border).Child as TextBlock).Text);

            // For example, a group node 'A' and parameter 'B' give ' [A]', a newline, ' [B]', then
            // a blank line.
            textDataHeader = " [" + tvItemObj.Header + "]" + Environment.NewLine + " [" + ParamName + "]" + Environment.NewLine  + Environment.NewLine ;
        }

        /// <summary>
        /// ヘッダ付の表示テキストデータ
        /// </summary>
        private string TotalTextDataAtItem
        {
            get
            {
                // Starts from the last header built and expects every block to be a Paragraph
                // whose inlines are all Runs. Each paragraph is followed by two newlines, so
                // paragraphs 'x' and 'y' give 'x', a blank line, 'y', a blank line.
                System.String ret = textDataHeader;
                foreach (Block item1 in TextDataFlowDocument.Blocks)
                {
                    foreach (Inline item2 in (item1 as Paragraph).Inlines)
                    {
                        ret += (item2 as Run).Text;
                    }
                    ret += Environment.NewLine;
                    ret += Environment.NewLine;
                }
                return ret;
            }
        }

        /// <summary>
        /// 関連済既定テキストエディタのパス（Ex.C:\Windows\System32\notepad.exe）を取得します。
        /// </summary>
        /// <returns>既定テキストエディタのパス（Ex.C:\Windows\System32\notepad.exe）。
        /// ""の場合は関連付けなし、"ERROR"の場合はエラー条件あり</returns>

        private static string GetDefaultTextEditorExePath()
        {
            string txtFileType = "";
            string subKeyPath = ".txt";

            // The default value of HKEY_CLASSES_ROOT\.txt names the file type whose shell open
            // command holds the editor.
            RegistryKey subKey1
                = Registry.ClassesRoot.OpenSubKey(subKeyPath);
            if (subKey1 != null)
            {
                string fileType = (string)subKey1.GetValue(System.String.Empty);
                subKey1.Close();
                txtFileType = fileType;
            }

            if (txtFileType == null || txtFileType == "")
            {
                return "";
            }

            string editorExePath = "";

            string subKeyPath2
                = txtFileType + "\\shell\\open\\command";
            RegistryKey subKey2
                = Registry.ClassesRoot.OpenSubKey(subKeyPath2);
            if (subKey2 != null)
            {
                string exePath = (string)subKey2.GetValue(String.Empty);
                subKey2.Close();

                if (exePath == null) { return editorExePath; };
                exePath = exePath.Trim();
                if (exePath.Length == 0) { return editorExePath; };

                // A quoted command keeps the text between the first pair of quotes, so
                // "C:\Tools\ed.exe" "%1" gives C:\Tools\ed.exe. An unquoted one keeps everything
                // before the first space, and a missing closing quote gives an empty string.
                if (exePath[0] == '"')
                {
                    int i = exePath.IndexOf('"', 1);
                    if (i != -1) editorExePath = exePath.Substring(1, i - 1);
                }
                else
                {
                    int i = exePath.IndexOf(' ');
                    if (i != -1) editorExePath = exePath.Substring(0, i);
                    else editorExePath = exePath;
                }
            }
            return editorExePath;
        }

        #endregion

        #region "レイアウト保存と復元"
        public void TextDataDispDesignSetFromXML(out System.Windows.Point formPosition, out int formHeight, out int formWidth)
        {
            System.String X_FileName = PPProDataClass.allPath + "\\" + TextDataDisp_UserControl.xmlFileName;

            // Defaults returned when the file is missing: position (0, 0), height 300, width 500.
            formPosition = new System.Windows.Point(0.0, 0.0);
            formHeight = 300;
            formWidth = 500;
            

            if (!File.Exists(X_FileName))
            {
                return;
            }

            // XML読出し
            XDocument document = XDocument.Load(X_FileName);
            double formPosX = 0;
            double formPosY = 0;

            foreach (var outputData in document.Root.Elements())    // Root.Elements()はForeachする意味はないけど・・・
            {
                // Only elements named TextDataDispDesign are read and unknown child names are
                // ignored; a value that fails to parse throws to the caller.
                if (outputData.Name == "TextDataDispDesign")
                {
                    foreach (var elem in outputData.Elements())
                    {
                        switch (elem.Name.ToString())
                        {
                            case "FormXPosition":
                                formPosX = double.Parse(elem.Value);
                                break;
                            case "FormYPosition":
                                formPosY = double.Parse(elem.Value);
                                break;
                            case "FormHeight":
                                formHeight = int.Parse(elem.Value);
                                break;
                            case "FormWidth":
                                formWidth = int.Parse(elem.Value);
                                break;
                            case "SplitterPosition":
                                // The splitter width is applied straight to the grid's first
                                // column and parsed with the invariant culture, matching how
                                // XElement writes the saved double. The positions are written and
                                // parsed with the current culture.
                                this.BaseGrid.ColumnDefinitions[0].Width = new GridLength(double.Parse(elem.Value, System.Globalization.CultureInfo.InvariantCulture));
                                break;
                        }
                    }
                }
                // Negative coordinates keep the (0, 0) default; for example, a saved X of -8 with
                // a Y of 20 leaves the position at the origin.
                if ((formPosX > -1.0) && (formPosY > -1.0))
                {
                    formPosition = new System.Windows.Point(formPosX, formPosY);
                }
            }

        }



        public void TextDataDispDesignSaveToXML(System.Windows.Point formPosition, int formHeight, int formWidth)
        {
            // XML保存
            // Load ignores the root name and only reads its TextDataDispDesign children.
            var element = new XElement("EPuPnProLib"
                                        , new XElement("TextDataDispDesign"
                                            , new XElement("FormXPosition", formPosition.X.ToString())
                                            , new XElement("FormYPosition", formPosition.Y.ToString())
                                            , new XElement("FormHeight", formHeight)
                                            , new XElement("FormWidth", formWidth)
                                            , new XElement("SplitterPosition", this.BaseGrid.ColumnDefinitions[0].ActualWidth)
                                         )
                                      );//element
                                              
            // Before writing, any older .Bak is deleted and the existing file is copied to a new
            // .Bak beside it, so one previous version is kept. If the directory is missing, it is
            // created instead.
            System.String X_FileName = PPProDataClass.allPath + "\\" + TextDataDisp_UserControl.xmlFileName;
            try
            {
                // 設計書パスを取得
                if (Directory.Exists(PPProDataClass.allPath))
                {
                    // Bakファイルを削除
                    if (File.Exists(X_FileName))
                    {
                        if (File.Exists(X_FileName + ".Bak"))
                        {
                            File.Delete(X_FileName + ".Bak");
                        }
                        File.Copy(X_FileName, X_FileName + ".Bak");
                    }
                }
                else
                {
                    Directory.CreateDirectory(PPProDataClass.allPath);
                }
                element.Save(X_FileName);
            }
            catch (Exception error)
            {
                // Any exception is shown in a message box and not rethrown, so callers cannot tell
                // that saving failed.
                System.Windows.Forms.MessageBox.Show(error.Message, "予期しないエラー");
            }

        }
        #endregion
    }
}
