/*
 * Checks whether a vehicle has parked in a trigger. A desiredTag collider that enters, and for
 * reverse parking faces the right way, starts a timer and plays a park sound through
 * LightController. Five seconds inside schedules LevelClear after invoketym, and when a cutscene
 * is required it snaps the player to truckFinalPosition and plays the cutscene. A separate
 * one-second poll shows parkingSign while the timer runs. Leaving the trigger resets the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using CinemaDirector;



public class FinalDestinationhilliBus : MonoBehaviour
{
    public static bool reached = false;

     public GameObject parkingSign;
      public bool reverseParking;
    private bool startTimer;
    private float timer;
    private int time;
    public Cutscene cutscene;

    public GameObject[] upDownCubes;
    public string desiredTag;
    public float invoketym;
    public bool isCutsceneRequired;
    public Transform truckFinalPosition;
    private Transform player;
    public GameControllerScript gameManagerScript;
    
    void Start()
    {
        timer = 0f;
        reached = false;
        startTimer = false;
        // The first poll runs 5 seconds after Start and then once a second, so the sign can lag
        // the trigger by up to a second.
        InvokeRepeating("CheckParking", 5f, 1f);
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void CheckParking()
    {
        if (startTimer == true)
        {

            parkingSign.SetActive(true);
            // Once the timer has started, the up-down cubes are hidden and are not shown again
            // here.
            foreach (GameObject g in upDownCubes)
            {
                g.SetActive(false);
            }

        }
        else
        {
            parkingSign.SetActive(false);
        }
    }

    void Update()
    {
        if (startTimer == true)
        {
            timer += Time.deltaTime;

            // Clearing startTimer below stops this block from running again during the same stay,
            // so nxtlvl is scheduled once.
            if (timer >= 5f)
            {

                Invoke("nxtlvl", invoketym);
                if(isCutsceneRequired == true)
                {
                    // Uses the player found by tag in Start.
                    player.transform.position = truckFinalPosition.transform.position;
                    player.transform.rotation = truckFinalPosition.transform.rotation;
                   cutscene.Play();
                    print("jklmno");
                }

                startTimer = false;
                reached = true;
                Debug.Log("Next Objective");
            }
        }
        time = Mathf.FloorToInt(1 - timer);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == desiredTag)
        {
            Debug.Log(Vector3.Angle(transform.forward * -1, other.transform.forward));
            if (reverseParking == false)
            {
                startTimer = true;
                // The LightController is taken from the root of the entering object, so it must
                // sit on the vehicle's top-level object.
                other.gameObject.transform.root.gameObject.GetComponent<LightController>().playParkSound();
            }
            else if ((Vector3.Angle(transform.forward * -1, other.transform.forward) >= 0 && Vector3.Angle(transform.forward * -1, other.transform.forward) < 45) ||
                     (Vector3.Angle(transform.forward * -1, other.transform.forward) > 315 && Vector3.Angle(transform.forward * -1, other.transform.forward) <= 360))
            {
                startTimer = true;
                other.gameObject.transform.root.gameObject.GetComponent<LightController>().playParkSound();
            }
        }
     }
   
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == desiredTag)
        {
            startTimer = false;
            // Leaving resets progress, so the five seconds must be spent in a single stay.
            timer = 0f;
        }
    }

    void nxtlvl()
    {
        gameManagerScript.LevelClear();
    }

    void kinematicoff()
    {
    }

   void OnGUI()
    {
    }
}
