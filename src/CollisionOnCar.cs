/*
 * Ends the run when the car physically hits a hurdle: it stops the GameManager, shakes the main
 * camera, and after 0.8 seconds stops the shake and fades to the GameEnd scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionOnCar : MonoBehaviour
{
    public GameObject GameManager;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "hurdle") 
        {
            // IsCarCollide keeps the accelerator from lifting scrollSpeed back above zero, so the
            // -1 below freezes scrolling, scoring and steering.
            GameManager.GetComponent<GameManager>().IsCarCollide = true;
            GameManager.GetComponent<GameManager>().scrollSpeed = -1.0f;
            GameManager.GetComponent<GameManager>().Speed = 0.0f;
            GameObject.Find("Main Camera").GetComponent<CameraShake>().shakeAmount = 0.7f;
            StartCoroutine(CameraShakeDisable());
        }
        
    }

    IEnumerator CameraShakeDisable()
    {
        yield return new WaitForSeconds(0.8f);
        GameObject.Find("Main Camera").GetComponent<CameraShake>().shakeAmount = 0.0f;
        Initiate.Fade("GameEnd",Color.black, 1.0f);
    }
}
