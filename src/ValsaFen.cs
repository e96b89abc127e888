using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

/// <summary>
/// The Bluetooth engine: local radios, remote device inquiry and service inquiry through Winsock
/// (BluetoothStack). Its data is native, reached through pointers, and lives until the list that
/// owns it is refreshed.
/// </summary>
public static unsafe class ValsaFen
{
	public struct BTDevice
	{
		public ulong Address;
		public uint ClassOfDevice;
		public NativeString Name;
		public NativeString AddressText;
		public NativeString MajorClass;
		public NativeString MinorClass;
		public NativeServiceList Services;
	}

	public struct BTService
	{
		public NativeString Name;
		public NativeString Comment;
		public Guid ServiceClass;
		public int Port;
	}

	/// <summary>
	/// The local radios and the remote devices of the last successful refresh and inquiry.
	/// </summary>
	public struct BTNetwork
	{
		public NativeDeviceList Local;
		public NativeDeviceList Remote;
	}

	// Service-class bits of the class of device, in the order of the device window's rows.
	static readonly int[] ServiceClassBits = { 13, 16, 17, 18, 19, 20, 21, 22, 23 };

	// Bluetooth assigned numbers: major classes, and the minor classes of those read as a number.
	static readonly string[] MajorClasses = { "Miscellaneous", "Computer", "Phone", "LAN/Network access point", "Audio/Video", "Peripheral", "Imaging", "Wearable", "Toy", "Health" };
	static readonly string[][] MinorClasses = {
		new string[] { },
		new[] { "Uncategorized", "Desktop workstation", "Server-class computer", "Laptop", "Handheld PC/PDA", "Palm-size PC/PDA", "Wearable computer", "Tablet" },
		new[] { "Uncategorized", "Cellular", "Cordless", "Smartphone", "Wired modem or voice gateway", "Common ISDN access" },
		new[] { "Fully available", "1-17% utilized", "17-33% utilized", "33-50% utilized", "50-67% utilized", "67-83% utilized", "83-99% utilized", "No service available" },
		new[] { "Uncategorized", "Wearable headset", "Hands-free", "Reserved", "Microphone", "Loudspeaker", "Headphones", "Portable audio", "Car audio", "Set-top box", "HiFi audio", "VCR", "Video camera", "Camcorder", "Video monitor", "Video display and loudspeaker", "Video conferencing", "Reserved", "Gaming/Toy" },
		new[] { "Joystick", "Gamepad", "Remote control", "Sensing device", "Digitizer tablet", "Card reader", "Digital pen", "Handheld scanner", "Handheld gestural input device" },
		new[] { "Display", "Camera", "Scanner", "Printer" },
		new[] { "Uncategorized", "Wrist watch", "Pager", "Jacket", "Helmet", "Glasses" },
		new[] { "Uncategorized", "Robot", "Vehicle", "Doll/Action figure", "Controller", "Game" },
		new[] { "Undefined", "Blood pressure monitor", "Thermometer", "Weighing scale", "Glucose meter", "Pulse oximeter", "Heart/Pulse rate monitor", "Health data display" },
	};

	static readonly NativeString* LastError = (NativeString*)Marshal.AllocHGlobal(sizeof(NativeString));

	static ValsaFen()
	{
		*LastError = new NativeString();
	}

	/// <summary>
	/// Whether Winsock started when the program did; set by BT_Startup.
	/// </summary>
	public static bool WinSockLoaded { get; private set; }

	/// <summary>
	/// Off at start: inquiries flush the cache and scan afresh.
	/// </summary>
	public static bool UseLKCache;

	public static void BT_Startup()
	{
		WinSockLoaded = Check("Winsock start-up", BluetoothStack.Startup());
	}

	public static char[] GetArray(NativeString* s)
	{
		char[] chars = new char[s->Length];
		Marshal.Copy((IntPtr)s->Chars, chars, 0, s->Length);
		return chars;
	}

	/// <summary>
	/// The text of the last failure: what failed and the Winsock error number.
	/// </summary>
	public static NativeString* GetError()
	{
		return LastError;
	}

	static bool Check(string what, int err)
	{
		if (err != 0)
			SetString(LastError, what + " failed (Winsock error " + err + ")");
		return err == 0;
	}

	static void SetString(NativeString* s, string text)
	{
		Marshal.FreeHGlobal((IntPtr)s->Chars);
		s->Chars = (char*)Marshal.StringToHGlobalUni(text);
		s->Length = text.Length;
	}

	public static bool BT_Net_LocalDevices(BTNetwork* Net)
	{
		List<BluetoothRecord> radios;
		return SetDevices(&Net->Local, "Local devices refresh", BluetoothStack.Radios(out radios), radios);
	}

	public static bool BT_Net_RemoteDevices(BTNetwork* Net)
	{
		List<BluetoothRecord> devices;
		return SetDevices(&Net->Remote, "Remote devices inquiry", BluetoothStack.Inquiry(!UseLKCache, out devices), devices);
	}

	public static NativeDeviceList* BT_Net_GetLocalDevices(BTNetwork* Net)
	{
		return &Net->Local;
	}

	public static NativeDeviceList* BT_Net_GetRemoteDevices(BTNetwork* Net)
	{
		return &Net->Remote;
	}

	public static uint BT_Net_GetDevicesCount(NativeDeviceList* List)
	{
		return List->Count;
	}

