/*
 * Declares the COM contract that a host uses to drive and read the EPPProLib component. It
 * consists of a dual interface with a fixed GUID and two COM-visible enums. No implementation
 * appears here, so the interface only fixes member order and shape. Most members are read-only
 * properties, a few are write-only setters, and three text properties are read/write. The colour
 * methods take alpha, red, green and blue as four separate ints.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EPPProLib
{
    /// <summary>
    /// Being dual, the interface can be bound late through IDispatch by name or early through the
    /// vtable. Vtable clients depend on member order, so inserting or reordering members breaks
    /// them. Changing the GUID breaks every registered client.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("712D587D-A125-4796-A5C7-B0128377D407")]
    public interface IPPProCOM
    {
        void getMarkStr(string frontText, string rearText);
        string frontPartOfMark
        {
            get;
        }
        int frontLenOfMark
        {
            get;
        }
        string rearPartOfMark
        {
            get;
        }
        int rearLenOfMark
        {
            get;
        }
        string wholeOfMark
        {
            get;
        }
        int wholeLenOfMark
        {
            get;
        }
        string poppedName
        {
            get;
        }
        int countOfNameListItem
        {
            get;
        }
        int indexOfNameListItem
        {
            get;
        }
        string orderOutputFromNameList
        {
            get;
        }
        string reverseOutputFromNameList
        {
            get;
        }
        string OutputAllPathFromNameList
        {
            get;
        }
        string OutputFileNameFromNameList
        {
            get;
        }
        string OutputExFileTitleFromNameList
        {
            get;
        }
        bool NameListUpEnd { get; }
        int KeyMode
        {
            get;
        }
        void NameListClear();
        void setFocusPPPro();
        void DispMemo1_TextColor(int alpha, int red, int green, int blue);
        void DispMemo2_TextColor(int alpha, int red, int green, int blue);
        void DispMemo3_TextColor(int alpha, int red, int green, int blue);
        void DispMemo1_BackColor(int alpha, int red, int green, int blue);
        void DispMemo2_BackColor(int alpha, int red, int green, int blue);
        void DispMemo3_BackColor(int alpha, int red, int green, int blue);
        bool searchingEndFlag { get; }
        string DispMemo1 { get; set; }
        string DispMemo2 { get; set; }
        string DispMemo3 { get; set; }
        /// <summary>
        /// This property is write-only, like the two cursor-text properties below, so a client can
        /// set these values but never read them back through this interface.
        /// </summary>
        string targetText { set; }
        string targetMark { get; }
        bool internalTextFlag { get; }
        bool internalPriorityFlag { get; }
        bool externalTextFlag { get; }
        bool externalPriorityFlag { get; }
        string partTextForwardCursor { set; }
        string partTextBackwardCursor { set; }
        void IMEoff();
        void IMEon();
    }

    /// <summary>
    /// These values are exposed to COM as 0 to 4 in declaration order, so reordering the members
    /// changes the numbers that clients already use.
    /// </summary>
    [ComVisible(true)]
    public enum InputPositionName
    {
        先頭に追加,
        末尾に追加,
        前に追加,
        後に追加,
        文字訂正
    }

    [ComVisible(true)]
    public enum InputMode
    {
        List_Add_OneLine,
        Lines,
        ChangeOneLine
    }
}
