// Stand-in for the ad network service (interstitials and rewarded videos): shows no ads.
using System.Collections;
using UnityEngine;

public class Appodeal_manager : Singleton<Appodeal_manager>
{
    public int NOADS;

    void Awake()
    {
        NOADS = PlayerPrefs.GetInt("NOADS", 0);
    }

    public bool CheckInterstitialOrSkippableVideo()
    {
        return NOADS == 0;
    }

    public void tryShowInterstitialOrSkippableVideo()
    {
        Debug.Log("Appodeal_manager: interstitial skipped");
    }

    public bool CheckIsLoadedRewardedVideo()
    {
        return true;
    }

    public void showRewardedVideo(string type)
    {
        StartCoroutine(rewarded_video(type));
    }

    IEnumerator rewarded_video(string type)
    {
        yield return null;
        Messenger<int, string, string>.Broadcast("RVF", 1, "reward", type);
    }
}
