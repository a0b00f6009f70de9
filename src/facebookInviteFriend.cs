/*
 * Opens the Facebook friend-selector request dialog for a logged-in user and reports how many
 * friends were invited. OnEnter fills in a default title and message, maps the sendTo option to a
 * JSON filter array, and calls CallAppRequestAsFriendSelector, which turns the settings into
 * arguments for FB.AppRequest. Callback then counts the "to" entries of the reply, stores that
 * count and sends success, failed or cancelled. showUp.theOptions holds the three audience
 * choices.
 */
using UnityEngine;
using System;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	[Tooltip("Get Facebook USER ID")]
	
	public class facebookInviteFriend : FsmStateAction
	{
		public showUp.theOptions sendTo;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		[ActionSection("SETTINGS")]
		public FsmString FriendSelectorTitle="Join me";
		public FsmString FriendSelectorMessage="This is an awesome game";
		/// <summary>
		/// Set in OnEnter from sendTo; each filter string is a one-element JSON array that MiniJSON
		/// parses to a list.
		/// </summary>
		private string FriendSelectorFilters;
		private string filterAll="[\"all\"]";
		private string filterAppUsers="[\"app_users\"]";
		private string filterAppNonUsers="[\"app_non_users\"]";
		
		private string FriendSelectorData="{}";
		/// <summary>
		/// A comma-separated list of user IDs to leave out; empty means none are excluded.
		/// </summary>
		private string FriendSelectorExcludeIds=string.Empty;
		public FsmInt maxSelection=1;
		
		
		[ActionSection("EVENTS")]
		[RequiredField]
		public FsmEvent success;
		[RequiredField]
		public FsmEvent failed;
		[RequiredField]
		public FsmEvent cancelled;
		
		[ActionSection("REPORT")]
		[UIHint(UIHint.Variable)]
		public FsmInt invitationsHaveSent;
		
		public override void OnEnter()
		{
			
			if (FB.IsLoggedIn)
			{
				if (FriendSelectorTitle.Value==null) FriendSelectorTitle.Value="Join me";
				if (FriendSelectorMessage.Value==null) FriendSelectorMessage.Value="have a look";
				if (sendTo==showUp.theOptions.All) FriendSelectorFilters=filterAll;
				if (sendTo==showUp.theOptions.AppUsers) FriendSelectorFilters=filterAppUsers;
				if (sendTo==showUp.theOptions.AppNonUser) FriendSelectorFilters=filterAppNonUsers;
				CallAppRequestAsFriendSelector();

			}
			else
			{
				
				Debug.LogWarning ("This action only can be called after Loggin successfully");
				if(failed != null) Fsm.Event(failed);
			}
		}
		
		private string ApiQuery = string.Empty;
		void CallAppRequestAsFriendSelector()
		{
			int? maxRecipients = null;
			// A maxSelection of zero or below passes null, so the call sets no recipient limit.
			if (maxSelection.Value > 0)
			{
				try
				{
					maxRecipients = maxSelection.Value;
				} 
				catch (Exception e)
				{
					Debug.Log (e.Message);
				}		
			}
			// exclude ids need to be a collection of user Id strings
			string[] excludeIds = FriendSelectorExcludeIds == string.Empty ? null : FriendSelectorExcludeIds.Split(',');
			
			// filters has to be a JSON array
			List<object> filters = null;
			if (!string.IsNullOrEmpty(FriendSelectorFilters))
			{
				try
				{
					filters = Json.Deserialize(FriendSelectorFilters) as List<object>;
				}
				catch
				{
					// A parse exception is replaced by one with a generic message, so the original
					// parse details do not reach the caller.
					throw new Exception("JSON Parse error");
				}
			}
			
			FB.AppRequest
				(
					FriendSelectorMessage.Value,
					null,
					filters,
					excludeIds,
					maxRecipients,
					FriendSelectorData,
					FriendSelectorTitle.Value,
					Callback
					);
		}
		
		/// <summary>
		/// An error sends failed. Otherwise invited friends send success, and a cancelled dialog or
		/// nobody picked sends cancelled.
		/// </summary>
		void Callback(FBResult result)
		{	
			//check for error
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log ("Error Response:\n" + result.Error);
				if(failed != null) Fsm.Event(failed);
			}
			else if (result!=null)
			{	
				// A result without a parsable body or a "to" list, as when the dialog was closed,
				// counts no one.
				var resultDict = Json.Deserialize(result.Text) as Dictionary<string,object>;
				
				// For example, a reply with a "to" list of three IDs gives a count of three and,
				// with ApiQuery free of "/picture", sends success; a reply with no "to" key gives
				// zero and sends cancelled.
				IEnumerable<object> friendsList = resultDict != null && resultDict.TryGetValue("to", out var to) ? (IEnumerable<object>)to : new List<object>();
				
				invitationsHaveSent.Value=friendsList.Count();
				
				if(!ApiQuery.Contains("/picture"))
				{
					if(friendsList.Count()>0 && success != null) Fsm.Event(success);
				}
				
				if(friendsList.Count()<1) Fsm.Event(cancelled);
			}
		}
		void CallFBAPI()
		{
			// Sends ApiQuery as a GET request and routes the reply through the same Callback.
			FB.API(ApiQuery, Facebook.HttpMethod.GET, Callback);
		}
		
		
	}
	
	
}
public class showUp {
	/// <summary>
	/// Audience choices for the invite dialog; OnEnter maps All, AppUsers and AppNonUser to the
	/// all, app_users and app_non_users filters.
	/// </summary>
	public enum theOptions
	{
		All,
		AppUsers,
		AppNonUser
		
	}
}
