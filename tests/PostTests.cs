using HutongGames.PlayMaker.Actions;
using Xunit;

namespace Tests
{
	public class PostTests : ActionTest
	{
		static facebookPostToTimeLine Post()
		{
			return new facebookPostToTimeLine { message = "I scored 120!", imgURL = "http://example.test/p.png", success = Success, failed = Failed, cancelled = Cancelled };
		}

		[Fact]
		public void PostToTimeline()
		{
			LogIn();
			Assert.Equal("success", Run(Post()));
			var post = Assert.Single(FB.Posts);
			Assert.Equal("I scored 120!", post.Caption);
			Assert.Equal("http://example.test/p.png", post.Picture);
			// The link is expected to be built from FB.AppId and the logged-in user id 1001.
			Assert.Equal("http://apps.facebook.com/480361/?challenge_brag=1001", post.Link);
		}

		[Fact]
		public void PostReportsCancelAndNoConnection()
		{
			LogIn();
			FB.Cancel = true;
			Assert.Equal("cancelled", Run(Post()));
			// Cancel stays true, but NoConnection is checked first. Feed adds a post only past
			// Closed, so neither run leaves one.
			FB.NoConnection = true;
			Assert.Equal("failed", Run(Post()));
			Assert.Empty(FB.Posts);
		}
	}
}
