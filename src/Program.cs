using System;
using System.Windows.Forms;

namespace Bluetooth_Diagnostic
{
	static class Program
	{
		/// <summary>
		/// Starts Winsock, then runs the main window on one network that lives as long as the
		/// program. No inquiry runs here: the Refresh buttons start them.
		/// </summary>
		[STAThread]
		static unsafe void Main()
		{
			ValsaFen.BT_Startup();
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			ValsaFen.BTNetwork Net = new ValsaFen.BTNetwork();
			Application.Run(new BTNetwork_Form(&Net));
		}
	}
}
