/*
 * While the GameManager reports no car collision, moves this object back along world Z each frame
 * by the manager's Speed plus the frame time, and destroys it on touching EndPoint.
 */
using UnityEngine;

public class PlaneMoving : MonoBehaviour
{
    public float speed;
    void Start()
    {
    }

    void Update()
    {
        if (GameObject.Find("GameManager").GetComponent<GameManager>().IsCarCollide != true)
        {
            speed = GameObject.Find("GameManager").GetComponent<GameManager>().Speed;
            gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - (speed + Time.deltaTime));
        }

    }

    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.name == "EndPoint")
        {
            Destroy(gameObject);
        }
    }
}
