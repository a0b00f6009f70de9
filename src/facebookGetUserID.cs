/*
 * Fetches the logged-in user's Facebook ID from the Graph API "/me" response and stores it in an
 * FSM string. OnEnter requests "/me" only when the user is logged in. parseUserInfo, called back
 * by the SDK, deserializes the reply with MiniJSON and sends failed or success depending on the
 * API error and whether an "id" value was found.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	[Tooltip("Get Facebook USER ID")]
	public class facebookGetUserID : FsmStateAction
	{		
		[UIHint(UIHint.Description)]
		[ActionSection("INFORMATION")]
		public string infoPreview;
		[UIHint(UIHint.Variable)]
		public FsmString storeUserID;
		[ActionSection("EVENTS")]
		public FsmEvent success;
		public FsmEvent failed;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		public override void OnEnter()
		{
			// If not logged in, failed is sent.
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
			string myUserID=null;
			if (result.Error != null)
			{
				str = result.Text;
			} else
			{
				str = result.Text;
			}
			
			// An error or a body without "id" leaves myUserID null, and failed is sent below.
			IDictionary dict = Facebook.MiniJSON.Json.Deserialize(str) as IDictionary;
			myUserID = dict?["id"]?.ToString();
			if (result.Error != null)
			{
				Debug.Log ("Error Response:\n" + result.Error);
				if(failed != null) Fsm.Event(failed);
			}else
			{
				if(myUserID==null) 
				{
					Debug.Log ("Getting UserID Failed");
					if(failed != null)Fsm.Event(failed);
				}
				else
				{
					// On success the ID goes both to storeUserID and to infoPreview, which the
					// inspector displays as a description.
					storeUserID.Value=myUserID;
					infoPreview=myUserID;
					
					if(success != null)Fsm.Event(success);
				}
			}
			// Finish runs only when no event is assigned; an assigned event ends the state by
			// transition instead.
			if (success == null && failed == null) Finish ();
		}
		
	}
	
}
