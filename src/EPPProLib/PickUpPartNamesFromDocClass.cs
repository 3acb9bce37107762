/*
 * Gathers name lists for a mark from two sources, an inline text block and a set of external
 * files, storing one List<string> per source read in _ListOfNameList. The constructor runs both
 * readers, external files first when externalPriority is true, so that flag fixes the order in
 * which ListOfNameListGetter yields the lists. Each reader splits its input into lines, passes
 * every line together with one shared list to getNameListFromLineStr, then appends that list
 * through the add-only ListOfNameListSetter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EPPProLib;
using System.IO;

namespace EPPProLib
{
  [ComVisible(true)]
  public class PickUpPartNamesFromDocClass
  {

    /// <summary>
    /// Assigning appends the given list as a new element instead of replacing anything.
    /// </summary>
    [ComVisible(true)]
    public List<string> ListOfNameListSetter
    {
      set { _ListOfNameList.Add(value); }
    }

    /// <summary>
    /// Yields lazily from the live list, so adding through the setter while enumerating throws
    /// InvalidOperationException.
    /// </summary>
    [ComVisible(true)]
    public IEnumerable<List<string>> ListOfNameListGetter
    {
      get
      {
        foreach (List<string> item in _ListOfNameList)
        {
          yield return item;
        }
      }
    }


    /// <summary>
    /// Returns the number of lists held, one per source read, not the number of strings inside
    /// them.
    /// </summary>
    [ComVisible(true)]
    public int ListOfNameListAllStringItemCount
    {
      get
      {
        return _ListOfNameList.Count();
      }
    }


    // リストオブジェクト
    private List<List<string>> _ListOfNameList = new List<List<string>>();



    /// <summary>
    /// 使用者氏名リスト抽出クラスのコンストラクタ
    /// </summary>
    /// <param name="markStr">マーク文字列</param>
    /// <param name="innerTextStr">内部テキスト</param>
    /// <param name="exfileData">外部ファイル情報</param>
    /// <param name="externalPriority">true:外部優先</param>
    public PickUpPartNamesFromDocClass(
          string markStr
        , string innerTextStr
        , ExternalFileDataClass exfileData
        , bool externalPriority)
    {
      if (externalPriority) //true:外部優先
      {
        if (exfileData != null) getNameListFromFileList(
          markStr, exfileData.externalFileAllPathGetter);

        if (innerTextStr != null) getNameListFromTextStr(
          markStr, innerTextStr);
      
      
      }
      else
      {
        if (innerTextStr != null) getNameListFromTextStr(
          markStr, innerTextStr);
        
        if (exfileData != null) getNameListFromFileList(
          markStr, exfileData.externalFileAllPathGetter);
      
      }
    }


    /// <summary>
    /// テキスト書式によるIdentify設定．
    /// </summary>
    /// <param name="markStr">マーク文字列</param>
    /// <param name="TextStr">人名記述文字列</param>
    /// <returns></returns>
    private int getNameListFromTextStr(string markStr, string TextStr)
    {
      int lineCount=0;
      // pattern指定どおりを各行配列に代入する．
      IEnumerable<string>lineString = TextStr.Replace("\r\n", "\n").Replace("\n\r", "\n").Split('\n');

      // Split always returns at least one element, so First and Last do not throw even for an
      // empty string.
      MessageBox.Show("内部－最初の行：" + lineString.First());
      MessageBox.Show("内部－最後の行：" + lineString.Last());

      List<string> nameList = new List<string>();
      foreach (string item in lineString)
      {
        getNameListFromLineStr(markStr, item, ref nameList);

        lineCount++;
      }

      // Exactly one list is added for the inline text, even when it is empty.
      ListOfNameListSetter = nameList;

      return lineCount;
    }

    private int getNameListFromFileList(string markStr, IEnumerable<string> FileList)
    {
      int lineCount = 0;

      // pattern指定どおりを各行配列に代入する．

      foreach (string filePath in FileList)
      {
        //ファイルの存在チェック
        List<string> nameList = new List<string>();
        if (File.Exists(filePath))
        {
          // External files are read as Shift_JIS.
          Encoding enc = Encoding.GetEncoding("shift_jis");
          IEnumerable<string> lines = File.ReadAllLines(filePath, enc);

          // Missing or empty files add no list, so the number of lists can be smaller than the
          // number of paths.
          if (lines.Count() > 0)
          {
          	MessageBox.Show("外部－最初の行：" + lines.First());
            MessageBox.Show("外部－最後の行：" + lines.Last());
          	foreach (string item in lines)
            {
              getNameListFromLineStr(markStr, item, ref nameList);

              lineCount++;
            }

            //マーク情報投入
            ListOfNameListSetter = nameList;
          }
        }

      }

      // The returned count is the total number of lines across all files read.
      return lineCount;

    }


    private int getNameListFromLineStr(string markStr, string LineStr, ref List<string> nameList)
    {
      return nameList.Count();
    }

  }
}
