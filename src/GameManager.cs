/*
 * Runs the driving loop: after the countdown, each frame raises scrollSpeed while the accelerator
 * is held and lowers it otherwise, scrolls the land materials by it, and uses a timer to add
 * score, raise speeds and spawn hurdles. Distance and high score go to PlayerPrefs as it runs. A
 * negative scrollSpeed means stopped; other scripts set it to -1 on a crash or pause and restart
 * the countdown through ReadyStateBegin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Button Pause;
    public Button Accelerator;
    bool IsAccelerated;
    public int AltSign;
    public Text Testing;
    public int ScoreInt;
    public int ScoreInt1;
    bool firstTime;
    public GameObject ReadyState;
    public GameObject[] SpawnPoints;
    public GameObject[] Hurdles;
    public bool IsCarCollide;
    public GameObject Car;
    public Text Score;
    float speedup = 0.01f;
    int inc2 = 1;
    float timer = 0.0f;
    public int current;
    public int current1;
    int next;
    int next1;
    int sec;
    public float Speed = 0.4f;
    int inc = 1;
    int inc1= 1;
    public Material[] Land;
    public float scrollSpeed;
    public float previous;
    float test;
    float savedDistance;
    float runDistance;

    void Awake()
    {
        // Both saved values are read once; later saves write them plus this run's figures.
        savedDistance = PlayerPrefs.GetFloat("TotalDistance");
        ScoreInt1 = PlayerPrefs.GetInt("HighScore");
        firstTime = true;
        scrollSpeed = -1.0f;
        Pause.interactable = false;
        Accelerator.interactable = false;
        IsCarCollide = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("Tutorial") == 1)
            StartCoroutine(ReadyStateBegin());
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerPrefs.GetInt("Tutorial") == 1)
        {
        if(scrollSpeed > 0.0f)
        {
            // Distance grows by scrollSpeed per frame, not per second, so it depends on frame
            // rate.
            runDistance += scrollSpeed;
            PlayerPrefs.SetFloat("TotalDistance", savedDistance + runDistance);
            PlayerPrefs.Save();
            Testing.text = " "+ runDistance.ToString("F2");
        }
        
        if(Input.GetKey(KeyCode.W) || isAcceleratorPressed == true)
        {
            // The pedal is ignored until the first countdown ends. A negative speed is lifted just
            // above zero so ChangeSpeed treats the run as moving, but not after a crash or while paused.
            if(!firstTime)
            {
                IsAccelerated = true;
                if(scrollSpeed < 0.0f && !IsCarCollide)
                {
                    scrollSpeed = 0.0001f;
                }   
            }
        }
        else
        {
            IsAccelerated = false;
        }

        ChangeSpeed();
        }
    }

    /// <summary>
    /// Set by the pointer down and up handlers, so holding the on-screen accelerator acts like W.
    /// </summary>
    bool isAcceleratorPressed;
    public void OnPointerDown()
    {
        isAcceleratorPressed = true;
    }

    public void OnPointerUp()
    {
        isAcceleratorPressed = false;
    }

    public IEnumerator ReadyStateBegin()
    {
        // Each child of ReadyState is shown for one second in turn, forming the countdown.
        for(int i=0; i<ReadyState.transform.childCount;i++)
        {
            ReadyState.transform.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            ReadyState.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Only the first countdown starts motion and spawns a hurdle; after a resume the caller
        // sets scrollSpeed itself.
        if(firstTime)
        {
            scrollSpeed = 0.0001f;
            HurdleGenerator();
            firstTime = false;   
        }

        Pause.interactable = true;
        Accelerator.interactable = true;
        IsCarCollide = false;
    }

    void ChangeSpeed()
    {
        if(scrollSpeed >= 0.0f)
        {
            if(IsAccelerated)
            {
                scrollSpeed += 0.0001f;
            }
            else if(scrollSpeed >= 0.0f)
            {
                scrollSpeed -= 0.0001f;
            }

            // Subtracting scrollSpeed from the y offset scrolls every land texture by the current
            // speed.
            for(int i=0;i<Land.Length;i++)
                Land[i].mainTextureOffset = new Vector2(0,Land[i].mainTextureOffset.y - scrollSpeed);

            timer += Time.deltaTime;
            // sec is the timer's whole seconds modulo inc*51, compared against moving targets.
            // Example: with inc=1, sec 10 adds a point and makes inc2 2, so the next point needs
            // sec 20; sec 50 raises Speed, car speed and previous, and makes inc 2.
            sec = (int)(timer % (inc * 51));
            if(sec == inc2 * 10)
            {
                inc2++;
                ScoreInt+=1;
            }
            Score.text = " "+ ScoreInt;
            if(sec == inc * 50)
            {
                Speed += 0.2f;
                inc++;
                gameObject.GetComponent<CarMovement>().speed += 0.5f;
                previous += 0.2f;
            }

            // A hurdle spawns when sec reaches 2, then 4, then 6, and so on.
            if(sec == inc1 * 2)
            {
                inc1++;
                HurdleGenerator();
            }
        }

        // Runs every frame, even when stopped, storing the saved high score plus this run's score.
        PlayerPrefs.SetInt("HighScore", ScoreInt + ScoreInt1);
        PlayerPrefs.Save();
    }

    public void HurdleGenerator()
    {
        GenerateRandomNumber();
        GenerateRandomNumber2();
        Instantiate(Hurdles[current], SpawnPoints[current1].transform.position, Hurdles[current].transform.rotation);
    
    }

    public void NewPlatfrom()
    {
    }

    public void OldPlatfrom()
    {
    }
    public void GenerateRandomNumber()
    {
        // Draws until the index differs from the last one, so the same hurdle type never spawns
        // twice in a row.
        next = Random.Range(0,Hurdles.Length);
        if(current == next)
        {
            GenerateRandomNumber();
        }
        else
        {
            current = next;
        }
    }

    public void GenerateRandomNumber2()
    {
        // Same rule for the spawn point, so consecutive hurdles never share a spawn point.
        next1 = Random.Range(0,SpawnPoints.Length);
        if(current1 == next1)
        {
            GenerateRandomNumber2();
        }
        else
        {
            current1 = next1;
        }
    }
}
