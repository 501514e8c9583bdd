using UnityEngine;
using UnityEngine.UI;

//============================================================================================================
//This script is attached to all the skip button in the game(btn_skipTask in OGFptController)
//

//if the player is struggling to accomplish a task, this script is used to unlock the next step
//
//For example, you need to drive a vehicle from one place to another. If the player is not able to drive
//the vehicle then press the skip task button, his characater will be got out of the vechile and 
//will be shown where to go next, for eg. there is a flage waiting for the player.
//========================================================================================================
public class taskSkipController : MonoBehaviour {

    //When you want some minimap will be shown or hidden, use this section
    [Header(" ------ MiniMap Control  ----- ")]
    public bool willMiniMapBeChanged;

    /// <summary>
    /// Only its length is read, by the minimap loops of skipTask, whose bodies are empty.
    /// </summary>
    public GameObject[] miniMapToBeActivated;

    public GameObject[] miniMapToBeDeactivated;

    //When you want some objects to be shown on the minimap, use this section
    [Header(" ----- Objective Control ----- ")]
    public bool willObjectiveObjectBeChanged;

    public GameObject[] objectiveObjectToBeActivated;

    public GameObject[] objectiveObjectToBeDeactivated;

    //When you want some vehicle to be shown or hidden, use this section
    [Header(" ------ Vehicle Change  ------ ")]
    public bool willVehicleBeChanged;

    //When you want some objects to be activated, use this section
    [Header(" --- Objects To Activate  ---- ")]
    public bool willObjectsBeActivated;

    public GameObject[] objectsToBeActivated;

    //When you want some objects to be deactivated, use this section
    [Header(" --- Objects To Deactivate --- ")]
    public bool willObjectsBeDeactivated;

    public GameObject[] objectsToBeDeactivated;

    //When you want some vehicle's position to be changed, use this section
    [Header(" ------ Vehicle Position ----- ")]
    public bool willVehiclePositionBeChanged;

    /// <summary>
    /// Applies only to vehicles moved by the Vehicle Position section. Each one must then carry a
    /// Rigidbody.
    /// </summary>
    public bool isToActivateIsKinimatics;

    /// <summary>
    /// Paired by index with vehiclesWhosePositionToBeChangedWith. That array must be at least as
    /// long as this one, or the loop throws.
    /// </summary>
    public Transform[] vehiclesWhosePositionToBeChanged;

    public Transform[] vehiclesWhosePositionToBeChangedWith;

    //When you want some objects's position to be changed, use this section
    [Header(" ----- Objects Position ------ ")]
    public bool willObjectPositionBeChanged;

    /// <summary>
    /// Paired by index with objectsWhosePositionToBeChangedWith. That array must be at least as
    /// long as this one.
    /// </summary>
    public Transform[] objectsWhosePositionToBeChanged;

    public Transform[] objectsWhosePositionToBeChangedWith;

    //When you want some certain info of objectives is not complete info to be changed, use this section
    [Header(" ----- Info Panel Update ---- ")]
    public bool willInfoPanelBeUpdated;

    /// <summary>
    /// Index into gameManager.infoPanelObjects.gameIncompleteImages. It must be in range when
    /// willInfoPanelBeUpdated is set.
    /// </summary>
    public int infoNumber;

    public bool isToPopUpPanel = true;

    //since in wheel barrow, you need to press the button twice, you only need to use this variable
    //OPTIONAL BOOL : You do not need to call this bool
    [Header(" --- Only For Wheel Barrow ---")]
    public bool willWheelBarrowBeUsed;

    //since in wheel barrow, you need to press the button twice, you only need to call this script
    //OPTIONAL SCRIPT : You do not need to call this script
    public vehiclesFuntionalityControllerScript vehicleFuntionalityManager;

    //This is the main script which controls the phases of the game
    [Header(" ---- GameController Script --")]
    public GameControllerScript gameManager;

    //This panel will just stop the player to press the button again and again
    [Header(" -- Panel To Hide Background Process --")]
    public GameObject panel;

    [Header(" -- Ad Messages Activation --")]
    public GameObject videoFailed;

    public GameObject videoUnavailible;

    //This variable just stores the no of calls when this skip button is called
    public static int skipTaskCallsCount;

    //the bl_HudManager found in the scene, hidden while the skip is processed
    bl_HudManager m_bl_HudManager;

    //returning the bl_HudManager
    bl_HudManager Bl_HudManager
    {
        get
        {
            // Looks up the scene on first use only. The result is cached, so later reads avoid
            // another FindObjectOfType.
            if (m_bl_HudManager == null)
            {
                m_bl_HudManager = FindObjectOfType<bl_HudManager>();
            }
            return m_bl_HudManager;
        }
    }

