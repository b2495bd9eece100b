/*
 * A test MonoBehaviour whose public methods ask the Advertising singleton to show interstitials,
 * videos, an offerwall or an AdMobile banner from specific ad networks. The interstitial, video
 * and offerwall calls here, except the two that pass null, share one callback object, which writes
 * each ad event and the ad's Id to the Unity log. The banner has its own callback. That callback
 * is registered only when the network-connected event fires. After that, a toggle method shows or
 * hides the banner.
 */
using UnityEngine;
using Plugin;

public class Test : MonoBehaviour {

    /// <summary>
    /// This one handler is passed to every interstitial, video and offerwall call below that
    /// supplies one. Logs from different providers are told apart only by the ad Id in the message.
    /// </summary>
    private AdvertisingEvent EventInterstitial = new AdvertisingEvent() 
    { 
        CallbackResult = e =>
        {
            // Event types without a case here fall through the switch and write nothing.
            switch (e.EventType)
            {
                case EventTypes.FetchFailed:
                    Debug.Log("EventTypes.FetchFailed   id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.FetchSuccess:
                    Debug.Log("EventTypes.FetchSuccess  id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Failed:
                    Debug.Log("EventTypes.Failed        id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Opened:
                    Debug.Log("EventTypes.Opened        id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Skipped:
                    Debug.Log("EventTypes.Skipped       id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Finished:
                    Debug.Log("EventTypes.Finished      id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Closed:
                    Debug.Log("EventTypes.Closed        id(" + e.Advertising.Id + ")");
                    break;
            }          
        }
    };

    /// <summary>
    /// This handler goes only to ConfigurateBanner. Its switch has no Skipped case, so a Skipped
    /// event on the banner writes no log.
    /// </summary>
    private AdvertisingEvent EventBanners = new AdvertisingEvent()
    {
        CallbackResult = e =>
        {
            switch (e.EventType)
            {
                case EventTypes.FetchFailed:
                    Debug.Log("EventTypes.FetchFailed   id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.FetchSuccess:
                    Debug.Log("EventTypes.FetchSuccess  id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Failed:
                    Debug.Log("EventTypes.Failed        id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Opened:
                    Debug.Log("EventTypes.Opened        id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Finished:
                    Debug.Log("EventTypes.Finished      id(" + e.Advertising.Id + ")");
                    break;
                case EventTypes.Closed:
                    Debug.Log("EventTypes.Closed        id(" + e.Advertising.Id + ")");
                    break;
            }
        }
    };

    void Awake()
    {
        
    }

	// Use this for initialization
	void Start() 
	{
	}

	/// <summary>
	/// This call names no provider, so Advertising chooses which network serves the ad.
	/// </summary>
	public void ShowInterestinal()
	{
        Advertising.Instance.ShowInterstitialPriority(EventInterstitial);
	}

    public void ShowInterestinalAdModile()
    {
        Advertising.Instance.ShowInterstitial(EventInterstitial, Advertising.ADMOBILE);
    }

    public void ShowInterestinalHeyzap()
    {
        Advertising.Instance.ShowInterstitial(EventInterstitial, Advertising.HEYZAP);
    }

    public void ShowVideoHeyzap()
    {
        // This call reuses the interstitial handler, so video events appear in the same log lines
        // as interstitial events.
        Advertising.Instance.ShowVideo(EventInterstitial, Advertising.HEYZAP);
    }

    public void ShowVideoAdColony()
    {
        Advertising.Instance.ShowVideo(EventInterstitial, Advertising.ADCOLONY);
    }

    public void ShowInterestinalUntityAds()
    {
        Advertising.Instance.ShowInterstitial(EventInterstitial, Advertising.UNITYADS);
    }

    public void ShowInterestinalAppLovin()
    {
        Advertising.Instance.ShowInterstitial(EventInterstitial, Advertising.APPLOVIN);
    }

    public void ShowVideoAppLovin()
    {
        Advertising.Instance.ShowVideo(EventInterstitial, Advertising.APPLOVIN);
    }

    public void ShowInterestinalStartApp()
    {
        Advertising.Instance.ShowInterstitial(EventInterstitial, Advertising.STARTAPP);
    }

    public void ShowInterestinalFacebook()
    {
        Advertising.Instance.ShowInterstitial(EventInterstitial, Advertising.FACEBOOK);
    }

    public void ShowInterestinalVungle()
    {
    }

    public void ShowVideoPollfish()
    {
    }

    public void ShowOfferwall()
    {
        Advertising.Instance.ShowInterstitial(EventInterstitial, Advertising.OFFERWALL);
    }

	public void ShowInterstitalAndQuit() 
	{
		// It passes null instead of a handler, so this class writes no log for this ad.
		Advertising.Instance.ShowInterstitialOutAndQuit(null);
	}

	public void ShowVideo() 
	{
        // Like the quit variant above, this passes null, so no event from this video reaches this
        // class's logging.
        Advertising.Instance.ShowVideoPriority(null);
	}

	public void ShowCharboost()
	{
	}
		
	/// <summary>
	/// Configuration is deferred until OnNetworkConnected fires. Each call to this method adds one
	/// more lambda to the event, so calling it twice configures the banner twice on each
	/// connection.
	/// </summary>
	protected void InitializateBanners()
	{    
        // Вызываем когда сеть появиться.
        Advertising.OnNetworkConnected += () =>
        {
            // Конфигурирование баннера
            if (!Advertising.Instance.ConfigurateBanner(Advertising.ADMOBILE,EventBanners))
            {
                // A failed configuration is only logged. Later toggle calls then see an
                // unconfigured banner and do nothing.
                Debug.Log("Error ConfigurateBanner AdMobile");
                return;
            }
        };
	}

    /// <summary>
    /// Until ConfigurateBanner has succeeded for ADMOBILE, this method does nothing, so a press
    /// before then is silently ignored.
    /// </summary>
    public void ShowOrHideBannerAdMobile() 
    {
        // Если конфигуратион прошел успешно то можно обращаться баннеру
		if (Advertising.Instance.isConfigurateBanner(Advertising.ADMOBILE))
        {
            // The current visibility picks the action: a shown banner is hidden, and a hidden one
            // is shown.
            if (Advertising.Instance.isShowBanner(Advertising.ADMOBILE))
                Advertising.Instance.HideBanner(Advertising.ADMOBILE);
            else
                Advertising.Instance.ShowBanner(Advertising.ADMOBILE);           
        }
    }
}
