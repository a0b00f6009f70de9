using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Xunit;

namespace Tests
{
	public class LoginTests : ActionTest
	{
		static facebookLogginRequest Request(string askFor)
		{
			// The events are named as ActionTest's target states, so Run returns these names.
			return new facebookLogginRequest { askFor = askFor, LogginSuccess = new FsmEvent("LogginSuccess"), LogginFailed = new FsmEvent("LogginFailed"), LogginCancelled = new FsmEvent("LogginCancelled") };
		}

		[Fact]
		public void LogInWithBasicProfileWhenAskingForNothing()
		{
			var action = Request("");
			Assert.Equal("LogginSuccess", Run(action));
			// An empty askFor is expected to be replaced on the action itself.
			Assert.Equal("public_profile", action.askFor);
			Assert.True(FB.IsLoggedIn);
			Assert.Equal("1001", FB.UserId);
		}

		[Fact]
		public void LogInDropsOnlyATrailingCommaOfAskFor()
		{
			var action = Request("email,user_friends,");
			// The same action runs twice with a log out between. A second run must leave
			// "email,user_friends" as it is, stripping only one trailing comma.
			Run(action);
			FB.Logout();
			Assert.Equal("LogginSuccess", Run(action));
			Assert.Equal("email,user_friends", action.askFor);
			action = Request("email");
			Run(action);
			Assert.Equal("email", action.askFor);
		}

		[Fact]
		public void LogInWhenLoggedInOpensNoDialog()
		{
			LogIn();
			FB.Cancel = true;
			// Cancel is set, so success here means no dialog was opened, since Closed would have
			// reported a cancel.
			Assert.Equal("LogginSuccess", Run(Request("")));
		}

		[Fact]
		public void LogInReportsCancelAndNoConnectionApart()
		{
			FB.Cancel = true;
			Assert.Equal("LogginCancelled", Run(Request("")));
			FB.NoConnection = true;
			// Cancel is still true, but Closed checks NoConnection first, so the failure event
			// wins.
			Assert.Equal("LogginFailed", Run(Request("")));
			Assert.False(FB.IsLoggedIn);
		}

		[Fact]
		public void LogInAgain()
		{
			var action = new facebookRelogin { LogginSuccess = new FsmEvent("LogginSuccess"), LogginFailed = new FsmEvent("LogginFailed") };
			Assert.Equal("LogginSuccess", Run(action));
			Assert.True(FB.IsLoggedIn);
			FB.Logout();
			FB.Cancel = true;
			// Relogin has no cancel event, so a cancelled dialog is expected as LogginFailed.
			Assert.Equal("LogginFailed", Run(action));
		}

		[Fact]
		public void IsLoggedIn()
		{
			var stored = new FsmBool();
			var action = new facebookIsLoggedIn { storeBool = stored, isLogged = new FsmEvent("isLogged"), isNotLogged = new FsmEvent("isNotLogged") };
			Assert.Equal("isNotLogged", Run(action));
			Assert.False(stored.Value);
			LogIn();
			Assert.Equal("isLogged", Run(action));
			Assert.True(stored.Value);
			action.isNotLogged = null;
			FB.Logout();
			// Fsm.Event drops a null event, so the state can only be left by FINISHED, which the
			// action is expected to reach.
			Assert.Equal("FINISHED", Run(action));
		}

		[Fact]
		public void LogOut()
		{
			LogIn();
			Assert.Equal("FINISHED", Run(new facebookLogOut()));
			Assert.False(FB.IsLoggedIn);
		}
	}
}
