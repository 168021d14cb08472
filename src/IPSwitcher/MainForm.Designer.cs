namespace IPSwitcher
{
    partial class MainForm
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.mnuTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.lvNics = new System.Windows.Forms.ListView();
            this.chNicName = new System.Windows.Forms.ColumnHeader();
            this.chNicDescription = new System.Windows.Forms.ColumnHeader();
            this.chNicStatus = new System.Windows.Forms.ColumnHeader();
            this.chNicIPv4 = new System.Windows.Forms.ColumnHeader();
            this.chNicIPv6 = new System.Windows.Forms.ColumnHeader();
            this.lblIEProxy = new System.Windows.Forms.Label();
            this.lvSettings = new System.Windows.Forms.ListView();
            this.chRemark = new System.Windows.Forms.ColumnHeader();
            this.chIPv4 = new System.Windows.Forms.ColumnHeader();
            this.chIPv4DNS = new System.Windows.Forms.ColumnHeader();
            this.chIPv6 = new System.Windows.Forms.ColumnHeader();
            this.chIPv6DNS = new System.Windows.Forms.ColumnHeader();
            this.chProxy = new System.Windows.Forms.ColumnHeader();
            this.btnSetIP = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnInfo = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.btnCheckUpdate = new System.Windows.Forms.Button();
            this.mnuTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipTitle = "IPSwitcher";
            this.notifyIcon.ContextMenuStrip = this.mnuTray;
            this.notifyIcon.Text = "IPSwitcher";
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // mnuTray
            // 
            this.mnuTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.mnuTray.Name = "mnuTray";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 3000;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // lvNics
            // 
            this.lvNics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvNics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chNicName,
            this.chNicDescription,
            this.chNicStatus,
            this.chNicIPv4,
            this.chNicIPv6});
            this.lvNics.FullRowSelect = true;
            this.lvNics.HideSelection = false;
            this.lvNics.Location = new System.Drawing.Point(12, 12);
            this.lvNics.MultiSelect = false;
            this.lvNics.Name = "lvNics";
            this.lvNics.Size = new System.Drawing.Size(736, 180);
            this.lvNics.TabIndex = 0;
            this.lvNics.UseCompatibleStateImageBehavior = false;
            this.lvNics.View = System.Windows.Forms.View.Details;
            // 
            // chNicName
            // 
            this.chNicName.Text = "Name";
            // 
            // chNicDescription
            // 
            this.chNicDescription.Text = "Description";
            // 
            // chNicStatus
            // 
            this.chNicStatus.Text = "Status";
            // 
            // chNicIPv4
            // 
            this.chNicIPv4.Text = "IPv4";
            // 
            // chNicIPv6
            // 
            this.chNicIPv6.Text = "IPv6";
            // 
            // lblIEProxy
            // 
            this.lblIEProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIEProxy.Location = new System.Drawing.Point(12, 198);
            this.lblIEProxy.Name = "lblIEProxy";
            this.lblIEProxy.Size = new System.Drawing.Size(736, 20);
            this.lblIEProxy.TabIndex = 1;
            // 
            // lvSettings
            // 
            this.lvSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chRemark,
            this.chIPv4,
            this.chIPv4DNS,
            this.chIPv6,
            this.chIPv6DNS,
            this.chProxy});
            this.lvSettings.FullRowSelect = true;
            this.lvSettings.HideSelection = false;
            this.lvSettings.Location = new System.Drawing.Point(12, 224);
            this.lvSettings.MultiSelect = false;
            this.lvSettings.Name = "lvSettings";
            this.lvSettings.Size = new System.Drawing.Size(736, 240);
            this.lvSettings.TabIndex = 2;
            this.lvSettings.UseCompatibleStateImageBehavior = false;
            this.lvSettings.View = System.Windows.Forms.View.Details;
            // 
            // chRemark
            // 
            this.chRemark.Text = "Remark";
            // 
            // chIPv4
            // 
            this.chIPv4.Text = "IPv4";
            // 
            // chIPv4DNS
            // 
            this.chIPv4DNS.Text = "IPv4 DNS";
            // 
            // chIPv6
            // 
            this.chIPv6.Text = "IPv6";
            // 
            // chIPv6DNS
            // 
            this.chIPv6DNS.Text = "IPv6 DNS";
            // 
            // chProxy
            // 
            this.chProxy.Text = "Proxy";
            // 
            // btnSetIP
            // 
            this.btnSetIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSetIP.Location = new System.Drawing.Point(12, 476);
            this.btnSetIP.Name = "btnSetIP";
            this.btnSetIP.Size = new System.Drawing.Size(112, 32);
            this.btnSetIP.TabIndex = 3;
            this.btnSetIP.Text = "&Set IP";
            this.btnSetIP.UseVisualStyleBackColor = true;
            this.btnSetIP.Click += new System.EventHandler(this.btnSetIP_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(130, 476);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(112, 32);
            this.btnRefresh.TabIndex = 4;
            this.btnRefresh.Text = "&Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInfo.Location = new System.Drawing.Point(248, 476);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(112, 32);
            this.btnInfo.TabIndex = 5;
            this.btnInfo.Text = "&Info";
            this.btnInfo.UseVisualStyleBackColor = true;
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnOptions
            // 
            this.btnOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOptions.Location = new System.Drawing.Point(366, 476);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(112, 32);
            this.btnOptions.TabIndex = 6;
            this.btnOptions.Text = "&Options";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnCheckUpdate
            // 
            this.btnCheckUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCheckUpdate.Location = new System.Drawing.Point(484, 476);
            this.btnCheckUpdate.Name = "btnCheckUpdate";
            this.btnCheckUpdate.Size = new System.Drawing.Size(140, 32);
            this.btnCheckUpdate.TabIndex = 7;
            this.btnCheckUpdate.Text = "Check for &update";
            this.btnCheckUpdate.UseVisualStyleBackColor = true;
            this.btnCheckUpdate.Click += new System.EventHandler(this.btnCheckUpdate_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 520);
            this.Controls.Add(this.btnCheckUpdate);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnSetIP);
            this.Controls.Add(this.lvSettings);
            this.Controls.Add(this.lblIEProxy);
            this.Controls.Add(this.lvNics);
            this.Name = "MainForm";
            this.Text = "IPSwitcher";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.mnuTray.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvNics;
        private System.Windows.Forms.ColumnHeader chNicName;
        private System.Windows.Forms.ColumnHeader chNicDescription;
        private System.Windows.Forms.ColumnHeader chNicStatus;
        private System.Windows.Forms.ColumnHeader chNicIPv4;
        private System.Windows.Forms.ColumnHeader chNicIPv6;
        private System.Windows.Forms.Label lblIEProxy;
        private System.Windows.Forms.ListView lvSettings;
        private System.Windows.Forms.ColumnHeader chRemark;
        private System.Windows.Forms.ColumnHeader chIPv4;
        private System.Windows.Forms.ColumnHeader chIPv4DNS;
        private System.Windows.Forms.ColumnHeader chIPv6;
        private System.Windows.Forms.ColumnHeader chIPv6DNS;
        private System.Windows.Forms.ColumnHeader chProxy;
        private System.Windows.Forms.Button btnSetIP;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnInfo;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.Button btnCheckUpdate;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip mnuTray;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.Timer tmrRefresh;
    }
}
