using System.IO;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>wgscvt, the aliases importer, run as a user runs it.</summary>
	public class WgscvtTests
	{
		private static readonly string Exe = Path.Combine(Repo.Root, "009_wgscvt", "bin", "Debug", "net48", "wgscvt.exe");

		[Fact]
		public void UnknownOptionExitsMinusOne()
		{
			string output;
			Assert.Equal(255, Repo.Run(Exe, "/bogus", out output));
		}
	}
}
