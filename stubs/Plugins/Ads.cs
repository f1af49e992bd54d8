// Stand-in for the Android AdMob plug-in. No ad is ever served here: banners are made and kept,
// and a refresh reports a failed load.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleMobileAdBanner
{
    public GoogleMobileAdBanner(int id)
    {
        this.id = id;
    }

    public int id { get; private set; }
    public Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
    public Action<GoogleMobileAdBanner> OnFailedLoadingAction { get; set; }
    public bool IsLoaded { get; private set; }
    public bool IsOnScreen { get; private set; }

    public void Show()
    {
        IsOnScreen = IsLoaded;
    }

    /// <summary>
    /// Here the failure callback runs inside Refresh itself, before it returns, whereas the plug-in
    /// reports a load on a later call.
    /// </summary>
    public void Refresh()
    {
        IsLoaded = false;
        IsOnScreen = false;
        if (OnFailedLoadingAction != null)
        {
            OnFailedLoadingAction(this);
        }
    }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    internal Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();
    private int _lastId;

    public string adUnitId { get; private set; }

    public void Init(string adUnitId)
    {
        this.adUnitId = adUnitId;
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        var banner = new GoogleMobileAdBanner(++_lastId);
        banners[banner.id] = banner;
        Console.WriteLine("ads: banner {0} requested ({1}, {2})", banner.id, size, anchor);
        return banner;
    }

    public void DestroyBanner(int id)
    {
        banners.Remove(id);
        Console.WriteLine("ads: banner {0} destroyed", id);
    }
}
