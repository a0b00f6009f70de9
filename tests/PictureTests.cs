/*
 * Fetches profile pictures through WWW from one PictureHost, started once for this class. Each
 * test checks the stored texture bytes or the error text.
 */
using System;
using Facebook;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PictureTests : ActionTest
	{
		static readonly string host = PictureHost.Start();

		static facebookGetProfileImage Picture(string userID, FsmTexture texture, FsmString error)
		{
			// This is set on every call, so the action's download goes to this class's host.
			Environment.SetEnvironmentVariable("WWW_BASE_URL", host);
			return new facebookGetProfileImage { userID = userID, storeTexture = texture, errorString = error, progress = new FsmFloat(), isDone = new FsmEvent("isDone"), isError = new FsmEvent("isError") };
		}

		[Fact]
		public void ProfilePicture()
		{
			var texture = new FsmTexture();
			Assert.Equal("isDone", Run(Picture("1001", texture, new FsmString())));
			// The texture must hold exactly the account's four picture bytes.
			Assert.Equal(FB.Account.Picture, ((Texture2D)texture.Value).Bytes);
		}

		[Fact]
		public void ProfilePictureOfUserWithoutOne()
		{
			var error = new FsmString();
			// User 1002 has no picture, so the host answers 404, and the error text is expected to
			// carry that code.
			Assert.Equal("isError", Run(Picture("1002", new FsmTexture(), error)));
			Assert.Contains("404", error.Value);
		}
	}
}
