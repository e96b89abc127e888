using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Writes the air that the stand-in reads, and drives the forms as a user would.
/// </summary>
static class Air
{
	public const string Radio = "radio|00:11:22:33:44:55|0x1C0104|Desk PC";
	public const string Phone = "device|00:1A:7D:DA:71:13|0x5A020C|Field phone";
	public const string Headset = "device|00:0D:3C:11:22:33|0x240404|Headset";
	public const string Push = "service|00:1A:7D:DA:71:13|00001105-0000-1000-8000-00805F9B34FB|9|OBEX Object Push|Push files";

	/// <summary>
	/// Points BLUETOOTH_DEVICES at a file with these lines and starts Winsock on it.
	/// </summary>
	public static string Start(params string[] lines)
	{
		string path = Path.Combine(Path.GetTempPath(), "air-" + Guid.NewGuid() + ".txt");
		File.WriteAllLines(path, lines);
		Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", path);
		ValsaFen.UseLKCache = false;
		ValsaFen.BT_Startup();
		return path;
	}

	public static void Pump(Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++)
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
		Xunit.Assert.True(done(), "timed out");
	}

	public static T Find<T>(Control form, string name) where T : Control
	{
		return (T)form.Controls.Find(name, true).Single();
	}

	public static ToolStripItem Item(Control form, string strip, string name)
	{
		return Find<ToolStrip>(form, strip).Items[name];
	}

	public static string[] Row(ListViewItem item)
	{
		return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
	}

	/// <summary>
	/// Runs act, which opens a modal window; check sees the first open window of type T, then it is closed.
	/// </summary>
	public static void Modal<T>(Action act, Action<T> check) where T : Form
	{
		Exception failure = null;
		bool seen = false;
		var timer = new System.Windows.Forms.Timer { Interval = 100 };
		timer.Tick += (s, e) => {
			T form = Application.OpenForms.OfType<T>().FirstOrDefault();
			if (form == null || !form.Visible)
				return;
			timer.Stop();
			seen = true;
			try { check(form); }
			catch (Exception ex) { failure = ex; }
			form.Close();
		};
		timer.Start();
		act();
		timer.Dispose();
		Xunit.Assert.True(seen, typeof(T).Name + " did not open");
		if (failure != null)
			throw failure;
	}
}
