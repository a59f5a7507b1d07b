/*
 * Maps platform-neutral leaderboard and achievement names to platform IDs. Each LeaderBoard holds
 * a global ID plus Android and iOS IDs, and GetID returns the iOS one on iPhone and the Android
 * one on every other platform.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeVel;
using System;

public class SocialManager : Singleton<SocialManager>
{
    public List<LeaderBoard> LeaderBoards;
    public List<LeaderBoard> achievementBoard;

    public string GetLeaderBoardID(string id)
    {
        // Find returns null when no Global_ID matches, so GetID then throws a
        // NullReferenceException.
        return LeaderBoards.Find(item => item.Global_ID == id).GetID();
    }

    public string GetAchievementID(string id)
    {
        return achievementBoard.Find(item => item.Global_ID == id).GetID();
    }

    public string GetAchievementGlobalID(string id)
    {
        var leaderBoard = achievementBoard.Find(item => item.GetID() == id);

        if (leaderBoard != null)
            return leaderBoard.GetGlobalID();
        // Unlike the other lookups, an unknown ID here gives an empty string instead of throwing.
        return string.Empty;
    }
}

[Serializable]
public class LeaderBoard
{
    public string Global_ID;
    public string Android_ID;
    public string iOS_ID;

    public string GetID()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            return iOS_ID;
        return Android_ID;
    }

    public string GetGlobalID()
    {
        return Global_ID;
    }

}
