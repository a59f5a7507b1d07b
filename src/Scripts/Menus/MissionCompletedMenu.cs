/*
 * The results screen of a mission: reward and time labels, stars of which SetStars activates the
 * first count, and a reward-video button that hands GameManager's RewardVideo to VideoAdHandler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Menus
{
    public class MissionCompletedMenu : MonoBehaviour
    {
        public Text reward;
        public Text currentTime;
        public Text yourBestTime;
        public GameObject[] stars;

        public void SetStars(int count)
        {
            for (int i = 0; i < stars.Length; i++)
                stars[i].SetActive(i < count);
        }

        // the reward video button
        public void ShowRewardVideo()
        {
            VideoAdHandler.instance.ShowAdvertisement(GameManager.instance.RewardVideo);
        }
    }
}
