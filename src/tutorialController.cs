using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


//============================================================================================================
//This script is attached to the TC_OnlineTutorialControllerController
//this script is responsible for creating level 1 of online advanced tutorial and controllign it
//========================================================================================================
public class tutorialController : MonoBehaviour {

    //delegate event 
    public delegate void emptyListEventHandler();

    //Event
    public static event emptyListEventHandler emptyListEventPublisher;

    //delegate event 
    public delegate void unsubscribeTutorialEventHandler();

    //Event
    public static event unsubscribeTutorialEventHandler unsubscribeTutorialEventPublisher;


    //rcc canvas gameobject
    [Header(" ---  RCC Cavas GameObject --")]
    public GameObject rccCanvas;

    //game controller panel to opened first
    [Header(" - Controller List Panel ----")]
    public GameObject controllerListPanel;

    //rcc controller panel
    [Header("- RCC Controller Buttons Panel -")]
    public GameObject rccControllerButtonPanel;

    //controlles of the vehicles
    [Header(" ------ Controllers -------- ")]
    public GameObject[] controllers;

    //controlles of the vehicles
    [Header(" ---- Controller Panels -----")]
    public GameObject[] controllerPanel;

    //button array of bulldozer controller panel
    [Header(" - Controller Panel Buttons -")]
    public Transform[] bullDozerControllerPanelButtons;

    //button array of excavator controller panel
    public Transform[] excavatorControllerPanelButtons;

    //button array of wheelbarrow controller panel
    public Transform[] wheelBarrowControllerPanelButtons;

    //button array of crane controller panel
    public Transform[] craneControllerPanelButtons;

    //button array of forklift controller panel
    public Transform[] forkLiftControllerPanelButtons;

    //button array of dumpertruck controller panel
    public Transform[] dumperTruckControllerPanelButtons;

    //counter used in selecting which button has to be opened in bulldozer at controller panel
    private int bullDozerControllerPanelButtonPressedCount;

    //counter used in selecting which button has to be opened in excavator at controller panel
    private int excavatorControllerPanelButtonPressedCount;

    //counter used in selecting which button has to be opened in wheelbarrow at controller panel
    private int wheelBarrowControllerPanelButtonPressedCount;

    //counter used in selecting which button has to be opened in crane at controller panel
    private int craneControllerPanelButtonPressedCount;

    //counter used in selecting which button has to be opened in forklift at controller panel
    private int forkLiftControllerPanelButtonPressedCount;

    //counter used in selecting which button has to be opened in dumpertruck at controller panel
    private int dumperTruckControllerPanelButtonPressedCount;

    //main camera script is attached
    private bl_CameraOrbit cameraOrbit;

    //normal camera when rcc is not used
    [Header(" ----- Normal Camera -------")]
    public GameObject normalCamera;

    //mixer camera used in cement mixer
    public GameObject mixerCameraTransform;

    //the vehicle currently selected
    private int vehicleSelectedValue;

    //instructions for swipe camera and zoom camera
    [Header(" ---- Camera Instructions --")]
    public GameObject swipeInstruction;

    //zoon instruciton canvas
    public GameObject zoomInstruction;

    //subscribind the event publisher to the event subscribers to get the button counter when main menu is pressed
    private void Awake()
    {
        // Subscribes to static events. mainMenu must unsubscribe before the scene reloads, or
        // handlers pile up on a destroyed instance.
        cameraOrbit = FindObjectOfType<bl_CameraOrbit>();
        bullDozerController.bullDozerButtonEventPublisher += bullDozerButtonEventSubsriber;
        excavatorControllerScript.excavatorButtonEventPublisher += excavatorButtonEventSubsriber;
        craneControllerScript.craneButtonEventPublisher += craneButtonEventSubsriber;
        forkLiftControllerScript.forkLiftButtonEventPublisher += forkLiftButtonEventSubsriber;
        dumpTruckControllerScript.dumperTruckButtonEventPublisher += dumperTruckButtonEventSubsriber;
    }

