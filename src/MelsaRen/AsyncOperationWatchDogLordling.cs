/*
 * Declares a value type fixed at 16 bytes, though its one long fills eight.
 */
using System.Runtime.InteropServices;

namespace MelsaRen
{
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	struct AsyncOperationWatchDogLordling
	{
		private long mzh;
	}
}
