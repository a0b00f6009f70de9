using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Xunit;

namespace Tests
{
	public class ProfileTests : ActionTest
	{
		public ProfileTests()
		{
			LogIn();
		}

		[Fact]
		public void UserId()
		{
			var stored = new FsmString();
			// FB.API puts the account's id, name and locale into its JSON. Those fields are what
			// these tests expect to be stored.
			Assert.Equal("success", Run(new facebookGetUserID { storeUserID = stored, success = Success, failed = Failed }));
			Assert.Equal("1001", stored.Value);
		}

		[Fact]
		public void UserName()
		{
			var stored = new FsmString();
			Assert.Equal("success", Run(new facebookGetUserName { storeUserName = stored, success = Success, failed = Failed }));
			Assert.Equal("Ada Player", stored.Value);
		}

		[Fact]
		public void Locale()
		{
			var stored = new FsmString();
			Assert.Equal("success", Run(new facebookGetLocale { storeUserLocale = stored, success = Success, failed = Failed }));
			Assert.Equal("en_GB", stored.Value);
		}

		[Fact]
		public void NameIdAndToken()
		{
			var name = new FsmString();
			var id = new FsmString();
			var token = new FsmString();
			Assert.Equal("success", Run(new facebookGetUsernameID { storeUserName = name, storeUserID = id, storeTokenKey = token, success = Success, failed = Failed }));
			Assert.Equal("Ada Player", name.Value);
			Assert.Equal("1001", id.Value);
			// Login makes a new token each time, so the expected value is read back from
			// FB.AccessToken rather than written out.
			Assert.Equal(FB.AccessToken, token.Value);
		}

		[Fact]
		public void ProfileReadsFailOnNoConnectionAndOnAMissingField()
		{
			// FB.API answers every query with an error while NoConnection is set, so all four
			// reads are expected to fail.
			FB.NoConnection = true;
			Assert.Equal("failed", Run(new facebookGetUserID { storeUserID = new FsmString(), success = Success, failed = Failed }));
			Assert.Equal("failed", Run(new facebookGetUserName { storeUserName = new FsmString(), success = Success, failed = Failed }));
			Assert.Equal("failed", Run(new facebookGetLocale { storeUserLocale = new FsmString(), success = Success, failed = Failed }));
			Assert.Equal("failed", Run(new facebookGetUsernameID { storeUserName = new FsmString(), storeUserID = new FsmString(), storeTokenKey = new FsmString(), success = Success, failed = Failed }));
			FB.NoConnection = false;
			// With Locale null, skipNulls leaves the locale field out of the JSON. The read is
			// expected to fail rather than store a null.
			FB.Account.Locale = null;
			Assert.Equal("failed", Run(new facebookGetLocale { storeUserLocale = new FsmString(), success = Success, failed = Failed }));
		}
	}
}
