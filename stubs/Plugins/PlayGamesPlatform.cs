// Stand-in for the Google Play Games plug-in: the social platform the game activates and signs out of,
// built on the engine stand-in's local platform.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames {
	public class PlayGamesPlatform : Local {
		// Makes a Play Games platform the active one (Social.Active).
		public static PlayGamesPlatform Activate() {
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void SignOut() {
			((LocalUser)localUser).SetAuthenticated(false);
			Engine.Log("Google Play Games: signed out");
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame {
	// The plug-in's saved-game namespace, which the game imports.
	internal class SavedGames { }
}
