/*
 * Logs the user in with the public_profile permission as soon as the state is entered, then
 * reports the outcome through FSM events from the login callback. An error sends LogginFailed, and
 * so does a callback that finds no logged-in user; otherwise LogginSuccess is sent.
 */
using UnityEngine;
using Facebook.MiniJSON;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	public class facebookRelogin : FsmStateAction
	{
		[ActionSection("EVENT")]
		[RequiredField]
		public FsmEvent LogginSuccess;
		[RequiredField]
		public FsmEvent LogginFailed;
		[UIHint(UIHint.Description)]
		public string des1 =  "Reloggin user, not working if First Time using App";

		public override void OnEnter()
		{
			CallFBLogin();
			
		}
		
	
		
		
		public void CallFBLogin()
		{
			FB.Login("public_profile", LoginCallback);
		}
		
		void LoginCallback(FBResult result)
		{
			

			if (result.Error != null)
			{
				
				Debug.Log("Error Response:\n" + result.Error);
				if(LogginFailed != null) Fsm.Event(LogginFailed);
			}
			else if (!FB.IsLoggedIn)
			{ 
				Debug.Log("Login cancelled by Player");
				if(LogginFailed != null)	Fsm.Event(LogginFailed);
			}
			else
			{ 
				Debug.Log("Login was successful!");
				if(LogginSuccess != null) Fsm.Event(LogginSuccess);
			}
			// The action finishes itself only when neither event is assigned; otherwise the sent
			// event moves the state machine on.
			if (LogginSuccess == null && LogginFailed == null) Finish ();
		}
	}
	
	
}
