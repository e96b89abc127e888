/*
 * Calls the engine directly on air files written by Air.Start, with no window. Each failure must
 * leave what failed and its Winsock number in the shared error text, and each class of device must
 * be read according to its major class.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public unsafe class EngineTests
{
	/// <summary>
	/// Only a failed Check rewrites this text, so it is read right after the call under test.
	/// </summary>
	static string Error()
	{
		return new string(ValsaFen.GetArray(ValsaFen.GetError()));
	}

	[Fact]
	public void Failures_SayWhatFailedAndTheWinsockError()
	{
		// With no file named, reading throws and start-up answers 10091.
		Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", null);
		ValsaFen.BT_Startup();
		Assert.False(ValsaFen.WinSockLoaded);
		Assert.Equal("Winsock start-up failed (Winsock error 10091)", Error());

		string air = Air.Start(Air.Radio, Air.Phone);
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		Assert.True(ValsaFen.BT_Net_RemoteDevices(&net));
		ValsaFen.BTDevice* phone = ValsaFen.BT_Net_GetDevice(ValsaFen.BT_Net_GetRemoteDevices(&net), 0);
		Assert.True(ValsaFen.BT_Dev_Services(phone));
		Assert.Equal(0u, ValsaFen.BT_Device_GetServicesCount(ValsaFen.BT_Dev_GetServices(phone)));

		// The phone went out of range.
		File.WriteAllLines(air, new[] { Air.Radio });
		// The phone is no longer a device in the air, so the lookup answers 10060.
		Assert.False(ValsaFen.BT_Dev_Services(phone));
		Assert.Equal("Services inquiry failed (Winsock error 10060)", Error());

		// The radio is gone.
		File.WriteAllLines(air, new[] { Air.Phone });
		// No radio line remains, so both the refresh and the inquiry answer 10108.
		Assert.False(ValsaFen.BT_Net_LocalDevices(&net));
		Assert.Equal("Local devices refresh failed (Winsock error 10108)", Error());
		Assert.False(ValsaFen.BT_Net_RemoteDevices(&net));
		Assert.Equal("Remote devices inquiry failed (Winsock error 10108)", Error());
	}

	[Fact]
	public void ClassOfDevice_IsReadPerMajorClass()
	{
		// For example, 0x0203A0: bits 8-12 give major 3, bits 2-7 give 40, and 40 >> 3 = 5 picks
		// the load factor; major 31 reads as Uncategorized and major 10 as Reserved.
		Air.Start(Air.Radio,
			"device|00:00:00:00:00:01|0x0203A0|Access point",
			"device|00:00:00:00:00:02|0x00058C|Remote",
			"device|00:00:00:00:00:03|0x0006A0|Printing camera",
			"device|00:00:00:00:00:04|0x001F00|Thing",
			"device|00:00:00:00:00:05|0xA42A00|Busy");
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		Assert.True(ValsaFen.BT_Net_RemoteDevices(&net));
		NativeDeviceList* list = ValsaFen.BT_Net_GetRemoteDevices(&net);
		var names = Enumerable.Range(0, (int)ValsaFen.BT_Net_GetDevicesCount(list)).Select(i => {
			ValsaFen.BTDevice* dev = ValsaFen.BT_Net_GetDevice(list, (uint)i);
			return new string(ValsaFen.GetArray(&dev->MajorClass)) + " / " + new string(ValsaFen.GetArray(&dev->MinorClass));
		});
		Assert.Equal(new[] {
			"LAN/Network access point / 67-83% utilized",
			"Peripheral / Pointing device, Remote control",
			"Imaging / Camera/Printer",
			"Uncategorized / Unknown",
			"Reserved / Unknown" }, names);

		ValsaFen.BTDevice* busy = ValsaFen.BT_Net_GetDevice(list, 4);
		// 0xA42A00 sets bits 13, 18, 21 and 23.
		Assert.Equal(new[] { true, false, false, true, false, false, true, false, true }, Enumerable.Range(0, 9).Select(i => ValsaFen.BT_Dev_HasServiceClass(busy, i)));
		Assert.Equal("00:00:00:00:00:05", new string(ValsaFen.GetArray(&busy->AddressText)));
	}
}
