/*
 * Reads the external-file list saved as XML in the folder given by PPProDataClass.allPath and
 * exposes it in three forms. Each loader rereads the file, clears only its own list and refills it
 * from the entries under ExternalFileList elements, so calling one leaves the other lists as they
 * were. ExternalFileListPropertySetFromXML keeps checked paths without duplicates and warns about
 * missing ones. The two Real_ loaders keep only checked entries whose file exists, one as plain
 * paths and one paired with each entry's title. The constructor creates all three lists, which the
 * loaders and accessors need to be non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections;

using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace EPPProLib
{
    [ComVisible(true)]
    public class ExternalFileDataClass
    {
        /// <summary>
        /// Holds the file name only; every loader joins it to PPProDataClass.allPath with a
        /// backslash.
        /// </summary>
        [ComVisible(true)]
        public static string ExternalFileListSaveFileName = "EPPProExternalFileListData.xml";

        //external file list property
        private List<string> _externalFileAllPathList;
        [ComVisible(true)]
        public bool getExitItemOfExternalFileAllPathList
        {
            // True only when at least one path has been collected.
            get { return ((this._externalFileAllPathList != null) && (this._externalFileAllPathList.Count > 0)); }
        }
        [ComVisible(true)]
        public IEnumerable<string> externalFileAllPathGetter
        {
            get
            {
                // Yields lazily from the live list, so a loader or setter that changes the list
                // during a foreach over this property makes the List enumerator throw
                // InvalidOperationException.
                foreach (var path in this._externalFileAllPathList)
                {
                    yield return path;
                }
            }
        }
        [ComVisible(true)]
        public Tuple<string, bool> externalFileAllPathSetter
        {
            set
            {
                // Adds Item1 only when Item2 is true and the exact string, compared
                // case-sensitively, is not already present: ("d\\a.xml", true) set twice leaves
                // one entry, and ("d\\a.xml", false) adds none.
                if ((value.Item2 == true) && (!this._externalFileAllPathList.Contains(value.Item1)))
                {
                    this._externalFileAllPathList.Add(value.Item1);
                }
            }
        }
        [ComVisible(true)]
        public int ExternalFileListPropertySetFromXML()
        {
            string fileAllPath = (PPProDataClass.allPath + "\\" + ExternalFileListSaveFileName);
            // When the list file is absent, a warning box is shown and -1 returned, with the list
            // left unchanged.
            if (!File.Exists(fileAllPath))
            {
                System.Windows.Forms.MessageBox.Show("外部ファイル設定用ファイルが存在しません。");
                return -1;
            }

            int missingItemCount = 0;
            // Cleared first, so a reload replaces rather than appends; entries are kept in
            // document order.
            this._externalFileAllPathList.Clear();
            var xdoc = XDocument.Load(fileAllPath);
            foreach (var item in xdoc.Root.Elements())
            {
                foreach (var subitem in item.Elements())
                {
                    if (item.Name == "ExternalFileList")
                    {
                        var thisFileNameItem = new ExternalFileListControl.FileNameItem();
                        // Every entry needs an ItemChecked attribute, because the bool cast throws
                        // on a missing one; a missing ItemFileName or ItemPath element casts to
                        // null and joins the path as empty text.
                        thisFileNameItem.ItemChecked = (bool)subitem.Attribute("ItemChecked");
                        thisFileNameItem.ItemFileName = (string)subitem.Element("ItemFileName");
                        thisFileNameItem.ItemPath = (string)subitem.Element("ItemPath");
                        // The setter drops unchecked entries, so those are read but never stored.
                        this.externalFileAllPathSetter = new Tuple<string, bool>(thisFileNameItem.ItemPath + "\\" + thisFileNameItem.ItemFileName, thisFileNameItem.ItemChecked);

                        // Only checked entries are counted as missing: one adds to the count when
                        // its directory is gone, or when the directory exists but the file does
                        // not.
                        if (thisFileNameItem.ItemChecked)
                        {
                            if (!Directory.Exists(thisFileNameItem.ItemPath))
                            {
                                missingItemCount++;
                            }
                            else if (!File.Exists(thisFileNameItem.ItemPath + "\\" + thisFileNameItem.ItemFileName))
                            {
                                missingItemCount++;
                            }
                        }
                    }
                }
            }
            if (missingItemCount > 0)
            {
                System.Windows.Forms.MessageBox.Show("使用チェックされた外部ファイル中に、" + Environment.NewLine + "実際には存在しないファイル・ディレクトリが" + Environment.NewLine + missingItemCount + "個あります。" + Environment.NewLine + "「外部ファイル設定」の内容を確認してください。", "警告-PPPro");
            }
            // Returns the number of distinct checked paths, missing ones included: entries A, A
            // and B, all checked with B absent, return 2 and warn about 1.
            return this._externalFileAllPathList.Count;
        }

        //Real external file list property
        //(File.Exists items only)
        public List<string> Real_ExternalFileAllPathList;
        [ComVisible(true)]
        public int Real_ExternalFileListPropertySetFromXML()
        {
            string fileAllPath = (PPProDataClass.allPath + "\\" + ExternalFileListSaveFileName);
            if (!File.Exists(fileAllPath))
            {
                // Unlike the loader above, an absent list file returns -1 without a message.
                return -1;
            }

            this.Real_ExternalFileAllPathList.Clear();
            var xdoc = XDocument.Load(fileAllPath);
            foreach (var item in xdoc.Root.Elements())
            {
                foreach (var subitem in item.Elements())
                {
                    if (item.Name == "ExternalFileList")
                    {
                        var thisFileNameItem = new ExternalFileListControl.FileNameItem();
                        thisFileNameItem.ItemChecked = (bool)subitem.Attribute("ItemChecked");
                        thisFileNameItem.ItemFileName = (string)subitem.Element("ItemFileName");
                        thisFileNameItem.ItemPath = (string)subitem.Element("ItemPath");
                        // Nothing here filters duplicates, unlike externalFileAllPathSetter, so a
                        // path listed twice is added twice.
                        if (thisFileNameItem.ItemChecked && File.Exists(thisFileNameItem.ItemPath + "\\" + thisFileNameItem.ItemFileName))
                        {
                            this.Real_ExternalFileAllPathList.Add(thisFileNameItem.ItemPath + "\\" + thisFileNameItem.ItemFileName);
                        }
                    }
                }
            }
            return this.Real_ExternalFileAllPathList.Count;
        }

        public List<Tuple<string, string>> Real_ExternalFileAllPath_TitleList;
        [ComVisible(true)]
        public int Real_ExternalFile_TitleListPropertySetFromXML()
        {
            string fileAllPath = (PPProDataClass.allPath + "\\" + ExternalFileListSaveFileName);
            if (!File.Exists(fileAllPath))
            {
                return -1;
            }

            this.Real_ExternalFileAllPath_TitleList.Clear();
            var xdoc = XDocument.Load(fileAllPath);
            foreach (var item in xdoc.Root.Elements())
            {
                foreach (var subitem in item.Elements())
                {
                    if (item.Name == "ExternalFileList")
                    {
                        var thisFileNameItem = new ExternalFileListControl.FileNameItem();
                        thisFileNameItem.ItemChecked = (bool)subitem.Attribute("ItemChecked");
                        thisFileNameItem.ItemFileName = (string)subitem.Element("ItemFileName");
                        thisFileNameItem.ItemPath = (string)subitem.Element("ItemPath");
                        // ItemTitle is read only by this loader; a missing element gives a null
                        // title in the pair.
                        thisFileNameItem.ItemTitle = (string)subitem.Element("ItemTitle");
                        if (thisFileNameItem.ItemChecked && File.Exists(thisFileNameItem.ItemPath + "\\" + thisFileNameItem.ItemFileName))
                        {
                            this.Real_ExternalFileAllPath_TitleList.Add(Tuple.Create<string, string>(thisFileNameItem.ItemPath + "\\" + thisFileNameItem.ItemFileName, thisFileNameItem.ItemTitle));
                        }
                    }
                }
            }
            return this.Real_ExternalFileAllPath_TitleList.Count;
        }

        public ExternalFileDataClass()
        {
            // All three lists exist from construction on, so the loaders can call Clear and the
            // accessors can enumerate without null checks.
            this._externalFileAllPathList = new List<string>();
            this.Real_ExternalFileAllPathList = new List<string>();
            this.Real_ExternalFileAllPath_TitleList = new List<Tuple<string, string>>();
        }
    }
}
