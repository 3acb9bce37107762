/*
 * Save choices that are passed, boxed, as SaveChanges to Quit or Close. The numbers are sent
 * as-is, so they must match Word's own constants.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdSaveOptions")]
	public enum WdSaveOptions
	{
		wdDoNotSaveChanges,
		wdSaveChanges = -1,
		wdPromptToSaveChanges = -2
	}
}
