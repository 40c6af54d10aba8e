/*
 * Drives the game-over screen: it requests an interstitial ad on entry, and its buttons play a
 * click sound and fade to Loading2 to replay or to MainMenu.
 */
using UnityEngine;

public class GameOverUIManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void ReplayButtonClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        Initiate.Fade("Loading2",Color.black, 1.0f);
    }

    public void MainMenuButtonClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        Initiate.Fade("MainMenu",Color.black, 1.0f);
        // Requests another interstitial, on top of the one from Start.
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
    }
}
