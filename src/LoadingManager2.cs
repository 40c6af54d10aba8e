using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingManager2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitFor2Secs());
    }

    /// <summary>
    /// Holds the loading screen two seconds, then fades into the main game.
    /// </summary>
    IEnumerator WaitFor2Secs()
    {
        yield return new WaitForSeconds(2.0f);
        Initiate.Fade("MainGame",Color.black, 1.0f);
    }
}
