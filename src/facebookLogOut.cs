/*
 * Logs the user out through the SDK and finishes immediately, without waiting for any callback or
 * sending events.
 */
using UnityEngine;
using Facebook.MiniJSON;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	public class facebookLogOut : FsmStateAction
	{
		
		[UIHint(UIHint.Description)]
		public string des1 = "Log user out";
		public override void OnEnter()
		{
			FB.Logout();
			Finish();
		}
		
		
	}
	
	
}