    //Controlling the controller by the user
    public void controllerSelection(int vehicleSelected)
    {
        // Kept so activateControllerPanel can later hide the controller and panel for this
        // vehicle.
        vehicleSelectedValue = vehicleSelected;
        activateControllerPanelButtons(vehicleSelected);
        controllerListPanel.SetActive(false);

        // Index 6 is the only one that shows the RCC button panel.
        if (vehicleSelected == 6)
        {
            rccControllerButtonPanel.SetActive(true);
        }

        controllers[vehicleSelected].SetActive(true);
        controllerPanel[vehicleSelected].SetActive(true);
       
        // Index 5 has no RCC car controller. Every other index must carry an RCC_CarControllerV3.
        if (vehicleSelected != 5)
        {
            // Replaced with a one-element array so the mobile buttons drive only the chosen
            // vehicle.
            rccCanvas.GetComponent<RCC_MobileButtons>().carControllers = new RCC_CarControllerV3[1];
            rccCanvas.GetComponent<RCC_MobileButtons>().carControllers[0] = controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>();
            StartCoroutine(controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().StartEngineDelayed());
        }

        // Indices 5 and 2 use the normal follow camera. All others use the orbit camera.
        if (vehicleSelected != 5 && vehicleSelected != 2)
        {
            //using the orbit camera of the rcc
            cameraOrbit.transform.root.gameObject.SetActive(true);
            cameraOrbit.Target = controllers[vehicleSelected].transform;
            normalCamera.SetActive(false);
            //activating camera instructions
            StartCoroutine(cameraInstructions());

        }
        else
        {
            //using the normal camera behind the vehicle only for mixer and wheelbarrow controlling
            if (vehicleSelected == 5)
            {
                // Index 5 turns follow off and places the camera at a fixed mixerCameraTransform
                // pose.
                normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = false;
                normalCamera.transform.position = mixerCameraTransform.transform.position;
                normalCamera.transform.eulerAngles = mixerCameraTransform.transform.eulerAngles;
            }
            else
            {
                normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = true;
                // Index 2 uses a close follow camera, 2.36 units behind and 1.26 units up.
                normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 2.36f;
                normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 1.26f;
            }

            normalCamera.SetActive(true);
            //deactivating the camera used in the rcc(orbit camera)
            cameraOrbit.transform.root.gameObject.SetActive(false);
        }

        if (vehicleSelected != 5)
        {
            if (vehicleSelectedValue != 2)
            {
                //neither accelerometer nor steering wheel is used for steering
                controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useAccelerometerForSteering = false;
                controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useSteeringWheelForSteering = false;
            }
            else
            {
                //for wheelbarrow, the accelerometer is used for steering
                controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useAccelerometerForSteering = true;
                controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useSteeringWheelForSteering = false;
            }
        }
        else
        {
            //activating the child of the normal camera used for the cement mixer controller
            normalCamera.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }

        //the distance of the camera from the car depending upon the controller used
        switch (vehicleSelected)
        {
            // There is no case for 2 or 5, because those use the normal camera and the orbit clamp
            // keeps its old value.
            case 0:
                cameraOrbit.DistanceClamp = new Vector2(13, 24);
                break;
            case 1:
                cameraOrbit.DistanceClamp = new Vector2(16, 30);
                break;

            case 3:
                cameraOrbit.DistanceClamp = new Vector2(18, 40);
                break;
            case 4:
                cameraOrbit.DistanceClamp = new Vector2(8, 18);
                break;
            case 6:
                cameraOrbit.DistanceClamp = new Vector2(10, 18);
                break;

        }


    }

    //opening the controller panel
    public void activateControllerPanel()
    {
        //when this event is publused, all the list used would be cleared
        if (emptyListEventPublisher != null)
        {
            // Subscribers clear their lists before the panel resets, so stale entries do not carry
            // over.
            emptyListEventPublisher();
        }

        controllerListPanel.SetActive(true);
        rccControllerButtonPanel.SetActive(false);
        // Hides only the last selected vehicle, which depends on vehicleSelectedValue.
        controllers[vehicleSelectedValue].SetActive(false);
        controllerPanel[vehicleSelectedValue].SetActive(false);

        // All counters are reset so reopening any vehicle restarts its button sequence at the
        // first button.
        bullDozerControllerPanelButtonPressedCount = 0;
        excavatorControllerPanelButtonPressedCount = 0;
        wheelBarrowControllerPanelButtonPressedCount = 0;
        craneControllerPanelButtonPressedCount = 0;
        forkLiftControllerPanelButtonPressedCount = 0;
        dumperTruckControllerPanelButtonPressedCount = 0;

        normalCamera.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        // The limit is the list panel's child count minus 2, and it indexes controllerPanel. This
        // ties the two hierarchies together. The last child of each panel is its summary, which is
        // shown again here.
        for (int i = 0, totalControllerWithoutRCC = controllerListPanel.transform.childCount - 2; i < totalControllerWithoutRCC; i++)
        {
            controllerPanel[i].transform.GetChild(controllerPanel[i].transform.childCount - 1).gameObject.SetActive(true);
        }

    }

