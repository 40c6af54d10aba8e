/*
 * Handles the in-game UI beside the GameManager on the same object: a two-step tutorial on first
 * play, plus pause, resume, replay and menu buttons. Pausing freezes time and marks the run
 * stopped; resuming restores time and reruns the countdown coroutine, which re-enables the buttons
 * when it ends.
 */
using UnityEngine;


public class MainGameUIManager : MonoBehaviour
{
    public GameObject PauseContainer;
    public UnityEngine.UI.Button Pause;
    public UnityEngine.UI.Button Accelerator;
    public GameObject Tutorial;
    public GameObject AcceleratorContainer;
    public GameObject Arrow;
    public GameObject TiltContainer;
    public GameObject Mobile;

    // Start is called before the first frame update
    void Start()
    {
        // Tutorial 0 means not yet seen; GameManager only starts the countdown itself when the
        // flag is 1, so here TiltOkPressed starts it instead.
        if(PlayerPrefs.GetInt("Tutorial") == 0)
        {
            Tutorial.SetActive(true);
            AcceleratorContainer.SetActive(true);
            Arrow.SetActive(true);
        }
    }

    public void AcceleratorOkPressed()
    {
        AcceleratorContainer.SetActive(false);
        Arrow.SetActive(false);
        TiltContainer.SetActive(true);
        Mobile.SetActive(true);
    }

    public void TiltOkPressed()
    {
        Tutorial.SetActive(false);
        TiltContainer.SetActive(false);
        Mobile.SetActive(false);
        // Saving the flag before the countdown lets GameManager's Update loop run from now on.
        PlayerPrefs.SetInt("Tutorial",1);
        PlayerPrefs.Save();
        StartCoroutine(gameObject.GetComponent<GameManager>().ReadyStateBegin());
        
    }
    public void PauseButtonClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        Time.timeScale = 0.0f;
        PauseContainer.SetActive(true);
        // A scrollSpeed of -1 stops scrolling and scoring, and IsCarCollide stops the accelerator
        // from restarting it while paused.
        GetComponent<GameManager>().scrollSpeed = -1.0f;
        GetComponent<GameManager>().IsCarCollide = true;
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void ResumeButtonClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        Time.timeScale = 1.0f;
        Pause.interactable = false;
        Accelerator.interactable = false;
        PauseContainer.SetActive(false);
        StartCoroutine(GetComponent<GameManager>().ReadyStateBegin());
        // ReadyStateBegin sets scrollSpeed only on its first run, so the resume path sets it
        // directly.
        GetComponent<GameManager>().scrollSpeed = 0.0001f;
    }

    public void ReplayButtonClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        Time.timeScale = 1.0f;
        Initiate.Fade("Loading2",Color.black, 1.0f);
    }

    public void MainMenuButtonClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        Time.timeScale = 1.0f;
        Initiate.Fade("MainMenu",Color.black, 1.0f);
    }
}
