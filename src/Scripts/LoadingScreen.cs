/*
 * Loads a scene by name, first telling onSceneChanged and, when EnableAd is on, showing the
 * "video" ad placement before the load call.
 */
using System;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using WelbeVel;

public class LoadingScreen : Singleton<LoadingScreen>
{
    public Action<string> onSceneChanged;
    public bool EnableAd = true;

    public void Load(string sceneName)
    {
        if (onSceneChanged != null)
            onSceneChanged(sceneName);

        if (EnableAd)
            Advertisement.Show("video", new ShowOptions());

        SceneManager.LoadScene(sceneName);
    }
}
