using System.Windows.Forms;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

#region Structures declaration
/// <summary>
/// Native value type that is handled only through pointers. Assigning one to another goes through
/// the native copy routine and is never a managed field copy.
/// </summary>
[System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.MiscellaneousBits(0x40), Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeCopyOne
{
	[SpecialName]
	public unsafe static void AssignFromOne(NativeCopyOne* target, NativeCopyOne* source) {
		Bluetooth_Diagnostic.NativeCopy.CopyOne(target, source);
	}
	
}
[System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(0x40)]
internal struct NativeCopyTwo
{
	/// <summary>
	/// Pointer-to-pointer assignment handled by the native routine; both pointers must be valid.
	/// </summary>
	[SpecialName]
	public unsafe static void AssignFromTwo(NativeCopyTwo* target, NativeCopyTwo* source) {
		Bluetooth_Diagnostic.NativeCopy.CopyTwo(target, source);
	}
	
}

[System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.MiscellaneousBits(0x40), Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeCopyThree
{
	/// <summary>
	/// Same pattern as the other copy structs: the native code performs the copy.
	/// </summary>
	[SpecialName]
	public unsafe static void AssignFromThree(NativeCopyThree* target, NativeCopyThree* source) {
		Bluetooth_Diagnostic.NativeCopy.CopyThree(target, source);
	}
	
}

/// <summary>
/// Native characters of an engine string (not terminated); they live as long as what holds them.
/// </summary>
public unsafe struct NativeString
{
	public char* Chars;
	public int Length;
}

/// <summary>
/// Native list of devices that the engine fills; refreshing the list frees what it held.
/// </summary>
public unsafe struct NativeDeviceList
{
	public ValsaFen.BTDevice* Items;
	public uint Count;
}

/// <summary>
/// Native list of one device's services, freed with that device's list or by its next inquiry.
/// </summary>
public unsafe struct NativeServiceList
{
	public ValsaFen.BTService* Items;
	public uint Count;
}
#endregion
