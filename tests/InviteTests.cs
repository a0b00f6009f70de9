using System.Collections.Generic;
using Facebook;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Xunit;

namespace Tests
{
	public class InviteTests : ActionTest
	{
		readonly FsmInt invited = new FsmInt();

		public InviteTests()
		{
			LogIn();
		}

		facebookInviteFriend Invite(showUp.theOptions sendTo, int maxSelection)
		{
			return new facebookInviteFriend { sendTo = sendTo, maxSelection = maxSelection, invitationsHaveSent = invited, success = Success, failed = Failed, cancelled = Cancelled };
		}

		[Fact]
		public void InviteOneFriendWhoUsesTheApp()
		{
			// Two app users pass the filter, and the limit of 1 is expected to cut them to one.
			Assert.Equal("success", Run(Invite(showUp.theOptions.AppUsers, 1)));
			Assert.Equal(1, invited.Value);
		}

		[Fact]
		public void InviteWithNoLimitInvitesAllThatTheFilterLetsThrough()
		{
			// A maxSelection of 0 is expected to mean no limit. That gives 2 app users here, then
			// the 1 non-user, stored over the same invited.
			Assert.Equal("success", Run(Invite(showUp.theOptions.AppUsers, 0)));
			Assert.Equal(2, invited.Value);
			Assert.Equal("success", Run(Invite(showUp.theOptions.AppNonUser, 0)));
			Assert.Equal(1, invited.Value);
		}

		[Fact]
		public void InviteReportsCancelNobodyPickedAndNoConnection()
		{
			FB.Cancel = true;
			Assert.Equal("cancelled", Run(Invite(showUp.theOptions.All, 0)));
			FB.Cancel = false;
			FB.Friends = new List<FBUser>();
			// With no friends at all, the invite is expected to report cancelled rather than
			// success.
			Assert.Equal("cancelled", Run(Invite(showUp.theOptions.All, 0)));
			FB.NoConnection = true;
			// Cancel is false again here, so only NoConnection makes the dialog fail.
			Assert.Equal("failed", Run(Invite(showUp.theOptions.All, 0)));
		}
	}
}
