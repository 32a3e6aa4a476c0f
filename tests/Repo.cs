using System;
using System.Diagnostics;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Priveren.Tests
{
	/// <summary>Paths of the checkout and a runner for its programs.</summary>
	internal static class Repo
	{
		/// <summary>The checkout's root: the folder that holds the solution.</summary>
		public static readonly string Root = FindRoot();

		private static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "PriverenWebClient.sln")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		/// <summary>Runs a program under Mono with the hosts' environment; returns its exit code and output.</summary>
		public static int Run(string exe, string args, out string output)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			info.EnvironmentVariables["ODBCINI"] = Path.Combine(Root, "data", "odbc.ini");
			info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Root, "data", "registry");
			using (Process p = Process.Start(info))
			{
				output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode;
			}
		}
	}
}
