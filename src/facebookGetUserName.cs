/*
 * Fetches the logged-in user's name from the Graph API "/me" response and stores it in an FSM
 * string. When the user is logged in, OnEnter requests "/me" and parseUserInfo later handles the
 * reply. It reads the "name" key after MiniJSON parsing, sends failed on an API error or a missing
 * name, and otherwise stores the name and sends success.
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
	public class facebookGetUserName : FsmStateAction
	{	
		[ActionSection("INFORMATION")]
		[UIHint(UIHint.Description)]
		public string infoPreview;
		[UIHint(UIHint.Variable)]
		public FsmString storeUserName;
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
			string myUserName=null;
			if (result.Error != null)
			{
				str = result.Text;
			} else
			{
				str = result.Text;
			}
			
			// An error or a response without "name" leaves myUserName null, and failed is sent.
			IDictionary dict = Facebook.MiniJSON.Json.Deserialize(str) as IDictionary;
			myUserName = dict?["name"]?.ToString();
			
			if (result.Error != null)
			{
				Debug.Log ("Error Response:\n" + result.Error);
				if(failed != null) Fsm.Event(failed);
			}else
			{
				if(myUserName==null) 
				{
					Debug.Log ("Getting UserName Failed");
					if(failed != null)Fsm.Event(failed);
				}
				else
				{
					storeUserName.Value=myUserName;
					infoPreview=myUserName;
					
					if(success != null)Fsm.Event(success);
				}
			}
			// Without any assigned event the action ends itself here, since nothing else would
			// move the state on.
			if (success == null && failed == null) Finish ();
		}
		
	}
	
}
