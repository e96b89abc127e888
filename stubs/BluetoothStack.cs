// Stand-in for the Windows Bluetooth stack (Winsock's Bluetooth name space) and the radio, which
// these machines lack. It plays the air from the text file that BLUETOOTH_DEVICES names:
//   radio|00:11:22:33:44:55|0x1C010C|Desk PC
//   device|00:1A:7D:DA:71:13|0x5A020C|Field phone
//   service|00:1A:7D:DA:71:13|00001105-0000-1000-8000-00805F9B34FB|9|OBEX Object Push|Push files
// Each call answers 0 or a Winsock error number, as Windows would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

public class BluetoothRecord
{
	public ulong Address;
	public uint ClassOfDevice;
	public string Name;
}

public class BluetoothServiceRecord
{
	public Guid ServiceClass;
	public int Port;
	public string Name;
	public string Comment;
}

public static class BluetoothStack
{
	const int WSAETIMEDOUT = 10060;
	const int WSASYSNOTREADY = 10091;
	const int WSASERVICE_NOT_FOUND = 10108;

	// The file as last read: what a lookup that uses the cache answers from.
	static string[][] Air;

	static string[][] Read()
	{
		try
		{
			return File.ReadAllLines(Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES"))
				.Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
				.Select(l => l.Split('|')).ToArray();
		}
		catch (Exception)
		{
			return null;
		}
	}

	// Reads the air afresh when flushing, else takes it as last read; fails with no radio.
	static int Lookup(bool flush)
	{
		string[][] air = flush ? Read() : Air;
		if (air == null)
			return WSASYSNOTREADY;
		Air = air;
		return Devices(air, "radio").Count == 0 ? WSASERVICE_NOT_FOUND : 0;
	}

	static ulong ParseAddress(string text)
	{
		return ulong.Parse(text.Replace(":", ""), NumberStyles.HexNumber);
	}

	static List<BluetoothRecord> Devices(string[][] air, string kind)
	{
		return air.Where(f => f[0] == kind).Select(f => new BluetoothRecord {
			Address = ParseAddress(f[1]),
			ClassOfDevice = Convert.ToUInt32(f[2], 16),
			Name = f[3] }).ToList();
	}

	public static int Startup()
	{
		Air = Read();
		return Air == null ? WSASYSNOTREADY : 0;
	}

	public static int Radios(out List<BluetoothRecord> radios)
	{
		string[][] air = Read();
		radios = air == null ? null : Devices(air, "radio");
		return air == null ? WSASYSNOTREADY : radios.Count == 0 ? WSASERVICE_NOT_FOUND : 0;
	}

	public static int Inquiry(bool flush, out List<BluetoothRecord> devices)
	{
		int err = Lookup(flush);
		// A scan of the air takes a moment.
		if (flush)
			Thread.Sleep(500);
		devices = err == 0 ? Devices(Air, "device") : null;
		return err;
	}

	public static int Services(ulong address, bool flush, out List<BluetoothServiceRecord> services)
	{
		services = null;
		int err = Lookup(flush);
		if (err != 0)
			return err;
		if (!Devices(Air, "device").Any(d => d.Address == address))
			return WSAETIMEDOUT;
		services = Air.Where(f => f[0] == "service" && ParseAddress(f[1]) == address)
			.Select(f => new BluetoothServiceRecord {
				ServiceClass = new Guid(f[2]),
				Port = int.Parse(f[3]),
				Name = f[4],
				Comment = f[5] }).ToList();
		return 0;
	}
}
