namespace Bluetooth_Diagnostic
{
	/// <summary>
	/// The native copy routines of the copy structs in std.cs: a plain copy of the memory.
	/// </summary>
	internal static unsafe class Module1
	{
		internal static void th(NativeCopyOne* target, NativeCopyOne* source)
		{
			*target = *source;
		}

		internal static void ti(NativeCopyTwo* target, NativeCopyTwo* source)
		{
			*target = *source;
		}

		internal static void up(NativeCopyThree* target, NativeCopyThree* source)
		{
			*target = *source;
		}
	}
}