    //activating the buttons of the controller
    public void activateControllerPanelButtons(int selectedVehicle)
    {
        switch (selectedVehicle)
        {
            case 0:
                //deactivating all buttons except the first one which would be opened later when user presses the button
                bullDozerControllerPanelButtons = new Transform[controllerPanel[selectedVehicle].transform.childCount - 3];
                for (int i = 0, totalButtons = bullDozerControllerPanelButtons.Length; i < totalButtons; i++)
                {
                    bullDozerControllerPanelButtons[i] = controllerPanel[selectedVehicle].transform.GetChild(i);
                    bullDozerControllerPanelButtons[i].gameObject.SetActive(false);
                }

                // Only the current step is shown, tinted cyan and scaled to 1.2 so it stands out.
                bullDozerControllerPanelButtons[bullDozerControllerPanelButtonPressedCount].gameObject.SetActive(true);                
                bullDozerControllerPanelButtons[bullDozerControllerPanelButtonPressedCount].gameObject.GetComponent<Image>().color = Color.cyan;
                bullDozerControllerPanelButtons[bullDozerControllerPanelButtonPressedCount].localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;
            case 1:
                //deactivating all buttons except the first one which would be opened later when user presses the button
                excavatorControllerPanelButtons = new Transform[controllerPanel[selectedVehicle].transform.childCount - 3];
                for (int i = 0, totalButtons = excavatorControllerPanelButtons.Length; i < totalButtons; i++)
                {
                    excavatorControllerPanelButtons[i] = controllerPanel[selectedVehicle].transform.GetChild(i);
                    excavatorControllerPanelButtons[i].gameObject.SetActive(false);
                }

                excavatorControllerPanelButtons[excavatorControllerPanelButtonPressedCount].gameObject.SetActive(true);
                break;
            case 2:
                //activating all buttons of the wheelbarrow
                wheelBarrowControllerPanelButtons = new Transform[controllerPanel[selectedVehicle].transform.childCount - 3];
                for (int i = 0, totalButtons = wheelBarrowControllerPanelButtons.Length; i < totalButtons; i++)
                {
                    wheelBarrowControllerPanelButtons[i] = controllerPanel[selectedVehicle].transform.GetChild(i);
                    wheelBarrowControllerPanelButtons[i].gameObject.SetActive(true);
                }
                
                wheelBarrowControllerPanelButtons[wheelBarrowControllerPanelButtonPressedCount].gameObject.SetActive(true);
                break;
            case 3:
                //deactivating all buttons except the first one which would be opened later when user presses the button
                craneControllerPanelButtons = new Transform[controllerPanel[selectedVehicle].transform.childCount - 3];
                for (int i = 0, totalButtons = craneControllerPanelButtons.Length; i < totalButtons; i++)
                {
                    craneControllerPanelButtons[i] = controllerPanel[selectedVehicle].transform.GetChild(i);
                    craneControllerPanelButtons[i].gameObject.SetActive(false);
                }

                craneControllerPanelButtons[craneControllerPanelButtonPressedCount].gameObject.SetActive(true);
                break;
            case 4:
                //deactivating all buttons except the first one which would be opened later when user presses the button
                forkLiftControllerPanelButtons = new Transform[controllerPanel[selectedVehicle].transform.childCount - 3];
                for (int i = 0, totalButtons = forkLiftControllerPanelButtons.Length; i < totalButtons; i++)
                {
                    forkLiftControllerPanelButtons[i] = controllerPanel[selectedVehicle].transform.GetChild(i);
                    forkLiftControllerPanelButtons[i].gameObject.SetActive(false);
                }

                forkLiftControllerPanelButtons[forkLiftControllerPanelButtonPressedCount].gameObject.SetActive(true);
                break;
            case 6:
                //deactivating all buttons except the first one which would be opened later when user presses the button
                dumperTruckControllerPanelButtons = new Transform[controllerPanel[selectedVehicle].transform.childCount - 3];
                for (int i = 0, totalButtons = dumperTruckControllerPanelButtons.Length; i < totalButtons; i++)
                {
                    dumperTruckControllerPanelButtons[i] = controllerPanel[selectedVehicle].transform.GetChild(i);
                    dumperTruckControllerPanelButtons[i].gameObject.SetActive(false);
                }

                dumperTruckControllerPanelButtons[dumperTruckControllerPanelButtonPressedCount].gameObject.SetActive(true);
                break;
        }
    }

