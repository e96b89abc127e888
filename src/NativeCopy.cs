namespace Bluetooth_Diagnostic
{
	/// <summary>
	/// The native copy routines of the copy structs in std.cs: a plain copy of the memory.
	/// </summary>
	internal static unsafe class NativeCopy
	{
		internal static void CopyOne(NativeCopyOne* target, NativeCopyOne* source)
		{
			*target = *source;
		}

		internal static void CopyTwo(NativeCopyTwo* target, NativeCopyTwo* source)
		{
			*target = *source;
		}

		internal static void CopyThree(NativeCopyThree* target, NativeCopyThree* source)
		{
			*target = *source;
		}
	}
}
