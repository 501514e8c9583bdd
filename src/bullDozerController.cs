/*
 * Lets UI buttons swing a bulldozer arm and cup with torque while the vehicle is nearly still.
 * startRotating takes a button value from 1 to 4, highlights the chosen part and arms FixedUpdate.
 * stopRotating ends the torque, restores the material and raises a static event the first time
 * each value is released. A one-second check makes both parts kinematic whenever the driver uses
 * gas or brake. Contact reports from bullDozerLimitingRotation decide whether the cup may rotate
 * freely while the arm moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class bullDozerController : MonoBehaviour
{
    
    /*--- Public Delegate Catcher---*/
    public delegate void bullDozerButtonEventHandler();
    /// <summary>
    /// Raised by stopRotating once per button value until makingListEmpty clears the record.
    /// </summary>
    public static event bullDozerButtonEventHandler bullDozerButtonEventPublisher;
    
    

    /*---Public atrributes---*/
    [Header (" ------- Controller Objects -------- ")]
    public GameObject bullDozerArm;
    public GameObject bullDozerCup;
    [Header (" ------ Torque Values  -------------")]
    public float bullDozerArmTorqueValue;
    public float bullDozerCupTorqueValue;
    public GameObject player;
    /*---Private atrributes---*/
    Rigidbody bullDozerArmRigidBody;
    Rigidbody bullDozerCupRigidBody;
    /// <summary>
    /// Values 1 and 2 swing the arm both ways, and 3 and 4 turn the cup. The default 0 matches no
    /// case.
    /// </summary>
    private int canvasButtonValue;
    bool playerNeedsRotation;
    List<int> CanvasbuttonsPressed = new List<int> ();
    /// <summary>
    /// 1 while the cup touches the limiter, 2 after it leaves. The starting 0 acts like 2.
    /// </summary>
    int collisionValue;

    [Header(" ---- Material To Be Changed With - ")]
    public Material toBeChangeWith;
    /// <summary>
    /// Holds a single saved material, so a part must be restored before another is highlighted.
    /// </summary>
    Material tempMaterial;
    /// <summary>
    /// Holds the last pressed value. It is empty only before the first press, so later presses
    /// restore the previous highlight first.
    /// </summary>
    List<int> materialsChangedList = new List<int> ();

    void Awake()
    {
        tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler (deactivateDelegate);
        tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler (makingListEmpty);

        // The outline width is written once on the shared highlight material, so every part that
        // receives it shows the same outline.
        toBeChangeWith.SetFloat("_Outline", 0.05f);
    }
    
    // Use this for initialization
    void Start()
    {
        bullDozerArmRigidBody = bullDozerArm.GetComponent<Rigidbody>();
        bullDozerCupRigidBody = bullDozerCup.GetComponent<Rigidbody>();
        playerNeedsRotation = false;
        // Checks begin after 5 seconds and repeat every second.
        InvokeRepeating ("checkingPlayerStatus", 5f, 1f);
    }

    /*---Fixed Update Function---*/
    void FixedUpdate()
    {
        
        // Torque is applied every physics step while a button is held and speed is below 5.
        // Kinematic mode is turned off here each step because checkingPlayerStatus may have set
        // it.
        if(playerNeedsRotation && player.GetComponent<RCC_CarControllerV3>().speed < 5f)
        {
        
            bullDozerArmRigidBody.isKinematic = false;
            bullDozerArmRigidBody.WakeUp();
            bullDozerCupRigidBody.isKinematic = false;
            bullDozerCupRigidBody.WakeUp();


        switch(canvasButtonValue)
        {
            case 1:
                bullDozerArmRigidBody.constraints = RigidbodyConstraints.None;
                bullDozerArmRigidBody.AddRelativeTorque(-bullDozerArmTorqueValue, 0, 0);
                 // While the cup touches the limiter its rotation is left free. Otherwise its Z
                 // rotation stays frozen as the arm swings.
                 if(collisionValue == 1)
                {
                     bullDozerCupRigidBody.constraints = RigidbodyConstraints.None; // freeze no rotation
                }
                else
                 {
                     bullDozerCupRigidBody.constraints = RigidbodyConstraints.FreezeRotationZ;
                 }
                
            break;

            case 2:
                bullDozerArmRigidBody.constraints = RigidbodyConstraints.None;
                bullDozerArmRigidBody.AddRelativeTorque(bullDozerArmTorqueValue, 0, 0);
                 if(collisionValue == 1)
                {
                     bullDozerCupRigidBody.constraints = RigidbodyConstraints.None; // freeze no rotation
                }
                else
                 {
                     bullDozerCupRigidBody.constraints = RigidbodyConstraints.FreezeRotationZ;
                 }
            break;
            
            // Cup torque is applied before the constraints are lifted. Both cup cases leave the
            // cup with no constraints.
            case 3:  
                bullDozerCupRigidBody.AddRelativeTorque(bullDozerCupTorqueValue, 0, 0);
                bullDozerCupRigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 4:
                bullDozerCupRigidBody.AddRelativeTorque(-bullDozerCupTorqueValue, 0, 0);
                bullDozerCupRigidBody.constraints = RigidbodyConstraints.None;
                break;
        }
     }
    }

    void checkingPlayerStatus()
    {
            // Any gas or brake input puts both parts to sleep, freezes their Z rotation and makes
            // them kinematic. They stay that way until FixedUpdate frees them on the next held
            // button.
            if(player.GetComponent<RCC_CarControllerV3>().gasInput > 0f || player.GetComponent<RCC_CarControllerV3>().brakeInput > 0f)
            {
                bullDozerArmRigidBody.Sleep();
                bullDozerCupRigidBody.Sleep();
                bullDozerArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationZ;
                bullDozerCupRigidBody.constraints = RigidbodyConstraints.FreezeRotationZ;
                bullDozerArmRigidBody.isKinematic = true;
                bullDozerCupRigidBody.isKinematic = true;
            }
    }
       
    public void startRotating(int val)
    {

        if(materialsChangedList.Count == 0 )
        {
            materialsChangedList.Add(val);
        }
        else
        {
            // Restores the part chosen by the old canvasButtonValue, so this must run before that
            // value is replaced.
            changeMaterialToOld();
            materialsChangedList.Clear();
            materialsChangedList.Add(val);
        }
        
        // changeMaterialToNew picks its part from this value, so it has to be set first.
        canvasButtonValue = val;
        playerNeedsRotation = true;
        changeMaterialToNew(); 
        
    }

    public void stopRotating()
    {
        playerNeedsRotation = false;
        changeMaterialToOld();

        // Each value is reported once. Repeated releases of the same button raise no further
        // event.
        if(CanvasbuttonsPressed.Contains(canvasButtonValue))
        {
            return;
        }
        else
        {
            CanvasbuttonsPressed.Add(canvasButtonValue);
            if(bullDozerButtonEventPublisher != null)
            {
            bullDozerButtonEventPublisher();
            }
        }
        
        
    }
    
    /// <summary>
    /// Saves the part's current material, copies its main texture onto the highlight material and
    /// puts the highlight on the part. Arm and cup share the one highlight material.
    /// </summary>
    void changeMaterialToNew()
    {
        switch(canvasButtonValue)
        {
            case 1: 
            tempMaterial = bullDozerArm.GetComponent<Renderer>().material;
            toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer>().material.mainTexture;
            bullDozerArm.GetComponent<Renderer>().material = toBeChangeWith;  
            break;

            case 2: 
            tempMaterial = bullDozerArm.GetComponent<Renderer>().material;
            toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer>().material.mainTexture;
            bullDozerArm.GetComponent<Renderer>().material = toBeChangeWith;  
            break;

            case 3: 
            tempMaterial = bullDozerCup.GetComponent<Renderer>().material;
            toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer>().material.mainTexture;
            bullDozerCup.GetComponent<Renderer>().material = toBeChangeWith; 
            break;

            case 4: 
            tempMaterial = bullDozerCup.GetComponent<Renderer>().material;
            toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer>().material.mainTexture;
            bullDozerCup.GetComponent<Renderer>().material = toBeChangeWith; 
            break;
        }
    }

    /// <summary>
    /// Puts the saved material back on whichever part the current value selects.
    /// </summary>
    void changeMaterialToOld()
    {
        switch(canvasButtonValue)
        {
            case 1: 
            bullDozerArm.GetComponent<Renderer>().material = tempMaterial;  
            break;

            case 2: 
            bullDozerArm.GetComponent<Renderer>().material = tempMaterial;
            break;

            case 3: 
            bullDozerCup.GetComponent<Renderer>().material = tempMaterial;  
            break;

            case 4: 
            bullDozerCup.GetComponent<Renderer>().material = tempMaterial;
            break;
        }
    }


    //-------Collision Operations ---//
    public void collisionTookPlace(int val)
    {
        // Sent by bullDozerLimitingRotation through SendMessage: 1 on contact with the cup, 2 when
        // the contact ends.
        collisionValue = val;
    }
    //-------End Collision Operations ---//


    //SUBSCRIBED METHODS//
    public void makingListEmpty()
    {
        // Clearing the record lets every button raise the event again.
        CanvasbuttonsPressed.Clear();
    }

    public void mainMenu()
    {
        // Loads the scene at build index 0.
        Application.LoadLevel(0);
    }

    // The static events outlive this scene, so the handlers go with this object.
    void OnDestroy()
    {
        deactivateDelegate();
    }

    /// <summary>
    /// Removing a new delegate for the same method and object detaches the earlier handler. This
    /// method is itself subscribed to the unsubscribe event, so that event detaches both handlers.
    /// A second removal from OnDestroy is then a no-op.
    /// </summary>
    public void deactivateDelegate()
    {
        tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler (deactivateDelegate);
        tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler (makingListEmpty);
    }

}
