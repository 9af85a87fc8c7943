/*
 * Opens the URL given as the first argument in a browser and keeps running until that browser
 * ends. The browser command is the second argument if there is one, or else the registry's default
 * http open command. That command is split into an executable and its arguments. The URL replaces
 * %1, or is appended if there is no %1. Errors appear in a message box.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Lorronex.Vs.Php.BrowserLauncher
{
	public class Launcher 
	{
		public Launcher()
		{
		}

		[STAThread]
		static void Main(string[] args) 
		{			
			try
			{
				if (args.Length < 1) 
				{
					return;
				}
								
				
				string browser;
				string arguments = "";
				if (args.Length == 2)
				{
					
					browser = args[1];
				}
				else
				{
					RegistryKey browserKey = Registry.ClassesRoot.OpenSubKey("http\\shell\\open\\command");	
					browser = (string)browserKey.GetValue(null);
				}

				// A quoted command such as "C:\b\x.exe" -n %1 gives browser C:\b\x.exe and
				// arguments " -n %1". An unquoted command is split at the first space.
				if (browser[0] == '\"')
				{
					int end = browser.IndexOf('\"', 1);
					if (end == -1)
						throw new Exception("Invalid command: " + browser);
					arguments = browser.Substring(end + 1);
					browser = browser.Substring(1, end - 1);
				}
				else
				{

					int nargs = browser.IndexOf(' ');
				
					if(nargs > -1)
					{
						arguments = browser.Substring(nargs+1);
						browser = browser.Substring(0,nargs);
					}

				}				

				if (arguments.IndexOf("%1", 0) >= 0)
				{
					arguments = arguments.Replace("%1", args[0]);
				}
				else
				{
					arguments = arguments + " " + args[0];
				}

				Process p = new Process();
				p.StartInfo = new ProcessStartInfo(browser,arguments);
				
				DateTime startTime = DateTime.Now;
				p.Start();
				p.WaitForExit();

				TimeSpan elapsed = p.ExitTime.Subtract(startTime);
					
				// A fast exit is taken to mean the URL went to a browser that was already running,
				// so the wait moves to that browser, except for iexplore.
				if (elapsed.TotalSeconds < 10.0)
				{
					int pathsep = browser.LastIndexOf('\\');
					int ext = browser.LastIndexOf('.');					
					if (ext <= pathsep)
						ext = browser.Length;
					// For C:\b\x.exe, pathsep is 4 and ext is 8, which gives command "x". If there
					// is no dot after the last backslash, ext becomes the length.
					string command = browser.Substring(pathsep + 1, ext - pathsep - 1);

					if (command.ToLower() == "iexplore")
						return;

					Process[] realBrowser = Process.GetProcessesByName(command);

					if (realBrowser.Length == 0)
					{
						return;
					}
					realBrowser[0].WaitForExit();
				}
			}
			catch(Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message,"VS.Php", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
	}
}
