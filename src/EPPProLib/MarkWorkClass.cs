/*
 * Pulls a mark out of the text on both sides of a boundary: the run of non-space characters at the
 * end of the front text and the run at the start of the rear text. These are joined and trimmed
 * into wholeOfMark, with their summed length kept. That string is then assigned to originalMark,
 * whose setter strips one configured tail suffix and one enclosing bracket pair, sets NumeralState
 * when the bare mark matches PPProDataClass.markPattern, and fills indifferenceMarks with variant
 * spellings built from the same pair and tail lists. The lists given to the constructor are shared
 * by every call, and the mark properties hold values only after bothSideMarkPickUp has found text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace EPPProLib
{
    /// <summary>
    /// マーク編集処理::GetTextProperty()内で文字列編集の際に呼出
    /// </summary>
    [ComVisible(true)]
    public class MarkWorkClass
    {
        /// <summary>
        /// Each entry's first character is read as an opening bracket and its last character as a
        /// closing one, so "()" means "(" and ")". Entries must be non-empty for
        /// makeIndifferentStringArray.
        /// </summary>
        private List<string> IndifferentPair;
        /// <summary>
        /// Suffixes stripped from a mark, at most one per mark, and appended to every variant in
        /// indifferenceMarks.
        /// </summary>
        private List<string> IndifferentTailString;
        private List<string> ConjunctionForMark;
        private int _wholeLenOfMark;
        private bool _NumeralState;
        private string _originalMark;
        private string _wholeOfMark = "";
        /// <summary>
        /// Variants of the bare mark, rebuilt on each originalMark assignment; empty when the mark
        /// is empty or no pairs are configured.
        /// </summary>
        public string[] indifferenceMarks;
        

        public MarkWorkClass(List<string> pPair, List<string> pTail, List<string> pConjunction)
        {
            IndifferentPair = pPair;
            IndifferentTailString = pTail;
            ConjunctionForMark = pConjunction;
        }

        /// <summary>
        /// 前後のトラックから引継いだテキストの分析
        /// </summary>
        /// <param name="frontText"></param>
        /// <param name="rearText"></param>
        /// <returns></returns>
        [ComVisible(true)]
        public int bothSideMarkPickUp(string frontText, string rearText, out string frontMarkPart, out int frontLength, out string rearMarkPart,out int rearLength)
        {
            // Outputs are reset first, so they are "" and 0 for any side that is empty. When both
            // sides are empty the method returns 0 and leaves wholeOfMark, wholeLenOfMark,
            // originalMark and NumeralState at their previous values.
            frontMarkPart = "";
            frontLength = 0;
            rearMarkPart = "";
            rearLength = 0;
            if (((frontText == null) || (frontText == "")) && ((rearText == null || rearText == "")))
            {
                return 0;
            }
            // Example: front "see Fig 12" and rear "a) text" give frontMarkPart "12" and
            // rearMarkPart "a)", each of length 2, so wholeOfMark is "12a)" and the method returns
            // 4.
            if ((frontText != null) && (frontText != ""))
            {
                //最初に先頭データを使う
                frontLength = findMarkStr(frontText, out frontMarkPart, true);
            }

            if ((rearText != null) && (rearText != ""))
            {
                rearLength = findMarkStr(rearText, out rearMarkPart);
            }
            _wholeOfMark = frontMarkPart + rearMarkPart;
            _wholeOfMark = _wholeOfMark.Trim();
            // Assigning through the property runs its setter, which also computes
            // indifferenceMarks and NumeralState from the joined mark.
            originalMark = _wholeOfMark;

            //でーた長さの合算
            _wholeLenOfMark = frontLength + rearLength;
            return _wholeLenOfMark;
        }

        public string wholeOfMark { get => _wholeOfMark; }
        public int wholeLenOfMark { get => _wholeLenOfMark; }

        public bool NumeralState { get => _NumeralState; }
        public string originalMark
        {
            get => _originalMark;
            set
            {
                // The stored value is the stripped mark, not the assigned string: with pair "()"
                // and tail ".", assigning "(3)." stores "3".
                _originalMark = getOrgMarkAndSetIndifferenceMark(value, out indifferenceMarks);
                    if (System.Text.RegularExpressions.Regex.IsMatch(_originalMark, PPProDataClass.markPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    { 
                        //マーク数字のみは先頭・最後の取得を無効にする
                        _NumeralState = true;
                    }
                    else
                    {
                        _NumeralState = false;
                    }
            }
        }

        /// <summary>
        /// Strips the tail before the pair, so a suffix outside the brackets is removed first.
        /// Example: "(3)." with tail "." and pair "()" becomes "(3)" and then "3". The variants are
        /// built from this stripped mark.
        /// </summary>
        private string getOrgMarkAndSetIndifferenceMark(string gottenMark,out string[] indefMarks)
        {
            indefMarks = new string[] { };
            if (gottenMark == null || gottenMark == "")
            {
                return "";
            }
            gottenMark = removeTailString(gottenMark, IndifferentTailString);
            gottenMark = removePairString(gottenMark, IndifferentPair);
            indefMarks = makeIndifferentStringArray(gottenMark, IndifferentPair);
            return gottenMark;
        }

        /// <summary>
        /// Wraps orgStr in each pair. When orgStr is digits followed by at most one letter from the
        /// regex's ranges, it also adds open-only and close-only forms. It then adds tail suffixes
        /// to everything except the open-only forms. Example: "3" with pair "()" and tail "." gives
        /// "(3)", "3)", "3.", "(3).", "3)." and "(3". orgStr itself is removed by Except, which
        /// also drops duplicates.
        /// </summary>
        private string[] makeIndifferentStringArray(string orgStr, List<string> pairStrArray)
        {
            if (orgStr == null || orgStr == "")
            {
                return new string[] { };
            }
            if (pairStrArray == null || pairStrArray.Count < 1)
            {
                return new string[] { };
            }

            bool numeralCheck = System.Text.RegularExpressions.Regex.IsMatch(orgStr, @"^\d+[a-zA-ZÀ-ת]?$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            List<string> indifferentMarkList = new List<string> { orgStr };
            List<string> openOnlyMarkList = new List<string>();
            foreach (var item in pairStrArray)
            {
                indifferentMarkList.Add(item.Substring(0, 1) + orgStr + item.Substring(item.Length - 1));
                if (numeralCheck)
                {
                    openOnlyMarkList.Add(item.Substring(0, 1) + orgStr);
                    indifferentMarkList.Add(orgStr + item.Substring(item.Length - 1));
                }
            }
            //中黒
            int hyphenIndex = orgStr.IndexOf("-");
            // A hyphen that is neither first nor last splits the mark, and each half gets its own
            // brackets: "1-2" with pair "()" adds "(1)-(2)".
            if (orgStr.Length > 2 && hyphenIndex > 0 && hyphenIndex < orgStr.Length - 1)
            {
                var frontStr = orgStr.Substring(0, hyphenIndex);
                var rearStr = orgStr.Substring(hyphenIndex + 1);
                foreach (var item in pairStrArray)
                {
                    indifferentMarkList.Add(item.Substring(0, 1) + frontStr + item.Substring(item.Length - 1) + "-" + item.Substring(0, 1) + rearStr + item.Substring(item.Length - 1));
                }
            }
            // Iterating a copy lets the loop append to indifferentMarkList without changing the
            // list being enumerated.
            if (IndifferentTailString != null && IndifferentTailString.Count > 0)
            {
                List<string> indifferentMarkListClone = new List<string>(indifferentMarkList);
                foreach (var item in IndifferentTailString)
                {
                    foreach (var item2 in indifferentMarkListClone)
                    {
                        indifferentMarkList.Add(item2 + item);
                    }
                }
            }
            return indifferentMarkList.Concat(openOnlyMarkList).Except(new string[] { orgStr }).ToArray<string>();
        }

        /// <summary>
        /// Strips one enclosing pair when the first and last characters match the first pair entry
        /// found; strings of two or fewer characters are returned unchanged. A bracketed hyphen
        /// form is rejoined: "(1)-(2)" becomes "1)-(2", and with ")-(" found at index 1 it becomes
        /// "1-2".
        /// </summary>
        private string removePairString(string targetStr, List<string> pairTargetArray)
        {
            if ((targetStr != null) && (targetStr.Length > 2))
            {
                if ((pairTargetArray != null) && (pairTargetArray.Count > 0))
                {
                    var SearchPair = pairTargetArray.FirstOrDefault(c => (c.Length > 0) && (c.Substring(0, 1)).Equals(targetStr.Substring(0, 1)) && (c.Substring(c.Length - 1)).Equals(targetStr.Substring(targetStr.Length - 1)));
                    if (SearchPair != null)
                    {
                        string retStr = targetStr.Substring(1, targetStr.Length - 2);
                        var jointIndex = retStr.IndexOf(SearchPair.Substring(SearchPair.Length - 1) + "-" + SearchPair.Substring(0, 1));
                        if (retStr.Length > 4)
                        {
                            if ((jointIndex > 0) && (jointIndex < (retStr.Length - 3)))
                            {
                                return retStr.Substring(0, jointIndex) + "-" + retStr.Substring(jointIndex + 3);
                            }
                        }
                        return retStr;
                    }
                }
            }
            return targetStr;
        }

        /// <summary>
        /// Removes at most one suffix: the first list entry that is a proper suffix of the string,
        /// so list order decides. With tails "." and ")." the string "3)." loses only ".", giving
        /// "3)". Find is used for its stop-at-first-match behaviour; its return value is ignored.
        /// </summary>
        private string removeTailString(string targetStr, List<string> tailTargetArray)
        {
            var retStr = targetStr;
            if ((targetStr != null) && (targetStr.Length > 1) && (tailTargetArray != null) && (tailTargetArray.Count > 0))
            {
                tailTargetArray.Find(c =>
                {
                    if ((targetStr.Length > c.Length) && (c.Equals(targetStr.Substring(targetStr.Length - c.Length))))
                    {
                        retStr = targetStr.Substring(0, targetStr.Length - c.Length);
                        return true;
                    }
                    return false;
                });
            }
            return retStr;
        }

        /// <summary>
        /// マーク取得
        /// </summary>
        /// <param name="targetStr"></param>
        /// <param name="retStr"></param>
        /// <param name="reverse"></param>
        /// <returns></returns>
        private int findMarkStr(string targetStr, out string retStr, bool reverse = false)
        {
            // Walks backwards from the last character when reverse is set, otherwise forwards from
            // the first, collecting characters until a space, and returns how many it took. A
            // string with no space returns its full length. Example: reverse on "see Fig 12" stops
            // at the space at index 7 and returns 10 - 7 - 1 = 2 with "12". A null or empty
            // string, or one that starts (forward) or ends (reverse) with a space, gives "" and 0.
            retStr = "";
            int pPointer = (targetStr == null || targetStr == "") ? -1 : ((reverse) ? targetStr.Length - 1 : 0);
            if (pPointer < 0) { return 0; }
            targetStr = targetStr.Replace("Â\u00A0", " ");
            int retNum = 0;
            if (reverse)
            {
                while (true)
                {
                    if (targetStr[pPointer] == ' ') { break; }
                    retStr = targetStr[pPointer] + retStr;
                    if (pPointer <= 0)
                    {
                        retNum = targetStr.Length;
                        return retNum;
                    }
                    pPointer--;
                }
                retNum = targetStr.Length - pPointer - 1;
            }
            else
            {
                while (true)
                {
                    if (targetStr[pPointer] == ' ') { break; }
                    retStr = retStr + targetStr[pPointer];
                    if (pPointer >= (targetStr.Length - 1))
                    {
                        retNum = targetStr.Length;
                        return retNum;
                    }
                    pPointer++;
                }
                retNum = pPointer;
            }
            return retNum;
        }
        
        //指定した文字列を含むかどうか
        private int findMarkStrPart(string targetStr, string needChars, out string retStr, bool reverse = false)
        {
            // Same walk as findMarkStr, but it continues while each character occurs in needChars
            // instead of stopping at a space. Example: reverse on "ab12" with needChars
            // "0123456789" returns 2 with "12". needChars must not be null when the string is
            // non-empty.
            retStr = "";
            int pPointer = (targetStr == null || targetStr == "") ? -1 : ((reverse) ? targetStr.Length - 1 : 0);
            if (pPointer < 0) { return 0; }
            int retNum = 0;
            if ((reverse))
            {
                while (true)
                {
                    if (!needChars.Contains(targetStr[pPointer]))
                    {
                        break;
                    }
                    retStr = targetStr[pPointer] + retStr;
                    if (pPointer <= 0)
                    {
                        retNum = targetStr.Length;
                        return retNum;
                    }
                    pPointer--;
                }
                retNum = targetStr.Length - pPointer - 1;
            }
            else
            {
                while (true)
                {
                    if (!needChars.Contains(targetStr[pPointer]))
                    {
                        break;
                    }
                    retStr = retStr + targetStr[pPointer];
                    if (pPointer >= (targetStr.Length - 1))
                    {
                        retNum = targetStr.Length;
                        return retNum;
                    }
                    pPointer++;
                }
                retNum = pPointer;
            }
            return retNum;
        }
    }
}
