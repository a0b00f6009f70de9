/*
 * Checks the SDK login state once on entering the state, sends isLogged or isNotLogged, and writes
 * the state to storeBool and a preview text.
 */
using UnityEngine;
using Facebook.MiniJSON;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	[Tooltip("Require User Loggin with permissions")]
	public class facebookIsLoggedIn : FsmStateAction
	{	
		[ActionSection("INFORMATION")]
		[UIHint(UIHint.Description)]
		public string infoPreview;
		[UIHint(UIHint.Variable)]
		public FsmBool storeBool;
		[ActionSection("EVENTS")]
		public FsmEvent isLogged;
		public FsmEvent isNotLogged;
		[UIHint(UIHint.Description)]
		public string des1 = "Check user is logged in or not";
		
		public override void OnEnter()
		{
			if (FB.IsLoggedIn)
			{
				// storeBool is written only when the matching event is assigned, so with no event
				// it keeps its previous value.
				if(isLogged != null){
					Fsm.Event(isLogged);
					storeBool.Value=FB.IsLoggedIn;
				}
				infoPreview="YES";
			} else if(isNotLogged != null){

				Fsm.Event(isNotLogged);
					storeBool.Value=FB.IsLoggedIn;
				infoPreview="User is NOT logged yet";
			}
					// Finishes when the event for the login state is not set.
					if (FB.IsLoggedIn ? isLogged == null : isNotLogged == null) Finish ();
		}
		
		
		
	}
	
}
