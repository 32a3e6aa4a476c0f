using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Priveren.Tests
{
	/// <summary>Paths of the checkout and a runner for its programs.</summary>
	internal static class Repo
	{
		/// <summary>The checkout's root: the folder that holds the solution.</summary>
		public static readonly string Root = FindRoot();

		/// <summary>
		/// Runs before any test: the IMail stand-in finds the domain in the project's registry, and, since
		/// Mono's System.Web turns the configuration to a web site's at its first use, the test's App.config is kept.
		/// </summary>
		[ModuleInitializer]
		internal static void Initialize()
		{
			// Only set when absent, so an outer environment can point the registry elsewhere.
			if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "data", "registry"));
			// ConfigurationManager keeps its configuration in this private static field; it is
			// read before System.Web's first use and written back after it.
			FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
			object config = system.GetValue(null);
			// The request is built only for the side effect of that first use; the object itself
			// is not kept.
			new HttpRequest("", "http://127.0.0.1/", "");
			system.SetValue(null, config);
		}

		private static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the output folder until the solution file is found; returns null when
			// none is.
			while (dir != null && !File.Exists(Path.Combine(dir, "PriverenWebClient.sln")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		/// <summary>Runs a program under Mono with the hosts' environment; returns its exit code and output.</summary>
		public static int Run(string exe, string args, out string output)
		{
			// The program path is quoted so a path with spaces stays one argument; args are passed
			// as given.
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			// ODBCINI makes the DSN of the program resolve from the checkout's odbc.ini.
			info.EnvironmentVariables["ODBCINI"] = Path.Combine(Root, "data", "odbc.ini");
			info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Root, "data", "registry");
			using (Process p = Process.Start(info))
			{
				// Standard output is read in full before standard error, and the two are joined in
				// that order.
				output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode;
			}
		}
	}
}

namespace System.Runtime.CompilerServices
{
	/// <summary>Marks a method the runtime calls when the module loads (not in .NET Framework 4.8 itself).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
