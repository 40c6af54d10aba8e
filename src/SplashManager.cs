/*
 * Shows the splash for six seconds, then fades to the Loading1 scene over one second.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : MonoBehaviour
{
    void Start()
    {
       StartCoroutine(LoadScene());
    }

    void Update()
    {

    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(6f);
        Initiate.Fade("Loading1", Color.black, 1f);
    }
}
