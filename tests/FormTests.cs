/*
 * Drives both windows as a user would, on air files written by Air.Start, and waits out each
 * inquiry by pumping messages until its toolbar is enabled again. Most tests give the window the
 * address of a network on their own stack, so the using blocks dispose the window before that
 * frame ends. The cache flag is an engine static shared by all tests, so Air.Start turns it off
 * again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bluetooth_Diagnostic;
using Xunit;

public unsafe class FormTests
{
	/// <summary>
	/// Main's Application.Run blocks until Air.Modal's timer has run check and closed the window;
	/// only then does Invoke return.
	/// </summary>
	static void RunProgram(Action<BTNetwork_Form> check)
	{
		Air.Modal<BTNetwork_Form>(() => typeof(BTNetwork_Form).Assembly.EntryPoint.Invoke(null, null), check);
	}

	[Fact]
	public void Start_OpensTheMainWindowWithNoInquiry_AndItsAboutBox()
	{
		Air.Start(Air.Radio, Air.Phone);
		RunProgram(form => {
			Assert.StartsWith("Medieval Bluetooth Diagnostic Tool", form.Text);
			Assert.True(Air.Find<ListView>(form, "LRemote").Enabled);
			Assert.Empty(Air.Find<ListView>(form, "LRemote").Items);
			// The outer timer stopped before check ran, so the about box is caught by a timer of
			// its own.
			Air.Modal<About_Form>(Air.Item(form, "TLocal", "TL_About").PerformClick, about => Assert.Equal("About...", about.Text));
		});
	}

	/// <summary>
	/// The main window on a network that lives for the test, as Main gives it one.
	/// </summary>
	static BTNetwork_Form Open(ValsaFen.BTNetwork* net)
	{
		var form = new BTNetwork_Form(net);
		form.Show();
		return form;
	}

	static void RemoteRefresh(BTNetwork_Form form)
	{
		// The toolbar is disabled while the inquiry runs; once it is enabled again, which is
		// awaited for at most 1000 pumps of 10 ms, the list is filled.
		Air.Item(form, "TRemote", "TR_Refresh").PerformClick();
		Air.Pump(() => Air.Find<ToolStrip>(form, "TRemote").Enabled);
	}

	static void ClickHeader(ListView list, int column)
	{
		// Raises ColumnClick through the protected OnColumnClick, as a header click would.
		typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(list, new object[] { new ColumnClickEventArgs(column) });
	}

	[Fact]
	public void LocalRefresh_ListsTheRadiosAndTheirCount()
	{
		Air.Start(Air.Radio, Air.Phone);
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		using (var form = Open(&net))
		{
			Air.Item(form, "TLocal", "TL_Refresh").PerformClick();
			// The local refresh finishes within the click, so no pumping is needed.
			var rows = Air.Find<ListView>(form, "LLocal").Items;
			Assert.Equal(new[] { "Computer", "Desktop workstation", "Desk PC", "00:11:22:33:44:55" }, Air.Row(rows[0]));
			// 0x1C0104 gives major 1 and minor 1; in every row asserted here the icon index equals
			// the major class number.
			Assert.Equal(1, rows[0].ImageIndex);
			Assert.Equal("1", Air.Item(form, "TLocal", "TL_Count").Text);
		}
	}

	[Fact]
	public void RemoteRefresh_LocksTheWindowWhileItRuns_ThenListsTheDevices()
	{
		Air.Start(Air.Radio, Air.Phone, Air.Headset);
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		using (var form = Open(&net))
		{
			Air.Item(form, "TRemote", "TR_Refresh").PerformClick();
			Assert.True(Air.Item(form, "TRemote", "TR_Progress").Visible);
			form.Close();
			// Closing while the inquiry is still filling the list must not dispose the window.
			Assert.False(form.IsDisposed);
			Air.Pump(() => Air.Find<ToolStrip>(form, "TRemote").Enabled);

			var rows = Air.Find<ListView>(form, "LRemote").Items;
			Assert.Equal(new[] { "Audio/Video", "Wearable headset", "Headset", "00:0D:3C:11:22:33" }, Air.Row(rows[0]));
			Assert.Equal(new[] { "Phone", "Smartphone", "Field phone", "00:1A:7D:DA:71:13" }, Air.Row(rows[1]));
			Assert.Equal(new[] { 4, 2 }, rows.Cast<ListViewItem>().Select(r => r.ImageIndex));
			Assert.Equal("2", Air.Item(form, "TRemote", "TR_Count").Text);
			Assert.False(Air.Item(form, "TRemote", "TR_Progress").Visible);
		}
	}

	[Fact]
	public void UseCache_HidesADeviceAddedSinceTheLastScan_UntilItIsOff()
	{
		string air = Air.Start(Air.Radio, Air.Phone);
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		using (var form = Open(&net))
		{
			var cache = (ToolStripButton)Air.Item(form, "TRemote", "TR_Cache");
			// With the cache on, the inquiry answers from the air read at start-up, so the
			// appended headset stays unseen until a flushing inquiry rereads the file.
			cache.PerformClick();
			Assert.True(cache.Checked);
			File.AppendAllLines(air, new[] { Air.Headset });
			RemoteRefresh(form);
			Assert.Equal("1", Air.Item(form, "TRemote", "TR_Count").Text);

			cache.PerformClick();
			RemoteRefresh(form);
			Assert.Equal("2", Air.Item(form, "TRemote", "TR_Count").Text);
		}
	}

	[Fact]
	public void HeaderClicks_SortByThatColumn_ThenReverse_WithTheArrowOnIt()
	{
		Air.Start(Air.Radio, Air.Phone, Air.Headset);
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		using (var form = Open(&net))
		{
			RemoteRefresh(form);
			var list = Air.Find<ListView>(form, "LRemote");
			ClickHeader(list, 2);
			Assert.Equal(new[] { "Field phone", "Headset" }, list.Items.Cast<ListViewItem>().Select(r => r.SubItems[2].Text));
			// Only the sorted column shows an image: 7 for ascending, 8 for descending.
			Assert.Equal(new[] { -1, -1, 7, -1 }, list.Columns.Cast<ColumnHeader>().Select(c => c.ImageIndex));
			ClickHeader(list, 2);
			Assert.Equal(new[] { "Headset", "Field phone" }, list.Items.Cast<ListViewItem>().Select(r => r.SubItems[2].Text));
			Assert.Equal(8, list.Columns[2].ImageIndex);
		}
	}

	[Fact]
	public void DoubleClick_OpensTheDetailsOfThatVeryDevice()
	{
		Air.Start(Air.Radio, Air.Phone, Air.Headset);
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		using (var form = Open(&net))
		{
			RemoteRefresh(form);
			var list = Air.Find<ListView>(form, "LRemote");
			ClickHeader(list, 2);
			ClickHeader(list, 2);
			// After two clicks the display order is reversed; each row's details must still name
			// that row's own device.
			foreach (ListViewItem row in list.Items.Cast<ListViewItem>().ToList())
			{
				list.FocusedItem = row;
				Air.Modal<BTDevice_Form>(() => typeof(ListView).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(list, new object[] { EventArgs.Empty }), details => {
					Assert.Equal(row.SubItems[2].Text, Air.Item(details, "TopTool", "TT_Name").Text);
					Assert.Equal(row.SubItems[3].Text, Air.Item(details, "TopTool", "TT_Address").Text);
				});
			}
		}
	}

	[Fact]
	public void DeviceWindow_ShowsTheDevice_LocksItsClasses_AndListsItsServices()
	{
		string air = Air.Start(Air.Radio, Air.Phone, Air.Push);
		ValsaFen.BTNetwork net = new ValsaFen.BTNetwork();
		Assert.True(ValsaFen.BT_Net_RemoteDevices(&net));
		using (var details = new BTDevice_Form(ValsaFen.BT_Net_GetDevice(ValsaFen.BT_Net_GetRemoteDevices(&net), 0)))
		{
			details.Show();
			var info = Air.Find<ListView>(details, "Info").Items.Cast<ListViewItem>().Select(r => r.SubItems[1].Text);
			Assert.Equal(new[] { "Field phone", "00:1A:7D:DA:71:13", "0x5A020C", "Phone", "Smartphone" }, info);
			var classes = Air.Find<CheckedListBox>(details, "COD_Services");
			// 0x5A020C sets bits 17, 19, 20 and 22, which are the third, fifth, sixth and eighth
			// rows.
			Assert.Equal(new[] { "Networking", "Capturing (scanner, microphone)", "Object transfer", "Telephony" }, classes.CheckedItems.Cast<string>());
			classes.SetItemChecked(0, true);
			// The classes belong to the device, so a user's check is undone.
			Assert.False(classes.GetItemChecked(0));

			// With the cache on, a service added since the last scan is not seen.
			Air.Item(details, "Toolbar", "Toolbar_Cache").PerformClick();
			// This flag is shared with every other test; Air.Start clears it.
			Assert.True(ValsaFen.UseLKCache);
			// The inquiry at the top reread the file before this line, so the cached air lacks the
			// new service.
			File.AppendAllLines(air, new[] { "service|00:1A:7D:DA:71:13|00001106-0000-1000-8000-00805F9B34FB|10|OBEX File Transfer|Files" });
			Air.Item(details, "Toolbar", "Toolbar_Refresh").PerformClick();
			Air.Pump(() => Air.Find<ToolStrip>(details, "Toolbar").Enabled);
			var services = Air.Find<ListView>(details, "Services");
			Assert.Equal(new[] { "OBEX Object Push", "Push files", "00001105-0000-1000-8000-00805F9B34FB", "9" }, Air.Row(services.Items[0]));
			Assert.Equal(9, services.Items[0].ImageIndex);
			Assert.Equal("1", Air.Item(details, "Toolbar", "Toolbar_Count").Text);
			ClickHeader(services, 2);
			// One click here already shows image 8.
			Assert.Equal(8, services.Columns[2].ImageIndex);

			Air.Modal<About_Form>(Air.Item(details, "TopTool", "TT_About").PerformClick, about => { });
		}
	}
}
