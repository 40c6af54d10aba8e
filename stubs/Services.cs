// Stand-ins for the ad, store-page and cross-promotion services (not rebuilt) and for Initiate, the
// outside fading scene change. Each call prints what would show; nothing is drawn.
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsInappManager : MonoBehaviour
{
    public void showInterstitialAd()
    {
        if (PlayerPrefs.GetInt("inAppPurchased") != 1) Debug.Log("Ad: interstitial");
    }

    public void hideBannerAd() => Debug.Log("Ad: banner hidden");
    public void showRateUs() => Debug.Log("Open: rate us");
    public void ShowPrivacyPolicy() => Debug.Log("Open: privacy policy");
    public void showMoreApps() => Debug.Log("Open: more apps");
}

public class CrossPromotion : MonoBehaviour
{
    public void showCPIcon() => Debug.Log("Cross-promotion icon shown");
    public void hideCPIcon() => Debug.Log("Cross-promotion icon hidden");
}

public static class Initiate
{
    public static void Fade(string scene, Color color, float time) => SceneManager.LoadScene(scene);
}
