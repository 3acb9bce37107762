using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Embedded interop type: the members come from _Application. The CoClass lets
	/// new Application() start Word by its class id.
	/// </summary>
	[ComImport]
	[CoClass(typeof(ApplicationClass))]
	[Guid("00020970-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Application : _Application
	{
	}
}
