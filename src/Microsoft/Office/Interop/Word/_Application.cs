/*
 * Declares the part of Word's Application object that the program uses: its name, the Documents
 * collection for opening files, window visibility, and Quit.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[Guid("00020970-0000-0000-C000-000000000046")]
	[DefaultMember("Name")]
	[TypeIdentifier]
	public interface _Application
	{
		[DispId(0)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(6)]
		Microsoft.Office.Interop.Word.Documents Documents
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(6)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Visible is read/write, so the program can show or hide Word's window through DispId 23.
		/// </summary>
		[DispId(23)]
		bool Visible
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(23)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(23)]
			[param: In]
			set;
		}

		/// <summary>
		/// All three arguments are optional by-reference VARIANTs, and SaveChanges takes a boxed
		/// WdSaveOptions value. DispId 1105 must match Word's Quit.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1105)]
		void Quit([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
	}
}
