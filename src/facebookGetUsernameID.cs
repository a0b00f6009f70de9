/*
 * Reads both the user's name and ID from the Graph API "/me" response and, on success, also stores
 * the current access token. OnEnter requests "/me" only for a logged-in user and otherwise sends
 * failed. parseUserInfo parses the reply with MiniJSON and checks, in order, the API error, the
 * name and then the ID, storing all three values only when both fields are found.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	[Tooltip("Require User Loggin with permissions")]
	public class facebookGetUsernameID : FsmStateAction
	{	
		[ActionSection("INFORMATION")]
		[UIHint(UIHint.Description)]
		public string infoPreview;
		[UIHint(UIHint.Variable)]
		public FsmString storeUserName;
		[UIHint(UIHint.Variable)]
		public FsmString storeUserID;
		[UIHint(UIHint.Variable)]
		public FsmString storeTokenKey;
		[ActionSection("EVENTS")]
		public FsmEvent success;
		public FsmEvent failed;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		public override void OnEnter()
		{
			if (FB.IsLoggedIn)
			{
				Debug.Log ("LOGGED");
				FB.API ("/me", Facebook.HttpMethod.GET, parseUserInfo);
			}
			else
			{
				
				Debug.LogWarning ("This action only can be called after Loggin successfully");
				if(failed != null) Fsm.Event(failed);
			}
		}
		void parseUserInfo(FBResult result)
		{
			string str;
			string myUserName=null;
			string myUserID=null;
			if (result.Error != null)
			{
				str = result.Text;
			} else
			{
				str = result.Text;
			}
			
			// Both keys must be present. A missing one sends failed.
			IDictionary dict = Facebook.MiniJSON.Json.Deserialize(str) as IDictionary;
			myUserName = dict?["name"]?.ToString();
			myUserID = dict?["id"]?.ToString();
			
			if (result.Error != null)
			{
				Debug.Log ("Error Response:\n" + result.Error);
				if(failed != null) Fsm.Event(failed);
			}
			else if(myUserName==null) 
			{
				Debug.Log ("Getting UserName Failed");
				if(failed != null)Fsm.Event(failed);
			}
			else if(myUserID != null && myUserName != null)
			{
				storeUserName.Value=myUserName;
				storeUserID.Value=myUserID;
				// The token is read from the SDK at callback time, not from the response body.
				storeTokenKey.Value=FB.AccessToken;
				// The preview holds the name on the first line and the ID on the second.
				infoPreview=myUserName + "\n" + myUserID;
				if(success != null) Fsm.Event(success);
			}
			else if(failed != null)
			{
				Fsm.Event(failed);
			}
			if (success == null && failed == null) Finish ();
		}
		
	}
	
}
