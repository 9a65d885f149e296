/*
 * Installs the program for the current user by downloading a zip archive, checking it and
 * unpacking it under the local application data folder. The Install click handler picks the live
 * source, or the test source if Shift is held and the user confirms. It stores the URL, install
 * folder and zip path in fields, then starts an asynchronous download. Progress events update the
 * bar and label. The completion handler tests the archive, replaces any existing install folder,
 * extracts the files, deletes the zip, writes shortcuts, offers to launch the program and exits.
 * Failures re-enable the Install button for another try.
 */
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace GreenPower
{
	public partial class InstallerForm : Form
	{

		/// <summary>
		/// This is appended to the local application data path, so it starts and ends with a
		/// backslash; createShortcut relies on the trailing one when it appends the executable
		/// name.
		/// </summary>
		public const string installDir = "\\Seltelix Group\\GreenPower 6\\";
		public const string liveDownloadURL = "http://downloads.example/GreenPower6.zip";
		public const string testDownloadURL = "http://downloads-dev.example/GreenPower6.zip";

		/// <summary>
		/// These three fields are set in InstallButton_Click and read later by the completion
		/// handler and the shortcut writers.
		/// </summary>
		public string downloadURL;
		public string zipFile;
		public string installPath;

		public InstallerForm()
		{
			InitializeComponent();
		}
		private void InstallerForm_Load(object sender, EventArgs e)
		{
			// This matches the 0–100 range of ProgressPercentage reported by the download events.
			MainProgressBar.Maximum = 100;
			MainProgressBar.Step = 1;
		}
		private void InstallButton_Click(object sender, EventArgs e)
		{

			try
			{

				// make sure GreenPower isn't running
				System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("GreenPower");
				// Returns early, with the button still enabled, if any process of that name is
				// found.
				if (processes.Length > 0)
				{
					MessageBox.Show("Please close all running instances of GreenPower before continuing.");
					return;
				}

				// check Shift to download dev version
				bool inDevelopmentMode = false;
				// The equality test means Shift alone; Shift together with Ctrl or Alt does not
				// offer the test version.
				if (ModifierKeys == Keys.Shift)
				{
					if (MessageBox.Show("Install development test version?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
						inDevelopmentMode = true;
				}

				// determine install folder
				string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				installPath = localAppDataPath + installDir;
				if (inDevelopmentMode)
				{
					this.downloadURL = testDownloadURL;
					installPath = localAppDataPath + @"\Corsi Group\GreenPower 6 Dev" + "\\";
				}
				else
					this.downloadURL = liveDownloadURL;

				// Only the completion handler re-enables the button, and only on failure, so a
				// second click cannot start another download meanwhile.
				this.InstallButton.Enabled = false;
				using (var client = new WebClient())
				{
					// The zip is saved beside the installer executable under the URL's file name,
					// for example GreenPower6.zip.
					this.zipFile = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + Path.GetFileName(this.downloadURL);
					client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(c_DownloadFileCompleted);
					client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(c_DownloadProgressChanged);
					// The call returns at once, so this catch sees only errors raised before the
					// transfer starts; later errors reach c_DownloadFileCompleted.
					client.DownloadFileAsync(new Uri(this.downloadURL), this.zipFile);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to install GreenPower 6 at this time.  Please try again. Error: " + ex.Message + ", " + ex.InnerException);
			}
		}

		void c_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			MainProgressBar.Value = e.ProgressPercentage;
			MessageLabel.BeginInvoke((Action)(() => { MessageLabel.Text = "Downloading..." + e.ProgressPercentage.ToString() + "%"; }));
		}
		void c_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{

			try
			{

				// keep the existing installation if the download failed
				if (e.Error != null || e.Cancelled)
				{
					MessageBox.Show("Unable to download GreenPower 6 at this time.  Please try again." + (e.Error != null ? " Error: " + e.Error.Message : ""));
					InstallButton.Enabled = true;
					return;
				}

				// keep the existing installation if the zip is damaged
				using (ZipFile zip = new ZipFile(this.zipFile))
				{
					// Passing true tests entry data as well; a failure jumps to the catch before
					// any existing files are touched.
					if (!zip.TestArchive(true))
						throw new ZipException("The downloaded file is damaged");
				}

				// remove existing installation
				if (Directory.Exists(installPath))
				{
					MessageLabel.BeginInvoke((Action)(() => { MessageLabel.Text = "Removing existing installation..."; }));
					// Deleting and then recreating the folder leaves an empty target; if the
					// folder did not exist, it is not created here.
					Directory.Delete(installPath, true);
					Directory.CreateDirectory(installPath);
				}

				// extract zip
				MessageLabel.BeginInvoke((Action)(() => { MessageLabel.Text = "Extracting..."; }));
				FastZip fastZip = new FastZip();
				// A null file filter extracts every entry.
				fastZip.ExtractZip(this.zipFile, installPath, null);

				// remove zip
				File.Delete(zipFile);

				// Create desktop, start menu, and programs menu launchers.
				createShortcuts();
				MessageLabel.BeginInvoke((Action)(() => { MessageLabel.Text = "Installation complete!"; }));
				if (MessageBox.Show("Would you like to run GreenPower 6?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
					System.Diagnostics.Process.Start(installPath + "\\" + "GreenPower.exe");
				// The installer exits whether or not the user chose to launch the program.
				Application.Exit();


			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to install GreenPower 6 at this time.  Please try again. Error: " + ex.Message  + ", " + ex.InnerException);
				InstallButton.Enabled = true;
			}
		}

		private void CancelInstallerButton_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		private void createShortcuts()
		{

			// Create desktop launcher.
			var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			var startMenuPath = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
			var userProgramsPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);

			// The shortcut name is the last folder of installPath, so "...\GreenPower 6\" gives
			// "GreenPower 6".
			createShortcut(desktopPath, new System.IO.DirectoryInfo(installPath).Name);
			createShortcut(startMenuPath, new System.IO.DirectoryInfo(installPath).Name);
			createShortcut(userProgramsPath, new System.IO.DirectoryInfo(installPath).Name);
		}
		private void createShortcut(string shortCutLocation, string shortCutName)
		{
			// Writes an Internet Shortcut file, overwriting any existing file of the same name.
			using (StreamWriter writer = new StreamWriter(shortCutLocation + "\\" + shortCutName + ".url"))
			{
				string app = installPath + "GreenPower.exe";
				writer.WriteLine("[InternetShortcut]");
				writer.WriteLine("URL=file:///" + app);
				writer.WriteLine("IconIndex=0");
				string icon = app.Replace('\\', '/');
				writer.WriteLine("IconFile=" + icon);
				writer.Flush();
			}
		}


	}

}
