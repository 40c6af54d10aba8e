/*
 * When the player enters a trigger on an object named MidCollider, it calls OldPlatfrom on the
 * scene's GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionDetection : MonoBehaviour
{
    public GameObject Plane;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider Col)
    {
        
        if(gameObject.name == "MidCollider" && Col.gameObject.tag == "Player")
        {
            Debug.Log("Mid Collider");
            // The manager is looked up by name on every entry, so it must be named exactly
            // GameManager.
            GameObject.Find("GameManager").GetComponent<GameManager>().OldPlatfrom();   
        }
        
    }

    IEnumerator WaitForDisablePlane()
    {
        yield return new WaitForSeconds(0.4f);
        transform.parent.gameObject.SetActive(false);
    }
}
