namespace IPSwitcher
{
    partial class SettingsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.chkStartOnBoot = new System.Windows.Forms.CheckBox();
            this.chkHideDialogOnClose = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkPlaySoundOnIPChange = new System.Windows.Forms.CheckBox();
            this.chkShowSelectSettingOnCardUp = new System.Windows.Forms.CheckBox();
            this.chkShowSelectSettingIgnoreWireless = new System.Windows.Forms.CheckBox();
            this.chkShowVerbose = new System.Windows.Forms.CheckBox();
            this.chkCallExternalAppOnIPChange = new System.Windows.Forms.CheckBox();
            this.chkCallExternalAppOnStartup = new System.Windows.Forms.CheckBox();
            this.txtExternalApp = new System.Windows.Forms.TextBox();
            this.txtExternalAppParameters = new System.Windows.Forms.TextBox();
            this.lblExternalApp = new System.Windows.Forms.Label();
            this.lblExternalAppParameters = new System.Windows.Forms.Label();
            this.lblExternalAppOptional = new System.Windows.Forms.Label();
            this.btnBrowseExternalApp = new System.Windows.Forms.Button();
            this.numExternalAppWaitSeconds = new System.Windows.Forms.NumericUpDown();
            this.lblExternalAppWait2 = new System.Windows.Forms.Label();
            this.lblExternalAppWait1 = new System.Windows.Forms.Label();
            this.chkHideNetworkCards = new System.Windows.Forms.CheckBox();
            this.txtHideNetworkCardWords = new System.Windows.Forms.TextBox();
            this.chkAllowMultipleInstances = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numExternalAppWaitSeconds)).BeginInit();
            this.SuspendLayout();
            // 
            // chkStartOnBoot
            // 
            this.chkStartOnBoot.AutoSize = true;
            this.chkStartOnBoot.Location = new System.Drawing.Point(18, 19);
            this.chkStartOnBoot.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkStartOnBoot.Name = "chkStartOnBoot";
            this.chkStartOnBoot.Size = new System.Drawing.Size(226, 24);
            this.chkStartOnBoot.TabIndex = 0;
            this.chkStartOnBoot.Text = "&Start application on startup";
            this.chkStartOnBoot.UseVisualStyleBackColor = true;
            // 
            // chkHideDialogOnClose
            // 
            this.chkHideDialogOnClose.AutoSize = true;
            this.chkHideDialogOnClose.Location = new System.Drawing.Point(18, 54);
            this.chkHideDialogOnClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkHideDialogOnClose.Name = "chkHideDialogOnClose";
            this.chkHideDialogOnClose.Size = new System.Drawing.Size(263, 24);
            this.chkHideDialogOnClose.TabIndex = 1;
            this.chkHideDialogOnClose.Text = "&Hide main dialog to tray on close";
            this.chkHideDialogOnClose.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(306, 530);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(112, 35);
            this.btnOk.TabIndex = 22;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(429, 530);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 35);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkPlaySoundOnIPChange
            // 
            this.chkPlaySoundOnIPChange.AutoSize = true;
            this.chkPlaySoundOnIPChange.Location = new System.Drawing.Point(18, 126);
            this.chkPlaySoundOnIPChange.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkPlaySoundOnIPChange.Name = "chkPlaySoundOnIPChange";
            this.chkPlaySoundOnIPChange.Size = new System.Drawing.Size(393, 24);
            this.chkPlaySoundOnIPChange.TabIndex = 4;
            this.chkPlaySoundOnIPChange.Text = "&Play sound when IP changed (that plopping sound)";
            this.chkPlaySoundOnIPChange.UseVisualStyleBackColor = true;
            // 
            // chkShowSelectSettingOnCardUp
            // 
            this.chkShowSelectSettingOnCardUp.AutoSize = true;
            this.chkShowSelectSettingOnCardUp.Location = new System.Drawing.Point(18, 196);
            this.chkShowSelectSettingOnCardUp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkShowSelectSettingOnCardUp.Name = "chkShowSelectSettingOnCardUp";
            this.chkShowSelectSettingOnCardUp.Size = new System.Drawing.Size(306, 24);
            this.chkShowSelectSettingOnCardUp.TabIndex = 7;
            this.chkShowSelectSettingOnCardUp.Text = "S&how select settings on cable connect";
            this.chkShowSelectSettingOnCardUp.UseVisualStyleBackColor = true;
            this.chkShowSelectSettingOnCardUp.CheckedChanged += new System.EventHandler(this.chkShowSelectSettingOnCardUp_CheckedChanged);
            // 
            // chkShowSelectSettingIgnoreWireless
            // 
            this.chkShowSelectSettingIgnoreWireless.AutoSize = true;
            this.chkShowSelectSettingIgnoreWireless.Location = new System.Drawing.Point(51, 234);
            this.chkShowSelectSettingIgnoreWireless.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkShowSelectSettingIgnoreWireless.Name = "chkShowSelectSettingIgnoreWireless";
            this.chkShowSelectSettingIgnoreWireless.Size = new System.Drawing.Size(231, 24);
            this.chkShowSelectSettingIgnoreWireless.TabIndex = 8;
            this.chkShowSelectSettingIgnoreWireless.Text = "&Ignore wireless connections";
            this.chkShowSelectSettingIgnoreWireless.UseVisualStyleBackColor = true;
            // 
            // chkShowVerbose
            // 
            this.chkShowVerbose.AutoSize = true;
            this.chkShowVerbose.Location = new System.Drawing.Point(18, 162);
            this.chkShowVerbose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkShowVerbose.Name = "chkShowVerbose";
            this.chkShowVerbose.Size = new System.Drawing.Size(460, 24);
            this.chkShowVerbose.TabIndex = 5;
            this.chkShowVerbose.Text = "Show verbose information dialog when setting IP (advanced)";
            this.chkShowVerbose.UseVisualStyleBackColor = true;
            // 
            // chkCallExternalAppOnIPChange
            // 
            this.chkCallExternalAppOnIPChange.AutoSize = true;
            this.chkCallExternalAppOnIPChange.Location = new System.Drawing.Point(18, 270);
            this.chkCallExternalAppOnIPChange.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkCallExternalAppOnIPChange.Name = "chkCallExternalAppOnIPChange";
            this.chkCallExternalAppOnIPChange.Size = new System.Drawing.Size(252, 24);
            this.chkCallExternalAppOnIPChange.TabIndex = 9;
            this.chkCallExternalAppOnIPChange.Text = "Call external App on IP change";
            this.chkCallExternalAppOnIPChange.UseVisualStyleBackColor = true;
            this.chkCallExternalAppOnIPChange.CheckedChanged += new System.EventHandler(this.chkShowSelectSettingOnCardUp_CheckedChanged);
            // 
            // chkCallExternalAppOnStartup
            // 
            this.chkCallExternalAppOnStartup.AutoSize = true;
            this.chkCallExternalAppOnStartup.Location = new System.Drawing.Point(294, 270);
            this.chkCallExternalAppOnStartup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkCallExternalAppOnStartup.Name = "chkCallExternalAppOnStartup";
            this.chkCallExternalAppOnStartup.Size = new System.Drawing.Size(212, 24);
            this.chkCallExternalAppOnStartup.TabIndex = 10;
            this.chkCallExternalAppOnStartup.Text = "Call external App on start";
            this.chkCallExternalAppOnStartup.UseVisualStyleBackColor = true;
            this.chkCallExternalAppOnStartup.CheckedChanged += new System.EventHandler(this.chkShowSelectSettingOnCardUp_CheckedChanged);
            // 
            // txtExternalApp
            // 
            this.txtExternalApp.Location = new System.Drawing.Point(181, 306);
            this.txtExternalApp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtExternalApp.Name = "txtExternalApp";
            this.txtExternalApp.Size = new System.Drawing.Size(274, 26);
            this.txtExternalApp.TabIndex = 12;
            // 
            // txtExternalAppParameters
            // 
            this.txtExternalAppParameters.Location = new System.Drawing.Point(181, 342);
            this.txtExternalAppParameters.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtExternalAppParameters.Name = "txtExternalAppParameters";
            this.txtExternalAppParameters.Size = new System.Drawing.Size(241, 26);
            this.txtExternalAppParameters.TabIndex = 15;
            // 
            // lblExternalApp
            // 
            this.lblExternalApp.AutoSize = true;
            this.lblExternalApp.Location = new System.Drawing.Point(48, 310);
            this.lblExternalApp.Name = "lblExternalApp";
            this.lblExternalApp.Size = new System.Drawing.Size(102, 20);
            this.lblExternalApp.TabIndex = 11;
            this.lblExternalApp.Text = "External app:";
            // 
            // lblExternalAppParameters
            // 
            this.lblExternalAppParameters.AutoSize = true;
            this.lblExternalAppParameters.Location = new System.Drawing.Point(48, 344);
            this.lblExternalAppParameters.Name = "lblExternalAppParameters";
            this.lblExternalAppParameters.Size = new System.Drawing.Size(126, 20);
            this.lblExternalAppParameters.TabIndex = 14;
            this.lblExternalAppParameters.Text = "Parameters app:";
            // 
            // lblExternalAppOptional
            // 
            this.lblExternalAppOptional.AutoSize = true;
            this.lblExternalAppOptional.Location = new System.Drawing.Point(429, 344);
            this.lblExternalAppOptional.Name = "lblExternalAppOptional";
            this.lblExternalAppOptional.Size = new System.Drawing.Size(75, 20);
            this.lblExternalAppOptional.TabIndex = 16;
            this.lblExternalAppOptional.Text = "(optional)";
            // 
            // btnBrowseExternalApp
            // 
            this.btnBrowseExternalApp.Location = new System.Drawing.Point(462, 306);
            this.btnBrowseExternalApp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnBrowseExternalApp.Name = "btnBrowseExternalApp";
            this.btnBrowseExternalApp.Size = new System.Drawing.Size(42, 29);
            this.btnBrowseExternalApp.TabIndex = 13;
            this.btnBrowseExternalApp.Text = "...";
            this.btnBrowseExternalApp.UseVisualStyleBackColor = true;
            this.btnBrowseExternalApp.Click += new System.EventHandler(this.btnBrowseExternalApp_Click);
            // 
            // numExternalAppWaitSeconds
            // 
            this.numExternalAppWaitSeconds.Location = new System.Drawing.Point(94, 382);
            this.numExternalAppWaitSeconds.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.numExternalAppWaitSeconds.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numExternalAppWaitSeconds.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numExternalAppWaitSeconds.Name = "numExternalAppWaitSeconds";
            this.numExternalAppWaitSeconds.Size = new System.Drawing.Size(60, 26);
            this.numExternalAppWaitSeconds.TabIndex = 18;
            this.numExternalAppWaitSeconds.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numExternalAppWaitSeconds.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // lblExternalAppWait2
            // 
            this.lblExternalAppWait2.AutoSize = true;
            this.lblExternalAppWait2.Location = new System.Drawing.Point(177, 384);
            this.lblExternalAppWait2.Name = "lblExternalAppWait2";
            this.lblExternalAppWait2.Size = new System.Drawing.Size(202, 20);
            this.lblExternalAppWait2.TabIndex = 19;
            this.lblExternalAppWait2.Text = "seconds before calling app.";
            // 
            // lblExternalAppWait1
            // 
            this.lblExternalAppWait1.AutoSize = true;
            this.lblExternalAppWait1.Location = new System.Drawing.Point(48, 384);
            this.lblExternalAppWait1.Name = "lblExternalAppWait1";
            this.lblExternalAppWait1.Size = new System.Drawing.Size(41, 20);
            this.lblExternalAppWait1.TabIndex = 17;
            this.lblExternalAppWait1.Text = "Wait";
            // 
            // chkHideNetworkCards
            // 
            this.chkHideNetworkCards.AutoSize = true;
            this.chkHideNetworkCards.Location = new System.Drawing.Point(18, 439);
            this.chkHideNetworkCards.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkHideNetworkCards.Name = "chkHideNetworkCards";
            this.chkHideNetworkCards.Size = new System.Drawing.Size(511, 24);
            this.chkHideNetworkCards.TabIndex = 20;
            this.chkHideNetworkCards.Text = "Hide network cards containing the folowing words in the description:";
            this.chkHideNetworkCards.UseVisualStyleBackColor = true;
            this.chkHideNetworkCards.CheckedChanged += new System.EventHandler(this.chkHideNetworkCards_CheckedChanged);
            // 
            // txtHideNetworkCardWords
            // 
            this.txtHideNetworkCardWords.Location = new System.Drawing.Point(51, 475);
            this.txtHideNetworkCardWords.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtHideNetworkCardWords.Name = "txtHideNetworkCardWords";
            this.txtHideNetworkCardWords.Size = new System.Drawing.Size(451, 26);
            this.txtHideNetworkCardWords.TabIndex = 21;
            this.txtHideNetworkCardWords.Text = "Virtual";
            // 
            // chkAllowMultipleInstances
            // 
            this.chkAllowMultipleInstances.AutoSize = true;
            this.chkAllowMultipleInstances.Location = new System.Drawing.Point(18, 90);
            this.chkAllowMultipleInstances.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkAllowMultipleInstances.Name = "chkAllowMultipleInstances";
            this.chkAllowMultipleInstances.Size = new System.Drawing.Size(357, 24);
            this.chkAllowMultipleInstances.TabIndex = 2;
            this.chkAllowMultipleInstances.Text = "&Allow multiple instances of IPSwitcher running";
            this.chkAllowMultipleInstances.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(558, 584);
            this.Controls.Add(this.txtHideNetworkCardWords);
            this.Controls.Add(this.chkHideNetworkCards);
            this.Controls.Add(this.numExternalAppWaitSeconds);
            this.Controls.Add(this.btnBrowseExternalApp);
            this.Controls.Add(this.lblExternalAppParameters);
            this.Controls.Add(this.lblExternalAppWait1);
            this.Controls.Add(this.lblExternalAppWait2);
            this.Controls.Add(this.lblExternalAppOptional);
            this.Controls.Add(this.lblExternalApp);
            this.Controls.Add(this.txtExternalAppParameters);
            this.Controls.Add(this.txtExternalApp);
            this.Controls.Add(this.chkShowSelectSettingIgnoreWireless);
            this.Controls.Add(this.chkCallExternalAppOnStartup);
            this.Controls.Add(this.chkCallExternalAppOnIPChange);
            this.Controls.Add(this.chkShowSelectSettingOnCardUp);
            this.Controls.Add(this.chkShowVerbose);
            this.Controls.Add(this.chkPlaySoundOnIPChange);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkAllowMultipleInstances);
            this.Controls.Add(this.chkHideDialogOnClose);
            this.Controls.Add(this.chkStartOnBoot);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IPSwitcher Options";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numExternalAppWaitSeconds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkStartOnBoot;
        private System.Windows.Forms.CheckBox chkHideDialogOnClose;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkPlaySoundOnIPChange;
        private System.Windows.Forms.CheckBox chkShowSelectSettingOnCardUp;
        private System.Windows.Forms.CheckBox chkShowSelectSettingIgnoreWireless;
        private System.Windows.Forms.CheckBox chkShowVerbose;
        private System.Windows.Forms.CheckBox chkCallExternalAppOnIPChange;
        private System.Windows.Forms.CheckBox chkCallExternalAppOnStartup;
        private System.Windows.Forms.TextBox txtExternalApp;
        private System.Windows.Forms.TextBox txtExternalAppParameters;
        private System.Windows.Forms.Label lblExternalApp;
        private System.Windows.Forms.Label lblExternalAppParameters;
        private System.Windows.Forms.Label lblExternalAppOptional;
        private System.Windows.Forms.Button btnBrowseExternalApp;
        private System.Windows.Forms.NumericUpDown numExternalAppWaitSeconds;
        private System.Windows.Forms.Label lblExternalAppWait2;
        private System.Windows.Forms.Label lblExternalAppWait1;
        private System.Windows.Forms.CheckBox chkHideNetworkCards;
        private System.Windows.Forms.TextBox txtHideNetworkCardWords;
        private System.Windows.Forms.CheckBox chkAllowMultipleInstances;
    }
}
