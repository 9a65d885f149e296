// Stand-in for GreenPower.exe, the program that the installer installs and offers to run:
// it says that it started and from where, in the console and in GreenPower.log beside it, and ends.
using System;
using System.IO;

namespace GreenPower
{
	static class Program
	{
		static void Main()
		{
			// the installer starts it by a path with backslashes, which Mono reads as plain characters
			string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
			string message = "GreenPower (" + File.ReadAllText(Path.Combine(folder, "channel.txt")).Trim() + ") started from " + folder;
			Console.WriteLine(message);
			File.AppendAllText(Path.Combine(folder, "GreenPower.log"), message + Environment.NewLine);
		}
	}
}