	public static BTDevice* BT_Net_GetDevice(NativeDeviceList* List, uint Index)
	{
		return &List->Items[Index];
	}

	/// <summary>
	/// Replaces the list with the records found, freeing what it held; on a failure the list stays.
	/// </summary>
	static bool SetDevices(NativeDeviceList* List, string what, int err, List<BluetoothRecord> records)
	{
		if (!Check(what, err))
			return false;
		for (uint i = 0; i < List->Count; i++)
		{
			BTDevice* dev = &List->Items[i];
			Marshal.FreeHGlobal((IntPtr)dev->Name.Chars);
			Marshal.FreeHGlobal((IntPtr)dev->AddressText.Chars);
			Marshal.FreeHGlobal((IntPtr)dev->MajorClass.Chars);
			Marshal.FreeHGlobal((IntPtr)dev->MinorClass.Chars);
			FreeServices(&dev->Services);
		}
		Marshal.FreeHGlobal((IntPtr)List->Items);
		List->Items = (BTDevice*)Marshal.AllocHGlobal(sizeof(BTDevice) * records.Count);
		List->Count = (uint)records.Count;
		for (int i = 0; i < records.Count; i++)
		{
			BTDevice* dev = &List->Items[i];
			*dev = new BTDevice();
			dev->Address = records[i].Address;
			dev->ClassOfDevice = records[i].ClassOfDevice;
			SetString(&dev->Name, records[i].Name);
			ulong address = records[i].Address;
			SetString(&dev->AddressText, string.Join(":", Enumerable.Range(0, 6).Select(b => (address >> (40 - 8 * b) & 0xFF).ToString("X2"))));
			uint major = BT_Dev_GetMajorClass(dev);
			SetString(&dev->MajorClass, major < MajorClasses.Length ? MajorClasses[major] : major == 31 ? "Uncategorized" : "Reserved");
			SetString(&dev->MinorClass, MinorClassName(major, dev->ClassOfDevice >> 2 & 0x3F));
		}
		return true;
	}

	/// <summary>
	/// Bits 2-7 of the class of device, read as its major class defines them.
	/// </summary>
	static string MinorClassName(uint Major, uint Minor)
	{
		if (Major >= MinorClasses.Length)
			return "Unknown";
		string[] names = MinorClasses[Major];
		switch (Major)
		{
			case 3:
				// LAN: bits 5-7 are the load factor.
				return names[Minor >> 3];
			case 5:
				// Peripheral: bits 6-7 keyboard and pointing device, bits 2-5 the type.
				string[] parts = { new[] { null, "Keyboard", "Pointing device", "Combo keyboard/pointing device" }[Minor >> 4],
					(Minor & 0xF) == 0 ? null : (Minor & 0xF) <= names.Length ? names[(Minor & 0xF) - 1] : "Unknown" };
				return parts.Any(p => p != null) ? string.Join(", ", parts.Where(p => p != null)) : "Uncategorized";
			case 6:
				// Imaging: bits 4-7 each name a kind, any of them may be set.
				string[] kinds = names.Where((n, i) => (Minor >> 2 + i & 1) != 0).ToArray();
				return kinds.Length > 0 ? string.Join("/", kinds) : "Uncategorized";
			default:
				return Minor < names.Length ? names[Minor] : "Unknown";
		}
	}

	public static uint BT_Dev_GetMajorClass(BTDevice* Dev)
	{
		return Dev->ClassOfDevice >> 8 & 0x1F;
	}

	/// <summary>
	/// Whether the service class of the device window's row Index is set in the class of device.
	/// </summary>
	public static bool BT_Dev_HasServiceClass(BTDevice* Dev, int Index)
	{
		return (Dev->ClassOfDevice >> ServiceClassBits[Index] & 1) != 0;
	}

	/// <summary>
	/// Runs the service inquiry of the device and replaces its list with the records found; on a
	/// failure the list stays.
	/// </summary>
	public static bool BT_Dev_Services(BTDevice* Dev)
	{
		List<BluetoothServiceRecord> records;
		if (!Check("Services inquiry", BluetoothStack.Services(Dev->Address, !UseLKCache, out records)))
			return false;
		NativeServiceList* list = &Dev->Services;
		FreeServices(list);
		list->Items = (BTService*)Marshal.AllocHGlobal(sizeof(BTService) * records.Count);
		list->Count = (uint)records.Count;
		for (int i = 0; i < records.Count; i++)
		{
			BTService* serv = &list->Items[i];
			*serv = new BTService();
			SetString(&serv->Name, records[i].Name);
			SetString(&serv->Comment, records[i].Comment);
			serv->ServiceClass = records[i].ServiceClass;
			serv->Port = records[i].Port;
		}
		return true;
	}

	static void FreeServices(NativeServiceList* List)
	{
		for (uint i = 0; i < List->Count; i++)
		{
			Marshal.FreeHGlobal((IntPtr)List->Items[i].Name.Chars);
			Marshal.FreeHGlobal((IntPtr)List->Items[i].Comment.Chars);
		}
		Marshal.FreeHGlobal((IntPtr)List->Items);
	}

	public static NativeServiceList* BT_Dev_GetServices(BTDevice* Dev)
	{
		return &Dev->Services;
	}

	public static uint BT_Device_GetServicesCount(NativeServiceList* List)
	{
		return List->Count;
	}
}
