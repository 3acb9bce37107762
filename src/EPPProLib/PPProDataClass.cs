/*
 * Holds the word and string lists that drive mark and name extraction, loading them either from
 * the settings XML under the user's Documents folder or from a WPF TreeView of myTreeviewItem
 * nodes. Both loaders walk category nodes, skip any node whose uidOfImage contains "flagOff", pick
 * the target list by the category's Japanese name, and pass each enabled entry to the matching
 * property setter. Most setters merge through setUniqListItem, which drops duplicates and, for
 * every list except StopWordArrayList, sorts longest first; frontAddString and rearAddString
 * replace their list instead. Loads accumulate, so propertyAllClear must run first when a fresh
 * set is wanted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#region 使用者データークラス



namespace EPPProLib
{
  [ComVisible(true)]
  public class PPProDataClass
  {

    #region 登録データ

    /// <summary>
    /// These three lists and _StopWordArrayList start empty, while _wordTailStopString,
    /// _forcedPickUpWordArrayList, _frontAddString, _rearAddString and _wordCommentPair stay null
    /// until their setter first runs, so readers of those getters must allow for null.
    /// </summary>
    private List<string> _indifferentPair
      = new List<string>(new string[] { });
    private List<string> _indifferentTailString
      = new List<string>(new string[] { });
    private List<string> _conjunctionForMark
      = new List<string>(new string[] { });

    private List<string> _wordTailStopString;
    private List<string[]> _StopWordArrayList
      = new List<string[]>();
    /// <summary>
    /// Each entry is one setting line split on spaces, so a multi-word sequence is held as one
    /// array.
    /// </summary>
    private List<string[]> _forcedPickUpWordArrayList;


    private List<string> _frontAddString;
    private List<string> _rearAddString;
    private List<string> _wordCommentPair;

    #endregion


    #region EPPProLibデフォルトディレクトリ

    //共通パス
    //C:\Users\xxx\Documents\EPPProLib\......xml

    [ComVisible(true)]
    public static string xmlPath = @"EPPProLib";
    /// <summary>
    /// These static initializers run once, in textual order, when the type is first used, so
    /// allPath and fileAllPath are fixed then; assigning xmlPath or xmlFileName later does not
    /// change the path the constructor reads.
    /// </summary>
    [ComVisible(true)]
    public static string xmlFileName = @"EPPProSettingBaseData.xml";

    //マイドキュメント
    //C:\Users\xxx\Documents
    [ComVisible(true)]
    public static string myDocFolder
      = Environment.GetFolderPath(Environment.
        SpecialFolder.Personal);

    //"C:\Users\xxx\Documents" + "EPPProLib"
    //"C:\Users\xxx\Documents\EPPProLib"
    [ComVisible(true)]
    public static string allPath = myDocFolder + @"\" + xmlPath;


    //"C:\Users\xxx\Documents\EPPProLib"+"EPPProSettingBaseData.xml"
    //"C:\Users\xxx\Documents\EPPProLib\EPPProSettingBaseData.xml"
    [ComVisible(true)]
    public static string fileAllPath = allPath + @"\" + xmlFileName;

    #endregion EPPProLibデフォルトディレクトリ





    /// <summary>
    /// Matches a number with an optional trailing letter from the listed ranges, optionally
    /// followed by a hyphen and a second such number, e.g. "12", "12a" or "3-5b", but not "a12" or
    /// "3-".
    /// </summary>
    public static string markPattern = @"^\d+[a-zA-ZÀ-ת]?(-\d+[a-zA-ZÀ-ת]?)?$";

    /// <summary>
    /// Construction always attempts the default file; read failures are shown in a message box
    /// instead of being thrown, so the object is created even when loading fails.
    /// </summary>
    public PPProDataClass()
    {
      readDataFromXML(fileAllPath);
    }





    /// <summary>
    /// Clears in place, so anything holding these list instances sees them empty; the first four
    /// are recreated if null, but the other five remain null if they were never set.
    /// </summary>
    [ComVisible(true)]
    public void propertyAllClear()
    {
      if (_indifferentPair != null)
        _indifferentPair.Clear();
      else
        _indifferentPair = new List<string>();

      if (_indifferentTailString != null)
        _indifferentTailString.Clear();
      else
        _indifferentTailString = new List<string>();

      if (_conjunctionForMark != null)
        _conjunctionForMark.Clear();
      else
        _conjunctionForMark = new List<string>();

      if (_StopWordArrayList != null)
        _StopWordArrayList.Clear();
      else
        _StopWordArrayList = new List<string[]>();

      if (_wordTailStopString != null)
        _wordTailStopString.Clear();

      if (_forcedPickUpWordArrayList != null)
        _forcedPickUpWordArrayList.Clear();

      if (_frontAddString != null)
        _frontAddString.Clear();

      if (_rearAddString != null)
        _rearAddString.Clear();

      if (_wordCommentPair != null)
        _wordCommentPair.Clear();
    }

    /// <summary>
    /// Entries are merged into the current lists through the setters, so a second call, or a call
    /// after setDataFromTreeView, adds to what is already there.
    /// </summary>
    [ComVisible(true)]
    public void readDataFromXML(string filePath)
    {
      try
      {
        // A missing file leaves every list unchanged.
        if (File.Exists(filePath) == false)
        {
          return;
        }

        // A DOCTYPE makes the reader throw, the null resolver keeps any external resource from
        // being fetched, and whitespace-only text nodes are dropped.
        XmlReaderSettings readerSettings = new XmlReaderSettings
        {
          DtdProcessing = DtdProcessing.Prohibit,
          XmlResolver = null,
          IgnoreWhitespace = true
        };
        XDocument myXmlDoc;
        using (XmlReader reader = XmlReader.Create(filePath, readerSettings))
        {
          myXmlDoc = XDocument.Load(reader);
        }

        // Expected shape is root, then markSetTreeView or nameSetTreeView, then one element per
        // category, then one element per entry holding a Text child.
        foreach (XElement xe in myXmlDoc.Root.Elements())
        {
          if (xe.Name.LocalName == "markSetTreeView" || xe.Name.LocalName == "nameSetTreeView")
          {
            foreach (XElement xe2 in xe.Elements())
            {
              setItemDataFromXML(xe2);
            }
          }
          else { continue; }
        }
      }
      catch (Exception e)
      {
        // A malformed file or a category or entry without a uidOfImage attribute or Text child
        // stops the load here; entries merged before the failure stay in the lists.
        MessageBox.Show(e.Message,
          "予期しないエラー");
      }

    }




    /// <summary>
    /// Calls to this method are removed by the compiler in builds without the DEBUG symbol. For
    /// ["a","b"] it shows "debugListDump:/a/b".
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    private void debugListDump(List<string> plStr)
    {
      //debug用
      if (plStr == null)
      {
        MessageBox.Show("debugListDump:null");
        return;
      }

      string strWork = "";
      foreach (string item in plStr)
      {
        strWork += "/" + item;
      }
      MessageBox.Show("debugListDump:" + strWork);

    }

    /// <summary>
    /// XML要素から設定データを取得する．
    /// </summary>
    private void setItemDataFromXML(XElement xe)
    {
      // A missing uidOfImage attribute casts to null and makes Contains throw, which the catch in
      // readDataFromXML reports; "flagOff" on the category skips all its entries.
      if (((string)xe.Attribute("uidOfImage")).Contains("flagOff")) { return; }

      foreach (XElement xe2 in xe.Elements())
      {
        if (((string)xe2.Attribute("uidOfImage")).Contains("flagOff")) { continue; }

        // The category comes from the parent element's name, so every entry under one category
        // goes to the same list.
        string markStrType = xe.Name.LocalName;
        switch (markStrType)
        { 
          case @"符号中立文字ペア":
            // Each entry is wrapped in a one-item list and the setter merges it, so the loop
            // accumulates rather than overwrites.
            indifferentPair = new List<string>() { xe2.Element("Text").Value };
            break;
          case @"符号末尾中立文字列":
            indifferentTailString = new List<string>() { xe2.Element("Text").Value };
            break;
          case @"符号接続詞文字列":
            conjunctionForMark = new List<string>() { xe2.Element("Text").Value };
            break;
          case @"ストップワード配列":
            // Trim removes outer whitespace before splitting, so " Mr.  Smith " gives ["Mr.", "",
            // "Smith"]: inner double spaces still leave empty words.
            StopWordArrayList = new List<string[]>() { xe2.Element("Text").Value.Trim().Split(' ') }; //替文字は重複記載不要
            break;
          case @"ワード末尾ストップ文字列":
            wordTailStopString = new List<string>() { xe2.Element("Text").Value };
            break;
          case @"強制抽出ワード配列":
            forcedPickUpWordArrayList = new List<string[]>() { xe2.Element("Text").Value.Trim().Split(' ') }; //替文字は重複記載不要
            break;
          case @"前方挿入文字列":
            // This setter replaces the whole list, so after the loop frontAddString, and likewise
            // rearAddString, holds only the last enabled entry.
            frontAddString = new List<string>() { xe2.Element("Text").Value };
            break;
          case @"後方挿入文字列":
            rearAddString = new List<string>() { xe2.Element("Text").Value };
            break;
          case @"ワード注釈用文字ペア":
            wordCommentPair = new List<string>() { xe2.Element("Text").Value };
            break;
          default:
            break;
      

      
        }
      
      }
    }






    /// <summary>
    /// Mirrors setItemDataFromXML over on-screen nodes; with clr false the node entries are merged
    /// into the lists already loaded.
    /// </summary>
    [ComVisible(true)]
    public void setDataFromTreeView(System.Windows.Controls.TreeView trv, bool clr)
    {
      if (clr) propertyAllClear();

      // Cast throws InvalidCastException if any root item is not a myTreeviewItem; ToList takes a
      // snapshot of the items before the loop.
      foreach (myTreeviewItem rootNode in
        trv.Items.Cast<myTreeviewItem>().ToList())
      {
        if (rootNode.uidOfImage.Contains("flagOff")) { continue; }

        // Here the category comes from the root node's displayed text, which must match the same
        // Japanese names used as XML element names.
        string markStrType = rootNode.textOfTextBlock;
        switch (markStrType)
        {
          case @"符号中立文字ペア":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              indifferentPair = new List<string>() { t.textOfTextBlock };
            }
            break;
          case @"符号末尾中立文字列":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              indifferentTailString = new List<string>() { t.textOfTextBlock };
            }
            break;
          case @"符号接続詞文字列":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              conjunctionForMark = new List<string>() { t.textOfTextBlock };
            }
            break;
          case @"ストップワード配列":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              StopWordArrayList = new List<string[]>() { t.textOfTextBlock.Trim().Split(' ') }; //替文字は重複記載不要
            }
            break;
          case @"ワード末尾ストップ文字列":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              wordTailStopString = new List<string>() { t.textOfTextBlock };
            }
            break;
          case @"強制抽出ワード配列":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              forcedPickUpWordArrayList = new List<string[]>() { t.textOfTextBlock.Trim().Split(' ') }; //替文字は重複記載不要
            }
            break;
          case @"前方挿入文字列":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              frontAddString = new List<string>() { t.textOfTextBlock };
            }
            break;
          case @"後方挿入文字列":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              rearAddString = new List<string>() { t.textOfTextBlock };
            }
            break;
          case @"ワード注釈用文字ペア":
            foreach (myTreeviewItem t in rootNode.Items)
            {
              if (t.uidOfImage.Contains("flagOff")) { continue; }
              wordCommentPair = new List<string>() { t.textOfTextBlock };
            }
            break;
          default:
            break;
        }
      }
    }



    #region プロパティー

    [ComVisible(true)]
    public List<string> indifferentPair
    {
      get
      {
        return _indifferentPair;
      }

      set
      {
        // Assigning merges the given items into the existing list instead of replacing it;
        // assigning null makes Union throw.
        setUniqListItem(ref _indifferentPair, value, true);
      }
    }


    [ComVisible(true)]
    public List<string> indifferentTailString
    {
      get
      {
        return _indifferentTailString;
      }

      set
      {
        setUniqListItem(ref _indifferentTailString, value, true);
      }
    }


    [ComVisible(true)]
    public List<string> conjunctionForMark
    {
      get
      {
        return _conjunctionForMark;
      }
      set
      {
        setUniqListItem(ref _conjunctionForMark, value, true);
      }
    }


    [ComVisible(true)]
    public List<string[]> StopWordArrayList
    {
      get
      {
        return _StopWordArrayList;
      }
      set
      {
        setUniqListItem(ref _StopWordArrayList, value, false); //文章の中の単語一致なのでソートは無しで
      }
    }

    [ComVisible(true)]
    public List<string> wordTailStopString
    {
      get
      {
        return _wordTailStopString;
      }

      set
      {
        setUniqListItem(ref _wordTailStopString, value, true);
      }
    }

    [ComVisible(true)]
    public List<string> frontAddString
    {
      get
      {
        return _frontAddString;
      }
      set
      {
        // Unlike the merging setters, this one stores the given reference as is, including null.
        _frontAddString = value;
      }
    }

    [ComVisible(true)]
    public List<string> rearAddString
    {
      get
      {
        return _rearAddString;
      }
      set
      {
        _rearAddString = value;
      }
    }


    [ComVisible(true)]
    public List<string[]> forcedPickUpWordArrayList
    {
      get
      {
        return _forcedPickUpWordArrayList;
      }
      set
      {
        // Sorting on array length orders sequences by word count, longest first.
        setUniqListItem(ref _forcedPickUpWordArrayList, value, true);
      }
    }


    [ComVisible(true)]
    public List<string> wordCommentPair
    {
      get
      {
        return _wordCommentPair;
      }
      set
      {
        setUniqListItem(ref _wordCommentPair, value, true);
      }
    }
    #endregion プロパティー


    #region その他の外部データ参照における汎用メソッド

    /// <summary>
    /// Example: org ["ab","x"] plus ["abc","ab"] gives ["ab","x","abc"] after Union, then
    /// ["abc","ab","x"] after sorting by length descending.
    /// </summary>
    private void setUniqListItem(ref List<string> org, List<string> addList, bool sortFlag)
    {
      if (org == null)
        org = new List<string>();
      // Union drops duplicates and keeps first-seen order. The list is refilled in place, so the
      // MarkWorkClass and NameWorkClass that hold it by reference see the new entries.
      List<string> merged = org.Union(addList).ToList();
      org.Clear();
      org.AddRange(merged);

      if (sortFlag)
        org.Sort((a, b) => { return b.Length - a.Length; });

    }


    private void setUniqListItem(ref List<string[]> org, List<string[]> addList, bool sortFlag)
    {
      if (org == null)
        org = new List<string[]>();

      // Union compares arrays by reference, so two arrays with the same words produced by separate
      // Split calls are both kept.
      List<string[]> merged = org.Union(addList).ToList();
      org.Clear();
      org.AddRange(merged);

      if (sortFlag)
        org.Sort((a, b) => { return b.Length - a.Length; });

    }

    /// <summary>
    /// Keeps the first occurrence of each character across both strings, e.g. "abc" and "cd" give
    /// "abcd".
    /// </summary>
    private string setUniqCharacter(string org, string addStr)
    {
      return string.Join("", (org + addStr).Distinct());
    }
    #endregion その他の外部データ参照における汎用メソッド
  }
}
#endregion 使用者データークラス
