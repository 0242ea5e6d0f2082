// Example: the installer host's part for mpoView.Installer, and no more. An installer hands the
// custom action pn, pv and dir; Mono's installutil does not split "/pn=value" arguments, so this
// host puts name=value arguments into the InstallContext itself, then runs Install or Uninstall.
// usage: mono InstallerHost.exe install|uninstall pn=mpoView pv=1.2,beta 'dir=C:\App\'
using System;
using System.Collections;
using System.Configuration.Install;
using Microsoft.Win32;

static class InstallerHost
{
	static void Main(string[] args)
	{
		mpoView.Installer installer = new mpoView.Installer();
		installer.Context = new InstallContext();
		for (int i = 1; i < args.Length; i++)
		{
			int eq = args[i].IndexOf('=');
			installer.Context.Parameters[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
		}
		if (args[0] == "uninstall")
			installer.Uninstall(new Hashtable());
		else
			installer.Install(new Hashtable());

		RegistryKey ext = Registry.ClassesRoot.OpenSubKey(".mpo");
		Console.WriteLine(ext == null ? @"HKCR\.mpo: none" : @"HKCR\.mpo = " + ext.GetValue("") + ", App = " + ext.GetValue("App"));
	}
}
