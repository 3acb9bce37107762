/*
 * Exposes a hatch window and its text and mark helpers to COM clients through the IPPProCOM
 * interface. The constructor creates and shows a topmost HatchForm, then builds a MarkWorkClass
 * from the form's base data and a NameWorkClass from the form and that MarkWorkClass. Every member
 * afterwards works against these three shared objects. Most members forward straight to
 * NameWorkClass, MarkWorkClass or controls on the form. getMarkStr is the exception: it caches its
 * four results in fields that the front and rear mark properties return, so callers must call it
 * before reading those properties.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;

using System.Runtime.CompilerServices;


namespace EPPProLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IPPProCOM))]
    [ProgId("EPPProMainClass.Hatch")]
    [Guid("BDEC4E87-7354-467D-B40C-2B2D94E9979E")]
    [ComVisible(true)]
    public class PPProMainClass : IPPProCOM
    {
        /// <summary>
        /// Public, so a client can reach the form and its hatch control directly; the other members
        /// work on this same instance.
        /// </summary>
        [ComVisible(true)]
        public HatchForm hForm;

        [ComVisible(true)]
        public MarkWorkClass hMarkWork;

        [ComVisible(true)]
        public NameWorkClass hNameWork;

        /// <summary>
        /// Filled by getMarkStr. Until its first call the lengths are 0 and the part strings are
        /// empty.
        /// </summary>
        private int _frontLenOfMark;
        private int _rearLenOfMark;
        private string _partTextForwardCursor;
        private string _partTextBackwardCursor;
        private string _frontPartOfMark = "";
        private string _rearPartOfMark = "";

        /// <summary>
        /// A COM client creating this class gets a visible window as a side effect, because the
        /// constructor opens the form.
        /// </summary>
        public PPProMainClass()
        {
            initialHatchFormSet();
        }

        private void initialHatchFormSet()
        {
            hForm = new HatchForm();
            hForm.Show();
            hForm.TopMost = true;
            // MarkWorkClass is built from the form's base data, so the form must exist first.
            // NameWorkClass then needs both the form and this mark helper.
            hMarkWork = new MarkWorkClass(hForm.hatchControl1.pppBaseData.indifferentPair, hForm.hatchControl1.pppBaseData.indifferentTailString,hForm.hatchControl1.pppBaseData.conjunctionForMark);
            hNameWork = new NameWorkClass(hForm, hMarkWork);
            // Resets a static list on TextDataDispForm, which is shared by everything using that
            // type and not owned by this instance.
            TextDataDispForm.nameUnitQueryList = null;
        }
        [ComVisible(true)]
        public string poppedName
        {
            get
            {
                // Joins the popped names with single spaces and wraps them in the front and rear
                // add strings; for example {"A","B"} with "[" and "]" gives "[A B]". A null array
                // returns an empty string with no add strings.
                string[] names = hNameWork.poppedName;
                string temp = "";
                if (names != null)
                {
                    temp = hNameWork.frontAddString + string.Join(" ", names) + hNameWork.rearAddString;
                }
                return temp;
            }
        }

        [ComVisible(true)]
        public void setFocusPPPro()
        {
            // Activates the form first, then moves keyboard focus into its hatch control.
            hForm.Focus();
            hForm.hatchControl1.Focus();
        }

        [ComVisible(true)]
        public int KeyMode
        {
            // The enum value is cast to int so COM clients receive a plain integer.
            get { return (int)hNameWork.KeyMode; }
        }

        [ComVisible(true)]
        public bool NameListUpEnd
        {
            get
            {
                // Returns the same NameWorkClass.threadEndFlag as searchingEndFlag.
                return hNameWork.threadEndFlag;
            }
        }

        [ComVisible(true)]
        public void NameListClear()
        {
            hNameWork.ClearNameList();
        }

        [ComVisible(true)]
        public int countOfNameListItem
        {
            get
            {
                return hNameWork.NameListItemCount;
            }
        }

        [ComVisible(true)]
        public int indexOfNameListItem
        {
            get
            {
                return hNameWork.PartsNameListIndex;
            }
        }

        [ComVisible(true)]
        public string orderOutputFromNameList
        {
            get
            {
                // The order and reverse outputs both join their name arrays with single spaces.
                return string.Join(" ", hNameWork.orderOutputName_AllPath_TitleFromNameList);
            }
        }

        [ComVisible(true)]
        public string reverseOutputFromNameList
        {
            get
            {
                return string.Join(" ", hNameWork.reverseOutputName_AllPath_TitleFromNameList);
            }
        }

        [ComVisible(true)]
        public string OutputAllPathFromNameList
        {
            get
            { return hNameWork.AllPathFromNameList; }
        }
        [ComVisible(true)]
        public string OutputFileNameFromNameList
        {
            get
            {
                return hNameWork.FileNameFromNameList;
            }
        }
        [ComVisible(true)]
        public string OutputExFileTitleFromNameList
        {
            get
            {
                return hNameWork.ExFileTitleFromNameList;
            }
        }
        [ComVisible(true)]
        //引数は標的である部分と隣の部分 空白が直でなければ失敗
        public void getMarkStr(string frontText, string rearText)
        {
            string frontMark;
            int frontLen;
            string rearMark;
            int rearLen;
            // Splits marks out of the two texts through MarkWorkClass. The four results are kept
            // in fields so the front and rear properties can be read one by one afterwards.
            hMarkWork.bothSideMarkPickUp(frontText, rearText, out frontMark, out frontLen, out rearMark, out rearLen);
            _frontPartOfMark = frontMark;
            _frontLenOfMark = frontLen;
            _rearPartOfMark = rearMark;
            _rearLenOfMark = rearLen;
        }
        [ComVisible(true)]
        public string wholeOfMark
        {
            get
            {
                // Read live from MarkWorkClass rather than from the fields that getMarkStr sets.
                return hMarkWork.wholeOfMark;
            }
        }
        [ComVisible(true)]
        public int wholeLenOfMark
        {
            get
            {
                return hMarkWork.wholeLenOfMark;
            }
        }

        [ComVisible(true)]
        public string frontPartOfMark
        {
            get
            {
                return _frontPartOfMark;
            }
        }

        [ComVisible(true)]
        public int frontLenOfMark
        {
            get
            {
                return _frontLenOfMark;
            }
        }

        [ComVisible(true)]
        public string rearPartOfMark
        {
            get
            {
                return _rearPartOfMark;
            }
        }

        [ComVisible(true)]
        public int rearLenOfMark
        {
            get
            {
                return _rearLenOfMark;
            }
        }

        [ComVisible(true)]
        public bool internalTextFlag
        {
            get
            {
                // IsChecked.Value throws InvalidOperationException if the check box is in its
                // indeterminate (null) state.
                return hForm.hatchControl1.InternalSelectCheckBox.IsChecked.Value;
            }
        }

        [ComVisible(true)]
        public bool internalPriorityFlag
        {
            get
            {
                // The panel's DataContext must hold a boxed bool; a null or non-bool DataContext
                // makes this cast throw.
                return (bool)hForm.hatchControl1.InternalCheckColorPanel.DataContext;
            }
        }

        [ComVisible(true)]
        public bool externalTextFlag
        {
            get
            {
                return hForm.hatchControl1.ExternalSelectCheckBox.IsChecked.Value;
            }
        }

        [ComVisible(true)]
        public bool externalPriorityFlag
        {
            get
            {
                return (bool)hForm.hatchControl1.ExternalCheckColorPanel.DataContext;
            }
        }

        [ComVisible(true)]
        public string partTextForwardCursor
        {
            set
            {
                _partTextForwardCursor = value;
            }
        }

        [ComVisible(true)]
        public string partTextBackwardCursor
        {
            set
            {
                _partTextBackwardCursor = value;
            }
        }

        [ComVisible(true)]
        public string targetText
        {
            set
            {
                // Write-only from COM; the text goes to NameWorkClass as its target internal text.
                hNameWork.TargetInternalText = value;
            }
        }

        [ComVisible(true)]
        public string targetMark
        {
            get
            {
                return hMarkWork.originalMark;
            }
        }

        [ComVisible(true)]
        public string DispMemo1
        {
            set
            {
                // Reads and writes the first info text block on the hatch control directly, with
                // no copy kept here.
                hForm.hatchControl1.InfoDisp1_TextBlock.Text = value;
            }
            get
            {
                return hForm.hatchControl1.InfoDisp1_TextBlock.Text;
            }
        }
        [ComVisible(true)]
        public string DispMemo2
        {
            set
            {
                hForm.hatchControl1.InfoDisp2_TextBlock.Text = value;
            }
            get
            {
                return hForm.hatchControl1.InfoDisp2_TextBlock.Text;
            }
        }

        [ComVisible(true)]
        public string DispMemo3
        {
            set
            {
                hForm.hatchControl1.InfoDisp3_TextBlock.Text = value;
            }
            get
            {
                return hForm.hatchControl1.InfoDisp3_TextBlock.Text;
            }
        }

        [ComVisible(true)]
        public void DispMemo1_TextColor(int Alpha, int Red, int Green, int Blue)
        {
            // Each channel is clamped to 0..255 before the byte cast. Without the clamp, Red = 300
            // would wrap to 44 and -5 to 251; with it, 300 gives 255 and -5 gives 0.
            hForm.hatchControl1.InfoDisp1_TextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Alpha > 255) ? 255 : ((Alpha < 0) ? 0 : Alpha)), (byte)((Red > 255) ? 255 : ((Red < 0) ? 0 : Red)), (byte)((Green > 255) ? 255 : ((Green < 0) ? 0 : Green)), (byte)((Blue > 255) ? 255 : ((Blue < 0) ? 0 : Blue))));
        }

        [ComVisible(true)]
        public void DispMemo2_TextColor(int Alpha, int Red, int Green, int Blue)
        {
            // Same clamping as DispMemo1_TextColor, applied to the second text block's foreground.
            hForm.hatchControl1.InfoDisp2_TextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Alpha > 255) ? 255 : ((Alpha < 0) ? 0 : Alpha)), (byte)((Red > 255) ? 255 : ((Red < 0) ? 0 : Red)), (byte)((Green > 255) ? 255 : ((Green < 0) ? 0 : Green)), (byte)((Blue > 255) ? 255 : ((Blue < 0) ? 0 : Blue))));
        }

        [ComVisible(true)]
        public void DispMemo3_TextColor(int Alpha, int Red, int Green, int Blue)
        {
            hForm.hatchControl1.InfoDisp3_TextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Alpha > 255) ? 255 : ((Alpha < 0) ? 0 : Alpha)), (byte)((Red > 255) ? 255 : ((Red < 0) ? 0 : Red)), (byte)((Green > 255) ? 255 : ((Green < 0) ? 0 : Green)), (byte)((Blue > 255) ? 255 : ((Blue < 0) ? 0 : Blue))));
        }

        [ComVisible(true)]
        public void DispMemo1_BackColor(int Alpha, int Red, int Green, int Blue)
        {
            // Same clamping again, but it sets the text block's background instead of its
            // foreground.
            hForm.hatchControl1.InfoDisp1_TextBlock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Alpha > 255) ? 255 : ((Alpha < 0) ? 0 : Alpha)), (byte)((Red > 255) ? 255 : ((Red < 0) ? 0 : Red)), (byte)((Green > 255) ? 255 : ((Green < 0) ? 0 : Green)), (byte)((Blue > 255) ? 255 : ((Blue < 0) ? 0 : Blue))));
        }

        [ComVisible(true)]
        public void DispMemo2_BackColor(int Alpha, int Red, int Green, int Blue)
        {
            hForm.hatchControl1.InfoDisp2_TextBlock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Alpha > 255) ? 255 : ((Alpha < 0) ? 0 : Alpha)), (byte)((Red > 255) ? 255 : ((Red < 0) ? 0 : Red)), (byte)((Green > 255) ? 255 : ((Green < 0) ? 0 : Green)), (byte)((Blue > 255) ? 255 : ((Blue < 0) ? 0 : Blue))));
        }

        [ComVisible(true)]
        public void DispMemo3_BackColor(int Alpha, int Red, int Green, int Blue)
        {
            hForm.hatchControl1.InfoDisp3_TextBlock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Alpha > 255) ? 255 : ((Alpha < 0) ? 0 : Alpha)), (byte)((Red > 255) ? 255 : ((Red < 0) ? 0 : Red)), (byte)((Green > 255) ? 255 : ((Green < 0) ? 0 : Green)), (byte)((Blue > 255) ? 255 : ((Blue < 0) ? 0 : Blue))));
        }
        [ComVisible(true)]
        public bool searchingEndFlag
        {
            get
            {
                // An alias of NameListUpEnd; both return NameWorkClass.threadEndFlag.
                return hNameWork.threadEndFlag;
            }
        }

        [ComVisible(true)]
        public void IMEoff()
        {
            // Switches the input method editor off through ImeOnOffClass; IMEon switches it back
            // on.
            ImeOnOffClass.setIME(false);
        }

        [ComVisible(true)]
        public void IMEon()
        {
            ImeOnOffClass.setIME(true);
        }
    }
}
