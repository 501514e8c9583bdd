/*
 * Drives the unloading step for three construction vehicles and the objectives that follow it.
 * Awake subscribes to static events from the wheelbarrow, dump truck and excavator controllers and
 * routes them to the rotation handlers. Callers report zone entry and exit through
 * vehicleInExpectedArea, which stores collisionStatus and shows or hides the unload buttons. Each
 * unload locks the player's vehicle (kinematic body, zero speed, gameManager.controls[7] hidden)
 * and runs coroutines that tilt the load and swap in-vehicle piles for ground piles over timed
 * waits. The lock is released when the coroutine ends, and completion switches the objective
 * arrays and refreshes the game controller's info panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class vehiclesFuntionalityControllerScript : MonoBehaviour
{
    /// <summary>
    /// Last zone flag passed to vehicleInExpectedArea: 1 shows the unload controls and 0 hides
    /// them. wheelBarrowMakeItEmpty reads it again before each ground pile.
    /// </summary>
    public int collisionStatus;
    public GameControllerScript gameManager;

    /// <summary>
    /// Optional game events; each Raise call is guarded, so an unassigned slot is skipped.
    /// </summary>
    public GameEvent       ExcavatorPickupEvent;
    public GameEvent       ExcavatorDropEvent;
    public GameEvent       WheelBarrowPickupEvent;
    public GameEvent       WheelBarrowDropEvent;
    public GameEvent       dumperTruckDropEvent;

    [System.Serializable]
    public class wheelBarrowFunctionality
    {
        public GameObject[] crushPileInWheelBarrow;
        public GameObject[] crushPileOnGround;
        public GameObject wheelBarrowPlayer;
        public GameObject wheelBarrowChasis;
        public GameObject wheelBarrowPile;
        public GameObject wheelBarrowMakeEmptyButton;
        public GameObject wheelBarrowParticleSystem;
        public bool chasisRotation;
        /// <summary>
        /// Gate for wheelBarrowStartOperation. It is cleared when a dump starts and set again when
        /// that dump finishes its objective step, or when vehicleInExpectedArea reports case 2 with
        /// flag 0.
        /// </summary>
        public bool canCallWheelBarrowEmptyAgain = true;
        /// <summary>
        /// 1 while the pile tilts up and 2 after release; wheelBarrowPileRotationUp keeps running
        /// only while it stays 1.
        /// </summary>
        public int wheelBarrowButtonPressedValue;
        /// <summary>
        /// Start index of the next unused pair in crushPileOnGround. Each dump shows entries n and
        /// n+1 and then adds 2. With four ground piles, dumps use 0–1 and then 2–3, and a third
        /// dump skips the pile work.
        /// </summary>
        public int numberOfTimesEmptied;
        public bool makeChildOf;
        public GameObject makeChildOfGameObject;
        public bool isAnimationToPlay;
        public CinemaDirector.Cutscene mixerCutscene;
        public bool toChangePosition;
        public Transform toChangePositionWith;
        public bool useDifferentObjectives = true;
    }

    [Header(" - WheelBarrow Functionality Objects - ")]
    public wheelBarrowFunctionality wheelBarrowFunctionalityObjects;

    [System.Serializable]
    public class dumperTruckFuntionality
    {
        public GameObject[] crushPileInDumperTruck;
        public GameObject[] crushPileOnGroundDumperTruck;
        public GameObject[] dumperTruckControllerButtons;
        public GameObject dumperTruckPile;
        public GameObject dumperTruckParticleSystem;
        /// <summary>
        /// Set to 1 on a tilt-up press and 2 on release. platformRotateUp loops only while it is 1
        /// and platformRotateDown only while it is not, so this value hands the platform from one
        /// to the other.
        /// </summary>
        public int dumperTruckButtonPressedValue;
        public bool makeCrushPileOnGroundParentNull;
        public bool updateInfoPanel;
    }
    [Header(" - Dumper Truck Functionality Objects - ")]
    public dumperTruckFuntionality dumperTruckFuntionalityObjects;

    [System.Serializable]
    public class excavatorFunctionality
    {
        public GameObject[] crushPileExcavatorToLift;
        public GameObject crushPileExcavatorBucket;
        public GameObject crushPileToInstantiate;
        public Transform crushPileInstantiationPoint;

        public GameObject excavatorParticleSystem;
        public GameObject excavatorButtonPressedValue;

        /// <summary>
        /// Static, so every instance of this component shares one flag. Awake resets it and
        /// excavatorBucketRotationReady clears it after unloading.
        /// </summary>
        public static bool bucketIsFull = false;
    }    
    
    [Header(" -- Excavator Functionality Objects --- ")]
    public excavatorFunctionality excavatorFunctionalityObjects;

    [Header("  --- level Specific Objects --- ")]
    public GameObject[] toActivateObjective;
    public GameObject[] toDeactivateObjective;
    /// <summary>
    /// Index into both objective arrays for the wheelbarrow path, advanced once per dump that
    /// reaches the objective step.
    /// </summary>
    private int objectiveNumber;

    [Header(" --- Is Ads To Be Used --- ")]
    public bool isAdsToBeUsed;
    private bool eventSubcribed = false;
    /// <summary>
    /// Repeats the game controller lookup already done in Awake, which Unity runs earlier.
    /// </summary>
    void Start () 
    {
        gameManager = FindObjectOfType<GameControllerScript>();
    }

    void Awake()
    {
        // The publishers are static, so these subscriptions last until deactivateDelagates removes
        // them. Both excavator controllers feed the same handler.
        GameControllerScript.deactivateAllDelegatesEventPublisher += deactivateDelagates;
        wheelBarrowFinalController.wheelBarrowButtonPublisher += wheelBarrowRotationStatus;
        dumpTruckControllerScript.dumperTruckFuntionalityScriptEventPublisher += dumperTruckRotationStatus;
        excavatorControllerScript.excavatorBucketControllerEventPublisher += excavatorBucketRotationReady;
        excavatorControllerWithoutPhysics.excavatorBucketControllerEventPublisher += excavatorBucketRotationReady;

        gameManager = FindObjectOfType<GameControllerScript>();
        // Static fields survive scene loads, so the shared bucket flag is reset here.
        excavatorFunctionality.bucketIsFull = false;

        eventSubcribed = true;
    }

    /// <summary>
    /// values[0] selects the case and values[1] gives the zone flag, so the array needs at least
    /// two entries. Only cases 2 and 6 act, but collisionStatus is stored for every case. For
    /// example, {2, 1} shows the wheelbarrow empty button, enables chassis tilt and raises
    /// WheelBarrowPickupEvent. {2, 0} reverses that and re-arms wheelBarrowStartOperation.
    /// </summary>
    public void vehicleInExpectedArea(int[] values)
    {
        collisionStatus = values[1];
        switch (values[0])
        {
            case 0:
                break;

            case 1:        
                
                break;    
        
            case 2:
                if (values[1] == 1)
                {
                     wheelBarrowFunctionalityObjects.wheelBarrowMakeEmptyButton.SetActive(true);
                     wheelBarrowFunctionalityObjects.chasisRotation = true;
                    if (WheelBarrowPickupEvent)
                    {
                        WheelBarrowPickupEvent.Raise();
                    }
                }
                else if (values[1] == 0)
                {
                    wheelBarrowFunctionalityObjects.wheelBarrowMakeEmptyButton.SetActive(false);
                    wheelBarrowFunctionalityObjects.chasisRotation = false;
                    wheelBarrowFunctionalityObjects.canCallWheelBarrowEmptyAgain = true;
                    if (WheelBarrowDropEvent)
                    {
                        WheelBarrowDropEvent.Raise();
                    }
                }
                break;
        
            case 3:    
                break; 
        
            case 4: 
                break;
    
            case 5:
                break;
        
            case 6:
                
                if (values[1] == 1)
                { 
                    // dumperTruckControllerButtons needs at least two entries. Both are shown on
                    // entry and hidden on exit, and only exit raises an event.
                    dumperTruckFuntionalityObjects.dumperTruckControllerButtons[0].SetActive(true);
                    dumperTruckFuntionalityObjects.dumperTruckControllerButtons[1].SetActive(true);
                }
                
                else if (values[1] == 0)
                { 
                    dumperTruckFuntionalityObjects.dumperTruckControllerButtons[0].SetActive(false);
                    dumperTruckFuntionalityObjects.dumperTruckControllerButtons[1].SetActive(false);
                    if (dumperTruckDropEvent)
                    {
                        dumperTruckDropEvent.Raise();
                    }
                }

                break;
            
            default:     
                break;

        }
    }
    
    //rotates the pile up
    public void wheelBarrowRotationStatus(bool rotationStatus)
    {
        // A press starts the upward tilt. A release sets the value to 2, which ends that coroutine
        // at its next check, and snaps the pile back to its rest angle at once.
        if (rotationStatus)
        {
            wheelBarrowFunctionalityObjects.wheelBarrowButtonPressedValue = 1;
            StartCoroutine(wheelBarrowPileRotationUp());
        }

        else
        {
            wheelBarrowFunctionalityObjects.wheelBarrowButtonPressedValue = 2;
            wheelBarrowFunctionalityObjects.wheelBarrowPile.transform.localEulerAngles = new Vector3(-90f,180f,0f);
        }
    }
    
    IEnumerator wheelBarrowPileRotationUp()
    {
        print ("-------- pile rotation ----------");
        // Quaternion.Lerp with t = Time.deltaTime * 3 closes a fixed share of the remaining gap
        // each frame, about 5% at 60 fps. The target is only approached, never reached, so the
        // loop ends on the x threshold or when the button value changes.
        while (wheelBarrowFunctionalityObjects.wheelBarrowPile.transform.localEulerAngles.x > 101f && wheelBarrowFunctionalityObjects.wheelBarrowButtonPressedValue == 1)
        {
            wheelBarrowFunctionalityObjects.wheelBarrowPile.transform.localRotation = Quaternion.Lerp(wheelBarrowFunctionalityObjects.wheelBarrowPile.transform.localRotation, Quaternion.Euler(-100f, 180f, 0f), Time.deltaTime * 3f);
            yield return null;
        }
    }
    
    //method for pile falling
    IEnumerator wheelBarrowMakeItEmpty()
    {
        // Once every ground pile is used, the pile swap is skipped but the unlock at the end still
        // runs.
        if (wheelBarrowFunctionalityObjects.numberOfTimesEmptied < wheelBarrowFunctionalityObjects.crushPileOnGround.Length)
        {
            wheelBarrowFunctionalityObjects.wheelBarrowParticleSystem.SetActive(true);
            // collisionStatus is checked before each pile, so a 0 reported during the two-second
            // wait skips the next pile.
            if(collisionStatus == 1)
            {
                wheelBarrowFunctionalityObjects.crushPileInWheelBarrow[0].SetActive(false);
                wheelBarrowFunctionalityObjects.crushPileOnGround[wheelBarrowFunctionalityObjects.numberOfTimesEmptied].SetActive(true);
                if (wheelBarrowFunctionalityObjects.makeChildOf)
                {
                    // With makeChildOf set, the dropped pile goes under makeChildOfGameObject;
                    // otherwise it is detached to the scene root.
                    wheelBarrowFunctionalityObjects. crushPileOnGround[wheelBarrowFunctionalityObjects.numberOfTimesEmptied].transform.parent = wheelBarrowFunctionalityObjects.makeChildOfGameObject.transform;
                }
                else
                {
                    wheelBarrowFunctionalityObjects.crushPileOnGround[wheelBarrowFunctionalityObjects.numberOfTimesEmptied].transform.parent = null;
                }
            }
            yield return new WaitForSeconds(2f);
            if(collisionStatus == 1)
            {
                wheelBarrowFunctionalityObjects.crushPileInWheelBarrow[1].SetActive(false);
                wheelBarrowFunctionalityObjects.crushPileOnGround[wheelBarrowFunctionalityObjects.numberOfTimesEmptied + 1].SetActive(true);
                if (wheelBarrowFunctionalityObjects.makeChildOf)
                {
                    wheelBarrowFunctionalityObjects.crushPileOnGround[wheelBarrowFunctionalityObjects.numberOfTimesEmptied + 1].transform.parent = wheelBarrowFunctionalityObjects.makeChildOfGameObject.transform;
                }
                else
                {
                    wheelBarrowFunctionalityObjects.crushPileOnGround[wheelBarrowFunctionalityObjects.numberOfTimesEmptied + 1].transform.parent = null;
                }
            }
            yield return new WaitForSeconds(2f);
            wheelBarrowFunctionalityObjects.wheelBarrowParticleSystem.SetActive(false);
            // The pair index advances by 2 even when collisionStatus skipped both piles.
            wheelBarrowFunctionalityObjects.numberOfTimesEmptied = wheelBarrowFunctionalityObjects.numberOfTimesEmptied + 2;
            FindObjectOfType<GameControllerScript>().updateInfoPanel();
            FindObjectOfType<GameControllerScript>().infoPanelActivationObjectiveComplete();
            // Only this branch advances objectiveNumber and re-arms canCallWheelBarrowEmptyAgain.
            // With useDifferentObjectives off, another dump first needs vehicleInExpectedArea to
            // report case 2 with flag 0.
            if (wheelBarrowFunctionalityObjects.useDifferentObjectives)
            {
                print(" ----------- over here ----------- ");
                yield return new WaitForSeconds(2f);
                // While entries remain, the objective at objectiveNumber is shown. Once the index
                // passes the end of toActivateObjective, the dump instead changes the player,
                // optionally moves the wheelbarrow player, plays the cutscene and shows an
                // interstitial ad. With two entries, the first two dumps activate objectives and
                // the third does the hand-off.
                if (objectiveNumber < toActivateObjective.Length)
                {
                    print (" ----------- toActivateObjective ----------- ");
                    toActivateObjective[objectiveNumber].SetActive(true);
                }

                else
                {
                    FindObjectOfType<GameControllerScript>().changingPlayer();

                    if (wheelBarrowFunctionalityObjects.toChangePosition)
                    {
                        wheelBarrowFunctionalityObjects.wheelBarrowPlayer.transform.position = wheelBarrowFunctionalityObjects.toChangePositionWith.position;
                    }
                    
                    if (wheelBarrowFunctionalityObjects.isAnimationToPlay)
                    {
                        wheelBarrowFunctionalityObjects.mixerCutscene.Play();
                    }
                    
                    if (isAdsToBeUsed)
                    {
                        Game_Analytics_Script.Instance.IntAdsCalled("vehicle functionality instAd");
                        AdsManager.Instance.ShowInterstitialAd();
                    }
                }

                // Uses the same index as the activation above, so entry i of each array is handled
                // by the same dump. The minimap item is hidden before its object is disabled.
                if (objectiveNumber < toDeactivateObjective.Length)
                {
                    print (" ----------- toDeactivateObjective ----------- ");
                    toDeactivateObjective[objectiveNumber].GetComponent<bl_MiniMapItem>().HideItem();
                    toDeactivateObjective[objectiveNumber].SetActive(false);
                }

                // Restores the rest pose. Clearing chasisRotation also ends the
                // wheelBarrowChasisRotation loop.
                wheelBarrowFunctionalityObjects.wheelBarrowChasis.transform.localEulerAngles = new Vector3(7f, 0f, 0f);
                wheelBarrowFunctionalityObjects.wheelBarrowMakeEmptyButton.SetActive(false);
                wheelBarrowFunctionalityObjects.chasisRotation = false;
                wheelBarrowFunctionalityObjects.canCallWheelBarrowEmptyAgain = true;

                objectiveNumber++;

            }
            
        }
        yield return null;
        // Releases the lock that wheelBarrowStartOperation sets after starting this. This runs
        // whether or not useDifferentObjectives is set, and also when no ground pile is left.
        gameManager.controls[7].SetActive(true);
        gameManager.playerRef.GetComponent<Rigidbody>().isKinematic = false;
    }
    IEnumerator wheelBarrowChasisRotation()
    {
        // The 9-degree target stays below the 10-degree limit, so once the tilt nears it the loop
        // ends only when chasisRotation turns false. After that the chassis snaps to 7 degrees.
        while (wheelBarrowFunctionalityObjects.wheelBarrowChasis.transform.localEulerAngles.x < 10f && wheelBarrowFunctionalityObjects.chasisRotation)
        {
            wheelBarrowFunctionalityObjects.wheelBarrowChasis.transform.localRotation = Quaternion.Lerp(wheelBarrowFunctionalityObjects.wheelBarrowChasis.transform.localRotation, Quaternion.Euler(9f,0f,0f), Time.deltaTime * 3f);
            yield return null;
        }

        wheelBarrowFunctionalityObjects.wheelBarrowChasis.transform.localEulerAngles = new Vector3(7f, 0f, 0f);
    }

    /// <summary>
    /// Starts the dump and the chassis tilt together, then locks the vehicle and hides the empty
    /// button. Clearing the gate flag makes further presses do nothing until the dump re-arms it,
    /// so the coroutines never overlap.
    /// </summary>
    public void wheelBarrowStartOperation()
    {
        if (wheelBarrowFunctionalityObjects.canCallWheelBarrowEmptyAgain)
        {
            StartCoroutine(wheelBarrowMakeItEmpty());
            StartCoroutine(wheelBarrowChasisRotation());
            wheelBarrowFunctionalityObjects.canCallWheelBarrowEmptyAgain = false;
            gameManager.playerRef.GetComponent<Rigidbody>().isKinematic = true;
            gameManager.playerRef.GetComponent<RCC_CarControllerV3>().speed = 0f;
            gameManager.controls[7].SetActive(false);
            wheelBarrowFunctionalityObjects.wheelBarrowMakeEmptyButton.SetActive(false);
        }
    }

#region dumper Truck
    /// <summary>
    /// Coroutines are started by name here so StopCoroutine can halt them by the same names. A run
    /// started from dumperTruckStartOperation passes an IEnumerator, so it is not stopped by name.
    /// </summary>
    public void dumperTruckRotationStatus(bool rotationStatus)
    {
        if (rotationStatus)
        {
            dumperTruckFuntionalityObjects.dumperTruckButtonPressedValue = 1;
            StartCoroutine("platformRotateUp");
            StartCoroutine("dumperTruckEmpty");
            gameManager.playerRef.GetComponent<Rigidbody>().isKinematic = true;
            gameManager.playerRef.GetComponent<RCC_CarControllerV3>().speed = 0f;
            gameManager.controls[7].SetActive(false);
        }

        else
        {
            dumperTruckFuntionalityObjects.dumperTruckButtonPressedValue = 2;
            StopCoroutine("platformRotateUp");
            StartCoroutine("platformRotateDown");
            StopCoroutine("dumperTruckEmpty");
            // The stopped dump no longer reaches its end, so the truck is released here.
            gameManager.playerRef.GetComponent<Rigidbody>().isKinematic = false;
            gameManager.controls[7].SetActive(true);
        }
    }

    IEnumerator platformRotateUp()
    {
        // eulerAngles reports x in the 0–360 range, so the -134 bound always holds. The loop ends
        // only when the button value leaves 1 or the coroutine is stopped. At t = deltaTime * 0.5
        // the platform closes about 0.8% of the gap per frame at 60 fps.
        while (dumperTruckFuntionalityObjects.dumperTruckPile.transform.eulerAngles.x > -134f && dumperTruckFuntionalityObjects.dumperTruckButtonPressedValue == 1)
        {
            dumperTruckFuntionalityObjects.dumperTruckPile.transform.localRotation = Quaternion.Lerp(dumperTruckFuntionalityObjects.dumperTruckPile.transform.localRotation, Quaternion.Euler(-138f, 0f, -180f), Time.deltaTime * 0.5f);
            yield return null;
        }
    }
    
    IEnumerator platformRotateDown()
    {
        // With x in 0–360, x - 360 stays under 1. The platform therefore keeps easing toward its
        // rest pose until the button value becomes 1 again.
        while(dumperTruckFuntionalityObjects.dumperTruckPile.transform.eulerAngles.x - 360f < 1f && dumperTruckFuntionalityObjects.dumperTruckButtonPressedValue != 1 )
        {
            dumperTruckFuntionalityObjects.dumperTruckPile.transform.localRotation = Quaternion.Lerp(dumperTruckFuntionalityObjects.dumperTruckPile.transform.localRotation, Quaternion.Euler(-90f, 0f, -180f), Time.deltaTime * 0.5f);
            yield return null;
        }
    }

    /// <summary>
    /// Moves piles one at a time through parallel arrays: truck pile i is hidden and ground pile i
    /// is shown, so the ground array needs at least as many entries. Each pile takes 2 s + 1 s,
    /// plus 2 s at the end, so three piles release the truck after 11 s.
    /// </summary>
    IEnumerator dumperTruckEmpty()
    {
        dumperTruckFuntionalityObjects.dumperTruckParticleSystem.SetActive(true);
        int numberOfElements = dumperTruckFuntionalityObjects.crushPileInDumperTruck.Length;

        for (int i = 0; i < numberOfElements; i++)
        {
            yield return new WaitForSeconds(2f);
            dumperTruckFuntionalityObjects.crushPileInDumperTruck[i].SetActive(false);
            dumperTruckFuntionalityObjects.crushPileOnGroundDumperTruck[i].SetActive(true);
            if (dumperTruckFuntionalityObjects.makeCrushPileOnGroundParentNull)
            {
                dumperTruckFuntionalityObjects.crushPileOnGroundDumperTruck[i].transform.parent = null;
            }
            yield return new WaitForSeconds(1f);
        }
        
        yield return new WaitForSeconds(2f);
        dumperTruckFuntionalityObjects.dumperTruckParticleSystem.SetActive(false);
        
        // Deactivation runs before activation, so an object listed in both arrays ends up active.
        for (int i = 0, l = toDeactivateObjective.Length; i < l; i++)
        {
            if (toDeactivateObjective[i].GetComponent<bl_MiniMapItem>()!= null)
            {
                toDeactivateObjective[i].GetComponent<bl_MiniMapItem>().HideItem();
                toDeactivateObjective[i].SetActive(false);
            }

            else
            {
                toDeactivateObjective[i].SetActive(false);
            }
        }
        
        for (int i = 0, l = toActivateObjective.Length; i < l; i++)
        {
            toActivateObjective[i].SetActive(true);
        }

        // Objectives are switched on every run; only the info panel refresh is optional.
        if (dumperTruckFuntionalityObjects.updateInfoPanel)
        {
            gameManager.updateInfoPanel();
            gameManager.infoPanelActivationObjectiveComplete();
        }
        

        
        // Releases the lock set by dumperTruckRotationStatus or dumperTruckStartOperation.
        gameManager.playerRef.GetComponent<Rigidbody>().isKinematic = false;
        gameManager.controls[7].SetActive(true);
        
        yield return null;
    }


    /// <summary>
    /// Runs the dump without the platform tilt; dumperTruckEmpty releases the lock it sets here
    /// when it finishes.
    /// </summary>
    public void dumperTruckStartOperation()
    {
        StartCoroutine(dumperTruckEmpty());
        gameManager.playerRef.GetComponent<Rigidbody>().isKinematic = true;
        gameManager.playerRef.GetComponent<RCC_CarControllerV3>().speed = 0f;
        gameManager.controls[7].SetActive(false);
    }
#endregion
    
#region excavator
    /// <summary>
    /// Subscribed to both excavator publishers. It acts only while the bucket pile is visible, so
    /// repeated signals with an empty bucket do nothing. A full bucket is replaced by one new pile
    /// spawned at crushPileInstantiationPoint.
    /// </summary>
    public void excavatorBucketRotationReady()
    {
        if (excavatorFunctionalityObjects.crushPileExcavatorBucket.activeSelf)
        {
            print("in vehicle functionality script ready to empty the bucket ");
            Instantiate(excavatorFunctionalityObjects.crushPileToInstantiate, excavatorFunctionalityObjects.crushPileInstantiationPoint.position, excavatorFunctionalityObjects.crushPileInstantiationPoint.rotation);
            excavatorFunctionalityObjects.excavatorParticleSystem.SetActive(true);
            excavatorFunctionalityObjects.crushPileExcavatorBucket.SetActive(false);
            excavatorFunctionality.bucketIsFull = false;
        }
    }
#endregion
    
    /// <summary>
    /// Activates first and deactivates second, so an object listed in both arrays ends inactive,
    /// the reverse of dumperTruckEmpty.
    /// </summary>
    public void taskCompleted()
    {
        for (int i = 0, l = toActivateObjective.Length; i < l; i++)
        {
            toActivateObjective[i].SetActive(true);
        }

        for (int i = 0, l = toDeactivateObjective.Length; i < l; i++)
        {
            toDeactivateObjective[i].SetActive(false);
        }
        
        gameManager.updateInfoPanel();
        gameManager.infoPanelActivationObjectiveComplete();
        
        print("Task Completed");
        
    }

    /// <summary>
    /// Same objective switching as the parameterless overload. Only "Excavator" adds an event; any
    /// other string, null included, matches no case.
    /// </summary>
    public void taskCompleted(string _Type)
    {
        for (int i = 0, l = toActivateObjective.Length; i < l; i++)
        {
            toActivateObjective[i].SetActive(true);
        }
        
        for (int i = 0, l = toDeactivateObjective.Length; i < l; i++)
        {
            toDeactivateObjective[i].SetActive(false);
        }
        
        gameManager.updateInfoPanel();
        gameManager.infoPanelActivationObjectiveComplete();
        
        print("Task Completed");

        switch (_Type)
        {
           case "Excavator":
               if (ExcavatorDropEvent)
               {
                   ExcavatorDropEvent.Raise();
               }
               break;
        }
    }

    /// <summary>
    /// Unsubscribes from every publisher Awake joined, including the one now invoking it. Delegates
    /// are immutable, so removing a handler during a raise leaves the current invocation list
    /// intact.
    /// </summary>
    public void deactivateDelagates()
    {
        print ("all delegates are deactivated ");
        GameControllerScript.deactivateAllDelegatesEventPublisher -= deactivateDelagates;
        wheelBarrowFinalController.wheelBarrowButtonPublisher -= wheelBarrowRotationStatus;
        dumpTruckControllerScript.dumperTruckFuntionalityScriptEventPublisher -= dumperTruckRotationStatus;
        excavatorControllerScript.excavatorBucketControllerEventPublisher -= excavatorBucketRotationReady;
        excavatorControllerWithoutPhysics.excavatorBucketControllerEventPublisher -= excavatorBucketRotationReady;
    }
}

/// <summary>
/// These enums sit in the global namespace, so any file can use them without a using directive.
/// </summary>
public enum ApplyChanges { Terrain, TerrainArea, AllTerrainAreas }
public enum CameraMouseInputType { LeftMouse, RightMouse, LeftAndRight, MouseScroll, MobileTouch, All }
public enum CameraMovementType { Normal, Dynamic, Towars }

public enum ItemEffect { Pulsing, Fade, None };

public enum MouseCodeEnum { None, ScrollWheel, X, Y };

public enum RFX4_ShaderProperties { _TintColor, _Cutoff, _Color, _EmissionColor, _MaskPow, _Cutout, _Speed, _BumpAmt }

public enum RFX4_TextureShaderProperties { _MainTex, _DistortTex, _Mask, _Cutout, _CutoutTex, _Bump, _BumpTex, _EmissionTex }

public enum TargetEnum { Height, Distance, PanX, PanY, Pivot }

public enum TypeHud { None, Increasing, Decreasing }
