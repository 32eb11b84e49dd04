/*
 * Starts a game whose config version matches and checks that the main page shows the version and
 * the HOT files are downloaded. The files are then deleted, and CheckUpdate must fetch them again
 * in under a second.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void SameVersionDownloadsTheUpdateFilesAndShowsTheMainPage()
	{
		using (Session s = new Session())
		{
			Assert.Contains("MainGUI/Main/Version \"Ver. 1.0.1\"", s.Show());
			Assert.True(File.Exists(Path.Combine(s.data, "HOT_background_001.png")));
			// Deleting the files makes CheckUpdate download them again.
			foreach (string file in Directory.GetFiles(s.data, "HOT_*")) File.Delete(file);
			Stopwatch watch = Stopwatch.StartNew();
			s.Run("send \"Main Camera\" CheckUpdate", "wait 0.1");
			Assert.True(watch.ElapsedMilliseconds < 1000);
			Assert.True(File.Exists(Path.Combine(s.data, "HOT_background_001.png")));
		}
	}
}
