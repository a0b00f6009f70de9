/*
 * Posts a feed story with a message, picture and app link to the logged-in user's timeline through
 * the SDK's feed dialog, then sends success, failed or cancelled. OnEnter checks the login state,
 * CallFBFeed builds the link and passes the inspector fields to FB.Feed, and getReport reads the
 * reply.
 */
using UnityEngine;
using System;
using Facebook;
using Facebook.MiniJSON;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	[Tooltip("Require User Loggin with permissions")]
	public class facebookPostToTimeLine : FsmStateAction
	{	
		[ActionSection("EVENTS")]
		[RequiredField]
		public FsmEvent success;
		[RequiredField]
		public FsmEvent failed;
		public FsmEvent cancelled;
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		[ActionSection("INFORMATION")]
		public FsmString message = "Post message";
		public FsmString imgURL="http://upload.wikimedia.org/wikipedia/en/4/4a/Unity_3D_logo.png";
		public FsmString linkText="Check it out. Unbelievable!";
		
		public override void OnEnter()
		{
			if (FB.IsLoggedIn)
			{
				CallFBFeed();
			}
			else
			{
				Debug.LogWarning ("This action only can be called after Loggin successfully");
				if(failed != null) Fsm.Event(failed);
			}
		}
		
		private string ApiQuery = string.Empty;
		
		void CallFBFeed()
		{
			
			// The link puts the app ID in the path and the user ID, or guest when not logged in,
			// in the challenge_brag query parameter.
			var feedLink       = "http://apps.facebook.com/"+FB.AppId+"/?challenge_brag=" + (FB.IsLoggedIn ? FB.UserId : "guest");
			var feedMessage    = message.Value;
			var feedName       = linkText.Value;
			
			var feedPicture    = imgURL.Value;
			var feedActionName = string.Empty;
			var feedActionLink = string.Empty;
			var feedReference  = string.Empty;
			var mediaSource    = string.Empty;
			
			FB.Feed(string.Empty, feedLink, feedName, feedMessage, string.Empty, feedPicture, mediaSource, feedActionName, feedActionLink, feedReference, null, getReport);
		}
		
		void getReport(FBResult result)
		{
			//check for error
			Debug.Log (result.Text);
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log ("Error Response:\n" + result.Error);
				if(failed != null)	Fsm.Event(failed);
			}
			else
			{
				// A reply whose text contains "cancelled" is treated as a closed dialog and sends
				// cancelled, never success.
				if(result.Text.Contains("cancelled")){
					if(cancelled != null)	Fsm.Event(cancelled);
				}else if (!ApiQuery.Contains("/picture"))
				{
					Debug.Log ("Success Post to TimeLine");
					
					if(success != null) Fsm.Event(success);
				}
			}
			// With success and failed both unassigned the action finishes itself; an assigned
			// cancelled event alone does not prevent that.
			if (success == null && failed == null) Finish ();
		}
		
		void CallFBAPI()
		{
			// Sends ApiQuery as a GET request and hands the reply to getReport.
			FB.API(ApiQuery, Facebook.HttpMethod.GET, getReport);
		}
		
		
		
	}
	
}
