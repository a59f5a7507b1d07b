// Stand-in for Google Play Games (GooglePlayGames): the sign-in/achievement service, kept with the Social stand-in's progress.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			UnityEngine.Social.IncrementProgress(achievementID, steps);
			if (callback != null)
				callback(true);
		}
	}
}
