/*
 * Awards a bonus when this trigger meets a hurdle during a run: it shows the bonus object, adds
 * two to the score and hides the object after its animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusPoints : MonoBehaviour
{
    public GameObject GameManager;
    public GameObject bonus;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        // A negative scrollSpeed means the run is stopped (before the start, after a crash or
        // while paused), so no bonus is given then.
        if(col.gameObject.tag == "hurdle" && GameManager.GetComponent<GameManager>().scrollSpeed >= 0f)
        {
            bonus.SetActive(true);
            GameManager.GetComponent<GameManager>().ScoreInt += 2;
            StartCoroutine(waitforbonus());
        }
    }

    IEnumerator waitforbonus()
    {
        bonus.GetComponent<Animation>().CrossFade("BonusAnim", 0.2f);
        yield return new WaitForSeconds(1.5f);
        bonus.SetActive(false);
    }
}
