/*
 * Declares the part of Word's Documents collection that the program uses, namely enumeration and
 * Open. The type is embedded by GUID, so it matches Word's own type without a separate interop
 * assembly.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[DefaultMember("Item")]
	[Guid("0002096C-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Documents : IEnumerable
	{
		/// <summary>
		/// Every parameter is a by-reference VARIANT. Only FileName is required; the rest are
		/// marked Optional so that late-bound or C# callers can omit them. DispId 19 must match
		/// Word's Open member, and the method returns the opened document's interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Microsoft.Office.Interop.Word.Document Open([In][MarshalAs(UnmanagedType.Struct)] ref object FileName, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Revert, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Format, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Visible, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
	}
}
