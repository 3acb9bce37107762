/*
 * Gives the program a document's paragraph count, indexed access to single paragraphs, and
 * enumeration through IEnumerable.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[Guid("00020958-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Paragraphs : IEnumerable
	{
		[DispId(2)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(2)]
			get;
		}

		/// <summary>
		/// Word numbers paragraphs from 1, so valid indexes run from 1 to Count.
		/// </summary>
		[DispId(0)]
		Microsoft.Office.Interop.Word.Paragraph this[[In] int Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
