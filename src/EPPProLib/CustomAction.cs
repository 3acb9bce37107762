/*
 * After a successful install, this copies a fixed set of settings files and a manual into an
 * EPPProLib folder under the user's Documents folder. The source is an EPPProLib folder under
 * Program Files (x86). Install and Rollback only defer to the base Installer, and the copy runs
 * from Commit after base.Commit. An existing target file is overwritten only if the user answers
 * Yes in a prompt. A failure on one file is reported and skipped, so the remaining files are still
 * copied.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;

namespace EPPProLib
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class CustomAction : System.Configuration.Install.Installer
    {
        #region 抽象メソッドの実装
        /// <summary>
        /// Installメソッド
        /// </summary>
        /// <param name="stateSaver">
        /// インストーラの状態を格納するために使用されます。</param>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            //親クラスの処理を呼び出します
            base.Install(stateSaver);
        }

        /// <summary>
        /// Commitメソッド
        /// </summary>
        /// <param name="savedState">
        /// インストール中に発生する可能性がある状態情報を含んでいます。</param>
        public override void Commit(System.Collections.IDictionary savedState)
        {
            //親クラスの処理を呼び出します
            //必ず最初に呼び出してください
            base.Commit(savedState);

            // Runs only after base.Commit has finished, so files are copied once installation is
            // committed and never during Install or on Rollback.
            initialFolderCheck_Create_Copy();
        }

        /// <summary>
        /// Rollbackメソッド
        /// </summary>
        /// <param name="savedState">
        /// インストール中に発生する可能性がある状態情報を含んでいます。</param>
        public override void Rollback(System.Collections.IDictionary savedState)
        {
            //親クラスの処理を呼び出します
            base.Rollback(savedState);
        }
        #endregion

        private void initialFolderCheck_Create_Copy()
        {
            // The same folder name is used twice: under Documents for the target and under Program
            // Files (x86) for the source.
            string programFolderPath = @"EPPProLib";
            // Personal resolves to the Documents folder, so this gives a path such as
            // <Documents>\EPPProLib.
            string settingXMLFolderFullPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\" + programFolderPath;

            // Item1 is the file name looked up in both folders, and Item2 is a note inserted into
            // the overwrite prompt. The first four names come from static fields of other classes.
            Tuple<string, string>[] copyFileNames = new[]{
                 new Tuple<string,string>(ExternalFileDataClass.ExternalFileListSaveFileName,"外部ファイル設定用です。"),
                 new Tuple<string,string>(HatchStyleDataClass.xmlFileName,"チップ位置設定用です。"),
                 new Tuple<string,string>(PPProDataClass.xmlFileName,"基本データ設定用です。"),
                  new Tuple<string,string>(TextDataDisp_UserControl.xmlFileName,"「見る」によるテキスト表示位置設定用です。"),
                 new Tuple<string,string>("EPPProManual.pdf","マニュアルのコピーです。上書きしてください。"),
            };

            try
            {
                // Creating the folder first lets every later File.Copy write into it.
                if (!Directory.Exists(settingXMLFolderFullPath))
                {
                    Directory.CreateDirectory(settingXMLFolderFullPath);
                }

                string originalFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);

                // DefaultDesktopOnly shows this box on the active desktop without an owner window.
                MessageBox.Show("必要な設定用ファイルを「" + settingXMLFolderFullPath + "」に作成します。", "設定ファイル作成", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

                foreach (Tuple<string, string> eachCopyFileName in copyFileNames)
                {
                    try
                    {
                        if (File.Exists(settingXMLFolderFullPath + @"\" + eachCopyFileName.Item1))
                        {
                            // Button2 makes No the default, so pressing Enter keeps the existing
                            // file, and answering No skips to the next file.
                            if (System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show(eachCopyFileName.Item1 + "は既に存在します。" + Environment.NewLine+Environment.NewLine+"【"+eachCopyFileName.Item2+"】" + Environment.NewLine +Environment.NewLine+"上書きしますか？", "確認", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly))
                            {//いいえ
                                continue;
                            }
                        }
                        // Overwrite is true, so reaching this line replaces any existing target
                        // file. A missing source file throws and is reported by the catch below.
                        File.Copy(originalFolderPath + @"\" + programFolderPath + @"\" + eachCopyFileName.Item1, settingXMLFolderFullPath + @"\" + eachCopyFileName.Item1, true);
                    }
                    catch (Exception e)
                    {
                        // Shows the error for this one file, and the loop goes on with the next
                        // file.
                        MessageBox.Show(e.Message);
                    }
                }
            }
            catch (Exception)
            {
                // Failures outside the per-file loop, such as creating the folder, end the method
                // with no message and do not fail the install.
                return;
            }
        }
    }
}