    //event subscribers

    public void bullDozerButtonEventSubsriber()
    {

        // Stops at the last button. Each press shows the next button and moves the highlight there
        // from the previous one.
        if (bullDozerControllerPanelButtonPressedCount < bullDozerControllerPanelButtons.Length - 1)
        {
            bullDozerControllerPanelButtons[++bullDozerControllerPanelButtonPressedCount].gameObject.SetActive(true);
            bullDozerControllerPanelButtons[bullDozerControllerPanelButtonPressedCount - 1].gameObject.GetComponent<Image>().color = Color.white;
            bullDozerControllerPanelButtons[bullDozerControllerPanelButtonPressedCount - 1].localScale = new Vector3(1f, 1f, 1f);
            bullDozerControllerPanelButtons[bullDozerControllerPanelButtonPressedCount].gameObject.GetComponent<Image>().color = Color.cyan;
            bullDozerControllerPanelButtons[bullDozerControllerPanelButtonPressedCount].localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

    }

    public void excavatorButtonEventSubsriber()
    {

        if (excavatorControllerPanelButtonPressedCount < excavatorControllerPanelButtons.Length - 1)
        {
            excavatorControllerPanelButtons[++excavatorControllerPanelButtonPressedCount].gameObject.SetActive(true);
        }

    }

    public void craneButtonEventSubsriber()
    {

        if (craneControllerPanelButtonPressedCount < craneControllerPanelButtons.Length - 1)
        {
            craneControllerPanelButtons[++craneControllerPanelButtonPressedCount].gameObject.SetActive(true);
        }

    }

    public void forkLiftButtonEventSubsriber()
    {

        if (forkLiftControllerPanelButtonPressedCount < forkLiftControllerPanelButtons.Length - 1)
        {
            forkLiftControllerPanelButtons[++forkLiftControllerPanelButtonPressedCount].gameObject.SetActive(true);
        }

    }

    public void dumperTruckButtonEventSubsriber()
    {

        if (dumperTruckControllerPanelButtonPressedCount < dumperTruckControllerPanelButtons.Length - 1)
        {
            dumperTruckControllerPanelButtons[++dumperTruckControllerPanelButtonPressedCount].gameObject.SetActive(true);
        }

    }

    //Going back to the mainmenu
    public void mainMenu()
    {
        bullDozerController.bullDozerButtonEventPublisher -= bullDozerButtonEventSubsriber;
        excavatorControllerScript.excavatorButtonEventPublisher -= excavatorButtonEventSubsriber;
        craneControllerScript.craneButtonEventPublisher -= craneButtonEventSubsriber;
        forkLiftControllerScript.forkLiftButtonEventPublisher -= forkLiftButtonEventSubsriber;
        dumpTruckControllerScript.dumperTruckButtonEventPublisher -= dumperTruckButtonEventSubsriber;
        
        if (unsubscribeTutorialEventPublisher != null)
        {
            unsubscribeTutorialEventPublisher();
        }
        // Unsubscribing and notifying first matters, because the static events outlive this scene.
        Application.LoadLevel(0);
    }

    //deactivating tht tutorial summary
    public void deactivateTutorialSummary(int val)
    {
        // The last child of each controller panel is the summary panel.
        controllerPanel[val].transform.GetChild(controllerPanel[val].transform.childCount - 1).gameObject.SetActive(false);
    }

    //the camera instructions needs to activate certain duration
    IEnumerator cameraInstructions()
    {
        // Shows the swipe hint for 4 seconds, then the zoom hint for 4 seconds.
        swipeInstruction.SetActive(true);
        yield return new WaitForSeconds(4f);
        swipeInstruction.SetActive(false);
        zoomInstruction.SetActive(true);
        yield return new WaitForSeconds(4f);
        zoomInstruction.SetActive(false);
    }
}
