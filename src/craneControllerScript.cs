/*
 * Drives a crane from held on-screen buttons numbered 1 to 10. startOperating records the pressed
 * button in canvasButtonValue, unfreezes and constrains the rigidbodies that button moves, and
 * swaps that part's material for a shared highlight material. While playerNeedsSomething is set,
 * FixedUpdate applies the matching rotation, torque, force or rope-length change on every physics
 * step. stopOperating puts the saved material back, clears the flag and schedules
 * checkingPlayerStatus, which freezes the crane, rope and coil bodies again half a second later.
 * Releasing button 7 or 8 also switches the on-screen controls between the crane and the vehicle.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class craneControllerScript : MonoBehaviour
{
    [Header(" ----- Controller Objects ------ ")]
    public GameObject body;
    public GameObject arm1;
    public GameObject arm2;
    public GameObject arm3;
    public GameObject arm4;
    public GameObject feet1;
    public GameObject feet2;
    public GameObject hook;
    public GameObject rope;
    public GameObject coil;
    public GameObject player;

    [Header(" --------- Forces ------------- ")]
    public float bodyTorqueValue;
    /// <summary>
    /// Button 3 applies this same torque to all four arms.
    /// </summary>
    public float arm1TorqueValue;
    /// <summary>
    /// Button 5 overwrites this with 40 or 70 before every use, so the Inspector value never
    /// reaches the physics.
    /// </summary>
    public float arm4AddForceValue;
    /// <summary>
    /// Buttons 7 and 8 use this one magnitude, downward and upward.
    /// </summary>
    public float feetAddForceValue;



    [Header(" ----- Controller Canvas -----------")]
    public GameObject controllerCanvas;
    /// <summary>
    /// Start rebuilds this array from controllerCanvas's children in hierarchy order, so anything
    /// assigned in the Inspector is replaced. Indices 0 and 1 are toggled individually in
    /// stopOperating.
    /// </summary>
    public GameObject[] controllerCanvasButtons;

    [Header(" ----- Rcc Canvas Buttons ----------")]
    public GameObject[] rccCanvasControllerButtons;

    [Header(" ---- Material To Be Changed With - ")]
    public Material materialToBeChangeWith;


    /// <summary>
    /// Holds only one saved material. Restoring it relies on canvasButtonValue still naming the
    /// part that was highlighted.
    /// </summary>
    Material tempMaterial;
    Rigidbody bodyRigidBody, arm1RigidBody, arm2RigidBody, arm3RigidBody, arm4RigidBody, feet1RigidBody, feet2RigidBody;
    /// <summary>
    /// Holds the last accepted button, 1 to 10. It stays 0 until the first press, and 0 matches no
    /// case in any switch.
    /// </summary>
    int canvasButtonValue;
    /// <summary>
    /// Gates FixedUpdate and is re-checked by the delayed checkingPlayerStatus call.
    /// </summary>
    bool playerNeedsSomething;
    LogicRopeWithCoil coilScript;
    AudioSource feetLiftSound;

    /// <summary>
    /// Raised from stopOperating the first time each button value is released after the record is
    /// cleared.
    /// </summary>
    public static event craneButtonEventHandler craneButtonEventPublisher;

    /// <summary>
    /// Holds the distinct button values released since makingListEmpty last ran. stopOperating also
    /// uses its count to decide how many crane buttons to reveal.
    /// </summary>
    List<int> CanvasbuttonsPressed = new List<int>();
    /// <summary>
    /// Holds at most one value. When it is non-empty, a highlight may still be applied, so the next
    /// press restores the old material first.
    /// </summary>
    List<int> materialsChangedList = new List<int>();
    public delegate void craneButtonEventHandler();

    void Awake()
    {
        // Subscribed in Awake and removed in delegateUnsubscriber, which the tutorial's unsubscribe
        // event and OnDestroy call; the events are static.
        tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler(makingListEmpty);
        tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler(delegateUnsubscriber);
        // Writes 0.05 to the shader property "_Outline" on the shared material.
        materialToBeChangeWith.SetFloat("_Outline", 0.05f);
    }

    // Use this for initialization
    void Start()
    {
        playerNeedsSomething = false;

        bodyRigidBody = body.GetComponent<Rigidbody>();
        arm1RigidBody = arm1.GetComponent<Rigidbody>();
        arm2RigidBody = arm2.GetComponent<Rigidbody>();
        arm3RigidBody = arm3.GetComponent<Rigidbody>();
        arm4RigidBody = arm4.GetComponent<Rigidbody>();
        feet1RigidBody = feet1.GetComponent<Rigidbody>();
        feet2RigidBody = feet2.GetComponent<Rigidbody>();


        // Takes the first LogicRopeWithCoil found in the scene; buttons 9 and 10 adjust its rope
        // extension.
        coilScript = FindObjectOfType<LogicRopeWithCoil>();

        // Sets every rope segment's mass to 0.3. Each child needs a Rigidbody, or GetComponent
        // returns null and the mass assignment throws.
        for (int i = 0; i < rope.transform.childCount; i++)
            rope.transform.GetChild(i).GetComponent<Rigidbody>().mass = 0.3f;


        for (int i = 0; i < coil.transform.childCount; i++)
            coil.transform.GetChild(i).GetComponent<Rigidbody>().mass = 0.3f;


        // Sized from the canvas's child count, so a button added under controllerCanvas is picked
        // up automatically.
        controllerCanvasButtons = new GameObject[controllerCanvas.transform.childCount];

        for (int i = 0; i < controllerCanvasButtons.Length; i++)
            controllerCanvasButtons[i] = controllerCanvas.transform.GetChild(i).gameObject;


        // Reads the AudioSource on this same GameObject, which plays when the legs move.
        feetLiftSound = GetComponent<AudioSource>();


    }

    void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate is the fixed timestep, so each case below acts by the
        // same amount per physics step whatever the frame rate.
        if (playerNeedsSomething)
        {
            switch (canvasButtonValue)
            {
                case 1:
                    // Rotates the transform directly rather than adding torque. For example, with
                    // bodyTorqueValue 30 and a 0.02 s step, the body turns 0.6 degrees per step;
                    // button 1 turns one way and button 2 the other.
                    bodyRigidBody.transform.Rotate(0, -bodyTorqueValue * Time.deltaTime, 0);
                    break;

                case 2:
                    bodyRigidBody.transform.Rotate(0, bodyTorqueValue * Time.deltaTime, 0);
                    break;

                case 3:
                    // Adds the torque around each arm's own Z axis, so the arms pivot together in
                    // their local frame.
                    arm1RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    arm2RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    arm3RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    arm4RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    break;

                case 4:
                    // Button 4 pushes only arm1 with a fixed torque of -4 around its local Z axis.
                    arm1RigidBody.AddRelativeTorque(0, 0, -4);

                    break;

                case 5:
                
                    // Picks the push strength from the hook's local height. For example, a hook at
                    // y = -2 gets 70, and one at y = -1 gets 40.
                    if (hook.transform.localPosition.y < -1.66f)
                        arm4AddForceValue = 70f;
                    else
                        arm4AddForceValue = 40f;

                    arm4RigidBody.AddRelativeForce(arm4AddForceValue, 0, 0);

                    break;

                case 6:
                    // Chooses a world-axis push for arm4 from the body's yaw band: 45 to 160 gives
                    // -X, 160 to 235 gives +Z, 235 to 332 gives +X, and 332 and up or below 45
                    // gives -Z. For example, a yaw of 100 pushes arm4 by (-2, 0, 0). Each branch
                    // breaks out once it has pushed.
                    if (body.transform.localRotation.eulerAngles.y >= 45 && body.transform.localRotation.eulerAngles.y < 160)
                    {
                        arm4RigidBody.AddForce(-2, 0, 0);
                        break;
                    }

                    if (body.transform.localRotation.eulerAngles.y >= 160 && body.transform.localRotation.eulerAngles.y < 235)
                    {
                        arm4RigidBody.AddForce(0, 0, 2);
                        break;
                    }

                    if (body.transform.localRotation.eulerAngles.y >= 235 && body.transform.localRotation.eulerAngles.y < 332)
                    {
                        arm4RigidBody.AddForce(2, 0, 0);
                        break;
                    }

                    if ((body.transform.localRotation.eulerAngles.y >= 332 && body.transform.localRotation.eulerAngles.y <= 360) || (body.transform.localRotation.eulerAngles.y > -10 && body.transform.localRotation.eulerAngles.y < 45))
                    {
                        arm4RigidBody.AddForce(0, 0, -2);
                    }

                    break;

                case 7:
                    // Presses both legs down with a world-space force.
                    feet1RigidBody.AddForce(0, -feetAddForceValue, 0);
                    feet2RigidBody.AddForce(0, -feetAddForceValue, 0);
                    break;

                case 8:
                    // Lifts the legs until feet1's local height reaches 0.5, then makes both
                    // kinematic so they hold that position instead of falling back.
                    if (feet1.transform.localPosition.y < 0.5f)
                    {
                        feet1RigidBody.AddForce(0, feetAddForceValue, 0);
                        feet2RigidBody.AddForce(0, feetAddForceValue, 0);
                    }
                    else
                    {
                        feet1RigidBody.isKinematic = true;
                        feet2RigidBody.isKinematic = true;
                    }
                    break;

                case 9:
                    // Buttons 9 and 10 lengthen or shorten the rope by RopeExtensionSpeed per
                    // second. No limit is applied here.
                    coilScript.m_fRopeExtension += Time.deltaTime * coilScript.RopeExtensionSpeed;
                    break;

                case 10:
                    coilScript.m_fRopeExtension -= Time.deltaTime * coilScript.RopeExtensionSpeed;
                    break;
            }
        }
    }

    /// <summary>
    /// Runs 0.5 s after a release through Invoke. Because it re-checks the flag, a new press within
    /// that half second leaves the bodies free. It also returns arm4's drag to 1 after button 6
    /// raised it to 5.
    /// </summary>
    void checkingPlayerStatus()
    {
        if (playerNeedsSomething == false)
        {

            body.GetComponent<Rigidbody>().isKinematic = true;
            arm1.GetComponent<Rigidbody>().isKinematic = true;
            arm2.GetComponent<Rigidbody>().isKinematic = true;
            arm3.GetComponent<Rigidbody>().isKinematic = true;
            arm4.GetComponent<Rigidbody>().isKinematic = true;
            feet1.GetComponent<Rigidbody>().isKinematic = true;
            feet2.GetComponent<Rigidbody>().isKinematic = true;
            arm4RigidBody.drag = 1f;

            for (int i = 0; i < rope.transform.childCount; i++)
                rope.transform.GetChild(i).GetComponent<Rigidbody>().isKinematic = true;

            for (int i = 0; i < coil.transform.childCount; i++)
                coil.transform.GetChild(i).GetComponent<Rigidbody>().isKinematic = true;

        }
    }

    /// <summary>
    /// Called with the pressed button's value. It restores any previous highlight, accepts the
    /// button (button 7 only when the vehicle is slow), sets the matching constraints, plays the
    /// leg sound where it applies, and highlights the new part.
    /// </summary>
    public void startOperating(int val)
    {
        // changeMaterialToOld must run here, before canvasButtonValue is overwritten, because it
        // uses the old value to find the part to restore.
        if (materialsChangedList.Count == 0)
        {
            materialsChangedList.Add(val);
        }
        else
        {
            changeMaterialToOld();
            materialsChangedList.Clear();
            materialsChangedList.Add(val);
        }


        // Below 2 km/h, button 7 is accepted. Otherwise the objective message appears, and
        // canvasButtonValue and the flag keep their previous values.
        if (val == 7)
        {
            if (player.GetComponent<RCC_CarControllerV3>().speed < 2)
            {
                canvasButtonValue = val;
                playerNeedsSomething = true;
                applyingConstraints(val);
            }
            else
            {
                // Activates objectiveElements[0] and writes the speed warning into the Text on
                // objectiveElements[1].
                FindObjectOfType<GameControllerScript>().objectiveElements[0].SetActive(true);
                FindObjectOfType<GameControllerScript>().objectiveElements[1].GetComponent<Text>().text = "Speed Must Be Lower Than 2 km/h";
            }
        }
        else
        {
            canvasButtonValue = val;
            playerNeedsSomething = true;
            applyingConstraints(val);
        }

        // The legs sound only for a press that moves them: button 7 is refused at 2 km/h or more.
        if(val == 7 && player.GetComponent<RCC_CarControllerV3>().speed < 2 || val==8)
        {
            feetLiftSound.Play();
        }

        // Runs after canvasButtonValue is set, so the highlight goes to the part for that value.
        changeMaterialToNew();
    }


    /// <summary>
    /// Release handler. It restores the material, stops the per-step actions, schedules the freeze,
    /// records the button, and for buttons 7 and 8 may hand control between the crane and the
    /// vehicle.
    /// </summary>
    public void stopOperating()
    {
        changeMaterialToOld();
        playerNeedsSomething = false;
        // Invoke looks up the method by its string name, so renaming checkingPlayerStatus requires
        // changing this string.
        Invoke("checkingPlayerStatus", 0.5f);

        // Only the first release of a value after each clear adds it and raises the event. For
        // example, releases of 3, 3 and 5 raise it twice.
        if (CanvasbuttonsPressed.Contains(canvasButtonValue))
        {

        }
        else
        {
            CanvasbuttonsPressed.Add(canvasButtonValue);
            if (craneButtonEventPublisher != null)
            {
                craneButtonEventPublisher();
            }
        }


        // Releasing button 8 with feet1 above 0.4 hands control to the vehicle. It shows the
        // vehicle buttons, hides the crane buttons, enables the car controller and re-shows button
        // 1.
        if (canvasButtonValue == 8)
        {
            if (feet1.transform.localPosition.y > 0.4f)
            {
                for (int j = 0; j < rccCanvasControllerButtons.Length; j++)
                    rccCanvasControllerButtons[j].SetActive(true);

                // Hides all but the last three children. For example, with 12 children, indices 0
                // to 8 are hidden.
                for (int i = 0; i < controllerCanvas.transform.childCount - 3; i++)
                    controllerCanvasButtons[i].gameObject.SetActive(false);

                player.GetComponent<RCC_CarControllerV3>().canControl = true;

                controllerCanvasButtons[1].SetActive(true);
            }
        }
        else if(canvasButtonValue == 7)
        {
            // In the scene at build index 21, this reveals crane buttons 0 through the count of
            // distinct released values, inclusive. For example, a count of 2 shows indices 0 to 2
            // before index 1 is hidden again. Car control is not changed in this branch.
            if(Application.loadedLevel == 21)
            {
                for (int j = 0; j < rccCanvasControllerButtons.Length; j++)
                    rccCanvasControllerButtons[j].SetActive(false);

                for (int i = 0; i <= CanvasbuttonsPressed.Count; i++)
                    controllerCanvasButtons[i].SetActive(true);

                controllerCanvasButtons[0].SetActive(true);
                controllerCanvasButtons[1].SetActive(false);
            }
            else
            {
                // In other scenes, crane mode is entered only when the legs are down (feet1 below
                // 0.17) and the vehicle is slower than 2 km/h. In that case every crane button is
                // shown, the vehicle buttons are hidden, and the car controller is disabled.
                if (feet1.transform.localPosition.y < 0.17f && player.GetComponent<RCC_CarControllerV3>().speed < 2)
                {
                    for (int i = 0; i < controllerCanvasButtons.Length; i++)
                        controllerCanvasButtons[i].SetActive(true);

                    for (int j = 0; j < rccCanvasControllerButtons.Length; j++)
                        rccCanvasControllerButtons[j].SetActive(false);

                    player.GetComponent<RCC_CarControllerV3>().canControl = false;

                    controllerCanvasButtons[0].SetActive(true);
                    controllerCanvasButtons[1].SetActive(false);
                }



            }
        }


    }


    /// <summary>
    /// Saves the part's current material in tempMaterial, copies its texture onto the shared
    /// highlight material, and assigns that material to the part. Buttons pair up on parts: 1 and 2
    /// use the body, 3 and 4 arm1, 5 and 6 arm4, 7 and 8 both legs, and 9 and 10 the hook. For the
    /// legs, only feet1's material is saved.
    /// </summary>
    void changeMaterialToNew()
    {
        switch (canvasButtonValue)
        {
            case 1:
                tempMaterial = body.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = body.GetComponent<Renderer>().material.mainTexture;
                body.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 2:
                tempMaterial = body.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = body.GetComponent<Renderer>().material.mainTexture;
                body.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 3:
                tempMaterial = arm1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer>().material.mainTexture;
                arm1.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 4:
                tempMaterial = arm1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer>().material.mainTexture;
                arm1.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 5:
                tempMaterial = arm4.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer>().material.mainTexture;
                arm4.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 6:
                tempMaterial = arm4.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer>().material.mainTexture;
                arm4.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 7:
                tempMaterial = feet1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer>().material.mainTexture;
                feet1.GetComponent<Renderer>().material = materialToBeChangeWith;
                feet2.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 8:
                tempMaterial = feet1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer>().material.mainTexture;
                feet1.GetComponent<Renderer>().material = materialToBeChangeWith;
                feet2.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 9:
                tempMaterial = hook.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = hook.GetComponent<Renderer>().material.mainTexture;
                hook.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
            case 10:
                tempMaterial = hook.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = hook.GetComponent<Renderer>().material.mainTexture;
                hook.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
        }
    }

    /// <summary>
    /// Puts tempMaterial back on the part chosen by canvasButtonValue. For buttons 7 and 8, both
    /// legs receive the material saved from feet1. A value of 0 changes nothing.
    /// </summary>
    void changeMaterialToOld()
    {
        switch (canvasButtonValue)
        {
            case 1:
                body.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 2:
                body.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 3:
                arm1.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 4:
                arm1.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 5:
                arm4.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 6:
                arm4.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 7:
                feet1.GetComponent<Renderer>().material = tempMaterial;
                feet2.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 8:
                feet1.GetComponent<Renderer>().material = tempMaterial;
                feet2.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 9:
                hook.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 10:
                hook.GetComponent<Renderer>().material = tempMaterial;
                break;
        }
    }

    /// <summary>
    /// Frees only the bodies the button moves. Buttons 9 and 10 leave the crane kinematic, 7 and 8
    /// free the legs, and the others free the body and arms. The rope is freed for every button,
    /// and the coil is freed for none.
    /// </summary>
    void applyingConstraints(int val)
    {
        if (val != 9 && val != 10)
        {
            if (val != 7 && val != 8)
            {
                body.GetComponent<Rigidbody>().isKinematic = false;
                arm1.GetComponent<Rigidbody>().isKinematic = false;
                arm2.GetComponent<Rigidbody>().isKinematic = false;
                arm3.GetComponent<Rigidbody>().isKinematic = false;
                arm4.GetComponent<Rigidbody>().isKinematic = false;
            }
            else
            {
                feet1.GetComponent<Rigidbody>().isKinematic = false;
                feet2.GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        for (int i = 0; i < rope.transform.childCount; i++)
            rope.transform.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;

        // Extra drag damps arm4 while button 6 pushes it; checkingPlayerStatus resets the drag to
        // 1.
        if (val == 6)
            arm4RigidBody.drag = 5f;

        switch (val)
        {

            case 1:
                // Assigning constraints replaces any earlier set, and each case from 1 to 6
                // assigns all five bodies, so no freeze survives from a previous press. For
                // buttons 7 to 10, the last constraints stay in place. Here the body is left
                // unconstrained so it can turn, while the arms are held in place.
                arm1RigidBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                bodyRigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 2:
                arm1RigidBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                bodyRigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 3:
                // The body is made kinematic again after being freed above, and arm1 is left
                // unconstrained so button 3's or 4's torque can pivot it.
                body.GetComponent<Rigidbody>().isKinematic = true;
                bodyRigidBody.constraints = RigidbodyConstraints.FreezePositionY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm1RigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 4:
                body.GetComponent<Rigidbody>().isKinematic = true;
                bodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm1RigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 5:
                // Arms 2 to 4 are left unconstrained so buttons 5 and 6 can push arm4, while the
                // body's yaw and arm1's height and yaw are frozen.
                bodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                arm1RigidBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY;
                arm2RigidBody.constraints = RigidbodyConstraints.None;
                arm3RigidBody.constraints = RigidbodyConstraints.None;
                arm4RigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 6:
                bodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                arm1RigidBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY;
                arm2RigidBody.constraints = RigidbodyConstraints.None;
                arm3RigidBody.constraints = RigidbodyConstraints.None;
                arm4RigidBody.constraints = RigidbodyConstraints.None;
                arm4RigidBody.drag = 5f;
                break;
        }
    }

    /// <summary>
    /// Handler for the tutorial's empty-list event. Clearing the record lets every button raise
    /// craneButtonEventPublisher again.
    /// </summary>
    public void makingListEmpty()
    {
        CanvasbuttonsPressed.Clear();
    }

    // The static events outlive this scene, so the handlers go with this object.
    void OnDestroy()
    {
        delegateUnsubscriber();
    }

    /// <summary>
    /// Removing a new delegate built from the same method and target matches the one added in
    /// Awake. Removing one that is no longer attached does nothing.
    /// </summary>
    public void delegateUnsubscriber()
    {
        tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler(makingListEmpty);
        tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler(delegateUnsubscriber);
    }

    /// <summary>
    /// Loads the scene at build index 0.
    /// </summary>
    public void mainMenu()
    {
        Application.LoadLevel(0);
    }
}
