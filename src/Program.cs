/*
 * Shows the installer window and runs its message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace GreenPower
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new InstallerForm());
		}
	}
}
