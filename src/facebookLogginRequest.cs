/*
 * Initializes the SDK, then asks the user to log in with the permissions listed in askFor, and
 * reports the result through FSM events. OnEnter cleans askFor and calls FB.Init, and
 * OnInitComplete sets isInit. OnUpdate then waits half a second and either sends LogginSuccess for
 * a user who is already logged in or calls FB.Login, whose callback sends success, failed or
 * cancelled.
 */
using UnityEngine;
using Facebook.MiniJSON;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	[Tooltip("Ask a user to authorize your app, or to grant additional authorization")]
	public class facebookLogginRequest : FsmStateAction
	{
		private bool isInit;
		[UIHint(UIHint.Description)]
		public string askFor;
		[ActionSection("EVENT")]
		[RequiredField]
		public FsmEvent LogginSuccess;
		[RequiredField]
		public FsmEvent LogginFailed;
		[RequiredField]
		public FsmEvent LogginCancelled;
		
		public override void OnEnter()
		{

			// Drops a trailing comma of askFor, e.g. "email," becomes "email".
			if (askFor.EndsWith(",")) {
				askFor = askFor.Substring(0, askFor.Length - 1);

			}



			// An empty list, including one that was only a comma, falls back to public_profile.
			if (askFor==string.Empty) askFor="public_profile";
			Debug.Log (askFor);
			myTimer = 0.0f;
			didCallLogin = false;
			CallFBInit();
		}
		
		/// <summary>
		/// Seconds counted in OnUpdate after init; login starts once the count passes 0.5.
		/// </summary>
		private float myTimer;
		/// <summary>
		/// Guards the login step so it runs at most once per entry.
		/// </summary>
		private bool didCallLogin;
		
		
		public override void OnUpdate()
		{
			if(isInit==true && didCallLogin==false)
			{
				myTimer += Time.deltaTime;
				if(myTimer > 0.5f)
				{
					didCallLogin = true;
					if(FB.IsLoggedIn==true)
					{
						Debug.Log ("already logged");	
						if(LogginSuccess != null) Fsm.Event(LogginSuccess);
					}
					if (FB.IsLoggedIn == false) {
						CallFBLogin();
					}
				}
			}
		}
		
		public void CallFBInit()
		{
			
			FB.Init(OnInitComplete, OnHideUnity);
			
			
		}
		private void OnInitComplete()
		{
			Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
			isInit = true;
		}
		
		private void OnHideUnity(bool isGameShown)
		{
			Debug.Log("Is game showing? " + isGameShown);
			
		}
		
		
		public void CallFBLogin()
		{
			FB.Login(askFor, LoginCallback);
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
				if(LogginCancelled != null)	Fsm.Event(LogginCancelled);
			}
			else
			{ 
				Debug.Log("Login was successful!");

				if(LogginSuccess != null) Fsm.Event(LogginSuccess);
			}
			// Finishes only when both the success and failure events are unassigned;
			// LogginCancelled is not part of this check.
			if (LogginSuccess == null && LogginFailed == null) Finish ();
		}
	}
	
	
}
