using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Word's application class id, the one ExternalFileListControl also starts Word with.
	/// </summary>
	[ComImport]
	[Guid("000209FF-0000-0000-C000-000000000046")]
	public class ApplicationClass
	{
	}
}
