/*
 * Steers the car sideways each frame from the D and A keys or from device tilt, but only while the
 * GameManager on the same object reports a non-negative scrollSpeed.
 */
using UnityEngine;

public class CarMovement : MonoBehaviour
{
    public GameObject Canvas;
    public GameObject Car;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<GameManager>().scrollSpeed >= 0)
        {
            // Tilt past 0.2 on the accelerometer x-axis counts the same as holding the key.
            if (Input.GetKey(KeyCode.D) || (Input.acceleration.x >= 0.2f))
            {
                CarSwapRight();
            }

            if (Input.GetKey(KeyCode.A) || (Input.acceleration.x <= -0.2f))
            {
                CarSwapLeft();
            }
        }
    }

    public void CarSwapRight()
    {
        // The step is deltaTime times speed, so it is frame-rate independent; the limit is checked
        // before the move, so the car can end slightly past 11.6.
        if (Car.transform.position.x <= 11.6f)
        {       
           Car.transform.Translate(Vector3.right * Time.deltaTime * speed, Space.World);
        }
    }

    public void CarSwapLeft()
    {
        if(Car.transform.position.x >= -13.1f)
        {
           Car.transform.Translate(Vector3.left * Time.deltaTime * speed, Space.World);
        }
    }
}
