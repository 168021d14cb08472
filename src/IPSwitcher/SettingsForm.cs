/*
 * Shows IPSwitcher's options: on load it reads values from the XML settings file into the
 * controls, and on OK it writes them back. The start-on-boot option is not stored in that file; it
 * comes from, and is applied to, a shortcut in the user's Startup folder. EnableButtons enables
 * dependent controls only while the checkbox they depend on is checked, and it runs after loading
 * and on each relevant checkbox change. The static settingsFile is shared by every instance and is
 * read at load, at OK and when creating the startup shortcut.
 */
using System;
using System.Security.Policy;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Management;

namespace IPSwitcher
{
	public partial class SettingsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shortcut file name; it is joined with the Startup folder when the shortcut is checked
		/// for, created and deleted.
		/// </summary>
		public const string sShortcut = "IP Switcher.lnk";

		public SettingsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Empty by default; CreateStartupShortcut compares a non-empty value with the default
		/// settings file name.
		/// </summary>
		public static string settingsFile = "";

		private void SettingsForm_Load(object sender, System.EventArgs e)
		{
			// Flags are stored as "1" or "0", and any other stored text loads as unchecked; sound,
			// ignore-wireless and hide-cards default to checked.
			XMLSettings xml = new XMLSettings(settingsFile, null, true);

			chkHideDialogOnClose.Checked        = (xml.ReadValue("IPSwitcher", "HideOnClose", "0") == "1");
			chkAllowMultipleInstances.Checked   = (xml.ReadValue("IPSwitcher", "AllowMultipleInstances", "0") == "1");
			chkPlaySoundOnIPChange.Checked      = (xml.ReadValue("IPSwitcher", "PlaySoundOnIPChange", "1") == "1");
			chkShowSelectSettingOnCardUp.Checked      = (xml.ReadValue("IPSwitcher", "ShowSelectSettingOnCardConnect", "0") == "1");
			chkShowSelectSettingIgnoreWireless.Checked = (xml.ReadValue("IPSwitcher", "ShowSelectSettingIgnoreWireless", "1") == "1");
			chkCallExternalAppOnIPChange.Checked = (xml.ReadValue("IPSwitcher", "CallExternalAppOnIPChange", "0") == "1");
			chkCallExternalAppOnStartup.Checked = (xml.ReadValue("IPSwitcher", "CallExternalAppOnStartup", "0") == "1");
			txtExternalApp.Text                 = xml.ReadValue("IPSwitcher", "CallExternalAppLocation","");
			txtExternalAppParameters.Text       = xml.ReadValue("IPSwitcher", "CallExternalAppParameters","");
			// The control only accepts 5 to 60, so the stored number has to lie in that range to
			// be assigned.
			numExternalAppWaitSeconds.Value     = xml.ReadValueInt("IPSwitcher", "CallExternalAppWaitSeconds",5);
			chkShowVerbose.Checked			    = (xml.ReadValue("IPSwitcher", "Verbose", "0") == "1");
			// Reflects whether the shortcut file exists now, not any stored value.
			chkStartOnBoot.Checked              = ExistsStartupShortcut();
			chkHideNetworkCards.Checked			= (xml.ReadValue("IPSwitcher", "HideNetworkCard","1" )=="1");
			txtHideNetworkCardWords.Text		= xml.ReadValue("IPSwitcher", "HideNetworkCardWords", "Virtual");

			// Setting Checked above only raises CheckedChanged when the value changes, so this
			// call syncs enabled states even if nothing changed.
			EnableButtons();
		}

