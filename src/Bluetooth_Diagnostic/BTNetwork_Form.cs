/*
 * Shows the local and remote Bluetooth devices held by a native network object in two sortable
 * lists, one above the other. The local list is refreshed on the UI thread, while the remote
 * inquiry runs on a BackgroundWorker. During that inquiry UInterface disables the toolbars and
 * lists and blocks closing until the completion handler turns them back on. Both lists are filled
 * by Fill_Devices from native device lists, and a double-click opens a details dialog for the
 * device whose native index is kept in the row's Tag. Column clicks flip or change a signed sort
 * column held by each list's ColumnSorter, and Sort_Image draws the matching arrow in that
 * column's header.
 */
using System.Windows.Forms;

namespace Bluetooth_Diagnostic {
	public partial class BTNetwork_Form : Form {
		/// <summary>
		/// Read by FormClosing to cancel a close. It is false only while UInterface has disabled
		/// the form for a remote inquiry; Shown sets it back to true after disabling the form for a
		/// missing Winsock.
		/// </summary>
		private bool CanClose;
		/// <summary>
		/// Result of the remote inquiry. It is written on the worker thread by Inquiry_DoWork and
		/// read on the UI thread in Inquiry_RunWorkerCompleted, which is raised only after DoWork
		/// has returned.
		/// </summary>
		private bool RemRet;
		/// <summary>
		/// Native network object passed in by the creator. The form stores the pointer and never
		/// frees it, and every refresh and double-click handler dereferences it, so it must outlive
		/// the form.
		/// </summary>
		private unsafe ValsaFen.BTNetwork* Net;
		/// <summary>
		/// Sort state for the local list. Its CurrentColumn is one-based and signed: a positive
		/// value shows the ascending arrow, and a negative value shows the descending one.
		/// </summary>
		private ColumnSorter LSorter;
		/// <summary>
		/// Sort state for the remote list, with the same signed one-based CurrentColumn as LSorter.
		/// </summary>
		private ColumnSorter RSorter;
		private ToolStrip TLocal;
		private ListView LLocal;
		private ToolStrip TRemote;
		private ListView LRemote;
		private ToolStripLabel TL_Label;
		private ImageList DevIcons;
		private ToolStripLabel TL_Count;
		private ColumnHeader LR_Col0;
		private ColumnHeader LR_Col1;
		private ColumnHeader LR_Col2;
		private ColumnHeader LR_Col3;
		private ToolStripSeparator TL_Separator1;
		private ToolStripButton TL_Refresh;
		private ToolStripLabel TR_Label;
		private ToolStripLabel TR_Count;
		private ToolStripSeparator TR_Separator1;
		private ToolStripButton TR_Refresh;
		private ToolStripSeparator TR_Separator2;
		private ToolStripProgressBar TR_Progress;
		private ToolTip ToolTip;
		private ToolStripButton TR_Cache;
		private ColumnHeader LL_Col0;
		private ColumnHeader LL_Col1;
		private ColumnHeader LL_Col2;
		private ColumnHeader LL_Col3;
		private ToolStripSeparator TL_Separator2;
		private System.ComponentModel.BackgroundWorker Inquiry;
		private ToolStripButton TL_About;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Stores the pointer, builds the controls, attaches one sorter per list and mirrors the
		/// shared cache flag into the toggle button. If any step throws, constructed stays false
		/// and the finally block disposes the base form, so the partly built controls are released
		/// before the exception leaves the constructor.
		/// </summary>
		public unsafe BTNetwork_Form ( ValsaFen.BTNetwork* Network ) {
			this.Net = Network;
			bool constructed = false;
			try {
				this.CanClose = true;
				this.InitializeComponent ();
				this.LSorter = new ColumnSorter ();
				this.RSorter = new ColumnSorter ();
				this.LLocal.ListViewItemSorter = this.LSorter;
				this.LRemote.ListViewItemSorter = this.RSorter;
				// The button starts from the shared ValsaFen.UseLKCache value, so it shows any
				// setting made before this form was created; TR_Cache_Click writes the value back.
				this.TR_Cache.Checked = ValsaFen.UseLKCache;
				constructed = true;
			}
			finally {
				if ( !constructed ) {
					base.Dispose ( true );
				}
			}
		}
		/// <summary>
		/// Disposes the container that owns the image list and tooltip. The field is null if
		/// InitializeComponent failed before creating it.
		/// </summary>
		private void ReleaseComponents () {
			if ( this.components != null ) {
				this.components.Dispose ();
			}
		}
		/// <summary>
		/// Builds a managed copy of the engine string's characters through ValsaFen.GetArray, so
		/// the result stays usable after the native list is refreshed.
		/// </summary>
		protected unsafe string toStr ( NativeString* s ) {
			return new string( ValsaFen.GetArray ( s ) );
		}
		/// <summary>
		/// Shows the engine's last error text in a modal box; callers use it right after a BT_Net
		/// call returns false.
		/// </summary>
		protected unsafe void ShowError () {
			System.Windows.Forms.MessageBox.Show ( this.toStr ( ValsaFen.GetError () ), "BlueCiucc error" , MessageBoxButtons.OK , MessageBoxIcon.Hand );
		}
		/// <summary>
		/// Puts the sort arrow on the one header that matches SorterColumn and clears the image on
		/// every other header. For example, -3 gives column 2 the descending image 8, and 2 gives
		/// column 1 the ascending image 7. A SorterColumn of 0 maps to column -1, so all headers
		/// are cleared.
		/// </summary>
		protected void Sort_Image ( ListView LV , int SorterColumn ) {
			int column = ( System.Math.Abs ( SorterColumn ) - 1 );
			for ( int i = 0 ; i < LV.Columns.Count ; i++ ) {
				if ( i == column ) {
					// Zero and negative values both take the descending image, but zero never
					// reaches this branch because column is then -1.
					if ( SorterColumn <= 0 ) {
						LV.Columns [ i ].ImageIndex = 8;
					}
					else {
						LV.Columns [ i ].ImageIndex = 7;
					}
				}
				else {
					LV.Columns [ i ].ImageIndex = -1;
				}
			}
		}
		/// <summary>
		/// Turns the zero-based clicked column into the sorter's one-based form, so that the sign
		/// can carry the direction even for the first column. Clicking the current column negates
		/// it (2 becomes -2, then 2 again). Clicking any other column starts it positive, whatever
		/// the direction was before.
		/// </summary>
		protected void Sort_Column ( ListView LV , ColumnSorter Sorter , int ColumnIndex ) {
			int column = ( ColumnIndex + 1 );
			if ( column == System.Math.Abs ( Sorter.CurrentColumn ) ) {
				Sorter.CurrentColumn = -Sorter.CurrentColumn;
			}
			else {
				Sorter.CurrentColumn = column;
			}
			LV.Sort ();
			this.Sort_Image ( LV , Sorter.CurrentColumn );
		}
		/// <summary>
		/// Opens a modal details dialog for one device of the list; an index at or past the list's
		/// count shows nothing. The dialog is disposed in finally because a form shown with
		/// ShowDialog is not disposed when it closes.
		/// </summary>
		protected unsafe void ShowDevice ( NativeDeviceList* DevList , uint DevIndex ) {
			if ( DevIndex < ValsaFen.BT_Net_GetDevicesCount ( DevList ) ) {
				BTDevice_Form form1 = new BTDevice_Form ( ValsaFen.BT_Net_GetDevice ( DevList , DevIndex ) );
				try {
					form1.ShowDialog ( this );
				}
				finally {
					if ( form1 != null ) {
						form1.Dispose ();
					}
				}
			}
		}
		/// <summary>
		/// Adds a row per device in list order. The sorter places each row as it is added, so a
		/// row is built whole first and keeps its place in the native list in Tag.
		/// </summary>
		protected unsafe void Fill_Devices ( NativeDeviceList* DevList , ListView LV ) {
			for ( uint i = 0 ; i < ValsaFen.BT_Net_GetDevicesCount ( DevList ) ; i++ ) {
				ValsaFen.BTDevice* dev = ValsaFen.BT_Net_GetDevice ( DevList , i );
				// Major classes 1 to 6 pick the matching device icon in DevIcons. Any other value,
				// including 0, falls back to icon 0, so the sort arrows at 7 and 8 are never used
				// as row images.
				uint major = ValsaFen.BT_Dev_GetMajorClass ( dev );
				ListViewItem item = new ListViewItem ( new string [] {
					this.toStr ( &dev->MajorClass ),
					this.toStr ( &dev->MinorClass ),
					this.toStr ( &dev->Name ),
					this.toStr ( &dev->AddressText )} , ( major >= 1 && major <= 6 ) ? ( int ) major : 0 );
				// Boxed as a uint, the exact type the double-click handlers unbox; storing any
				// other numeric type here would make their cast throw.
				item.Tag = i;
				LV.Items.Add ( item );
			}
		}
		/// <summary>
		/// Modal about box, disposed in finally for the same reason as the device dialog.
		/// </summary>
		protected void ShowAbout () {
			About_Form form1 = new About_Form ();
			try {
				form1.ShowDialog ( this );
			}
			finally {
				if ( form1 != null ) {
					form1.Dispose ();
				}
			}
		}
		/// <summary>
		/// Builds and lays out the two toolbars and lists. Layout is suspended on both toolbars and
		/// the form while items are added, and resumed at the end. The Fill-docked LRemote is added
		/// first so it is docked last and takes the space left below the top-docked toolbars and
		/// LLocal.
		/// </summary>
		private void InitializeComponent () {
			this.components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( BTNetwork_Form ) );
			this.TLocal = new System.Windows.Forms.ToolStrip ();
			this.TL_Label = new System.Windows.Forms.ToolStripLabel ();
			this.TL_Count = new System.Windows.Forms.ToolStripLabel ();
			this.TL_Separator1 = new System.Windows.Forms.ToolStripSeparator ();
			this.TL_Refresh = new System.Windows.Forms.ToolStripButton ();
			this.TL_Separator2 = new System.Windows.Forms.ToolStripSeparator ();
			this.TL_About = new System.Windows.Forms.ToolStripButton ();
			this.LLocal = new System.Windows.Forms.ListView ();
			this.LL_Col0 = new System.Windows.Forms.ColumnHeader ();
			this.LL_Col1 = new System.Windows.Forms.ColumnHeader ();
			this.LL_Col2 = new System.Windows.Forms.ColumnHeader ();
			this.LL_Col3 = new System.Windows.Forms.ColumnHeader ();
			// Owned by components, so ReleaseComponents disposes it along with the tooltip.
			this.DevIcons = new System.Windows.Forms.ImageList ( this.components );
			this.TRemote = new System.Windows.Forms.ToolStrip ();
			this.TR_Progress = new System.Windows.Forms.ToolStripProgressBar ();
			this.TR_Label = new System.Windows.Forms.ToolStripLabel ();
			this.TR_Count = new System.Windows.Forms.ToolStripLabel ();
			this.TR_Separator1 = new System.Windows.Forms.ToolStripSeparator ();
			this.TR_Refresh = new System.Windows.Forms.ToolStripButton ();
			this.TR_Separator2 = new System.Windows.Forms.ToolStripSeparator ();
			this.TR_Cache = new System.Windows.Forms.ToolStripButton ();
			this.LRemote = new System.Windows.Forms.ListView ();
			this.LR_Col0 = new System.Windows.Forms.ColumnHeader ();
			this.LR_Col1 = new System.Windows.Forms.ColumnHeader ();
			this.LR_Col2 = new System.Windows.Forms.ColumnHeader ();
			this.LR_Col3 = new System.Windows.Forms.ColumnHeader ();
			this.Inquiry = new System.ComponentModel.BackgroundWorker ();
			this.ToolTip = new System.Windows.Forms.ToolTip ( this.components );
			this.TLocal.SuspendLayout ();
			this.TRemote.SuspendLayout ();
			this.SuspendLayout ();
			this.TLocal.Items.AddRange ( new System.Windows.Forms.ToolStripItem [] {
				this.TL_Label,
				this.TL_Count,
				this.TL_Separator1,
				this.TL_Refresh,
				this.TL_Separator2,
				this.TL_About} );
			this.TLocal.Location = new System.Drawing.Point ( 0 , 0 );
			this.TLocal.Name = "TLocal";
			this.TLocal.Size = new System.Drawing.Size ( 504 , 25 );
			this.TLocal.TabIndex = 0;
			this.TL_Label.Name = "TL_Label";
			this.TL_Label.Size = new System.Drawing.Size ( 74 , 22 );
			this.TL_Label.Text = "Local devices:";
			this.TL_Count.Name = "TL_Count";
			this.TL_Count.Size = new System.Drawing.Size ( 13 , 22 );
			this.TL_Count.Text = "0";
			this.TL_Separator1.Name = "TL_Separator1";
			this.TL_Separator1.Size = new System.Drawing.Size ( 6 , 25 );
			this.TL_Refresh.Image = ( ( System.Drawing.Image ) ( resources.GetObject ( "TL_Refresh.Image" ) ) );
			this.TL_Refresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.TL_Refresh.Name = "TL_Refresh";
			this.TL_Refresh.Size = new System.Drawing.Size ( 65 , 22 );
			this.TL_Refresh.Text = "Refresh";
			this.TL_Refresh.ToolTipText = "Refresh local devices...";
			this.TL_Refresh.Click += new System.EventHandler ( this.TL_Refresh_Click );
			this.TL_Separator2.Name = "TL_Separator2";
			this.TL_Separator2.Size = new System.Drawing.Size ( 6 , 25 );
			this.TL_About.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.TL_About.Image = ( ( System.Drawing.Image ) ( resources.GetObject ( "TL_About.Image" ) ) );
			this.TL_About.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.TL_About.Name = "TL_About";
			this.TL_About.Size = new System.Drawing.Size ( 68 , 22 );
			this.TL_About.Text = "About...";
			this.TL_About.Click += new System.EventHandler ( this.TL_About_Click );
			this.LLocal.Columns.AddRange ( new System.Windows.Forms.ColumnHeader [] {
				this.LL_Col0,
				this.LL_Col1,
				this.LL_Col2,
				this.LL_Col3} );
			this.LLocal.Dock = System.Windows.Forms.DockStyle.Top;
			this.LLocal.FullRowSelect = true;
			this.LLocal.GridLines = true;
			this.LLocal.Location = new System.Drawing.Point ( 0 , 25 );
			this.LLocal.Name = "LLocal";
			this.LLocal.Size = new System.Drawing.Size ( 504 , 71 );
			this.LLocal.SmallImageList = this.DevIcons;
			this.LLocal.TabIndex = 1;
			this.ToolTip.SetToolTip ( this.LLocal , "Double-click to get more details..." );
			this.LLocal.UseCompatibleStateImageBehavior = false;
			this.LLocal.View = System.Windows.Forms.View.Details;
			this.LLocal.DoubleClick += new System.EventHandler ( this.LLocal_DoubleClick );
			this.LLocal.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler ( this.LLocal_ColumnClick );
			this.LL_Col0.Text = "Major device class";
			this.LL_Col0.Width = 130;
			this.LL_Col1.Text = "Minor device class";
			this.LL_Col1.Width = 130;
			this.LL_Col2.Text = "Device name";
			this.LL_Col2.Width = 120;
			this.LL_Col3.Text = "Device address";
			this.LL_Col3.Width = 120;
			this.DevIcons.ImageStream = ( ( System.Windows.Forms.ImageListStreamer ) ( resources.GetObject ( "DevIcons.ImageStream" ) ) );
			this.DevIcons.TransparentColor = System.Drawing.Color.Magenta;
			// Images 0 to 6 are the device icons chosen by major class in Fill_Devices; 7 and 8
			// are the sort arrows set by Sort_Image, so these indexes must stay in this order.
			this.DevIcons.Images.SetKeyName ( 0 , "help16.bmp" );
			this.DevIcons.Images.SetKeyName ( 1 , "workstation16.bmp" );
			this.DevIcons.Images.SetKeyName ( 2 , "mobile_phone16.bmp" );
			this.DevIcons.Images.SetKeyName ( 3 , "network16b.bmp" );
			this.DevIcons.Images.SetKeyName ( 4 , "video_camera16.bmp" );
			this.DevIcons.Images.SetKeyName ( 5 , "mouse16.bmp" );
			this.DevIcons.Images.SetKeyName ( 6 , "print16.bmp" );
			this.DevIcons.Images.SetKeyName ( 7 , "sort_ascending16.bmp" );
			this.DevIcons.Images.SetKeyName ( 8 , "sort_descending16.bmp" );
			this.TRemote.Items.AddRange ( new System.Windows.Forms.ToolStripItem [] {
				this.TR_Progress,
				this.TR_Label,
				this.TR_Count,
				this.TR_Separator1,
				this.TR_Refresh,
				this.TR_Separator2,
				this.TR_Cache} );
			this.TRemote.Location = new System.Drawing.Point ( 0 , 96 );
			this.TRemote.Name = "TRemote";
			this.TRemote.Size = new System.Drawing.Size ( 504 , 25 );
			this.TRemote.TabIndex = 2;
			this.TR_Progress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			// A marquee with speed 0 stays still; UInterface shows the bar and sets speed 100 only
			// while an inquiry runs.
			this.TR_Progress.MarqueeAnimationSpeed = 0;
			this.TR_Progress.Name = "TR_Progress";
			this.TR_Progress.Size = new System.Drawing.Size ( 200 , 22 );
			this.TR_Progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.TR_Progress.Visible = false;
			this.TR_Label.Name = "TR_Label";
			this.TR_Label.Size = new System.Drawing.Size ( 87 , 22 );
			this.TR_Label.Text = "Remote devices:";
			this.TR_Count.Name = "TR_Count";
			this.TR_Count.Size = new System.Drawing.Size ( 13 , 22 );
			this.TR_Count.Text = "0";
			this.TR_Separator1.Name = "TR_Separator1";
			this.TR_Separator1.Size = new System.Drawing.Size ( 6 , 25 );
			this.TR_Refresh.Image = ( ( System.Drawing.Image ) ( resources.GetObject ( "TR_Refresh.Image" ) ) );
			this.TR_Refresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.TR_Refresh.Name = "TR_Refresh";
			this.TR_Refresh.Size = new System.Drawing.Size ( 65 , 22 );
			this.TR_Refresh.Text = "Refresh";
			this.TR_Refresh.ToolTipText = "Refresh remote devices...";
			this.TR_Refresh.Click += new System.EventHandler ( this.TR_Refresh_Click );
			this.TR_Separator2.Name = "TR_Separator2";
			this.TR_Separator2.Size = new System.Drawing.Size ( 6 , 25 );
			this.TR_Cache.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.TR_Cache.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.TR_Cache.Name = "TR_Cache";
			this.TR_Cache.Size = new System.Drawing.Size ( 60 , 22 );
			this.TR_Cache.Text = "Use cache";
			this.TR_Cache.ToolTipText = "Use system cache for remote devices inquiry...";
			this.TR_Cache.Click += new System.EventHandler ( this.TR_Cache_Click );
			this.LRemote.Columns.AddRange ( new System.Windows.Forms.ColumnHeader [] {
				this.LR_Col0,
				this.LR_Col1,
				this.LR_Col2,
				this.LR_Col3} );
			this.LRemote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LRemote.FullRowSelect = true;
			this.LRemote.GridLines = true;
			this.LRemote.Location = new System.Drawing.Point ( 0 , 121 );
			this.LRemote.Name = "LRemote";
			this.LRemote.Size = new System.Drawing.Size ( 504 , 224 );
			this.LRemote.SmallImageList = this.DevIcons;
			this.LRemote.TabIndex = 3;
			this.ToolTip.SetToolTip ( this.LRemote , "Double-click to get more details on this device..." );
			this.LRemote.UseCompatibleStateImageBehavior = false;
			this.LRemote.View = System.Windows.Forms.View.Details;
			this.LRemote.DoubleClick += new System.EventHandler ( this.LRemote_DoubleClick );
			this.LRemote.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler ( this.LRemote_ColumnClick );
			this.LR_Col0.Text = "Major device class";
			this.LR_Col0.Width = 130;
			this.LR_Col1.Text = "Minor device class";
			this.LR_Col1.Width = 130;
			this.LR_Col2.Text = "Device name";
			this.LR_Col2.Width = 120;
			this.LR_Col3.Text = "Device address";
			this.LR_Col3.Width = 120;
			// DoWork runs on a pool thread and must not touch controls; RunWorkerCompleted is
			// raised on the UI thread, where the remote list is rebuilt.
			this.Inquiry.DoWork += new System.ComponentModel.DoWorkEventHandler ( this.Inquiry_DoWork );
			this.Inquiry.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler ( this.Inquiry_RunWorkerCompleted );
			this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F , 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size ( 504 , 345 );
			this.Controls.Add ( this.LRemote );
			this.Controls.Add ( this.TRemote );
			this.Controls.Add ( this.LLocal );
			this.Controls.Add ( this.TLocal );
			this.Icon = ( ( System.Drawing.Icon ) ( resources.GetObject ( "$this.Icon" ) ) );
			this.Name = "BTNetwork_Form";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Medieval Bluetooth Diagnostic Tool (powered by BlueCiucc engine)";
			this.Shown += new System.EventHandler ( this.BTNetwork_Form_Shown );
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler ( this.BTNetwork_Form_FormClosing );
			this.TLocal.ResumeLayout ( false );
			this.TLocal.PerformLayout ();
			this.TRemote.ResumeLayout ( false );
			this.TRemote.PerformLayout ();
			this.ResumeLayout ( false );
			this.PerformLayout ();
		}
		/// <summary>
		/// Enables or disables both toolbars and both lists together and ties CanClose to the same
		/// flag, so the form cannot be closed while it is disabled. The marquee bar is shown and
		/// animated only in the disabled state.
		/// </summary>
		private void UInterface ( [System.Runtime.InteropServices.MarshalAs ( System.Runtime.InteropServices.UnmanagedType.U1 )]bool Enable ) {
			this.CanClose = Enable;
			this.TLocal.Enabled = Enable;
			this.TRemote.Enabled = Enable;
			this.LLocal.Enabled = Enable;
			this.LRemote.Enabled = Enable;
			if ( Enable ) {
				this.TR_Progress.Visible = false;
				this.TR_Progress.MarqueeAnimationSpeed = 0;
			}
			else {
				this.TR_Progress.Visible = true;
				this.TR_Progress.MarqueeAnimationSpeed = 100;
			}
		}
		/// <summary>
		/// Adds rows for the current local list without clearing LLocal first; TL_Refresh_Click
		/// clears it before calling. The count label is read again from the native list after
		/// filling.
		/// </summary>
		private unsafe void Display_Local () {
			this.Fill_Devices ( ValsaFen.BT_Net_GetLocalDevices ( this.Net ) , this.LLocal );
			this.TL_Count.Text = ValsaFen.BT_Net_GetDevicesCount ( ValsaFen.BT_Net_GetLocalDevices ( this.Net ) ).ToString ();
		}
		/// <summary>
		/// Remote counterpart of Display_Local; Inquiry_RunWorkerCompleted clears LRemote before
		/// calling it.
		/// </summary>
		private unsafe void Display_Remote () {
			this.Fill_Devices ( ValsaFen.BT_Net_GetRemoteDevices ( this.Net ) , this.LRemote );
			this.TR_Count.Text = ValsaFen.BT_Net_GetDevicesCount ( ValsaFen.BT_Net_GetRemoteDevices ( this.Net ) ).ToString ();
		}
		/// <summary>
		/// Fills both lists from whatever the native object already holds, without a new inquiry,
		/// then draws the initial sort arrows. If Winsock was not loaded the form stays disabled,
		/// but CanClose is set back to true so the user can still close it.
		/// </summary>
		private void BTNetwork_Form_Shown ( object sender , System.EventArgs e ) {
			this.Display_Local ();
			this.Display_Remote ();
			this.Sort_Image ( this.LLocal , this.LSorter.CurrentColumn );
			this.Sort_Image ( this.LRemote , this.RSorter.CurrentColumn );
			if ( !ValsaFen.WinSockLoaded ) {
				this.UInterface ( false );
				this.CanClose = true;
				System.Windows.Forms.MessageBox.Show ( "Winsock library was not loaded: user interface disabled!" , "Winsock error" , MessageBoxButtons.OK , MessageBoxIcon.Hand );
			}
		}
		/// <summary>
		/// Cancels any close request while CanClose is false, which covers the span from
		/// TR_Refresh_Click until Inquiry_RunWorkerCompleted.
		/// </summary>
		private void BTNetwork_Form_FormClosing ( object sender , System.Windows.Forms.FormClosingEventArgs e ) {
			e.Cancel = !this.CanClose;
		}
		private void LLocal_ColumnClick ( object sender , System.Windows.Forms.ColumnClickEventArgs e ) {
			this.Sort_Column ( this.LLocal , this.LSorter , e.Column );
		}
		private void LRemote_ColumnClick ( object sender , System.Windows.Forms.ColumnClickEventArgs e ) {
			this.Sort_Column ( this.LRemote , this.RSorter , e.Column );
		}
		/// <summary>
		/// Runs the local refresh synchronously on the UI thread. The rows are cleared before the
		/// call because refreshing frees the native list the old rows were built from.
		/// </summary>
		private unsafe void TL_Refresh_Click ( object sender , System.EventArgs e ) {
			this.LLocal.Items.Clear ();
			if ( ValsaFen.BT_Net_LocalDevices ( this.Net ) ) {
				this.Display_Local ();
			}
			else {
				this.ShowError ();
			}
		}
		/// <summary>
		/// Disables the form first, so no second inquiry or close can start while the worker runs;
		/// RunWorkerAsync throws if the worker is already busy.
		/// </summary>
		private void TR_Refresh_Click ( object sender , System.EventArgs e ) {
			this.UInterface ( false );
			this.Inquiry.RunWorkerAsync ();
		}
		/// <summary>
		/// Toggles the button by hand and copies its new state into the shared ValsaFen.UseLKCache
		/// flag that the constructor also reads.
		/// </summary>
		private void TR_Cache_Click ( object sender , System.EventArgs e ) {
			this.TR_Cache.Checked = !this.TR_Cache.Checked;
			ValsaFen.UseLKCache = this.TR_Cache.Checked;
		}
		/// <summary>
		/// FocusedItem is not checked for null here. The rows are sorted, so the device index is the
		/// one Fill_Devices kept in the row's Tag, not the row's position.
		/// </summary>
		private unsafe void LLocal_DoubleClick ( object sender , System.EventArgs e ) {
			this.ShowDevice ( ValsaFen.BT_Net_GetLocalDevices ( this.Net ) , ( uint ) this.LLocal.FocusedItem.Tag );
		}
		/// <summary>
		/// Same index rule as the local list: the row's Tag is its place in the native list.
		/// </summary>
		private unsafe void LRemote_DoubleClick ( object sender , System.EventArgs e ) {
			this.ShowDevice ( ValsaFen.BT_Net_GetRemoteDevices ( this.Net ) , ( uint ) this.LRemote.FocusedItem.Tag );
		}
		private void TL_About_Click ( object sender , System.EventArgs e ) {
			this.ShowAbout ();
		}
		/// <summary>
		/// Runs on the worker thread and only stores the result; all list updates are left to the
		/// completion handler.
		/// </summary>
		private unsafe void Inquiry_DoWork ( object sender , System.ComponentModel.DoWorkEventArgs e ) {
			this.RemRet = ValsaFen.BT_Net_RemoteDevices ( this.Net );
		}
		/// <summary>
		/// Turns the form back on before touching the list. The old remote rows are cleared whether
		/// or not the inquiry succeeded, since the native list they came from is refreshed by the
		/// inquiry.
		/// </summary>
		private void Inquiry_RunWorkerCompleted ( object sender , System.ComponentModel.RunWorkerCompletedEventArgs e ) {
			this.UInterface ( true );
			this.LRemote.Items.Clear ();
			if ( this.RemRet ) {
				this.Display_Remote ();
			}
			else {
				this.ShowError ();
			}
		}
		/// <summary>
		/// On explicit disposal the owned components go first, and base disposal runs in finally
		/// even if that throws. From a finalizer only the base class is told, since managed
		/// components must not be touched there.
		/// </summary>
		protected override void Dispose ( [System.Runtime.InteropServices.MarshalAs ( System.Runtime.InteropServices.UnmanagedType.U1 )] bool disposing ) {
			if ( disposing ) {
				try {
					this.ReleaseComponents ();
				}
				finally {
					base.Dispose ( true );
				}
			}
			else {
				base.Dispose ( false );
			}
		}
	}
}
