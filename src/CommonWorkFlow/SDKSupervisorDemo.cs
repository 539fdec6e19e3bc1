/*
 * Routes the game's ad, purchase, analytics and event-logging calls to Services. Its Awake
 * registers the component in _ins and loads the data file through a new DBManager, so _ins and the
 * game tables exist only after that Awake has run. Rewarded video always goes through.
 * Interstitials and banners are gated by AdsAllowed, which needs both the kept unlock flag and
 * removeAds still false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ADType
{
    Banner = 0,
    Custom = 1, //interstitial
    Video = 2,
}

//The game's one door to the ad, store and analytics services (stand-ins in Services); on the GameController object.
public class SDKSupervisorDemo : MonoBehaviour
{
    public static SDKSupervisorDemo _ins;
    public DBManager _dBManager;

    //interstitials and banners start once UnlockForADS has been called (kept)
    private const string AdsUnlockKey = "UnlockForADS";

    private void Awake()
    {
        _ins = this;
        _dBManager = new DBManager();
        _dBManager.LoadGameData();
    }

    public static void GADesignEvent(string eventName, params string[] values)
    {
        // With no values the event name is sent alone; otherwise the parts are joined by colons,
        // e.g. GADesignEvent("Rate", "Click", "2") sends "Rate:Click:2".
        Services.GameAnalytics.NewDesignEvent(values.Length == 0 ? eventName : eventName + ":" + string.Join(":", values));
    }

    public bool HasVideoADS
    {
        get { return Services.Ads.VideoReady; }
    }

    public bool HasBanner
    {
        get { return AdsAllowed; }
    }

    private bool AdsAllowed
    {
        get { return !GameDataUtils.removeAds && PlayerPrefs.GetInt(AdsUnlockKey, 0) == 1; }
    }

    public void UnlockForADS(string level)
    {
        PlayerPrefs.SetInt(AdsUnlockKey, 1);
    }

    //type: ADType; place: where in the game (for the records)
    public void ShowADS(int type, int place, Action done = null)
    {
        ShowADS((ADType)type, place, done);
    }

    public void ShowADS(ADType type, int place, Action done)
    {
        // Video is checked before AdsAllowed, so rewarded videos still run after RemoveADS; for
        // video and interstitial, done is handed to the ads service.
        if (type == ADType.Video)
        {
            Services.Ads.ShowRewardedVideo(done);
        }
        else if (!AdsAllowed)
        {
            // When ads are not allowed, done still runs at once so a caller waiting on it carries
            // on.
            if (done != null)
                done();
        }
        else if (type == ADType.Custom)
        {
            Services.Ads.ShowInterstitial(done);
        }
        else
        {
            Services.Ads.ShowBanner();
            // done runs right after the banner show call, not when the banner goes away.
            if (done != null)
                done();
        }
    }

    public void RemoveADS()
    {
        // removeAds is a saved field, so AdsAllowed stays false across sessions once the game is
        // saved.
        GameDataUtils.removeAds = true;
        Services.Ads.HideBanner();
    }

    //state(1) paid, state(0) not
    public void DoIapPurchase(int index, Action<int> state)
    {
        // index picks from the data file's product id array; an index outside it throws.
        Services.Store.Purchase(GameDataUtils._IapProductIds[index], state);
    }

    public string GetReviewUrl()
    {
        return GameDataUtils._ReviewUrl;
    }

    public float GetNotchHeight()
    {
        return 0;
    }

    public float GetBannerHeight()
    {
        return Services.Ads.BannerShowing ? Services.Ads.BannerHeight : 0;
    }

    //how many vehicles are unlocked
    public int CaculateUnluck()
    {
        int count = 0;
        // NewGame never sets IsUpgrades on vehicle rows, so a new game counts 0.
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            if (GameDataUtils._ballOptionData[i].IsUpgrades)
                count++;
        }
        return count;
    }

    public void FBDataLevel(int level)
    {
        Services.FB.LogAppEvent("fb_mobile_level_achieved", new Dictionary<string, object> { { "fb_level", level } });
    }

    public void FBDataUnlock(int level)
    {
        Services.FB.LogAppEvent("fb_mobile_achievement_unlocked", new Dictionary<string, object> { { "fb_description", "Vehicle" + level } });
    }

    public void FBDataTrutorial(int success)
    {
        Services.FB.LogAppEvent("fb_mobile_tutorial_completion", new Dictionary<string, object> { { "fb_success", success } });
    }
}
