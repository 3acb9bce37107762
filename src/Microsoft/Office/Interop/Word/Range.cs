/*
 * Exposes a Range's text as a read/write string marshalled as a BSTR. DispId 0 makes Text the
 * Range's default member for late-bound access.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[DefaultMember("Text")]
	[Guid("0002095E-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Range
	{
		[DispId(0)]
		string Text
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}
