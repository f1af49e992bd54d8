/*
 * Drives a top-of-screen ad area that shows either a live banner or a clickable stub offering to
 * buy the ad-free product. Start subscribes to purchase responses. FixedUpdate then polls
 * InAppProductManager until it gets a definite answer about the ad-free product, and only then
 * sets up the AdMob controller and the banner. After that, FixedUpdate refreshes the banner at
 * most once a minute outside the game screen. Banner callbacks and the purchase handler move State
 * between HomeAd, RealAd and AdFree. Update and OnGUI use that State to size, hit-test and draw
 * the stub rectangle.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Managers.InAppProductManagers;
using Assets.Scripts.Helpers;

namespace Assets.Scripts.Managers.AdvertisementManagers
{
    /// <summary>
    /// Менеджер рекламы: показывает рекламный баннер или заглушку покупки версии без рекламы.
    /// </summary>
    public class AdvertisementManager
    {
        /// <summary>
        /// Current banner, or null before the first createBanner and after an ad-free purchase
        /// destroys it.
        /// </summary>
        private GoogleMobileAdBanner _googleMobileAdBanner;
        private static AdvertisementManager _inst;
        /// <summary>
        /// Starts at (0,0), so the first Update that runs outside AdFree computes
        /// _advertisementStubRect.
        /// </summary>
        private Vector2 _lastResolution;
        private Rect _advertisementStubRect;
        /// <summary>
        /// Defaults to DateTime.MinValue, so the first refresh pass after initialization fires at
        /// once instead of waiting 60 seconds.
        /// </summary>
        private DateTime _adLastRefreshDT;

        /// <summary>
        /// Reference size whose 6:1 aspect ratio is kept when the stub is scaled to the screen
        /// width.
        /// </summary>
        private Vector2 _advertisementSize = new Vector2(480, 80);

        /// <summary>
        /// Created lazily on first access; every caller shares this one instance.
        /// </summary>
        public static AdvertisementManager Inst
        {
            get
            {
                if (_inst == null)
                    _inst = new AdvertisementManager();
                return _inst;
            }
        }

        public Enumerations.AdvertisementManagerState State { get; private set; }
        public bool IsInitialized { get; private set; }

        private AdvertisementManager()
        {
            // Until FixedUpdate gets an answer from the product manager, the stub is shown and
            // clicks on it request a purchase.
            State = Enumerations.AdvertisementManagerState.HomeAd;
        }

        private void onLoadedAction(GoogleMobileAdBanner gmb)
        {
            // AdFree wins over banner events, so a late callback cannot bring ads back after a
            // purchase.
            if (State != Enumerations.AdvertisementManagerState.AdFree)
                State = Enumerations.AdvertisementManagerState.RealAd;
        }

        private void onFailedLoadingAction(GoogleMobileAdBanner gmb)
        {
            // On a failed load the purchase stub is shown again in place of the black backdrop.
            if (State != Enumerations.AdvertisementManagerState.AdFree)
                State = Enumerations.AdvertisementManagerState.HomeAd;
        }

        private void inAppProductManager_ProductPurchaseResponse(object sender, EventArgs e)
        {
            // Null means the answer is not known yet. Like false, it leaves the state unchanged.
            bool? result = InAppProductManager.Inst.CheckIfAdFreeProductAvailable();
            if (result.HasValue && result.Value)
            {
                if (_googleMobileAdBanner != null)
                {
                    // Exceptions from the plugin are ignored, and the field is cleared either way,
                    // so the refresh loop never touches this banner again.
                    try { SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(_googleMobileAdBanner.id); }
                    catch { }
                    _googleMobileAdBanner = null;
                }
                State = Enumerations.AdvertisementManagerState.AdFree;
            }
        }

        public void Start()
        {
            // Must run before purchase responses arrive, or the handler misses them. It also makes
            // FixedUpdate start polling again.
            IsInitialized = false;
            InAppProductManager.Inst.ProductPurchaseResponse += inAppProductManager_ProductPurchaseResponse;
        }

        public void FixedUpdate()
        {
            if (!IsInitialized)
            {
                // Until this returns a value, IsInitialized stays false and the check repeats on
                // every fixed step.
                bool? result = InAppProductManager.Inst.CheckIfAdFreeProductAvailable();
                if (result.HasValue)
                {
                    if (!result.Value)
                    {
                        State = Enumerations.AdvertisementManagerState.HomeAd;
                        try { SA_Singleton<AndroidAdMobController>.instance.Init("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"); }
                        catch { }
                        // Any older banner is destroyed inside createBanner, so a repeated
                        // initialization does not leave two banners.
                        createBanner();
                    }
                    else
                        State = Enumerations.AdvertisementManagerState.AdFree;

                    IsInitialized = true;
                }
                else
                {
                    // Ads stay hidden while the answer is unknown. A later false answer still
                    // switches to HomeAd.
                    State = Enumerations.AdvertisementManagerState.AdFree;
                }
            }
            else
            {
                // After initialization, AdFree is only ever set here, never left, and it stops all
                // refreshing. Refreshing is also paused while the game itself is on screen.
                if ((State != Enumerations.AdvertisementManagerState.AdFree) && (MenuManager.Inst.State != Enumerations.MenuManagerState.GameMenu))
                {
                    DateTime adRefreshDT = DateTime.Now;
                    // Uses local wall-clock time. For example, with the last refresh at 12:00:00,
                    // a step at 12:00:59 skips and one at 12:01:00 refreshes.
                    if ((adRefreshDT - _adLastRefreshDT).TotalSeconds >= 60)
                    {
                        // Recreates the banner if an earlier creation attempt threw and left the
                        // field null.
                        if (_googleMobileAdBanner == null)
                            createBanner();

                        if (_googleMobileAdBanner != null)
                        {
                            try
                            {
                                _googleMobileAdBanner.Refresh();
                                if (_googleMobileAdBanner.IsLoaded && !_googleMobileAdBanner.IsOnScreen)
                                    _googleMobileAdBanner.Show();
                            }
                            catch { }
                        }

                        _adLastRefreshDT = adRefreshDT;
                    }
                }
            }
        }

        private void createBanner()
        {
            try
            {
                if (_googleMobileAdBanner != null)
                {
                    SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(_googleMobileAdBanner.id);
                    _googleMobileAdBanner = null;
                }
                // The banner is requested as a smart banner at the top centre, which is the same
                // place the stub rectangle is drawn.
                _googleMobileAdBanner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
                _googleMobileAdBanner.OnLoadedAction = onLoadedAction;
                _googleMobileAdBanner.OnFailedLoadingAction = onFailedLoadingAction;
                if (_googleMobileAdBanner.IsLoaded && !_googleMobileAdBanner.IsOnScreen)
                    _googleMobileAdBanner.Show();
            }
            catch { }
        }

        public void Update()
        {
            if ((State != Enumerations.AdvertisementManagerState.AdFree))
            {
                // The rectangle is recomputed only when the screen size changes, and not at all
                // while AdFree.
                if ((_lastResolution.x != Screen.width) || (_lastResolution.y != Screen.height))
                {
                    _lastResolution = new Vector2(Screen.width, Screen.height);
                    _advertisementStubRect = GetAdvertisementStubRect();
                }
            }

            if (Input.GetMouseButtonDown(0) && (State == Enumerations.AdvertisementManagerState.HomeAd))
            {
                // Input.mousePosition has its origin at the bottom-left, while GUI rectangles use
                // the top-left, so y is flipped before the hit test.
                Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                if (_advertisementStubRect.Contains(p))
                {
                    InAppProductManager.Inst.RequestAdFreeProductPurchase();
                }
            }
        }

        public void OnGUI()
        {
            if (State == Enumerations.AdvertisementManagerState.AdFree)
                return;

            // In HomeAd the stub is the purchase picture. In RealAd a black fill sits behind the
            // banner.
            Texture t = (State == Enumerations.AdvertisementManagerState.HomeAd) ? GameObjectsCache.Inst.Texture_RemoveAD : GameObjectsCache.Inst.Texture_PixelBlack;
            GUI.DrawTexture(_advertisementStubRect, t);
        }

        public Rect GetAdvertisementStubRect()
        {
            // For example, on a 1080-pixel-wide screen the factor is 2.25, giving a 1080×180
            // rectangle at x = 0. The width always equals the screen width, so x is always 0.
            float factor = Screen.width / _advertisementSize.x;
            float width = _advertisementSize.x * factor;
            float height = _advertisementSize.y * factor;
            return new Rect(((Screen.width - width) / 2f), 0, width, height);
        }


    }
}
