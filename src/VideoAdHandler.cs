/*
 * Shows the rewarded video ad through Unity Ads and runs the caller's callback only when the video
 * finishes. A failure opens the Message menu with an error text, and a skip does nothing.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Menus;
using System;
using UnityEngine.Advertisements;

public class VideoAdHandler : Singleton<VideoAdHandler>
{
    Action callBack;
    public void ShowAdvertisement(Action cb)
    {
        // Only one callback is held, so a new call replaces any pending one.
        callBack = cb;
        ShowOptions options = new ShowOptions();
        options.resultCallback = OnVideoCompleted;
        Advertisement.Show("rewardedVideo", options);
    }

    private void OnVideoCompleted(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                var messageMenu = MenuManager.instance.OpenMenu("Message").menu.GetComponent<MessageMenu>();
                messageMenu.message = "Unable to show the video";
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Finished:
                callBack();
                break;
        }
    }
}
