/*
 * Tests that drive the installer form through a real Windows Forms message loop. A class fixture
 * starts the download server once and stops it when the class's tests end. Each test instance gets
 * a fresh temporary root, points the XDG data and desktop folders there, and sends web requests
 * through the server as a proxy. The tests then check the install folders, the shortcut and the
 * log under that root. Run clicks a button and answers message boxes from a timer, and the tests
 * then check the recorded box texts, files and controls. Parallel runs are disabled because
 * environment variables, the default proxy, the zip file beside the executable and the message
 * loop are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using GreenPower;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GreenPowerInstaller.Tests
{
	// Runs the stand-in download server (stubs/server.py) on a free loopback port for the tests' time.
	public class DownloadServer : IDisposable
	{
		/// <summary>
		/// Killed in Dispose and not waited for.
		/// </summary>
		public readonly Process Server;
		public readonly string Proxy;

		public DownloadServer()
		{
			// The script lies four folders above the test output folder.
			string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "server.py");
			Server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" 0") { UseShellExecute = false, RedirectStandardOutput = true });
			string line = Server.StandardOutput.ReadLine();
			Proxy = "http://127.0.0.1:" + line.Substring(line.LastIndexOf(':') + 1);
		}

		public void Dispose()
		{
			Server.Kill();
		}
	}

	public class InstallerFormTests : IClassFixture<DownloadServer>, IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "greenpower-test-" + Guid.NewGuid().ToString("N"));
		readonly string livePath, devPath, desktopPath, zipFile;
		/// <summary>
		/// Texts of the answered message boxes, in the order they were answered.
		/// </summary>
		readonly List<string> shown = new List<string>();
		/// <summary>
		/// True only when the timer, not the program, ended the message loop.
		/// </summary>
		bool stillOpen;

		public InstallerFormTests(DownloadServer server)
		{
			livePath = Path.Combine(root, "Seltelix Group", "GreenPower 6");
			devPath = Path.Combine(root, "Corsi Group", "GreenPower 6 Dev");
			desktopPath = Path.Combine(root, "Desktop");
			zipFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "GreenPower6.zip");
			Directory.CreateDirectory(desktopPath);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktopPath);
			// Set on every construction because some tests replace the process-wide proxy.
			WebRequest.DefaultWebProxy = new WebProxy(server.Proxy);
		}

		public void Dispose()
		{
			Directory.Delete(root, true);
		}

		// Runs the form as Program.Main does. A timer calls before, then clicks the named button, then answers
		// each message box in turn once no key is held (its text is kept in shown). Once all are answered, or
		// after 30 s, it ends the run (stillOpen) if the program has not ended by itself.
		// Returns the form's controls by name.
		Dictionary<string, Control> Run(string button, Action<InstallerForm> before, params string[] answers)
		{
			var form = new InstallerForm();
			// Holds only top-level controls, collected before the loop starts; ToDictionary throws
			// on two controls with the same name.
			Dictionary<string, Control> controls = form.Controls.Cast<Control>().ToDictionary(c => c.Name);
			// A Windows Forms timer ticks on the UI thread every 100 ms, so tick 3 is about 0.3 s,
			// tick 6 about 0.6 s and tick 300 about 30 s.
			var timer = new Timer { Interval = 100 };
			int ticks = 0;
			timer.Tick += (sender, e) =>
			{
				ticks++;
				// Finds an open message box by its runtime type name.
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (ticks == 3 && before != null)
					before(form);
				else if (ticks == 6)
					form.BeginInvoke((Action)((Button)controls[button]).PerformClick);
				else if (box != null && ticks > 300)
					box.Close();
				else if (box != null && shown.Count < answers.Length)
				{
					// Mnemonic ampersands are dropped, so "&Yes" matches "Yes"; a box without the
					// expected button is left open until the 30 s limit.
					Button answer = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == answers[shown.Count]);
					// Waiting while a modifier key is held keeps a held Shift from reaching the
					// answer click.
					if (answer == null || Control.ModifierKeys != Keys.None)
						return;
					// Reads the box text from its private field by reflection.
					shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
					answer.PerformClick();
				}
				else if (ticks > 6 && box == null && (shown.Count == answers.Length || ticks > 300))
				{
					stillOpen = true;
					Application.Exit();
				}
			};
			timer.Start();
			Application.Run(form);
			timer.Dispose();
			return controls;
		}

		[Fact]
		public void OpensTheInstallerWindow()
		{
			using (var form = new InstallerForm())
			{
				form.Show();
				Application.DoEvents();
				Assert.True(form.Visible);
				Assert.Equal("Install GreenPower 6", form.Text);
				Assert.NotNull(((PictureBox)form.Controls["pictureBox1"]).Image);
				Assert.IsType<Icon>(new System.ComponentModel.ComponentResourceManager(typeof(InstallerForm)).GetObject("$this.Icon"));
				Assert.Equal("GreenPower 6 Installer", form.Controls["MessageLabel"].Text);
				Assert.Equal("Install Latest Version", form.Controls["InstallButton"].Text);
				Assert.Equal("Cancel", form.Controls["CancelInstallerButton"].Text);
			}
		}

		[Fact]
		public void CancelEndsTheProgram()
		{
			Run("CancelInstallerButton", null);
			// Cancel must end the loop by itself, with no message box.
			Assert.False(stillOpen);
			Assert.Empty(shown);
		}

		[Fact]
		public void InstallsTheLatestVersionAndRunsIt()
		{
			Directory.CreateDirectory(livePath);
			// A file from a previous install, which must be gone once the new version is in place.
			File.WriteAllText(Path.Combine(livePath, "old.txt"), "old");
			var controls = Run("InstallButton", null, "Yes");
			Assert.Equal(new[] { "Would you like to run GreenPower 6?" }, shown);
			Assert.Equal("Installation complete!", controls["MessageLabel"].Text);
			Assert.False(File.Exists(Path.Combine(livePath, "old.txt")));
			Assert.Equal("live", File.ReadAllText(Path.Combine(livePath, "channel.txt")).Trim());
			Assert.False(File.Exists(zipFile));
			string[] shortcut = File.ReadAllLines(Path.Combine(desktopPath, "GreenPower 6.url"));
			// Backslashes are turned into slashes so the path compares the same way on each
			// platform.
			Assert.Equal("URL=file:///" + Path.Combine(livePath, "GreenPower.exe"), shortcut[1].Replace('\\', '/'));
			string log = Path.Combine(livePath, "GreenPower.log");
			// Waits up to 10 s (100 × 100 ms) for the launched program to write its log.
			for (int i = 0; i < 100 && !File.Exists(log); i++)
				System.Threading.Thread.Sleep(100);
			Assert.Contains("started from " + livePath, File.ReadAllText(log));
			// Lets the launched programs exit before Dispose deletes their folder.
			foreach (Process process in Process.GetProcessesByName("GreenPower"))
				process.WaitForExit();
		}

		[Fact]
		public void ShiftInstallsTheDevelopmentTestVersion()
		{
			try
			{
				Run("InstallButton", form =>
				{
					// Moves the pointer onto the form and holds Shift for 2 s, which covers the
					// click at tick 6, about 0.3 s later.
					Point middle = form.PointToScreen(new Point(form.ClientSize.Width / 2, 60));
					Process.Start("xdotool", "mousemove " + middle.X + " " + middle.Y + " keydown shift sleep 2 keyup shift");
				}, "Yes", "No");
			}
			finally
			{
				// Releases Shift even if Run throws, so it does not stay held for later tests.
				Process.Start("xdotool", "keyup shift").WaitForExit();
			}
			Assert.Equal(new[] { "Install development test version?", "Would you like to run GreenPower 6?" }, shown);
			Assert.Equal("dev", File.ReadAllText(Path.Combine(devPath, "channel.txt")).Trim());
			Assert.False(Directory.Exists(livePath));
		}

		[Fact]
		public void RefusesWhileGreenPowerRuns()
		{
			string copy = Path.Combine(root, "GreenPower");
			// A copy of sleep named GreenPower shows up as a running process of that name for 60
			// s.
			File.Copy("/bin/sleep", copy);
			Process.Start("chmod", "+x \"" + copy + "\"").WaitForExit();
			using (Process running = Process.Start(copy, "60"))
			{
				try
				{
					var controls = Run("InstallButton", null, "OK");
					Assert.Equal(new[] { "Please close all running instances of GreenPower before continuing." }, shown);
					// The install button must be usable again after the refusal.
					Assert.True(controls["InstallButton"].Enabled);
				}
				finally
				{
					running.Kill();
					running.WaitForExit();
				}
			}
			// Nothing is downloaded or installed while the process runs.
			Assert.False(File.Exists(zipFile));
			Assert.False(Directory.Exists(livePath));
		}

		[Fact]
		public void KeepsTheInstallationWhenTheDownloadFails()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// The port was free a moment ago and nothing listens on it now, so connections to it
			// fail.
			int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + closedPort);
			Directory.CreateDirectory(livePath);
			File.WriteAllText(Path.Combine(livePath, "old.txt"), "old");
			var controls = Run("InstallButton", null, "OK");
			// Assert.Single also requires that exactly one box was shown.
			Assert.StartsWith("Unable to download GreenPower 6 at this time.", Assert.Single(shown));
			Assert.True(controls["InstallButton"].Enabled);
			Assert.True(File.Exists(Path.Combine(livePath, "old.txt")));
		}

		[Fact]
		public void KeepsTheInstallationWhenTheArchiveIsDamaged()
		{
			// a server that answers the download with a file that is no zip
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// Accepts one connection only; a single Read of up to 4096 bytes takes the request,
			// and the 9-byte body matches Content-Length 9.
			listener.BeginAcceptTcpClient(result =>
			{
				using (TcpClient client = listener.EndAcceptTcpClient(result))
				{
					NetworkStream stream = client.GetStream();
					stream.Read(new byte[4096], 0, 4096);
					byte[] response = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 9\r\n\r\nnot a zip");
					stream.Write(response, 0, response.Length);
				}
			}, null);
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			Directory.CreateDirectory(livePath);
			File.WriteAllText(Path.Combine(livePath, "old.txt"), "old");
			Run("InstallButton", null, "OK");
			listener.Stop();
			// Removes any downloaded file so later tests start without it; File.Delete does
			// nothing when the file is absent.
			File.Delete(zipFile);
			Assert.StartsWith("Unable to install GreenPower 6 at this time.", Assert.Single(shown));
			Assert.True(File.Exists(Path.Combine(livePath, "old.txt")));
		}

		[Fact]
		public void ReportsAFailureWhileInstalling()
		{
			// With the desktop folder gone, placing the shortcut is expected to fail and produce
			// the install error.
			Directory.Delete(desktopPath);
			Run("InstallButton", null, "OK");
			Assert.StartsWith("Unable to install GreenPower 6 at this time.", Assert.Single(shown));
		}
	}
}
