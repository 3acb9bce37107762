/*
 * Reads and writes a small XML settings file under the user's Personal folder. The file holds a
 * window height, a window position, several check flags and a settings file name. Each getter
 * loads the file again and scans the root's children by element name, keeping fixed defaults when
 * the file or an element is missing. The two HatchStyleDataToXML overloads each rebuild the whole
 * document: they take the values they are given and fill every other element by calling the
 * getters first. They then back up the old file as a .Bak copy and save. The getters must run
 * before the save, because they read the file that the save replaces.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace EPPProLib
{
    /// <summary>
    /// The path fields are static initializers that run once, in textual order, when the type is
    /// first used, so allPath and fileAllPath are built from myDocFolder and xmlPath at that
    /// moment. Assigning xmlPath or xmlFileName later does not change allPath or fileAllPath, and
    /// every method here uses those two.
    /// </summary>
    internal static class HatchStyleDataClass
    {
        #region フィールド定義

        /// <summary>
        /// Xmlフォルダパス
        /// </summary>
        public static string xmlPath = "EPPProLib";

        /// <summary>
        /// Xmlファイル名（全て）
        /// </summary>
        public static string xmlFileName = "EPPProHatchStyleData.xml";

        /// <summary>
        /// ユーザードキュメントフォルダパス
        /// </summary>
        public static string myDocFolder =
          System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        /// <summary>
        /// ユーザードキュメントフォルダパス＋Xmlフォルダパス
        /// </summary>
        public static string allPath = myDocFolder + "\\" + xmlPath;

        /// <summary>
        /// ユーザードキュメントフォルダパス＋Xmlフォルダパス＋Xmlファイル名（全て）
        /// </summary>
        public static string fileAllPath = allPath + "\\" + xmlFileName;

        /// <summary>
        /// Xmlタグ情報
        /// </summary>
        private enum HatchStyleEnum
        {
            //ルートタグ
            HatchStyle

            //インウィンドウ画面初期表示高さ
            , HatchHeight

            //インウィンドウ画面初期表示座標X
            , HatchPointX

            //インウィンドウ画面初期表示座標Y
            , HatchPointY
            , InternalFileCheck
            , ExternalFileCheck
            , InternalPriority
            , ExternalPriority

            //刻印処理範囲指定チェックを表示
            , TextDispSelectCheck

            //カレント設定基本データXmlファイル名
            , CurrentSettingBaseDataXmlFileName
        }
        #endregion

        #region XMLを設定する処理

        /// <summary>
        /// 保持しているXMLデータから値を取得する。
        /// </summary>
        /// <param name="formHeight"></param>
        /// <param name="formPoint"></param>
        /// <param name="internalFileCheck"></param>
        /// <param name="externalFileCheck"></param>
        /// <param name="textDispSelectCheck"></param>
        /// <param name="currentSettingBaseDataXmlFileName"></param>
        public static void getAllValueFromXMLStyleData(
            out int formHeight
            , out Point formPoint
            , out bool internalFileCheck
            , out bool externalFileCheck
            , out bool internalFilePriority
            , out bool externalFilePriority
            , out bool textDispSelectCheck
            , out string currentSettingBaseDataXmlFileName)
        {
            //初期表示高さ
            formHeight = 20;

            //初期表示座標
            formPoint = new Point(20, 20);

            //内部属性ファイルチェック値
            internalFileCheck = false;

            //外部属性ファイルチェック値
            externalFileCheck = false;

            //内部属性優先チェック値
            internalFilePriority = false;

            //外部属性優先チェック値
            externalFilePriority = false;

            //刻印処理範囲指定チェックを表示
            textDispSelectCheck = false;

            //カレント設定基本データXmlファイル名
            currentSettingBaseDataXmlFileName = "EPPProSettingBaseData.xml";

            //XMLファイルの存在チェック
            if (File.Exists(fileAllPath) == false)
            {
                // A missing file shows a message and returns the defaults set above, for example
                // height 20 and position (20, 20).
                MessageBox.Show("設定ファイルが読み込めません。");
                return;
            }

            // X and Y are kept separate and combined after the loop so that a coordinate missing
            // from the file keeps its default of 20; with only HatchPointX of 150 present, the
            // result is (150, 20).
            int X = 20, Y = 20;

            //Xmlから値を取得していく。
            foreach (XElement elms in XDocument.Load(fileAllPath).Root.Elements())
            {
                //インウィンドウの高さ
                if (elms.Name == HatchStyleEnum.HatchHeight.ToString())
                {
                    // int.Parse and bool.Parse throw FormatException on text they cannot read,
                    // such as an empty HatchHeight element, and nothing here catches it. Elements
                    // are matched by local name with no namespace, and unknown names are skipped.
                    // There is no break, so a repeated element overwrites the earlier one.
                    formHeight = int.Parse(elms.Value);
                }
                //インウィンドウの表示座標X
                else if (elms.Name == HatchStyleEnum.HatchPointX.ToString())
                {
                    X = int.Parse(elms.Value);
                }
                //インウィンドウ画面初期表示座標Y
                else if (elms.Name == HatchStyleEnum.HatchPointY.ToString())
                {
                    Y = int.Parse(elms.Value);
                }
                //内部属性ファイルチェック
                else if (elms.Name == HatchStyleEnum.InternalFileCheck.ToString())
                {
                    internalFileCheck = bool.Parse(elms.Value);
                }
                //外部属性ファイルチェック
                else if (elms.Name == HatchStyleEnum.ExternalFileCheck.ToString())
                {
                    externalFileCheck = bool.Parse(elms.Value);
                }
                //内部属性優先チェック値
                else if (elms.Name == HatchStyleEnum.InternalPriority.ToString())
                {
                    // bool.Parse ignores case, so it accepts both True, written by bool.ToString,
                    // and true, written when a bool is passed straight to XElement as the priority
                    // flags are.
                    internalFilePriority = bool.Parse(elms.Value);
                }
                //外部属性優先チェック値
                else if (elms.Name == HatchStyleEnum.ExternalPriority.ToString())
                {
                    externalFilePriority = bool.Parse(elms.Value);
                }
                //刻印処理範囲指定チェックを表示
                else if (elms.Name == HatchStyleEnum.TextDispSelectCheck.ToString())
                {
                    textDispSelectCheck = bool.Parse(elms.Value);
                }
                //カレント設定基本データXmlファイル名
                else if (elms.Name == HatchStyleEnum.CurrentSettingBaseDataXmlFileName.ToString())
                {
                    // The stored text is returned as it is; if the element is absent, the default
                    // set above stays.
                    currentSettingBaseDataXmlFileName = elms.Value;
                }
            }

            formPoint = new Point(X, Y);
        }

        /// <summary>
        /// 保持しているXMLデータからファイルチェック値を取得する。
        /// </summary>
        public static void getFileCheckValueFromXMLStyleData(
              out bool? internalFileCheck
            , out bool? externalFileCheck
            , out bool? textDispSelectCheck)
        {
            //XMLファイルの存在チェック
            if (File.Exists(fileAllPath) == false)
            {
                // Unlike getAllValueFromXMLStyleData, this sets all three outputs to false. The
                // height overload of HatchStyleDataToXML also reaches this path, and shows this
                // message, whenever no file exists yet.
                MessageBox.Show("設定ファイルが読み込めません。");
                externalFileCheck = false;
                internalFileCheck = false;
                textDispSelectCheck = false;
                return;
            }

            // The locals are nullable only to match the out types. They start at false and are
            // only ever assigned false or a parsed bool, so callers get true or false and never
            // null.
            bool? _externalFileCheck = false;
            bool? _internalFileCheck = false;

            bool? _textDispSelectCheck = false;

            //Xmlから値を取得していく。
            foreach (XElement elms in XDocument.Load(fileAllPath).Root.Elements())
            {
                // No break is used because three different elements are wanted; with a repeated
                // name, the last occurrence takes effect.
                if (elms.Name == HatchStyleEnum.ExternalFileCheck.ToString())
                {
                    _externalFileCheck = bool.Parse(elms.Value);
                }
                else if (elms.Name == HatchStyleEnum.InternalFileCheck.ToString())
                {
                    _internalFileCheck = bool.Parse(elms.Value);
                }
                else if (elms.Name == HatchStyleEnum.TextDispSelectCheck.ToString())
                {
                    _textDispSelectCheck = bool.Parse(elms.Value);
                }
            }

            externalFileCheck = _externalFileCheck;
            internalFileCheck = _internalFileCheck;
            textDispSelectCheck = _textDispSelectCheck;
        }

        /// <summary>
        /// 保持しているXMLデータから刻印処理範囲指定チェック値を取得する。
        /// </summary>
        public static void getTextDispSelectCheckValueFromXMLStyleData(
            out bool? textDispSelectCheck)
        {
            //XMLファイルの存在チェック
            if (File.Exists(fileAllPath) == false)
            {
                MessageBox.Show("設定ファイルが読み込めません。");
                textDispSelectCheck = false;
                return;
            }

            bool? _textDispSelectCheck = false;

            //Xmlから値を取得していく。
            foreach (XElement elms in XDocument.Load(fileAllPath).Root.Elements())
            {
                if (elms.Name == HatchStyleEnum.TextDispSelectCheck.ToString())
                {
                    _textDispSelectCheck = bool.Parse(elms.Value);
                    // The loop stops at the first TextDispSelectCheck, so with duplicates the
                    // first one wins, unlike the readers that have no break.
                    break;
                }
            }

            textDispSelectCheck = _textDispSelectCheck;
        }


        /// <summary>
        /// 保持しているXMLデータからPoint値を取得する。
        /// </summary>
        /// <returns></returns>
        public static Point getPointValueFromXMLStyleData()
        {
            //XMLファイルの存在チェック
            if (File.Exists(fileAllPath) == false)
            {
                // A missing file gives (0, 0) with no message, not the (20, 20) default of
                // getAllValueFromXMLStyleData; the height overload writes this (0, 0) back into
                // the new file.
                return new Point(0, 0);
            }

            int x = 0;
            int y = 0;

            //Xmlから値を取得していく。
            foreach (XElement elms in XDocument.Load(fileAllPath).Root.Elements())
            {
                if (elms.Name == HatchStyleEnum.HatchPointX.ToString())
                {
                    x = int.Parse(elms.Value);
                }
                else if (elms.Name == HatchStyleEnum.HatchPointY.ToString())
                {
                    y = int.Parse(elms.Value);
                }
            }

            return new Point(x, y);
        }


        /// <summary>
        /// 保持しているXMLデータからHatchHeight値を取得する。
        /// </summary>
        /// <returns></returns>
        public static string getHeightValueFromXMLStyleData()
        {
            // The height is returned as raw text without parsing, so any stored text passes
            // through unchanged, and the empty string marks a missing file or element.
            string returnValue = "";

            //XMLファイルの存在チェック
            if (File.Exists(fileAllPath) == false)
            {
                return returnValue;
            }

            //Xmlから値を取得していく。
            foreach (XElement elms in XDocument.Load(fileAllPath).Root.Elements())
            {
                if (elms.Name == HatchStyleEnum.HatchHeight.ToString())
                {
                    returnValue = elms.Value;
                    // With duplicates, the first HatchHeight element wins.
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// 保持しているXMLデータから値を取得する。
        /// </summary>
        /// <param name="internalPriority"></param>
        /// <param name="externalPriority"></param>
        public static void getBothPriorityValueFromXMLStyleData(
              out bool internalPriority
            , out bool externalPriority)
        {
            //内部属性優先チェック値
            internalPriority = false;

            //外部属性優先チェック値
            externalPriority = false;

            //XMLファイルの存在チェック
            if (File.Exists(fileAllPath) == false)
            {
                // A missing file gives false for both values, with no message.
                return;
            }

            //Xmlから値を取得していく。
            foreach (XElement elms in XDocument.Load(fileAllPath).Root.Elements())
            {
                //内部属性優先チェック値
                if (elms.Name == HatchStyleEnum.InternalPriority.ToString())
                {
                    internalPriority = bool.Parse(elms.Value);
                }
                //外部属性優先チェック値
                else if (elms.Name == HatchStyleEnum.ExternalPriority.ToString())
                {
                    externalPriority = bool.Parse(elms.Value);
                }
            }
        }

        /// <summary>
        /// ハッチング初期表示設定を出力する。
        /// </summary>
        /// <param name="HatchPoint">ハッチング設定りインウィンドウ初期表示Point。</param>
        /// <param name="internalFileCheck">内部ファイルを表示チェック値</param>
        /// <param name="externalFileCheck">外部ファイルを表示チェック値</param>
        public static void HatchStyleDataToXML(
              Point HatchPoint
            , bool internalFileCheck
            , bool externalFileCheck
            , bool internalPriority
            , bool externalPriority
            , bool textDispSelectCheck
            )
        {
            // The height is not a parameter of this overload, so the stored text is read back and
            // written unchanged. If the file or the element is missing, this is an empty string and
            // no HatchHeight element is written, so the reader keeps its default height.
            string HatchHeight = getHeightValueFromXMLStyleData();

            // Every element is rebuilt from the parameters and constants, so no other content of
            // the old file survives. CurrentSettingBaseDataXmlFileName always comes from
            // PPProDataClass.xmlFileName, not from the stored value. The check flags pass through
            // bool.ToString and become True or False. The priority flags are passed as bool and
            // become true or false; both forms parse back.
            XElement elments = new XElement(HatchStyleEnum.HatchStyle.ToString(),
                                    HatchHeight == "" ? null : new XElement(HatchStyleEnum.HatchHeight.ToString(), HatchHeight),
                                    new XElement(HatchStyleEnum.HatchPointX.ToString(), HatchPoint.X.ToString()),
                                    new XElement(HatchStyleEnum.HatchPointY.ToString(), HatchPoint.Y.ToString()),
                                    new XElement(HatchStyleEnum.InternalFileCheck.ToString(), internalFileCheck.ToString()),
                                    new XElement(HatchStyleEnum.ExternalFileCheck.ToString(), externalFileCheck.ToString()),
                                    new XElement(HatchStyleEnum.InternalPriority.ToString(), internalPriority),
                                    new XElement(HatchStyleEnum.ExternalPriority.ToString(), externalPriority),
                                    new XElement(HatchStyleEnum.TextDispSelectCheck.ToString(), textDispSelectCheck.ToString()),
                                    new XElement(HatchStyleEnum.CurrentSettingBaseDataXmlFileName.ToString(), PPProDataClass.xmlFileName)
                                    );
            // Failures in the backup, the folder creation or the save are shown in a message box
            // and not rethrown. The earlier getter call runs outside this try, so its exceptions
            // reach the caller.
            try
            {
                //フォルダの存在チェック
                if (Directory.Exists(allPath) == true)
                {
                    //XMLファイルの存在チェック
                    if (File.Exists(fileAllPath) == true)
                    {
                        // File.Copy without an overwrite flag throws when the target exists, so
                        // the old .Bak is deleted first; only the file from just before this save
                        // is kept as the backup.
                        if (File.Exists(fileAllPath + ".Bak") == true)
                        {
                            File.Delete(fileAllPath + ".Bak");
                        }

                        File.Copy(fileAllPath, fileAllPath + ".Bak");
                    }
                }
                else
                {
                    // When the folder is missing there is no file to back up, so the folder is
                    // created and the save follows directly.
                    Directory.CreateDirectory(allPath);
                }

                elments.Save(fileAllPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "予期しないエラー");
            }
        }

        /// <summary>
        /// ハッチング初期表示設定を出力する。
        /// </summary>
        /// <param name="HatchHeight">ハッチング設定りインウィンドウ初期表示HatchHeight。</param>
        public static void HatchStyleDataToXML(
              int HatchHeight
            )
        {
            // Every other value is read back before writing. The point, the three check flags and
            // the two priorities each come from a separate load of the file, and all of them see
            // the previous contents. With no file, the point is (0, 0), and
            // getFileCheckValueFromXMLStyleData shows its message before the new file is created.
            Point HatchPoint = getPointValueFromXMLStyleData();

            bool? internalFileCheck;
            bool? externalFileCheck;
            bool? textDispSelectCheck;
            getFileCheckValueFromXMLStyleData(out internalFileCheck, out externalFileCheck, out textDispSelectCheck);

            bool internalPriority;
            bool externalPriority;
            getBothPriorityValueFromXMLStyleData(out internalPriority, out externalPriority);

            // Here the height element is always written. The nullable flags are written with
            // Nullable ToString, which gives True or False because they are never null.
            XElement elments = new XElement(HatchStyleEnum.HatchStyle.ToString(),
                        new XElement(HatchStyleEnum.HatchHeight.ToString(), HatchHeight.ToString()),
                        new XElement(HatchStyleEnum.HatchPointX.ToString(), HatchPoint.X.ToString()),
                        new XElement(HatchStyleEnum.HatchPointY.ToString(), HatchPoint.Y.ToString()),
                        new XElement(HatchStyleEnum.InternalFileCheck.ToString(), internalFileCheck.ToString()),
                        new XElement(HatchStyleEnum.ExternalFileCheck.ToString(), externalFileCheck.ToString()),
                        new XElement(HatchStyleEnum.InternalPriority.ToString(), internalPriority),
                        new XElement(HatchStyleEnum.ExternalPriority.ToString(), externalPriority),
                        new XElement(HatchStyleEnum.TextDispSelectCheck.ToString(), textDispSelectCheck.ToString()),
                        new XElement(HatchStyleEnum.CurrentSettingBaseDataXmlFileName.ToString(), PPProDataClass.xmlFileName)
                        );
            // The backup and save follow the same steps as the Point overload, and failures are
            // shown in a message box.
            try
            {
                //フォルダの存在チェック
                if (Directory.Exists(allPath) == true)
                {
                    //XMLファイルの存在チェック
                    if (File.Exists(fileAllPath) == true)
                    {
                        if (File.Exists(fileAllPath + ".Bak") == true)
                        {
                            File.Delete(fileAllPath + ".Bak");
                        }

                        File.Copy(fileAllPath, fileAllPath + ".Bak");
                    }
                }
                else
                {
                    Directory.CreateDirectory(allPath);
                }

                elments.Save(fileAllPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "予期しないエラー");
            }
        }
        #endregion
    }
}
