/*
 * Collects multi-word names from text lines and external files: it finds mark words in each line
 * and passes their positions to pickUpNameClass, which returns word spans. It then serves the
 * collected names one at a time through keyboard navigation. The first read of poppedName starts
 * getName, which runs listupName on a worker thread. listupName feeds each line to
 * pickUpNameFromText, and each span goes through the AddName_AllPath_TitleToLast setter into
 * PartsNameLinkedList, where repeats are merged. Later reads of poppedName pump messages until the
 * PreviewKeyUp handler sets KeyMode, then move the shared cursor PartsNameLinkedListNode or end
 * the session. EndingSet hands the finished list to the optional TextDataDispForm, starts a fresh
 * list and raises sessionCount, so a search still running cannot add to the next session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Windows.Input;
using System.IO;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace EPPProLib
{
	[ComVisible(true)]
	public class NameWorkClass
	{
		#region 仕事用固有メンバ
		/// <summary>
		/// Names in the order they were first found; a repeated name only raises the NameCount of
		/// its existing entry.
		/// </summary>
		[ComVisible(true)]
		public LinkedList<NameUnitClass> PartsNameLinkedList = new LinkedList<NameUnitClass>();
		/// <summary>
		/// Cursor shared by poppedName and every order/reverse output property; null means the next
		/// read starts from an end of the list.
		/// </summary>
		private LinkedListNode<NameUnitClass> PartsNameLinkedListNode;
		private string _TargetInternalText;
		private List<string> _TargetExternalFileList;
		private HatchForm hForm;
		/// <summary>
		/// Exists only while TextDispSelectCheckBox is checked; while it is null, the add setter
		/// skips recording line text and positions.
		/// </summary>
		private TextDataDispForm tddForm;

		public List<string> IndifferentPair;
		public List<string> IndifferentTailString;
		public List<string> ConjunctionForMark;
		public MarkWorkClass hMarkWork;
		public List<string[]> StopWordArrayList;
		public List<string> wordTailStopString;
		public List<string[]> forcedPickUpWordArrayList;
		public List<string> wordCommentPair;
		public string frontAddString = "";
		public string rearAddString = "";
		/// <summary>
		/// Set on every key-up over the control, even when no key is awaited; this class never
		/// resets it.
		/// </summary>
		public bool LostFocusByKey = false;
		/// <summary>
		/// True only while poppedName waits for a key; the key handler ignores keys at other times.
		/// </summary>
		private Boolean KeyCheckFlag = false;

		public KeyModeType KeyMode = KeyModeType.Nothing;

		/// <summary>
		/// False until poppedName's first read starts a search, and false again after EndingSet;
		/// NameListItemCount also reads it.
		/// </summary>
		private Boolean initialSetFinished = false;
		/// <summary>
		/// Set by getName when its search ends in the current session; poppedName uses it to stop
		/// waiting for more names.
		/// </summary>
		public Boolean threadEndFlag = false;
		// EndingSet counts the sessions; each search thread keeps the count it started under.
		private int sessionCount = 0;
		/// <summary>
		/// Each thread keeps its own copy, written at the start of the Task.Run body, so the add
		/// setter running on that thread compares against the session its search started in.
		/// </summary>
		[ThreadStatic]
		private static int searchSessionCount;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// Reads the word lists and the front/rear strings from the hatch control's base data. Only
		/// the first entry of frontAddString and rearAddString is used, and an empty string when
		/// that list is null or empty. It then subscribes to the control's key, button and check
		/// box events, and creates the display form only if the box is already checked.
		/// </summary>
		public NameWorkClass(HatchForm hForm ,MarkWorkClass hMarkWork)
		{
			this.hForm = hForm;
			IndifferentPair = hForm.hatchControl1.pppBaseData.indifferentPair;
			IndifferentTailString = hForm.hatchControl1.pppBaseData.indifferentTailString;
			ConjunctionForMark = hForm.hatchControl1.pppBaseData.conjunctionForMark;
			this.hMarkWork = hMarkWork;
			StopWordArrayList = hForm.hatchControl1.pppBaseData.StopWordArrayList;
			wordTailStopString = hForm.hatchControl1.pppBaseData.wordTailStopString;
			forcedPickUpWordArrayList = hForm.hatchControl1.pppBaseData.forcedPickUpWordArrayList;
			if (hForm.hatchControl1.pppBaseData.frontAddString != null &&
				hForm.hatchControl1.pppBaseData.frontAddString.Count > 0)
			{
				frontAddString = hForm.hatchControl1.pppBaseData.frontAddString[0];
			}
			else
			{
				frontAddString = "";
			}

			if (hForm.hatchControl1.pppBaseData.rearAddString != null &&
				hForm.hatchControl1.pppBaseData.rearAddString.Count > 0)
			{
				rearAddString = hForm.hatchControl1.pppBaseData.rearAddString[0];
			}
			else
			{
				rearAddString = "";
			}
			wordCommentPair = hForm.hatchControl1.pppBaseData.wordCommentPair;
			hForm.hatchControl1.PreviewKeyUp += new KeyEventHandler(hatchControl1_PreviewKeyUp);
			hForm.hatchControl1.TextDispButton.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(TextDispButton_PreviewMouseLeftButtonUp);
			hForm.hatchControl1.TextDispSelectCheckBox.Checked += new System.Windows.RoutedEventHandler(TextDispSelectCheckBox_Checked);
			hForm.hatchControl1.TextDispSelectCheckBox.Unchecked += new System.Windows.RoutedEventHandler(TextDispSelectCheckBox_Unchecked);
			if (hForm.hatchControl1.TextDispSelectCheckBox.IsChecked.Value)
			{
				tddForm = new TextDataDispForm(hForm, PartsNameLinkedList);
			}
			else
			{
				tddForm = null;
			}
		}

		private void TextDispSelectCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
		{
			tddForm = null;
		}

		/// <summary>
		/// Builds a new form on each check and gives it the list instance current at that moment.
		/// </summary>
		private void TextDispSelectCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			tddForm = new TextDataDispForm(hForm, PartsNameLinkedList);
		}

		/// <summary>
		/// Loads the current mark, list and line texts into the form and shows it modally, so this
		/// handler returns only after the form closes.
		/// </summary>
		private void TextDispButton_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if(tddForm != null)
			{
				tddForm.textDataDispOnForm(hMarkWork.originalMark, PartsNameLinkedList, NameUnitClass.AllTargetTextDataList);
				tddForm.TopMost = true;
				tddForm.ShowDialog();
			}
		}

		/// <summary>
		/// Runs on the worker thread started by getName. Without stop words it shows a message and
		/// collects nothing. Otherwise it resets the shared line-text list and reads the style
		/// settings, of which only the two pickup flags and the order flag are used here.
		/// </summary>
		private void listupName()
		{
			Boolean internalPickUpFlag = true;
			Boolean externalPickUpFlag = true;
			Boolean beforeAfterOrderModeOfPickupNameBool = true;

			if (StopWordArrayList == null || StopWordArrayList.Count < 1)
			{
				System.Windows.Forms.MessageBox.Show("ストップワード配列が存在しません！","基本設定異常");
				return;
			}

			// Reset before each search so that the line indexes stored in NameUnitClass count from
			// 0 for this search.
			NameUnitClass.AllTargetTextDataList = new List<NameUnitClass.TargetTextDataClass>();

			int formHeight;
			System.Drawing.Point formPoint;
			bool externalPriority;
			bool textDispSelectCheck;
			string settingFileName;
			HatchStyleDataClass.getAllValueFromXMLStyleData(
out formHeight
,out formPoint
,out internalPickUpFlag
,out externalPickUpFlag
,out beforeAfterOrderModeOfPickupNameBool
,out externalPriority
,out textDispSelectCheck
,out settingFileName
		);
			// True reads the internal text before the external files and false the reverse; this
			// sets the list order, and so the navigation order, because a name keeps the position
			// of its first finding.
			if (beforeAfterOrderModeOfPickupNameBool)
			{
				if (internalPickUpFlag)
				{
					pickUpNameFromInternalText();
				}
				if (externalPickUpFlag)
				{
					pickUpNameFromExternalFile();
				}
			}
			else
			{
				if (externalPickUpFlag)
				{
					pickUpNameFromExternalFile();
				}
				if (internalPickUpFlag)
				{
					pickUpNameFromInternalText();
				}
			}
		}

		/// <summary>
		/// Text with no space at all yields nothing, since a mark at word index 0 is never used.
		/// </summary>
		private void pickUpNameFromInternalText()
		{
			if (TargetInternalText == null ||
				TargetInternalText.Split(' ').Length < 2)
			{
				return;
			}

			// NewLine is turned into '\r' first, so both the system newline and a bare '\r'
			// separate lines; a failure on one line skips only that line.
			var lines = TargetInternalText.Replace(System.Environment.NewLine, "\r").Split(new char[] { '\r' }, StringSplitOptions.None);
			
			foreach (String str in lines)
			{
				if (str == null)
				{
					continue;
				}
				try
				{
					// Internal text has no source file, so its path and title are empty strings.
					pickUpNameFromText(str, "" ,"");
				}
				catch (Exception) { continue; }
			}
		}

		private void pickUpNameFromExternalFile()
		{
			ExternalFileDataClass exFileData = new ExternalFileDataClass();
			
			// Loads the configured (full path, title) pairs; a count below 1 means there is
			// nothing to read.
			if (exFileData.Real_ExternalFile_TitleListPropertySetFromXML() < 1)
			{
				return;
			}
			
			pickUpName_TitleFromExFile(exFileData.Real_ExternalFileAllPath_TitleList);
		}

		private void pickUpName_TitleFromExFile(List<Tuple<string,string>> etList)
		{
			foreach (Tuple<string, string> fileAllPath_title in etList)
			{
				if (!File.Exists(fileAllPath_title.Item1))
				{
					continue;
				}

				// Missing files are skipped. The extension test is case-sensitive, so for example
				// "a.DOC" goes to the plain-text reader.
				if (new string[] {".doc", ".docx", ".rtf"}.Contains(Path.GetExtension(fileAllPath_title.Item1)))
				{
					pickupNameFromFileOfWord(fileAllPath_title);
				}
				else
				{
					pickupNameFromFileOfText(fileAllPath_title);
				}				
			}
		}

		/// <summary>
		/// Starts a hidden Word instance for this one file, opens the file read-only and feeds each
		/// paragraph's text as one line, counting from 1 as Word's collection does. An error in one
		/// paragraph skips only that paragraph; any other error ends the file silently. The finally
		/// block closes the document without saving and quits Word on both paths.
		/// </summary>
		private void pickupNameFromFileOfWord(Tuple<string, string> fileAllPath_title)
		{
			Microsoft.Office.Interop.Word.Application hWordApp = null;
			Microsoft.Office.Interop.Word.Document hDocument = null;
			try
			{
				hWordApp = new Microsoft.Office.Interop.Word.Application();
				hWordApp.Visible = false;

				Microsoft.Office.Interop.Word.Documents wordDocs = hWordApp.Documents;
				object filePath = fileAllPath_title.Item1;
				object confirmConversion = System.Reflection.Missing.Value;
				object readOnly = true;
				object addToRecentFilesAsObject = System.Reflection.Missing.Value;
				object passwordDocumentAsObject = System.Reflection.Missing.Value;
				object passwordTemplate = System.Reflection.Missing.Value;
				object revert = System.Reflection.Missing.Value;
				object writePasswordDocument = System.Reflection.Missing.Value;
				object writePasswordTemplate = System.Reflection.Missing.Value;
				object format = System.Reflection.Missing.Value;
				object encoding = System.Reflection.Missing.Value;
				object visible = System.Reflection.Missing.Value;
				object openConflictDocument = System.Reflection.Missing.Value;
				object openAndRepair = System.Reflection.Missing.Value;
				object documentDirection = System.Reflection.Missing.Value;
				object noEncodingDialog = System.Reflection.Missing.Value;
				hDocument = wordDocs.Open(ref filePath, ref confirmConversion, ref readOnly,
					ref addToRecentFilesAsObject, ref passwordDocumentAsObject, ref passwordTemplate,
					ref revert, ref writePasswordDocument, ref writePasswordTemplate,
					ref format, ref encoding, ref visible, ref openConflictDocument,
					ref openAndRepair, ref documentDirection, ref noEncodingDialog);
				{
					int Mcount = hDocument.Paragraphs.Count;
					for (int icount = 1; icount <= Mcount; icount++)
					{
						String wordTargetText = hDocument.Paragraphs[icount].Range.Text;
						if (wordTargetText == null)
						{
							continue;
						}
						try
						{
							pickUpNameFromText(wordTargetText, fileAllPath_title.Item1,fileAllPath_title.Item2);
						}
						catch (Exception) { continue; }
					}
				}
				return;
			}
			catch(Exception)
			{
				return;
			}
			finally
			{
				if (hDocument != null)
				{
					hDocument.Close(Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges,
						System.Reflection.Missing.Value,System.Reflection.Missing.Value);
				}
				if (hWordApp != null)
				{
					hWordApp.Quit(Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges,
						System.Reflection.Missing.Value, System.Reflection.Missing.Value);
				}
			}
		}

		/// <summary>
		/// Reads the file line by line as Shift_JIS with FileShare.ReadWrite, so a file another
		/// program holds open for writing can still be read. A failing line is skipped; a failure
		/// to open the file shows a message naming it.
		/// </summary>
		private void pickupNameFromFileOfText(Tuple<string, string> fileAllPath_title)
		{
			FileStream exfs = null;
			TextReader reader = null;
			try
			{
				using (exfs = new FileStream(fileAllPath_title.Item1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (var sr = new System.IO.StreamReader(exfs, Encoding.GetEncoding("shift_jis")))
				{
					reader = sr;
					while (true)
					{
						try
						{
							var line = reader.ReadLine();
							if (line == null)
							{
								break;
							}

							pickUpNameFromText(line, fileAllPath_title.Item1, fileAllPath_title.Item2);
						}
						catch (Exception) { continue; }
					}
				}
				return;
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show(fileAllPath_title.Item1 + "　:　このファイルは読み込めません。");
				return;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				if (exfs != null)
				{
					exfs.Close();
				}
			}
		}

		/// <summary>
		/// True when the target joins the mark and the link string at either end. For example, with
		/// mark "M" and link "-", "M-3" and "3-M" match, while "M" and "3M" do not. Any null or
		/// empty argument gives false.
		/// </summary>
		private Boolean checkCoupleNumeralMark(string targetStr,string markStr,string linkStr)
		{
			if (targetStr == null || targetStr == "" ||
				markStr == null || markStr == "" ||
				linkStr == null || linkStr == "")
			{
				return false;
			}
			if (targetStr.Length < markStr.Length + linkStr.Length)
			{
				return false;
			}
			if (targetStr.StartsWith(markStr + linkStr))
			{
				return true;
			}
			if (targetStr.EndsWith(linkStr + markStr))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Splits a line on single spaces and finds the words that equal the original mark or an
		/// indifference mark, or that join either of them to other text with "-". It passes those
		/// positions to pickUpNameClass and stores each returned span.
		/// </summary>
		private void pickUpNameFromText(string textForTarget, string fileAllPath , string fileTitle)
		{


			var wholeArray = textForTarget.Split(' ');
			if (wholeArray == null || wholeArray.Length < 1)
			{
				return;
			}

			if (hMarkWork.originalMark == null ||
				hMarkWork.originalMark == "")
			{
				return;
			}

			IEnumerable<int> markIndexs;
			if (hMarkWork.indifferenceMarks != null &&
				hMarkWork.indifferenceMarks.Length != 0)
			{
				markIndexs =
					wholeArray.Select((item, index) => new { index, item })
						.Where(item => item.item == hMarkWork.originalMark || checkCoupleNumeralMark(item.item, hMarkWork.originalMark, "-") ||
							hMarkWork.indifferenceMarks.Any(c => (c == item.item ||
							checkCoupleNumeralMark(item.item, c, "-"))))
						.Select(item => item.index);			
			}
			else
			{
				markIndexs =
					wholeArray.Select((item, index) => new { index, item })
						.Where(item => item.item == hMarkWork.originalMark ||
							checkCoupleNumeralMark(item.item, hMarkWork.originalMark, "-"))
						.Select(item => item.index);			
			}

			// A mark at index 0 is dropped.
			IEnumerable<int> markIndexsAfterHead = markIndexs.Where(mi => mi != 0);

			if (markIndexsAfterHead == null ||
				markIndexsAfterHead.Count() < 1)
			{
				return;
			}

			// In numeral mode, each mark index is moved back to the first numeral mark of the run
			// just before it.
			if (hMarkWork.NumeralState)
			{
				markIndexsAfterHead = getHeadIndexOfNumeralMark(targetWordsArray: wholeArray, markIndexs: markIndexsAfterHead);
			}

			List<Tuple<int, int>> pickUpInformations;
			// pickUpNameClass fills pickUpInformations with inclusive (first, last) word indexes,
			// so (2, 4) yields words 2, 3 and 4.
			new pickUpNameClass(wholeArray, markIndexsAfterHead, out pickUpInformations ,this);
			if (pickUpInformations == null || pickUpInformations.Count < 1)
			{
				return;
			}
			
			// Only the first span of a line carries the whole line; later spans carry an empty
			// array, so the setter stores the line once and attaches each later start index to
			// that stored line.
			Boolean lineStoredFlag = false;
			foreach (Tuple<int, int> item in pickUpInformations)
			{
				var name = wholeArray.Skip(item.Item1).Take(item.Item2 - item.Item1 + 1).ToArray();
				if (!lineStoredFlag)
				{
					AddName_AllPath_TitleToLast = Tuple.Create<string[], string, string, string[], int>(name, fileAllPath, fileTitle, wholeArray, item.Item1);				
				}
				else
				{
					AddName_AllPath_TitleToLast = Tuple.Create<string[], string, string, string[], int>(name, fileAllPath, fileTitle, new string[0], item.Item1);
				}
				lineStoredFlag = true;
			}
			return;
		}


		/// <summary>
		/// Turns each mark index into the index where its run of numeral marks begins, looking only
		/// at the words after the previous mark. Example: for words [w0, w1, w2, w3, M] with M at 4
		/// and numeralMark true for w2 and w3, the head is [w0, w1, w2, w3], two numerals trail it,
		/// and 4 - 2 = 2 is returned.
		/// </summary>
		private IEnumerable<int> getHeadIndexOfNumeralMark(string[] targetWordsArray,IEnumerable<int> markIndexs)
		{
			List<int> retList = new List<int>();
			int preMarkIndex = 0;
			if ( targetWordsArray == null ||
				targetWordsArray.Length < 1)
			{
				return retList.ToArray();
			}
			
			if (markIndexs == null ||
				markIndexs.Count() < 1)
			{
				return retList.ToArray();
			}

			// Mark indexes arrive in ascending order, so each head slice that is examined is
			// non-empty and ends just before its mark.
			foreach (var mi in markIndexs)
			{
				if (preMarkIndex != mi) // mi が preMarkIndex と同値ならば numeral mark なので skip.
				{
					var head_wordArray = targetWordsArray.Skip(preMarkIndex).Take(mi - preMarkIndex);
					int nums = checkNumeralMark(head_wordArray.ToArray());
					retList.Add(mi - nums);
					preMarkIndex = mi + 1;
				}
			}
			return retList.ToArray();
		}

		/// <summary>
		/// Counts the numeral marks at the end of the words before a mark. A trailing word from
		/// ConjunctionForMark is set aside first, and it counts as one more word only when at least
		/// one numeral precedes it. With c a conjunction, [w0, w1, w2, c] where w1 and w2 are
		/// numerals gives 3, while [w0, c] gives 0.
		/// </summary>
		private int checkNumeralMark(string[] wordsArray)
		{
			Boolean conjunctionFlag = false;
			if (ConjunctionForMark != null &&
				ConjunctionForMark.Count > 0 &&
				ConjunctionForMark.Any(s => s.Equals(wordsArray.Last())))
			{
				conjunctionFlag = true;
				wordsArray = wordsArray.Take(wordsArray.Length - 1).ToArray();
			}

			int i = 0;
			foreach (var s in wordsArray.Reverse())
			{
				if (!numeralMark(s))
				{
					break;
				}
				i++;
			}
			if (i > 0)
			{
				if (conjunctionFlag)
				{
					i++;
				}
			}
			return i;
		}

		/// <summary>
		/// Decides whether one word is a numeral mark by testing it against
		/// PPProDataClass.markPattern. Words under 2 characters fail, and one trailing comma is
		/// ignored. Without an inner hyphen, a hyphen at either end and then an enclosing
		/// IndifferentPair are stripped before the test. With an inner hyphen, both sides must
		/// match, after each loses an enclosing pair, or the front loses an opening pair character
		/// and the rear a closing one.
		/// </summary>
		public Boolean numeralMark(string str)
		{
			if (str == null ||
				str.Length < 2)
			{
				return false;
			}
			string str1 = str;
			if (str.EndsWith(","))
			{
				str1 = str.Substring(0, str.Length - 1);
			}

			if (System.Text.RegularExpressions.Regex.IsMatch(str1, PPProDataClass.markPattern))
			{
				return true;
			}
			// IndexOf finds only the first hyphen; i is -1 when there is none, which falls into
			// the single-part branch.
			int i = str1.IndexOf("-");
			if (i < 1 || i > str1.Length - 2)
			{
				if (i == 0)
				{
					str1 = str1.Substring(1);
				}
				else if (i == str1.Length - 1)
				{
					str1 = str1.Substring(0, str1.Length - 1);
				}
				if (checkPairChar(str1))
				{
					str1 = str1.Substring(1, str1.Length - 2);
				}

				if (System.Text.RegularExpressions.Regex.IsMatch(str1, PPProDataClass.markPattern))
				{
					return true;
				}
				return false;
			}
			// Here the hyphen is neither first nor last, so both parts are non-empty.
			string front = str1.Substring(0, i);
			if (checkPairChar(front))
			{
				front = front.Substring(1, front.Length - 2);
			}
			else if (checkPairOneChar(front,true))
			{
				front = front.Substring(1);
			}
			if (!System.Text.RegularExpressions.Regex.IsMatch(front,PPProDataClass.markPattern))
			{
				return false;
			}
			string rear = str1.Substring(i + 1);
			if (checkPairChar(rear))
			{
				rear = rear.Substring(1, rear.Length - 2);
			}
			else if (checkPairOneChar(rear, false))
			{
				rear = rear.Substring(0, rear.Length-1);
			}
			if (!System.Text.RegularExpressions.Regex.IsMatch(rear, PPProDataClass.markPattern))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// True when the first and last characters equal the first and last characters of one
		/// IndifferentPair entry of at least 2 characters, for example "(x)" against an entry "()".
		/// </summary>
		private Boolean checkPairChar(string str)
		{
			if (str.Length < 2)
			{
				return false;
			}
			var firstChar = str.First();
			var lastChar = str.Last();
			foreach (var pairStr in IndifferentPair)
			{
				if (pairStr.Length >= 2)
				{
					if (firstChar == pairStr.First() && lastChar == pairStr.Last())
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Tests one end only: with frontFlag set, the first character against the entries' first
		/// characters; otherwise the last character against their last characters. The string must
		/// be non-empty.
		/// </summary>
		private Boolean checkPairOneChar(string str,Boolean frontFlag)
		{
			char achar;
			if (frontFlag)
			{
				achar = str.First();
			}
			else
			{
				achar = str.Last();
			}
			foreach (var pairStr in IndifferentPair)
			{
				if (pairStr.Length >= 2)
				{
					if (frontFlag)
					{
						if (achar != pairStr.First())
						{
							continue;
						}
						return true;
					}
					else
					{
						if (achar == pairStr.Last())
						{
							return true;
						}						
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Runs listupName on a worker thread. Any exception is swallowed, but threadEndFlag is
		/// always set while the session is the one the search started in, because poppedName only
		/// stops waiting once it is true. A session ended by EndingSet meanwhile gets neither
		/// names nor flags from this search.
		/// </summary>
		public async Task getName()
		{
			int session = sessionCount;
			try
			{
				await Task.Run(() =>
				{
					searchSessionCount = session;
					listupName();
					return;
				});
			}
			catch (Exception)
			{
			}
			finally
			{
				if (session == sessionCount)
				{
					threadEndFlag = true;

					// SearchEnd is set only when something was found. A poppedName read waiting
					// for a key goes on waiting.
					if (PartsNameLinkedList != null &&
						PartsNameLinkedList.Count > 0)
					{
						KeyMode = KeyModeType.SearchEnd;
					}
				}
			}
		}

		/// <summary>
		/// Cursor position kept by poppedName: 0 on the first read, then moved by one per Next or
		/// Back step; the other output properties leave it unchanged.
		/// </summary>
		public int PartsNameListIndex
		{ get; set; }

		/// <summary>
		/// Each read returns the name to show, or null when navigation stops. The first read starts
		/// the search and returns the first name as soon as one exists. Each later read waits for a
		/// key and then moves the cursor, or ends the session on Enter, Back/Delete or a forced
		/// end.
		/// </summary>
		public string[] poppedName
		{
			get
			{
				if (!initialSetFinished)
				{
					// Not awaited: the read goes on at once, and the worker fills the list while
					// the loops below pump messages.
					getName();
					initialSetFinished = true; PartsNameListIndex = 0;
				}
				else
				{
					hForm.Focus();

					hForm.hatchControl1.Focus();

					KeyMode = KeyModeType.Nothing;
					KeyCheckFlag = true;
					// Busy loop pumping messages so the PreviewKeyUp handler can run on this same
					// thread and change KeyMode; SearchEnd, set when the search ends meanwhile, is
					// no key. If the control loses keyboard focus after the search has ended, the
					// loop exits as ForcedEnd instead of waiting forever.
					while (true)
					{
						System.Windows.Forms.Application.DoEvents();
						if (hForm.hatchControl1.IsKeyboardFocusWithin == false &&
							threadEndFlag == true)
						{
							KeyMode = KeyModeType.ForcedEnd;
						}
						if (KeyMode != KeyModeType.Nothing && KeyMode != KeyModeType.SearchEnd)
						{
							break;
						}
					}
					KeyCheckFlag = false;

					switch (KeyMode)
					{
						case KeyModeType.ForcedEnd:
						case KeyModeType.DeleteItem:
						case KeyModeType.FixedItem:
							{
								EndingSet();
								return null;
							}
						default:
							{
								break;
							}
					}
				}

				// Waits for the first name; if the search ends with none, the session is ended and
				// null is returned.
				while (true)
				{
					if (PartsNameLinkedList.First != null)
					{
						break;
					}

					if (threadEndFlag == true)
					{
						EndingSet();
						return null;
					}

					System.Windows.Forms.Application.DoEvents();
				}

				if (PartsNameLinkedListNode == null)
				{
					PartsNameLinkedListNode = PartsNameLinkedList.First;
				}
				else if (KeyMode == KeyModeType.NextItem)
				{
					// At the end of the list it waits for the search to add more. Once the search
					// has ended and there is still no next node, TopEdge is set and null is
					// returned with the cursor unmoved.
					while (PartsNameLinkedListNode.Next == null)
					{
						if (threadEndFlag == true)
						{
							System.Windows.Forms.Application.DoEvents();
							if (PartsNameLinkedListNode.Next != null)
							{
								break;
							}
							KeyMode = KeyModeType.TopEdge;
							return null;
						}
						System.Windows.Forms.Application.DoEvents();
					}
					PartsNameLinkedListNode = PartsNameLinkedListNode.Next;
					PartsNameListIndex++;
				}
				else if (KeyMode == KeyModeType.BackItem)
				{
					// Runs at most once: with no previous node it sets BottomEdge and returns
					// null.
					while (PartsNameLinkedListNode.Previous == null)
					{
						KeyMode = KeyModeType.BottomEdge;
						return null;
					}
					PartsNameLinkedListNode = PartsNameLinkedListNode.Previous;
					PartsNameListIndex--;
				}
				else if (KeyMode == KeyModeType.SearchEnd)
				{
					return null;
				}
				// The source path, file name and title of the returned name are left in these
				// properties for the caller.
				AllPathFromNameList = PartsNameLinkedListNode.Value.FileAllPath;
				FileNameFromNameList = System.IO.Path.GetFileName(PartsNameLinkedListNode.Value.FileAllPath);
				ExFileTitleFromNameList = PartsNameLinkedListNode.Value.ExFileTitle;
				return PartsNameLinkedListNode.Value.NameStr;
			}
		}

		/// <summary>
		/// Marking every key-up as handled keeps later handlers in the route from seeing it. Space
		/// moves forward, Shift+Space moves back, Enter fixes the item, and Back or Delete deletes
		/// it; any other key sets Nothing, which keeps poppedName waiting.
		/// </summary>
		private void hatchControl1_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			LostFocusByKey = true;
			if (KeyCheckFlag == false)
			{
				return;
			}
			switch (e.Key)
			{
				case Key.Space:
					if (((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down) ||
						((Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down))
					{
						KeyMode = KeyModeType.BackItem;
					}
					else
					{
						KeyMode = KeyModeType.NextItem;
					}
					break;
				case Key.Enter:
					KeyMode = KeyModeType.FixedItem;
					break;
				case Key.Back:
				case Key.Delete:
					KeyMode = KeyModeType.DeleteItem;
					break;
				default:
					KeyMode = KeyModeType.Nothing;
					break;
			}
		}

		/// <summary>
		/// The display form keeps the finished list, line texts and mark, and the cursor and flags
		/// are then reset. Raising sessionCount makes a running search drop its remaining names and
		/// leave threadEndFlag alone. The new empty list replaces the one the form still holds.
		/// </summary>
		public void EndingSet()
		{
			if(tddForm != null)
			{
				tddForm.LastPartsNameLinkedList = PartsNameLinkedList;
				tddForm.LastAllTargetTextDataList = NameUnitClass.AllTargetTextDataList;
				tddForm.LastTargetMark = hMarkWork.originalMark;
			}
			initialSetFinished = false;
			PartsNameLinkedListNode = null;
			threadEndFlag = false;
			sessionCount++;
			ClearNameList();
			KeyCheckFlag = false;
		}
		#endregion

		#region プロパティ郡
		public string TargetInternalText
		{
			get
			{
				return _TargetInternalText;
			}

			set
			{
				_TargetInternalText = value;
			}
		}
		public List<string> TargetExternalFileList
		{
			set
			{
				_TargetExternalFileList = value;
			}
		}
		/// <summary>
		/// Returns the index of the first stored name with the same words, or -1. dist true
		/// compares with default case-sensitive equality and false ignores case ordinally, so
		/// ["Foo","bar"] matches ["foo","BAR"] only with false. Each ElementAt walks the linked
		/// list from its start.
		/// </summary>
		public int repeatedNameCheck(string[] name , Boolean dist)
		{
			int repeatedIndex = -1;
			if (name == null ||
				name.Length < 1)
			{
				return repeatedIndex;
			}
			for (int icount = 0; icount < PartsNameLinkedList.Count; icount++)
			{
				var n = PartsNameLinkedList.ElementAt(icount).NameStr;
				if (n == null ||
					name.Length != n.Length)
				{
					continue;
				}
				if (name.SequenceEqual<string>(n,dist == true ? null : StringComparer.OrdinalIgnoreCase))
				{
					repeatedIndex = icount;
					break;
				}
			}

			return repeatedIndex;
		}
		/// <summary>
		/// The tuple holds the name words, source path, title, the whole line (or an empty array
		/// for later spans of the same line) and the name's start index in the line. A new name is
		/// appended. A repeat, found ignoring case, only raises NameCount, so the stored path and
		/// title stay those of the first finding.
		/// </summary>
		public Tuple<string[], string, string, string[], int> AddName_AllPath_TitleToLast
		{
			set
			{
				// A search from an ended session adds nothing to the next one.
				if (value == null || searchSessionCount != sessionCount)
				{
					return;
				}
				if (value.Item1 == null ||
					value.Item1.Length < 1)
				{
					return;
				}

				NameUnitClass nameUnit;

				int repeatedIndex = repeatedNameCheck(value.Item1, false);

				if (repeatedIndex < 0)
				{
					nameUnit = new NameUnitClass(value.Item1, value.Item2, value.Item3);
					PartsNameLinkedList.AddLast(nameUnit);
				}
				else
				{
					nameUnit = PartsNameLinkedList.ElementAt(repeatedIndex);
					nameUnit.NameCount++;
				}

				if (tddForm != null)
				{
					if (value.Item4 != null &&
						value.Item4.Length > 1)
					{
						NameUnitClass.AllTargetTextDataList.Add(new NameUnitClass.TargetTextDataClass { pickUpText = value.Item4, fileAllPath = value.Item2, fileTitle = value.Item3 });
					}

					int thisIndex = NameUnitClass.AllTargetTextDataList.Count;
					if (thisIndex > 0)
					{
						if (nameUnit.TextIndexAndNameIndexList.Count < 1 ||
							nameUnit.TextIndexAndNameIndexList.Last().TextIndexOfTextList < thisIndex - 1)
						{
							nameUnit.TextIndexAndNameIndexList.Add(new NameUnitClass.TextIndexAndNameIndexClass(thisIndex - 1, value.Item5));
						}
						else if (value.Item4 == null ||
							value.Item4.Length < 1)
						{
							if (nameUnit.TextIndexAndNameIndexList.Last().TextIndexOfTextList == thisIndex - 1)
							{
								nameUnit.TextIndexAndNameIndexList.Last().NameIndexGroupOfText.Add(value.Item5);
							}

						}
					}
				}
			}
		}
		/// <summary>
		/// The order/reverse output properties step the shared cursor one node and return that
		/// name; the first read after a reset starts at First or Last. They need a node to exist in
		/// that direction.
		/// </summary>
		public string[] orderOutputFromNameList
		{
			get
			{
				if (PartsNameLinkedListNode == null)
				{
					PartsNameLinkedListNode = PartsNameLinkedList.First;
				}
				else
				{
					PartsNameLinkedListNode = PartsNameLinkedListNode.Next;
				}
				return PartsNameLinkedListNode.Value.NameStr;
			}
		}
		public string[] reverseOutputFromNameList
		{
			get
			{
				if (PartsNameLinkedListNode == null)
				{
					PartsNameLinkedListNode = PartsNameLinkedList.Last;
				}
				else
				{
					PartsNameLinkedListNode = PartsNameLinkedListNode.Previous;
				}
				return PartsNameLinkedListNode.Value.NameStr;
			}
		}
		public string AllPathFromNameList{get;set;}
		public string ExFileTitleFromNameList{get;set;}
		public string FileNameFromNameList{get;set;}
		/// <summary>
		/// Works like orderOutputFromNameList but also leaves the path and file name in the
		/// properties above; the _Title variants also leave the title.
		/// </summary>
		public string[] orderOutputNameAndAllPathFromNameList
		{
			get
			{
				if (PartsNameLinkedListNode == null)
				{
					PartsNameLinkedListNode = PartsNameLinkedList.First;
				}
				else
				{
					PartsNameLinkedListNode = PartsNameLinkedListNode.Next;
				}
				AllPathFromNameList = PartsNameLinkedListNode.Value.FileAllPath;
				FileNameFromNameList = System.IO.Path.GetFileName(PartsNameLinkedListNode.Value.FileAllPath);
				return PartsNameLinkedListNode.Value.NameStr;
			}
		}
		public string[] orderOutputName_AllPath_TitleFromNameList
		{
			get
			{
				if (PartsNameLinkedListNode == null)
				{
					PartsNameLinkedListNode = PartsNameLinkedList.First;
				}
				else
				{
					PartsNameLinkedListNode = PartsNameLinkedListNode.Next;
				}
				AllPathFromNameList = PartsNameLinkedListNode.Value.FileAllPath;
				ExFileTitleFromNameList = PartsNameLinkedListNode.Value.ExFileTitle;
				FileNameFromNameList = System.IO.Path.GetFileName(PartsNameLinkedListNode.Value.FileAllPath);
				return PartsNameLinkedListNode.Value.NameStr;
			}
		}
		public string[] reverseOutputNameAndAllPathFromNameList
		{
			get
			{
				if (PartsNameLinkedListNode == null)
				{
					PartsNameLinkedListNode = PartsNameLinkedList.Last;
				}
				else
				{
					PartsNameLinkedListNode = PartsNameLinkedListNode.Previous;
				}
				AllPathFromNameList = PartsNameLinkedListNode.Value.FileAllPath;
				FileNameFromNameList = System.IO.Path.GetFileName(PartsNameLinkedListNode.Value.FileAllPath);
				return PartsNameLinkedListNode.Value.NameStr;
			}
		}
		public string[] reverseOutputName_AllPath_TitleFromNameList
		{
			get
			{
				if (PartsNameLinkedListNode == null)
				{
					PartsNameLinkedListNode = PartsNameLinkedList.Last;
				}
				else
				{
					PartsNameLinkedListNode = PartsNameLinkedListNode.Previous;
				}
				AllPathFromNameList = PartsNameLinkedListNode.Value.FileAllPath;
				ExFileTitleFromNameList = PartsNameLinkedListNode.Value.ExFileTitle;
				FileNameFromNameList = System.IO.Path.GetFileName(PartsNameLinkedListNode.Value.FileAllPath);
				return PartsNameLinkedListNode.Value.NameStr;
			}
		}
		/// <summary>
		/// Replaces the list rather than clearing it, so a form holding the old instance keeps its
		/// contents.
		/// </summary>
		public void ClearNameList()
		{
			PartsNameLinkedList = new LinkedList<NameUnitClass>();
		}
		[ComVisible(true)]
		public int NameListItemCount
		{
			get
			{
				try
				{
					// After EndingSet has cleared the live list, and until the next session starts,
					// the count of the list handed to the display form is reported instead, so the
					// last session's size stays visible.
					if (tddForm != null &&
						tddForm.LastPartsNameLinkedList != null &&
						initialSetFinished == false)
					{
						return tddForm.LastPartsNameLinkedList.Count;
					}
					return PartsNameLinkedList.Count;
				}
				catch (Exception)
				{
					return 0;
				}
			}
		}
		#endregion

		#region NameUnitClass
		/// <summary>
		/// One collected name: its words, how many times it was found, and the path and title of
		/// its first finding. While the display form exists, it also records which stored lines
		/// hold the name and where.
		/// </summary>
		public class NameUnitClass
		{
			public NameUnitClass(string[] name, string fileAllPath, string exFileTitle)
			{
				NameStr = name;
				FileAllPath = fileAllPath;
				ExFileTitle = exFileTitle;
				TextIndexAndNameIndexList = new List<TextIndexAndNameIndexClass>();
				NameCount = 1;
			}
			public string[] NameStr { get; set; }
			public int NameCount { get; set; }
			public string FileAllPath { get; set; }
			public string ExFileTitle { get; set; }
			public string ParagraphText { get; set; }
			/// <summary>
			/// One entry per stored line, in rising line order, each holding the start indexes of
			/// this name in that line.
			/// </summary>
			public List<TextIndexAndNameIndexClass> TextIndexAndNameIndexList;
			/// <summary>
			/// Static, so every NameWorkClass instance shares one line list; listupName replaces it
			/// at the start of each search.
			/// </summary>
			public static List<TargetTextDataClass> AllTargetTextDataList;

			public class TextIndexAndNameIndexClass
			{
				public int TextIndexOfTextList;
				public List<int> NameIndexGroupOfText;
				public TextIndexAndNameIndexClass(int textIndex , int nameIndex)
				{
					TextIndexOfTextList = textIndex;
					NameIndexGroupOfText = new List<int> { nameIndex };
				}
			}
			public class TargetTextDataClass
			{
				public string[] pickUpText;
				public string fileAllPath;
				public string fileTitle;
			}
		}
		#endregion

		#region キーモードタイプ
		/// <summary>
		/// Positive values move the cursor or report an edge; negative values end the session or
		/// report the end of the search. In poppedName, FixedItem, DeleteItem and ForcedEnd end the
		/// session, while SearchEnd does not count as a key.
		/// </summary>
		public enum KeyModeType : int
		{
			Nothing = 0,
			/// <summary>
			/// 次の項目へ移動
			/// </summary>
			NextItem,
			/// <summary>
			/// 前の項目へ移動
			/// </summary>
			BackItem,
			/// <summary>
			/// Set by poppedName when Back is pressed at the first node.
			/// </summary>
			BottomEdge,
			/// <summary>
			/// Set by poppedName when Next is pressed at the last node after the search has ended.
			/// </summary>
			TopEdge,
			/// <summary>
			/// 選択項目に固定する
			/// </summary>
			FixedItem = -1,
			/// <summary>
			/// 選択項目を削除する
			/// </summary>
			DeleteItem = -2,
			ForcedEnd = -3,
			SearchEnd = -4,
		}
		#endregion
	}
}
