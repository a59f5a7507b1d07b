/*
 * Plays the menu music on Start and stops it whenever the loading screen reports a scene change;
 * OnDisable removes that handler.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Audio;

public class MenuMusic : MonoBehaviour
{
    public AudioClip menuSound;

    // Use this for initialization
    void Start()
    {
        LoadingScreen.instance.onSceneChanged += onSceneChanged;
        AudioManager.instance.PlayMusic(menuSound);
    }

    void OnDisable()
    {
        LoadingScreen.instance.onSceneChanged -= onSceneChanged;
    }

    void onSceneChanged(string sceneName)
    {
        AudioManager.instance.StopMusic();
    }
}
