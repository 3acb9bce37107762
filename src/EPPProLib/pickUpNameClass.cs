/*
 * Works out, for each mark position in a word array, which preceding words form a name, returning
 * those spans as inclusive (start, end) index pairs through the constructor's out parameter. The
 * scan starts at the word just before each mark and steps backward, first stepping over a trailing
 * bracketed comment and any forced-pickup word sequences, and stops at a stop-word sequence, an
 * empty word, a word with a stop tail, or the word after the previous mark. All word lists and the
 * bracket switch are read from the parent NameWorkClass, so it must be set and populated before
 * the constructor runs. Disposal only sets a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#region com向けパブリックメソッド呼び出し遅延オブジェクト

namespace EPPProLib
{
  [ComVisible(true)]
  public class pickUpNameClass : IDisposable
  {
    #region IDisposable Support

    bool _disposed = false;

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~pickUpNameClass()
    {
      Dispose(false);
    }

    /// <summary>
    /// Only marks the object disposed; repeated calls change nothing further.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        _disposed = true;
      }
    }

    #endregion


    public string name;    // pickUpNameクラスのプロパティー
    public List<string> wordListName;       // pickUpNameクラスのプロパティー

    public int NameIndexOfText;

    public string information;
    public List<string> wordListInformation;

    NameWorkClass ParentNWC;

    //注意）プロパティーを増減した場合は必ず再設定をすること．（基本的にコンストラクタのファクトリーメソッドを使用する．）
    /// <summary>
    /// pickUpNameクラスのインスタンス初期化メソッド
    /// </summary>
    public pickUpNameClass()
    {
      wordListName = new List<string>();
    }



    public pickUpNameClass(
      string[] wordsArrayForTarget, IEnumerable<int> MarkIndexs
      , out List<Tuple<int, int>> nameRangeIndexList,NameWorkClass Parent_NameWorkClass)
    {
      ParentNWC = Parent_NameWorkClass;

      // Empty or null input yields null, not an empty list, so callers must test the out value for
      // null.
      if (wordsArrayForTarget == null || wordsArrayForTarget.Length < 1
        || MarkIndexs == null ||  MarkIndexs.Count() < 1)
      {
        nameRangeIndexList = null;
        return;
      }

      nameRangeIndexList =  getNameWordsIndexRangeList(
        wordsArrayForTarget,
        MarkIndexs
      );
    }

    /// <summary>
    /// 人名抽出書式設定に従った分割設定の抽出作業
    /// </summary>
    /// <param name="wordsArrayForTarget">元データー単語配列</param>
    /// <param name="MarkIndexs">マークの位置情報</param>
    /// <returns>List(Item1:人名開始位置,Item2:人名末尾位置)</returns>
    private List<Tuple<int, int>> getNameWordsIndexRangeList(
      string[] wordsArrayForTarget,
      IEnumerable<int> MarkIndexs)
    {
      // One entry is added only for marks that gained at least one name word, so list positions do
      // not line up with mark positions.
      List<Tuple<int, int>> NameWordRangeList= new List<Tuple<int, int>>();

      int  lowerLimitIndex, searchEndIndex;
      bool forcedPickupCheckFlag = false;
      int previousMarkIndex;
      previousMarkIndex = lowerLimitIndex = searchEndIndex = -1;


      // 検索対象の末尾が人名となることが決定しているもの数値マーク．
      // 昇順である事が前提

      foreach (var markIndex in MarkIndexs)
      {
        // previousMarkIndex is still updated, so the next mark's lower limit starts after this
        // one.
        if (markIndex < 1) //単語の一番始めの単語にはマークが付かないので読み飛ばす
        {
          previousMarkIndex = markIndex;
          continue;
        }

        // The span for a mark may not reach back to the previous mark's word, keeping adjacent
        // names apart.
        lowerLimitIndex = previousMarkIndex + 1;
        searchEndIndex = markIndex;

        //句読点または括弧がある場合，人名検索終端部を移動する
        if (lowerLimitIndex < searchEndIndex)
        {
          // Drops a trailing bracketed comment before the mark, so the name search ends in front
          // of the opening bracket, but never below the lower limit.
          int bracketWordCount = getPairCharactorWord(wordsArrayForTarget, searchEndIndex);
          searchEndIndex = Math.Max(searchEndIndex - bracketWordCount, lowerLimitIndex);

          while (true)
          {
            // Repeatedly strips known word sequences off the end, so they end up inside the name
            // and are never tested as stop words.
            do
            {
              //強制人名含有単語リストがあるかどうか
              if (ParentNWC.forcedPickUpWordArrayList == null || ParentNWC.forcedPickUpWordArrayList.Count < 1)
              {
                break;
              }

              if (lowerLimitIndex >= searchEndIndex)
              {
                break;
              }

              forcedPickupCheckFlag = false;
              foreach (string[] forcePickWordArray in ParentNWC.forcedPickUpWordArrayList)
              {
                // The length check keeps a match from moving searchEndIndex below the lower limit.
                if (searchEndIndex - lowerLimitIndex >= forcePickWordArray.Length
                  && TailMatchArrayCheck(
                        wordsArrayForTarget.Take(searchEndIndex).ToArray(),
                        forcePickWordArray,
                        forcePickWordArray.Length)
                  )
                {
                  searchEndIndex -= forcePickWordArray.Length;
                  forcedPickupCheckFlag = true;
                  break;
                }
              }
            } while (forcedPickupCheckFlag);


            if (lowerLimitIndex >= searchEndIndex)
            {
              break;
            }

            //強制人名含有単語リストがある場合ストップワードチェック抜かし
            string[] pWordArray = wordsArrayForTarget.Take(searchEndIndex).ToArray();

            // The span ends at a stop-word sequence, an empty word, or a word ending in a tail
            // stop string, if any are set. The word that stops the scan stays outside the span.
            if (pWordArray == null || pWordArray.Length == 0
              || ParentNWC.StopWordArrayList.Any(n => TailMatchArrayCheck(pWordArray, n, n.Length))
              || pWordArray.Last() == null
              || pWordArray.Last() == ""
              || (ParentNWC.wordTailStopString != null && wordTailCheck(pWordArray.Last(), ParentNWC.wordTailStopString.ToArray()))
              )
            {
              break;
            }

            // ひとつずつ検索終端部を移動する．
            searchEndIndex--;
          }

          // Example: words ["the","drive","motor","10","and","gear","20"], marks 3 and 6, stop
          // words "the" and "and": mark 3 stops on "the" giving (1,2), mark 6 stops on "and"
          // giving (5,5). The end is always markIndex - 1, so skipped bracket and forced words
          // stay inside the range.
          if (searchEndIndex < markIndex)
            NameWordRangeList.Add(new Tuple<int, int>(searchEndIndex, markIndex - 1));
        }


        previousMarkIndex = markIndex;
      }

      return NameWordRangeList;
    }


    /// <summary>
    /// 括弧（丸括弧＋二重括弧）存在チェック
    /// </summary>
    /// <param name="wordsArrayForTarget"></param>
    /// <param name="endLimitter"></param>
    /// <returns></returns>
    private int getPairCharactorWord(string[] wordsArrayForTarget, int endLimitter)
    {
      // Bracket skipping applies only with NumeralState on and at least one bracket pair
      // registered; otherwise nothing is skipped.
      if (ParentNWC.hMarkWork.NumeralState == true  //通し番号有効
        && ParentNWC.wordCommentPair != null        //括弧登録あり
        && ParentNWC.wordCommentPair.Count() > 0    //括弧1つ以上
        )
      {
        int count = 0;
        int bracketBalance = 0;

        //end文字が一致　（比較対象文字がendWord1から算出した{括弧}または(括弧)であること）
        string lastWord = wordsArrayForTarget.Take(endLimitter).Last();

        if (string.IsNullOrEmpty(lastWord))
          return 0;

        // The pair is chosen by its last character matching the word's last character, e.g. "()"
        // for the word "note)".
        var bracketPair = ParentNWC.wordCommentPair.FirstOrDefault(c => c.Substring(c.Length - 1, 1) == lastWord.Substring(lastWord.Length - 1, 1));

        if (bracketPair == null || bracketPair.Length < 2)
          return 0;

        var openBracket = bracketPair.Substring(0, 1);
        var closeBracket = bracketPair.Substring(bracketPair.Length - 1, 1);

        // Walks backward counting words until closing and opening brackets balance; for [...,
        // "pump", "(see", "note)"] the balance goes 1 then 0, returning 2. If it never balances, 0
        // is returned.
        foreach (string item in wordsArrayForTarget.Take(endLimitter).Reverse())
        {
          count++;

          if (item == null || item == "")
            continue;

          bracketBalance = bracketBalance + (CountStr(item, closeBracket) - CountStr(item, openBracket));

          if (bracketBalance < 1)
          {
            return count;
          }
        }
      }

      return 0;
    }


    // 比較する文字列中に指定した文字が含まれているか？
    private int CountStr(string targetText, string targetString)
    {
      // Removed length equals occurrences times the search length, which is the count for
      // one-character brackets: "((a" with "(" gives 2.
      return targetText.Length - targetText.Replace(targetString, "").Length;
    }


    // ストップ語が含まれているか？
    private bool wordTailCheck(string word, string[] stringArray)
    {
      // Matches when word ends with any entry of the parent's wordTailStopString, using a
      // case-sensitive, culture-sensitive EndsWith.
      foreach (string stopWord in ParentNWC.wordTailStopString)
      {
        if (word.Length < stopWord.Length || !word.EndsWith(stopWord))
        {
          continue;
        }

        return true;
      }
      return false;
    }


    /// <summary>
    /// 強制抽出単語連続チェック
    /// </summary>
    /// <param name="strArray1"></param>
    /// <param name="strArray2"></param>
    /// <param name="tailLength"></param>
    /// <returns></returns>
    private bool TailMatchArrayCheck(string[] strArray1, string[] strArray2, int tailLength)
    {
      if (tailLength < 1)
        return false;

      if (strArray1 == null || strArray1.Length < 1)
        return false;

      if (strArray2 == null || strArray2.Length < 1)
        return false;

      int strArray1Length = strArray1.Length;
      int strArray2Length = strArray2.Length;

      if (strArray1Length < tailLength || strArray2Length < tailLength)
        return false;

      // Compares the last tailLength elements of both arrays, ignoring case: ["Dr","Van","Dyke"]
      // against ["van","dyke"] with 2 is true.
      return strArray1.Skip(strArray1Length - tailLength).SequenceEqual(strArray2.Skip(strArray2Length - tailLength), StringComparer.OrdinalIgnoreCase);
    }
  }
}
#endregion
