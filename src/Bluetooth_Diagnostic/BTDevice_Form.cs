/*
 * Shows one Bluetooth device reached through a native pointer: its name, address and
 * class-of-device fields with service-class flags at the top, and its services below in a list
 * sortable by column. On first show the form lists the services already held for the device.
 * Refresh disables the toolbar and list and runs the service inquiry on a BackgroundWorker thread.
 * When the inquiry completes, the form re-enables them and either redraws the list or shows the
 * library's error. CanClose blocks closing while an inquiry runs, ChkLock makes the class
 * checkboxes read-only once filled, and the cache button and the library's UseLKCache flag change
 * together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bluetooth_Diagnostic
{
    unsafe public partial class BTDevice_Form : Form
    {
        /// <summary>
        /// Read by every display method and passed to the inquiry; nothing in this form frees it.
        /// </summary>
        unsafe private ValsaFen.BTDevice* Dev;
        /// <summary>
        /// The same object is Services.ListViewItemSorter, so changing its CurrentColumn and
        /// calling Sort reorders the list.
        /// </summary>
        private ColumnSorter SSorter;
        /// <summary>
        /// Written on the worker thread in Inquiry_DoWork and read on the UI thread in
        /// Inquiry_RunWorkerCompleted.
        /// </summary>
        private bool ServRet;
        /// <summary>
        /// Once true, every user click on COD_Services is reverted in COD_Services_ItemCheck.
        /// </summary>
        private bool ChkLock;
        /// <summary>
        /// False while an inquiry runs; FormClosing cancels any close attempt then.
        /// </summary>
        private bool CanClose;
        private System.Windows.Forms.ToolStrip TopTool;
        private System.Windows.Forms.Panel TopPanel;
        private System.Windows.Forms.ListView Info;
        private System.Windows.Forms.ColumnHeader Info_Col0;
        private System.Windows.Forms.ColumnHeader Info_Col1;
        private System.Windows.Forms.CheckedListBox COD_Services;
        private System.Windows.Forms.ToolStrip Toolbar;
        private System.Windows.Forms.ToolStripLabel Toolbar_Label;
        private System.Windows.Forms.ToolStripLabel Toolbar_Count;
        private System.Windows.Forms.ToolStripSeparator Toolbar_Separator1;
        private System.Windows.Forms.ToolStripButton Toolbar_Refresh;
        private System.Windows.Forms.ToolStripSeparator Toolbar_Separator2;
        private System.Windows.Forms.ToolStripButton Toolbar_Cache;
        private System.Windows.Forms.ToolStripProgressBar Toolbar_Progress;
        private System.Windows.Forms.ListView Services;
        private System.Windows.Forms.ColumnHeader Col0;
        private System.Windows.Forms.ColumnHeader Col1;
        private System.Windows.Forms.ColumnHeader Col2;
        private System.Windows.Forms.ColumnHeader Col3;
        private System.Windows.Forms.ImageList DevIcons;
        private System.ComponentModel.BackgroundWorker Inquiry;
        private System.Windows.Forms.ToolStripLabel TT_Name;
        private System.Windows.Forms.ToolStripLabel TT_Address;
        private System.Windows.Forms.ToolTip Tip;
        private System.Windows.Forms.ToolStripLabel TT_Space;
        private System.Windows.Forms.ToolStripSeparator TT_Separator1;
        private System.Windows.Forms.ToolStripButton TT_About;
        private System.ComponentModel.IContainer components;

        unsafe public BTDevice_Form(ValsaFen.BTDevice* Device)
        {
            Dev = Device;

            bool Constructed = false;
            try
            {
                CanClose = true;
                InitializeComponent();
                // Column numbers are 1-based and signed, so 3 means the Service UUID column in
                // ascending order.
                ColumnSorter sorter = new ColumnSorter(3);
                SSorter = sorter;
                Services.ListViewItemSorter = sorter;

                // UseLKCache is shared ValsaFen state, so the button mirrors it and does not hold
                // its own copy.
                Toolbar_Cache.Checked = ValsaFen.UseLKCache;

                // Must follow InitializeComponent, since it writes into the controls created
                // there.
                ShowInfo();
                Constructed = true;
            }
            finally
            {
                if (!Constructed) base.Dispose(true);
            }
        }

        #region "User code"

        /// <summary>
        /// Copies the characters that GetArray returns for the native string into a new managed
        /// string.
        /// </summary>
        unsafe protected string toStr(NativeString* s)
        {
            return new string(ValsaFen.GetArray(s));
        }

        unsafe protected void ShowError()
        {
            MessageBox.Show(toStr(ValsaFen.GetError()), "ValsaFen error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// SorterColumn uses the sorter's signed 1-based form. For -2, column index 1 gets image 8
        /// (sort_descending16) and every other column loses its icon; for 2, it gets image 7
        /// (sort_ascending16).
        /// </summary>
        protected void Sort_Image(ListView LV, int SorterColumn)
        {
            int i, Img_Index;
            int Column = Math.Abs(SorterColumn) - 1;

            for (i = 0; i < LV.Columns.Count; i++)
            {
                if (i == Column)
                {
                    // Display the icon showing the sorting direction (up/down)
                    Img_Index = SorterColumn <= 0 ? 8 : 7;
                    LV.Columns[i].ImageIndex = Img_Index;
                }
                else
                {
                    // Hide the icons from other columns
                    LV.Columns[i].ImageIndex = -1;
                }
            }
        }

        /// <summary>
        /// The click event gives a 0-based index, so it is shifted to the sorter's 1-based form.
        /// With CurrentColumn 4, clicking Port (index 3) gives -4 (descending), and clicking it
        /// again gives 4. Clicking Comment (index 1) gives 2, ascending.
        /// </summary>
        protected void Sort_Column(ListView LV, ColumnSorter Sorter, int ColumnIndex)
        {
            int Column = ColumnIndex + 1;

            // Reverse the current sort direction for this column.
            if (Column == Math.Abs(Sorter.CurrentColumn))
            {
                Sorter.CurrentColumn = -Sorter.CurrentColumn;
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                Sorter.CurrentColumn = Column;
            }

            // Perform the sort with these new sort options.
            LV.Sort();
            // The icons are set from the sorter's value after the change, so they always match the
            // new order.
            Sort_Image(LV, Sorter.CurrentColumn);
        }

        /// <summary>
        /// Shows the device in the top bar and its fields in Info, and checks its service classes.
        /// ChkLock is set last, so the boxes then stay as the device has them.
        /// </summary>
        unsafe protected void ShowInfo()
        {
            TT_Name.Text = toStr(&Dev->Name);
            TT_Address.Text = toStr(&Dev->AddressText);

            Info.Items.Add(new ListViewItem(new string[] { "Device name", TT_Name.Text }));
            Info.Items.Add(new ListViewItem(new string[] { "Device address", TT_Address.Text }));
            // X6 pads to six hex digits, so 0x20C prints as 0x00020C.
            Info.Items.Add(new ListViewItem(new string[] { "Class of device", "0x" + Dev->ClassOfDevice.ToString("X6") }));
            Info.Items.Add(new ListViewItem(new string[] { "Major device class", toStr(&Dev->MajorClass) }));
            Info.Items.Add(new ListViewItem(new string[] { "Minor device class", toStr(&Dev->MinorClass) }));

            // Each item's position is passed as the service-class index, so the item order must
            // match the indices BT_Dev_HasServiceClass expects.
            for (int i = 0; i < COD_Services.Items.Count; i++)
                COD_Services.SetItemChecked(i, ValsaFen.BT_Dev_HasServiceClass(Dev, i));
            ChkLock = true;
        }

        /// <summary>
        /// Adds a row per service: name, comment, service class UUID and port, with image 9.
        /// </summary>
        unsafe protected void Fill_Services(NativeServiceList* List, ListView LV)
        {
            // Rows are appended, never replaced, so a refill must clear the list first, as
            // Inquiry_RunWorkerCompleted does.
            for (uint i = 0; i < ValsaFen.BT_Device_GetServicesCount(List); i++)
            {
                ValsaFen.BTService* Serv = &List->Items[i];
                LV.Items.Add(new ListViewItem(new string[] { toStr(&Serv->Name), toStr(&Serv->Comment), Serv->ServiceClass.ToString().ToUpper(), Serv->Port.ToString() }, 9));
            }
        }

        /// <summary>
        /// A dialog shown with ShowDialog is not disposed when it closes, so the using block
        /// disposes it once ShowDialog returns.
        /// </summary>
        protected void ShowAbout()
        {
            using (About_Form ab = new About_Form())
            {
                ab.ShowDialog(this);
            }
        }

        #endregion
        #region "Component Designer generated code"


        //Required by the Windows Form Designer
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTDevice_Form));
            this.TopTool = new System.Windows.Forms.ToolStrip();
            this.TT_Space = new System.Windows.Forms.ToolStripLabel();
            this.TT_Name = new System.Windows.Forms.ToolStripLabel();
            this.TT_Address = new System.Windows.Forms.ToolStripLabel();
            this.TT_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.TT_About = new System.Windows.Forms.ToolStripButton();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.Info = new System.Windows.Forms.ListView();
            this.Info_Col0 = new System.Windows.Forms.ColumnHeader();
            this.Info_Col1 = new System.Windows.Forms.ColumnHeader();
            this.COD_Services = new System.Windows.Forms.CheckedListBox();
            this.Toolbar = new System.Windows.Forms.ToolStrip();
            this.Toolbar_Label = new System.Windows.Forms.ToolStripLabel();
            this.Toolbar_Count = new System.Windows.Forms.ToolStripLabel();
            this.Toolbar_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Toolbar_Refresh = new System.Windows.Forms.ToolStripButton();
            this.Toolbar_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Toolbar_Cache = new System.Windows.Forms.ToolStripButton();
            this.Toolbar_Progress = new System.Windows.Forms.ToolStripProgressBar();
            this.Services = new System.Windows.Forms.ListView();
            this.Col0 = new System.Windows.Forms.ColumnHeader();
            this.Col1 = new System.Windows.Forms.ColumnHeader();
            this.Col2 = new System.Windows.Forms.ColumnHeader();
            this.Col3 = new System.Windows.Forms.ColumnHeader();
            this.DevIcons = new System.Windows.Forms.ImageList(this.components);
            this.Inquiry = new System.ComponentModel.BackgroundWorker();
            this.Tip = new System.Windows.Forms.ToolTip(this.components);
            this.TopTool.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.Toolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopTool
            // 
            this.TopTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.TT_Space,
                this.TT_Name,
                this.TT_Address,
                this.TT_Separator1,
                this.TT_About});
            this.TopTool.Location = new System.Drawing.Point(0, 0);
            this.TopTool.Name = "TopTool";
            this.TopTool.Size = new System.Drawing.Size(532, 25);
            this.TopTool.TabIndex = 4;
            // 
            // TT_Space
            // 
            this.TT_Space.Name = "TT_Space";
            this.TT_Space.Size = new System.Drawing.Size(16, 22);
            this.TT_Space.Text = "   ";
            // 
            // TT_Name
            // 
            this.TT_Name.Name = "TT_Name";
            this.TT_Name.Size = new System.Drawing.Size(34, 22);
            this.TT_Name.Text = "Name";
            // 
            // TT_Address
            // 
            this.TT_Address.Name = "TT_Address";
            this.TT_Address.Size = new System.Drawing.Size(46, 22);
            this.TT_Address.Text = "Address";
            // 
            // TT_Separator1
            // 
            this.TT_Separator1.Name = "TT_Separator1";
            this.TT_Separator1.Size = new System.Drawing.Size(6, 25);
            // 
            // TT_About
            // 
            this.TT_About.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.TT_About.Image = ((System.Drawing.Image)(resources.GetObject("TT_About.Image")));
            this.TT_About.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TT_About.Name = "TT_About";
            this.TT_About.Size = new System.Drawing.Size(68, 22);
            this.TT_About.Text = "About...";
            this.TT_About.Click += new System.EventHandler(this.TT_About_Click);
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.Info);
            this.TopPanel.Controls.Add(this.COD_Services);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 25);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(532, 139);
            this.TopPanel.TabIndex = 5;
            // 
            // Info
            // 
            this.Info.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.Info_Col0,
                this.Info_Col1});
            this.Info.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Info.FullRowSelect = true;
            this.Info.GridLines = true;
            this.Info.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Info.Location = new System.Drawing.Point(0, 0);
            this.Info.Name = "Info";
            this.Info.Size = new System.Drawing.Size(325, 139);
            this.Info.TabIndex = 6;
            this.Info.UseCompatibleStateImageBehavior = false;
            this.Info.View = System.Windows.Forms.View.Details;
            // 
            // Info_Col0
            // 
            this.Info_Col0.Text = "Field";
            this.Info_Col0.Width = 150;
            // 
            // Info_Col1
            // 
            this.Info_Col1.Text = "Value";
            this.Info_Col1.Width = 170;
            // 
            // COD_Services
            // 
            this.COD_Services.Dock = System.Windows.Forms.DockStyle.Right;
            this.COD_Services.FormattingEnabled = true;
            this.COD_Services.Items.AddRange(new object[] {
                "Limited discover",
                "Positioning (localisation)",
                "Networking",
                "Rendering (printing, speakers)",
                "Capturing (scanner, microphone)",
                "Object transfer",
                "Audio",
                "Telephony",
                "Information"});
            this.COD_Services.Location = new System.Drawing.Point(325, 0);
            this.COD_Services.Name = "COD_Services";
            this.COD_Services.Size = new System.Drawing.Size(207, 139);
            this.COD_Services.TabIndex = 5;
            this.Tip.SetToolTip(this.COD_Services, "Device capabilities (Class Of Device)");
            this.COD_Services.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.COD_Services_ItemCheck);
            // 
            // Toolbar
            // 
            this.Toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.Toolbar_Label,
                this.Toolbar_Count,
                this.Toolbar_Separator1,
                this.Toolbar_Refresh,
                this.Toolbar_Separator2,
                this.Toolbar_Cache,
                this.Toolbar_Progress});
            this.Toolbar.Location = new System.Drawing.Point(0, 164);
            this.Toolbar.Name = "Toolbar";
            this.Toolbar.Size = new System.Drawing.Size(532, 25);
            this.Toolbar.TabIndex = 6;
            // 
            // Toolbar_Label
            // 
            this.Toolbar_Label.Name = "Toolbar_Label";
            this.Toolbar_Label.Size = new System.Drawing.Size(67, 22);
            this.Toolbar_Label.Text = "Services list:";
            // 
            // Toolbar_Count
            // 
            this.Toolbar_Count.Name = "Toolbar_Count";
            this.Toolbar_Count.Size = new System.Drawing.Size(13, 22);
            this.Toolbar_Count.Text = "0";
            // 
            // Toolbar_Separator1
            // 
            this.Toolbar_Separator1.Name = "Toolbar_Separator1";
            this.Toolbar_Separator1.Size = new System.Drawing.Size(6, 25);
            // 
            // Toolbar_Refresh
            // 
            this.Toolbar_Refresh.Image = ((System.Drawing.Image)(resources.GetObject("Toolbar_Refresh.Image")));
            this.Toolbar_Refresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Toolbar_Refresh.Name = "Toolbar_Refresh";
            this.Toolbar_Refresh.Size = new System.Drawing.Size(65, 22);
            this.Toolbar_Refresh.Text = "Refresh";
            this.Toolbar_Refresh.ToolTipText = "Refresh services list...";
            this.Toolbar_Refresh.Click += new System.EventHandler(this.Toolbar_Refresh_Click);
            // 
            // Toolbar_Separator2
            // 
            this.Toolbar_Separator2.Name = "Toolbar_Separator2";
            this.Toolbar_Separator2.Size = new System.Drawing.Size(6, 25);
            // 
            // Toolbar_Cache
            // 
            this.Toolbar_Cache.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.Toolbar_Cache.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Toolbar_Cache.Name = "Toolbar_Cache";
            this.Toolbar_Cache.Size = new System.Drawing.Size(60, 22);
            this.Toolbar_Cache.Text = "Use cache";
            this.Toolbar_Cache.ToolTipText = "Use system cache for services inquiry...";
            this.Toolbar_Cache.Click += new System.EventHandler(this.Toolbar_Cache_Click);
            // 
            // Toolbar_Progress
            // 
            this.Toolbar_Progress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.Toolbar_Progress.MarqueeAnimationSpeed = 0;
            this.Toolbar_Progress.Name = "Toolbar_Progress";
            this.Toolbar_Progress.Size = new System.Drawing.Size(200, 22);
            this.Toolbar_Progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.Toolbar_Progress.Visible = false;
            // 
            // Services
            // 
            this.Services.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.Col0,
                this.Col1,
                this.Col2,
                this.Col3});
            this.Services.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Services.FullRowSelect = true;
            this.Services.GridLines = true;
            this.Services.Location = new System.Drawing.Point(0, 189);
            this.Services.Name = "Services";
            this.Services.Size = new System.Drawing.Size(532, 204);
            this.Services.SmallImageList = this.DevIcons;
            this.Services.TabIndex = 7;
            this.Services.UseCompatibleStateImageBehavior = false;
            this.Services.View = System.Windows.Forms.View.Details;
            this.Services.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Services_ColumnClick);
            // 
            // Col0
            // 
            this.Col0.Text = "Service name";
            this.Col0.Width = 128;
            // 
            // Col1
            // 
            this.Col1.Text = "Comment";
            this.Col1.Width = 110;
            // 
            // Col2
            // 
            this.Col2.Text = "Service UUID";
            this.Col2.Width = 230;
            // 
            // Col3
            // 
            this.Col3.Text = "Port";
            // 
            // DevIcons
            // 
            this.DevIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DevIcons.ImageStream")));
            this.DevIcons.TransparentColor = System.Drawing.Color.Magenta;
            this.DevIcons.Images.SetKeyName(0, "help16.bmp");
            this.DevIcons.Images.SetKeyName(1, "workstation16.bmp");
            this.DevIcons.Images.SetKeyName(2, "mobile_phone16.bmp");
            this.DevIcons.Images.SetKeyName(3, "network16b.bmp");
            this.DevIcons.Images.SetKeyName(4, "video_camera16.bmp");
            this.DevIcons.Images.SetKeyName(5, "mouse16.bmp");
            this.DevIcons.Images.SetKeyName(6, "print16.bmp");
            this.DevIcons.Images.SetKeyName(7, "sort_ascending16.bmp");
            this.DevIcons.Images.SetKeyName(8, "sort_descending16.bmp");
            this.DevIcons.Images.SetKeyName(9, "generator16.bmp");
            // 
            // Inquiry
            // 
            this.Inquiry.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Inquiry_DoWork);
            this.Inquiry.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Inquiry_RunWorkerCompleted);
            // 
            // BTDevice_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 393);
            this.Controls.Add(this.Services);
            this.Controls.Add(this.Toolbar);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.TopTool);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "BTDevice_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device details...";
            this.Shown += new System.EventHandler(this.BTDevice_Form_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BTDevice_Form_FormClosing);
            this.TopTool.ResumeLayout(false);
            this.TopTool.PerformLayout();
            this.TopPanel.ResumeLayout(false);
            this.Toolbar.ResumeLayout(false);
            this.Toolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// False disables the toolbar and list, blocks closing and starts the marquee; true
        /// reverses all of it. A speed of 0 stops the hidden marquee from animating.
        /// </summary>
        void UInterface([MarshalAs(UnmanagedType.U1) ] bool Enable)
        {
            CanClose = Enable;

            Toolbar.Enabled = Enable;
            Services.Enabled = Enable;

            if (Enable)
            {
                Toolbar_Progress.Visible = false;
                Toolbar_Progress.MarqueeAnimationSpeed = 0;
            }
            else
            {
                Toolbar_Progress.Visible = true;
                Toolbar_Progress.MarqueeAnimationSpeed = 100;
            }
        }

        unsafe void Display_Services()
        {
            uint Res;

            // The count label and the rows both come from the list BT_Dev_GetServices returns for
            // Dev at this moment.
            Res = ValsaFen.BT_Device_GetServicesCount(ValsaFen.BT_Dev_GetServices(Dev));
            Toolbar_Count.Text = Res.ToString();

            Fill_Services(ValsaFen.BT_Dev_GetServices(Dev), Services);
        }

        void BTDevice_Form_Shown(object sender, System.EventArgs e)
        {
            Display_Services();
            // Rows were added through the sorter, so only the header icon needs to be set to match
            // its starting column.
            Sort_Image(Services, SSorter.CurrentColumn);

            // Without Winsock the toolbar and list stay disabled. CanClose is set back to true so
            // the form can still be closed.
            if (!ValsaFen.WinSockLoaded)
            {
                UInterface(false);
                CanClose = true;
                System.Windows.Forms.MessageBox.Show("Winsock library was not loaded: user interface disabled!", "Winsock error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        void BTDevice_Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            e.Cancel = !CanClose;
        }

        void COD_Services_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // Setting NewValue back to CurrentValue undoes the click. ShowInfo sets its checks
            // before ChkLock is raised, so its own calls still take effect.
            if (ChkLock)
                e.NewValue = e.CurrentValue;
        }

        void Toolbar_Refresh_Click(object sender, System.EventArgs e)
        {
            // Disabling the toolbar first stops a second click from calling RunWorkerAsync while
            // the worker is busy, which would throw.
            UInterface(false);
            Inquiry.RunWorkerAsync();
        }

        void Toolbar_Cache_Click(object sender, System.EventArgs e)
        {
            // Toolbar_Cache does not use CheckOnClick, so the click toggles Checked here and
            // copies the new value into the shared flag.
            Toolbar_Cache.Checked = !Toolbar_Cache.Checked;
            ValsaFen.UseLKCache = Toolbar_Cache.Checked;
        }

        void Services_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            Sort_Column(Services, SSorter, e.Column);
        }

        void TT_About_Click(object sender, System.EventArgs e)
        {
            ShowAbout();
        }

        unsafe void Inquiry_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it only stores the result; controls are updated later
            // in Inquiry_RunWorkerCompleted on the UI thread.
            ServRet = ValsaFen.BT_Dev_Services(Dev);
        }

        void Inquiry_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UInterface(true);
            // The old rows are cleared before anything is displayed, because Fill_Services only
            // appends.
            Services.Items.Clear();

            if (ServRet)
            {
                Display_Services();
            }
            else
            {
                // On failure, the library's error text is shown in a message box.
                ShowError();
            }
        }
        //Form overrides dispose to clean up the component list.
        protected override void Dispose([MarshalAs(UnmanagedType.U1) ]  bool disposing)
        {
            // Frees the container that owns DevIcons and Tip, then the base form; the finally
            // block makes the base call run even if that throws.
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        #endregion


    }
}
