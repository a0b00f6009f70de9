/*
 * Downloads a user's large profile picture into an FSM texture through Unity's WWW class. OnEnter
 * builds the request URL from the user ID and starts the download. OnUpdate then polls it each
 * frame, copying the error text and progress. On an error or full progress it stores the result,
 * sends isError or isDone and finishes.
 */
using System;
using System.Linq;
using UnityEngine;
using Facebook;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Facebook Actions")]
	public class facebookGetProfileImage : FsmStateAction
	{

		[RequiredField]
		public FsmString userID;
		
		[UIHint(UIHint.Description)]
		public string url = "Require user ID";
		private string urlScheme = "https";
		private string urlHost = "://graph.facebook.com/";
		private string urlPicturePath = "/picture?type=large";
		
		// Results
		[UIHint(UIHint.Variable)]
		[Tooltip("Gets a Texture from the url.")]
		[ActionSection("Results")]
		public FsmTexture storeTexture;
		
		[Tooltip("Error message if there was an error during the download.")]
		[UIHint(UIHint.Variable)]
		public FsmString errorString;
		
		[Tooltip("How far the download progressed (0-1).")]
		[UIHint(UIHint.Variable)]
		public FsmFloat progress;
		
		
		// Events
		[ActionSection("Events")]
		
		[Tooltip("Event to send when the data has finished loading (progress = 1).")]
		public FsmEvent isDone;
		
		[Tooltip("Event to send if there was an error.")]
		public FsmEvent isError;
		
		
		// Private
		private WWW wwwObject;
		
		
		
		public override void OnEnter()
		{
			// With no user ID no request starts, so the next OnUpdate finds wwwObject null,
			// reports "WWW Object is Null!" and finishes.
			if (userID.Value==null) return;
			// The fixed scheme, host and picture path wrap the ID, so the ID becomes one path
			// segment ahead of the picture path.
			url=urlScheme + urlHost + userID.Value +urlPicturePath;
			 
			
			if (string.IsNullOrEmpty(url))
			{
				Finish();
				return;
			}
			
			// Get the Unity WWW object.
			
			
			wwwObject = new WWW(url);
		}
		
		public override void OnUpdate()
		{
			
			if (wwwObject == null)
			{
				errorString.Value = "WWW Object is Null!";
				Finish();
				return;
			}
			errorString.Value = wwwObject.error;
			
			
			if (!string.IsNullOrEmpty(wwwObject.error))
			{
				Finish();
				Fsm.Event(isError);
				return;
			}
			
			
			progress.Value = wwwObject.progress;
			// Completion needs progress to equal exactly 1.0; the error is read again here so a
			// late error still sends isError instead of isDone.
			if (progress.Value.Equals(1.0f))
			{
				storeTexture.Value = wwwObject.texture;
				errorString.Value = wwwObject.error;
				Fsm.Event(string.IsNullOrEmpty(errorString.Value) ? isDone : isError);
				Finish();
			}
		}
	}
}
