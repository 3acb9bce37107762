using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Embedded interop type: the members come from _Document.
	/// </summary>
	[ComImport]
	[Guid("0002096B-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Document : _Document
	{
	}
}
