// Does PlayMaker's part: one state machine whose states hold the actions in the order a game uses
// them, any event leading on to the next state. It ticks frames until the last state and prints
// what the actions stored.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Facebook;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

FB.AppId = "480361";
FB.Account = new FBUser { Id = "1001", Name = "Ada Player", Locale = "en_GB", Picture = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "placeholder.png")) };
FB.Friends.Add(new FBUser { Id = "1002", Name = "Ben Friend", UsesApp = true });
FB.Friends.Add(new FBUser { Id = "1003", Name = "Cat Friend" });
// PictureHost.Start serves each user's picture on a free loopback port and returns its base URL.
// WWW reads WWW_BASE_URL in its constructor, so the variable must be set before any step starts a
// download. With it set, a picture URL's scheme and host are swapped for this local host.
Environment.SetEnvironmentVariable("WWW_BASE_URL", PictureHost.Start());

var success = new FsmEvent("success");
var failed = new FsmEvent("failed");
var cancelled = new FsmEvent("cancelled");
var logginSuccess = new FsmEvent("LogginSuccess");
var logginFailed = new FsmEvent("LogginFailed");
var isLogged = new FsmEvent("isLogged");
var isNotLogged = new FsmEvent("isNotLogged");
var name = new FsmString();
var id = new FsmString();
var token = new FsmString();
var locale = new FsmString();
// These variables are shared objects. The profile-picture step is handed the same id that earlier
// steps store into.
var picture = new FsmTexture();
var invited = new FsmInt();
// There are two flags, so the readings before and after log out both survive to the printout.
var loggedIn = new FsmBool();
var loggedOut = new FsmBool();

// The order matters. FB.API answers "Not logged in" until Login has set a token, so logging in
// comes first. The log-out check sits between log out and log in again.
var steps = new (string Name, FsmStateAction Action)[]
{
	("log in", new facebookLogginRequest { askFor = "email,", LogginSuccess = logginSuccess, LogginFailed = logginFailed, LogginCancelled = cancelled }),
	("is logged in", new facebookIsLoggedIn { storeBool = loggedIn, isLogged = isLogged, isNotLogged = isNotLogged }),
	("name, id and token", new facebookGetUsernameID { storeUserName = name, storeUserID = id, storeTokenKey = token, success = success, failed = failed }),
	("user id", new facebookGetUserID { storeUserID = id, success = success, failed = failed }),
	("user name", new facebookGetUserName { storeUserName = name, success = success, failed = failed }),
	("locale", new facebookGetLocale { storeUserLocale = locale, success = success, failed = failed }),
	("profile picture", new facebookGetProfileImage { userID = id, storeTexture = picture, errorString = new FsmString(), progress = new FsmFloat(), isDone = success, isError = failed }),
	("post to timeline", new facebookPostToTimeLine { message = "I scored 120!", success = success, failed = failed, cancelled = cancelled }),
	("invite friends", new facebookInviteFriend { sendTo = showUp.theOptions.All, maxSelection = 0, invitationsHaveSent = invited, success = success, failed = failed, cancelled = cancelled }),
	("log out", new facebookLogOut()),
	("is logged in after log out", new facebookIsLoggedIn { storeBool = loggedOut, isLogged = isLogged, isNotLogged = isNotLogged }),
	("log in again", new facebookRelogin { LogginSuccess = logginSuccess, LogginFailed = logginFailed }),
};
// Each step becomes a state holding its one action, and an action-less "done" state is appended.
// That gives steps.Length + 1 states, so states[i + 1] below always exists.
var states = steps.Select(s => new FsmState(s.Name, s.Action)).Append(new FsmState("done")).ToArray();
for (int i = 0; i < steps.Length; i++)
{
	// FINISHED is in the list because Fsm sends it once every action of a state has finished,
	// which covers actions that send no event. Since failures lead on too, the run reaches "done"
	// whatever each step reports.
	foreach (var e in new[] { success, failed, cancelled, logginSuccess, logginFailed, isLogged, isNotLogged, FsmEvent.Finished })
	{
		states[i].Transitions[e.Name] = states[i + 1].Name;
	}
}

var fsm = new Fsm(states);
// Enter handles events sent from OnEnter at once, so several states may pass in this one call.
fsm.Start(states[0].Name);
// The loop is capped at 1000 frames of about 10 ms each, so a step that never sends an event ends
// the run instead of hanging it. The sleep also lets the background picture download complete.
for (int frame = 0; fsm.ActiveState.Name != "done" && frame < 1000; frame++)
{
	Thread.Sleep(10);
	Time.deltaTime = 0.01f;
	fsm.Update();
}

// LastOrDefault gives null when nothing was posted, and the ?. reads below then print blanks.
var post = FB.Posts.LastOrDefault();
Console.WriteLine();
Console.WriteLine("name: " + name.Value + ", id: " + id.Value + ", locale: " + locale.Value + ", token: " + token.Value);
// A null or non-Texture2D value prints 0 bytes.
Console.WriteLine("picture: " + ((picture.Value as Texture2D)?.Bytes.Length ?? 0) + " bytes");
Console.WriteLine("post: " + post?.Caption + " " + post?.Picture + " " + post?.Link);
Console.WriteLine("friends invited: " + invited.Value);
Console.WriteLine("logged in: " + loggedIn.Value + ", after log out: " + loggedOut.Value + ", after log in again: " + FB.IsLoggedIn);
