using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Facebook;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Sets the Facebook stand-in up anew for each test, logged out, and runs an action in a state
	/// whose every event leads to a state of the event's name.
	/// </summary>
	public abstract class ActionTest
	{
		protected static readonly FsmEvent Success = new FsmEvent("success");
		protected static readonly FsmEvent Failed = new FsmEvent("failed");
		protected static readonly FsmEvent Cancelled = new FsmEvent("cancelled");
		static readonly string[] events = { "success", "failed", "cancelled", "LogginSuccess", "LogginFailed", "LogginCancelled", "isLogged", "isNotLogged", "isDone", "isError", "FINISHED" };

		protected ActionTest()
		{
			FB.AppId = "480361";
			FB.Account = new FBUser { Id = "1001", Name = "Ada Player", Locale = "en_GB", Picture = new byte[] { 137, 80, 78, 71 } };
			FB.Friends = new List<FBUser>
			{
				new FBUser { Id = "1002", UsesApp = true },
				new FBUser { Id = "1003" },
				new FBUser { Id = "1004", UsesApp = true },
			};
			FB.Posts = new List<FBPost>();
			FB.Cancel = false;
			FB.NoConnection = false;
			FB.Logout();
		}

		protected static void LogIn()
		{
			FB.Login("public_profile", result => { });
		}

		/// <summary>
		/// Enters the action's state and ticks frames of 0.1 s until an event leads out of it;
		/// returns the name of that event.
		/// </summary>
		protected static string Run(FsmStateAction action)
		{
			var state = new FsmState("action", action);
			foreach (var e in events) state.Transitions[e] = e;
			var fsm = new Fsm(events.Select(e => new FsmState(e)).Append(state).ToArray());
			fsm.Start("action");
			for (int frame = 0; fsm.ActiveState == state && frame < 300; frame++)
			{
				Thread.Sleep(10);
				Time.deltaTime = 0.1f;
				fsm.Update();
			}
			return fsm.ActiveState.Name;
		}
	}
}
