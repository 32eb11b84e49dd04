using Xunit;

public class StartTests
{
	[Fact]
	public void SameVersionDownloadsTheUpdateFilesAndShowsTheMainPage()
	{
		using (Session s = new Session())
		{
			Assert.Contains("MainGUI/Main/Version \"Ver. 1.0.1\"", s.Show());
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(s.data, "HOT_background_001.png")));
		}
	}
}
