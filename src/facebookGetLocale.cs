/*
 * Reads the logged-in user's locale from the Graph API "/me" response and stores it in an FSM
 * string. OnEnter checks the login state and either requests "/me" or sends failed at once.
 * parseUserInfo parses the reply with MiniJSON, sends failed on an API error or a missing "locale"
 * key, and sends success after storing the value.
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
	public class facebookGetLocale : FsmStateAction
	{	
		[ActionSection("INFORMATION")]
		[UIHint(UIHint.Description)]
		public string infoPreview;
		[UIHint(UIHint.Variable)]
		public FsmString storeUserLocale;
		[ActionSection("EVENTS")]
		public FsmEvent success;
		public FsmEvent failed;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		public override void OnEnter()
		{
			if (FB.IsLoggedIn)
			{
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
			string myUserLocale=null;
			if (result.Error != null)
			{
				str = result.Text;
			} else
			{
				str = result.Text;
			}
			
			// A body that is not a JSON object makes dict null, and the null-conditional lookups
			// then leave myUserLocale null.
			IDictionary dict = Facebook.MiniJSON.Json.Deserialize(str) as IDictionary;
			myUserLocale = dict?["locale"]?.ToString();
			
			if (result.Error != null)
			{
				Debug.Log ("Error Response:\n" + result.Error);
				if(failed != null) Fsm.Event(failed);
			}else
			{
				if(myUserLocale==null) 
				{
					Debug.Log ("Getting Locale Failed");
					if(failed != null)Fsm.Event(failed);
				}
				else
				{
					storeUserLocale.Value=myUserLocale;
					infoPreview=myUserLocale;
					
					if(success != null)Fsm.Event(success);
				}
			}
			// Finishes only when no event is assigned, so with an event set the action waits for
			// the transition instead.
			if (success == null && failed == null) Finish ();
		}
		
	}
	
}
