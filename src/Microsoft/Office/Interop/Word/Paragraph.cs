/*
 * Exposes only a paragraph's Range, marked as the default member with DispId 0, so a late-bound
 * read of a paragraph yields its Range.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[DefaultMember("Range")]
	[Guid("00020957-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Paragraph
	{
		[DispId(0)]
		Microsoft.Office.Interop.Word.Range Range
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
