/*
 * Keeps one sound object alive across scene loads and plays the button click through its
 * AudioSource when menus call ButtonSoundClip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    // this is sound manager script
    //Used for sound button
    private static SoundManager instance = null;
    public AudioClip ButtonSound;
    void Awake()
    {
        // A second copy loaded with a later scene destroys itself, so the first one is kept.
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        
    }
    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void ButtonSoundClip()
    {
        GetComponent<AudioSource>().clip = ButtonSound;
        GetComponent<AudioSource>().Play();
    }
}
