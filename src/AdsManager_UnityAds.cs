/*
 * Keeps one persistent Unity Ads manager that checks for and shows the rewarded placement, then
 * passes the result on to the game. A finished view revives the player on the current map number,
 * while a skipped or failed view brings back the score board.
 */
using UnityEngine;
using UnityEngine.Advertisements;

// Unity Ads: the rewarded video behind the revive screen's free revive.

public class AdsManager_UnityAds : MonoBehaviour
{
    public static AdsManager_UnityAds instance = null;

    public string m_gameId = "UNITYADS_GAME_ID";
    public string m_placementId = "rewardedVideo";

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(this);

        Advertisement.Initialize(m_gameId);
    }

    /// <summary>
    /// With show false this only reports readiness; with show true it also plays the ad when one is
    /// ready, and it returns the same readiness either way.
    /// </summary>
    public bool ready_check(bool show)
    {
        bool ready = Advertisement.IsReady(m_placementId);
        if (show.Equals(true) && ready.Equals(true))
        {
            ShowRewardedAd();
        }
        return ready;
    }

    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(m_placementId, options);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                UIManager.instance.revive(GameManager.instance.m_GameData.m_PlayMapNumber);
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                UIManager.instance.m_ObjScoreBoard.SetActive(true);
                break;
        }
    }
}
