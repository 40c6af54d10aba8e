using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitFor2Secs());
    }

    /// <summary>
    /// Holds the loading screen two seconds, then fades to the main menu.
    /// </summary>
    IEnumerator WaitFor2Secs()
    {
        yield return new WaitForSeconds(2.0f);
        Initiate.Fade("MainMenu",Color.black, 1.0f);
    }
}