		internal static bool ExistsStartupShortcut()
		{
			try 
			{
				// Any failure resolving or checking the path is reported as no shortcut.
				return File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup),sShortcut));
			}
			catch 
			{
				return false;
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try 
			{
				Cursor = Cursors.WaitCursor;
				XMLSettings xml = new XMLSettings(settingsFile, null, true);

				xml.WriteValue("IPSwitcher", "HideOnClose", (chkHideDialogOnClose.Checked ? "1" : "0"));
				xml.WriteValue("IPSwitcher", "AllowMultipleInstances", (chkAllowMultipleInstances.Checked ? "1" : "0"));
				xml.WriteValue("IPSwitcher", "PlaySoundOnIPChange", (chkPlaySoundOnIPChange.Checked ? "1" : "0"));
				xml.WriteValue("IPSwitcher", "ShowSelectSettingOnCardConnect",(chkShowSelectSettingOnCardUp.Checked ? "1" : "0" ));
				xml.WriteValue("IPSwitcher", "ShowSelectSettingIgnoreWireless",(chkShowSelectSettingIgnoreWireless.Checked ? "1" : "0" ));
				xml.WriteValue("IPSwitcher", "Verbose",(chkShowVerbose.Checked ? "1" : "0" ));
				xml.WriteValue("IPSwitcher", "CallExternalAppOnIPChange", (chkCallExternalAppOnIPChange.Checked ? "1" : "0" ));
				xml.WriteValue("IPSwitcher", "CallExternalAppOnStartup", (chkCallExternalAppOnStartup.Checked ? "1" : "0" ));
				xml.WriteValue("IPSwitcher", "CallExternalAppLocation", txtExternalApp.Text);
				xml.WriteValue("IPSwitcher", "CallExternalAppParameters", txtExternalAppParameters.Text);
				xml.WriteValue("IPSwitcher", "CallExternalAppWaitSeconds", numExternalAppWaitSeconds.Value.ToString());
				xml.WriteValue("IPSwitcher", "HideNetworkCard", (chkHideNetworkCards.Checked ? "1" : "0" ));
				xml.WriteValue("IPSwitcher", "HideNetworkCardWords", txtHideNetworkCardWords.Text);

				// The shortcut is created or deleted only when its presence differs from the
				// checkbox, so an unchanged option touches no files.
				if (ExistsStartupShortcut() == false)
				{
					if (chkStartOnBoot.Checked)
						CreateStartupShortcut(false);
				}
				else
				{
					if (chkStartOnBoot.Checked == false)
					{
						File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup),sShortcut));
					}		
				}
				

				// An exception above skips these two lines, so the dialog stays open with the
				// error shown.
				this.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message,"IPSwitcher",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
			finally 
			{
				// Restores the cursor on both the success and the error path.
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// bSilent skips the settings-file prompt. Errors reach the caller, which shows them and
		/// keeps its dialog open.
		/// </summary>
		internal static void CreateStartupShortcut(bool bSilent)
		{
			try 
			{
				//create startup shortcut
				
				IWshRuntimeLibrary.IWshShortcut shortCut = null;

				string sStartup = Environment.GetFolderPath(Environment.SpecialFolder.Startup);

				// Both branches create the same shell class and differ only in the declared type
				// of the variable.
				if (Environment.Is64BitOperatingSystem)
				{
					//64 bit operating system
					IWshRuntimeLibrary.IWshShell3 shell = new IWshRuntimeLibrary.WshShellClass();
					shortCut = shell.CreateShortcut(Path.Combine(sStartup,sShortcut)) as IWshRuntimeLibrary.IWshShortcut;
				}
				else
				{
					IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();
					shortCut = shell.CreateShortcut(Path.Combine(sStartup,sShortcut)) as IWshRuntimeLibrary.IWshShortcut;
				}

				// The shortcut starts the program with /hide.
				shortCut.Arguments = "/hide";

				// A null file name yields the default settings file, so the prompt appears only
				// for a custom file that differs from it, and never when bSilent is true.
				XMLSettings xml = new XMLSettings(null, null, true);
				if (string.IsNullOrEmpty(settingsFile) == false && bSilent==false)
				{
					if (xml.GetFilename() != settingsFile)
					{
						DialogResult result = MessageBox.Show("User defined settings file is defined!\r\n\r\nUse this settings file also on boot?","IPSwitcher",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning);
						if (result == DialogResult.Yes)
						{
							// Yes gives arguments such as /hide "/SettingsFile:C:\a.xml", quoted
							// as one argument.
							shortCut.Arguments += " " + @"""/SettingsFile:" + settingsFile + @"""";
						}
						else if (result != DialogResult.No)
						{
							// Cancel returns before Save, so no shortcut is written, yet
							// btnOk_Click still closes the dialog with OK.
							return;
						}
					}
				}
				
				shortCut.Description = "Start IPSwitcher on PC boot";
				
				// Points the shortcut at the running assembly's file.
				shortCut.TargetPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
				shortCut.Save();
			}
			catch 
			{
				// Rethrows unchanged so the caller decides how to report the error.
				throw;
			}
		}

		/// <summary>
		/// Shared CheckedChanged handler for the card-connect and both external-app checkboxes.
		/// </summary>
		private void chkShowSelectSettingOnCardUp_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void EnableButtons()
		{
			chkShowSelectSettingIgnoreWireless.Enabled = chkShowSelectSettingOnCardUp.Checked;
			// The external app path, parameters and wait time are editable when either trigger is
			// checked.
			bool bEnableApp = (chkCallExternalAppOnIPChange.Checked || chkCallExternalAppOnStartup.Checked);
			lblExternalApp.Enabled = bEnableApp;
			txtExternalApp.Enabled = bEnableApp;
			btnBrowseExternalApp.Enabled = bEnableApp;
			lblExternalAppParameters.Enabled = bEnableApp;
			txtExternalAppParameters.Enabled = bEnableApp;
			lblExternalAppOptional.Enabled = bEnableApp;
			lblExternalAppWait1.Enabled = bEnableApp;
			numExternalAppWaitSeconds.Enabled = bEnableApp;
			lblExternalAppWait2.Enabled = bEnableApp;

			txtHideNetworkCardWords.Enabled = chkHideNetworkCards.Checked;
		}

		private void btnBrowseExternalApp_Click(object sender, System.EventArgs e)
		{
			try 
			{
				string sFilename = txtExternalApp.Text;

				OpenFileDialog dlg = new OpenFileDialog();
				dlg.CheckPathExists = true;
				dlg.CheckFileExists = true;
				if (string.IsNullOrEmpty(sFilename) == false)
				{
					// Preselects the current file and its folder; with an empty box the dialog
					// opens in Program Files.
					dlg.FileName = Path.GetFileName(sFilename);
					dlg.InitialDirectory = Path.GetDirectoryName(sFilename);
				}
				else
				{
					dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				}
				dlg.Filter = "All files (*.*)|*.*";
				dlg.Title = "Select external application";
				// Cancelling leaves the text box unchanged.
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					sFilename = dlg.FileName;
					txtExternalApp.Text = sFilename;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message,"IPSwitcher",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
		}

		private void chkHideNetworkCards_CheckedChanged(object sender, System.EventArgs e)
		{
			// Enables the word list only while hiding cards is checked.
			EnableButtons();
		}
	}
}
