using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
/// <summary>
/// Persistent singleton for banner, interstitial and rewarded video ads. A duplicate destroys
/// itself before requesting anything.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager instance = null;

    BannerView bannerView;
    InterstitialAd interstitial;

    public bool showAdmobInterstitials;
    public bool showUnityVideoAds;
    
    //New IDS 
    public string iOSUnityGameID;
    public string AndroidUnityGameID; 
    public string iOSAdmobBannerID;
    public string AndroidAdmobBannerID;
    public string iOSAdmobInterstitialID;
    public string AndroidAdmobInterstitialID;
    
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        if (!instance)
        {
            instance = this;
        }

        // Preloads an interstitial at startup so the first show has an ad ready.
        if (showAdmobInterstitials)
        {
            RequestInterstitial();
        }
       
        

      
    }


    public void RequestInterstitial()
    {
        
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? iOSAdmobInterstitialID : AndroidAdmobInterstitialID;

        //Create interstitial instance
        interstitial = new InterstitialAd(adUnitId);

        //Create Ad Request
        AdRequest request = new AdRequest.Builder().Build();

        //Load the Interstitial with request
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// An interstitial can be shown only once, so a new one is requested after every show. If none
    /// is loaded, a request is made and nothing is shown.
    /// </summary>
    public void ShowAdmobInterstitial()
    {
        if (showAdmobInterstitials)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                RequestInterstitial();
            }
            else
            {
                RequestInterstitial();
            }
        }
    }

    /// <summary>
    /// Each call destroys the previous banner and creates a new top one. HideAdmobBanner throws if
    /// this was never called.
    /// </summary>
    public void ShowAdmobBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? iOSAdmobBannerID : AndroidAdmobBannerID;

        //Create banner instance
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        //// Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    public void HideAdmobBanner()
    {
        bannerView.Hide();

    }

    /// <summary>
    /// The 100 coins are added and saved only when the video was watched to the end. Then the top
    /// bar is refreshed to display them.
    /// </summary>
    public void ShowUnityVideoAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show(new ShowOptions { resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    GAME.instance.user.coins += 100;
                    GAME.instance.SaveUser();
                    GameObject topPanel = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP);
                    topPanel.GetComponent<UI_TopBar>().UpdateUserDetails();
                }
            } });

        }
        else
        {
            Debug.Log("Advertisement not ready");
        }
    }

    public bool IsUnityVideoAvailable()
    {
        if (Advertisement.IsReady())
        {
            return true;
        }
        return false;
    }
}