    //method called on skip video button
    public void WatchAdToSkip()
    {
        // Offline, no ad is requested. The message is shown on the objective elements and cleared
        // after 3 seconds by disablePanel.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            gameManager.objectiveElements[0].transform.GetChild(0).gameObject.SetActive(true);
            gameManager.objectiveElements[1].GetComponent<Text>().text = "Please connect to the internet to avail this feature";
            Invoke("disablePanel", 3f);
        }
        else
        {
            gameManager.infoPanelFunction();
            Game_Analytics_Script.Instance.RewardedAdsCalled("Skip task reward");
            // This instance is passed to the ads manager, which is expected to call skipTask after
            // a completed rewarded ad.
            AdsManager.Instance.ShowRewardedAd(this);
        }
    }

    //If the player is not able to finish the task, this unlocks the next step
    public void skipTask()
    {
        // The blocking panel goes up first so repeated presses during the skip are absorbed.
        // deactivatePanel lowers it 3 seconds later.
        panel.SetActive(true);
        skipTaskCallsCount++;
        print(skipTaskCallsCount);

        // Both loops have empty bodies, so this section changes nothing. It only reads the array
        // lengths.
        if (willMiniMapBeChanged)
        {
            for (int i = 0, totalNoOfMiniMap = miniMapToBeActivated.Length; i < totalNoOfMiniMap; i++)
            {

            }

            for (int i = 0, totalNoOfMiniMap = miniMapToBeDeactivated.Length; i < totalNoOfMiniMap; i++)
            {

            }
        }

        if (willObjectiveObjectBeChanged)
        {
            //Activate the game objects from this array
            for (int i = 0, totalNoOfObject = objectiveObjectToBeActivated.Length; i < totalNoOfObject; i++)
            {
                if (objectiveObjectToBeActivated[i] != null)
                {
                    objectiveObjectToBeActivated[i].SetActive(true);
                }

            }

            //DeActivate the game objects from this array

            for (int i = 0, totalNoOfObject = objectiveObjectToBeDeactivated.Length; i < totalNoOfObject; i++)
            {
                if (objectiveObjectToBeDeactivated[i] != null)
                {
                    objectiveObjectToBeDeactivated[i].SetActive(false);
                }
            }
        }

        // Runs before the position section, so the vehicles are swapped before any of them is
        // moved.
        if (willVehicleBeChanged)
        {
            gameManager.changingPlayer();
        }

        if (willObjectsBeActivated)
        {
            //Activate the game objects from this array
            for (int i = 0, totalNoOfObjectsToBeActivated = objectsToBeActivated.Length; i < totalNoOfObjectsToBeActivated; i++)
            {
                if (objectsToBeActivated[i] != null)
                {
                    objectsToBeActivated[i].SetActive(true);
                }
            }
        }

        if (willObjectsBeDeactivated)
        {
            //deActivate the game objects from this array

            for (int i = 0, totalNoOfObjectsToBeDeactivated = objectsToBeDeactivated.Length; i < totalNoOfObjectsToBeDeactivated; i++)
            {
                if (objectsToBeDeactivated[i] != null)
                {
                    objectsToBeDeactivated[i].SetActive(false);
                }

            }
        }

        if (willVehiclePositionBeChanged)
        {
            for (int i = 0, totalNoOfVehiclesPositionToBeChanged = vehiclesWhosePositionToBeChanged.Length; i < totalNoOfVehiclesPositionToBeChanged; i++)
            {
                // A pair is skipped if either side is null, so one missing target does not stop
                // the other pairs.
                if (vehiclesWhosePositionToBeChanged[i] != null && vehiclesWhosePositionToBeChangedWith[i] != null)
                {
                    vehiclesWhosePositionToBeChanged[i].position = vehiclesWhosePositionToBeChangedWith[i].position;
                    vehiclesWhosePositionToBeChanged[i].rotation = vehiclesWhosePositionToBeChangedWith[i].rotation;
                    if (isToActivateIsKinimatics == true)
                    {
                        // Freezes the moved vehicle so physics does not carry it away from the
                        // placed pose.
                        vehiclesWhosePositionToBeChanged[i].GetComponent<Rigidbody>().isKinematic = true;
                    }
                }
            }
        }


        if (willObjectPositionBeChanged)
        {

            for (int i = 0, totalNoOfObjectsPositionToBeChanged = objectsWhosePositionToBeChanged.Length; i < totalNoOfObjectsPositionToBeChanged; i++)
            {
                if (objectsWhosePositionToBeChanged[i] != null && objectsWhosePositionToBeChangedWith[i] != null)
                {
                    objectsWhosePositionToBeChanged[i].position = objectsWhosePositionToBeChangedWith[i].position;
                    objectsWhosePositionToBeChanged[i].rotation = objectsWhosePositionToBeChangedWith[i].rotation;
                }
            }
        }

        if (willInfoPanelBeUpdated)
        {
            gameManager.infoPanelObjects.gameIncompleteImages[infoNumber].SetActive(false);
            if (isToPopUpPanel == true)
            {
                gameManager.infoPanelActivationObjectiveComplete();
            }

        }

        if (willWheelBarrowBeUsed == true)
        {
            // Delayed by 1 second so the wheelbarrow operation starts after the scene changes
            // above have taken effect.
            Invoke("startWheelBarrowOperation", 1);
        }

        // The HUD is hidden during the skip. deactivatePanel brings it back at the same moment the
        // panel is lowered.
        if (Bl_HudManager != null)
        {
            Bl_HudManager.gameObject.SetActive(false);
        }

        Invoke("deactivatePanel", 3);
    }

    void startWheelBarrowOperation()
    {
        vehicleFuntionalityManager.wheelBarrowStartOperation();
    }

    void deactivatePanel()
    {
        panel.SetActive(false);

        if (Bl_HudManager != null)
        {
            Bl_HudManager.gameObject.SetActive(true);
        }
    }


    void OnLevelWasLoaded()
    {
        // Puts the shared static count back to zero whenever a level loads.
        skipTaskCallsCount = 0;
    }

    void disablePanel()
    {
        gameManager.objectiveElements[0].transform.GetChild(0).gameObject.SetActive(false);
        gameManager.objectiveElements[1].GetComponent<Text>().text = string.Empty;
    }


}
