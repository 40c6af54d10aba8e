using UnityEngine;

public class GlobalGameObject : MonoBehaviour
{
    static GlobalGameObject instance = null;
    
    void Awake()
    {
        // Keeps one instance across scenes. A copy that arrives with a later scene removes itself
        // at once.
        if (instance){
            // if instance is already created, destroy duplicate this is happen when we move from scene to scene.
            DestroyImmediate(gameObject);
        }
        else{
            // first GlobalGameObject
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }
    
    void Start()
    {
        // The marker key seeds the saved defaults only on first launch, so later launches keep
        // their progress.
        if(!PlayerPrefs.HasKey("settingsDone00124"))
        {
            PlayerPrefs.SetInt("settingsDone00124", 24179);
            PlayerPrefs.SetInt("HighScore", 0);
            PlayerPrefs.SetInt("Tutorial", 0);
            PlayerPrefs.SetFloat("TotalDistance", 0);
            PlayerPrefs.Save();
        }
        DontDestroyOnLoad (gameObject);
    }
    
    void OnDestroy()
    {
        // if instance was destroyed set null
        if (instance == this) {
            instance = null;
        }
    }
}
