using UnityEngine;

//==================================================================================
//This script is attach to the wheelbarrrow
//This script is to control the wheelbarrrow
//===================================================================================
public class wheelBarrowController : MonoBehaviour {

    //this is the body which would be easy to controll
    public GameObject player;
    //the wheelbarrow conatining the body and wheel and soil
    public GameObject body;

    //the wheelbarrow has 2 wheels , one wheel which are wheel set empoweres the left and right wheel, and the body excpet fot the wheel we need to controll
    public GameObject wheel;

    //inputs of the x and z direction
    public float xinput, zinput;

    //bools for controlling the soil and wheelbarrow
    private bool playerNeedsOperation;

    //rotation of the wheelbarrow
    private int rotationValue;

    //movement of the wheelbarrow
    private int movementValue;

    //temp vector for storing the left right and up down
    private Vector3 temp;

    /// <summary>
    /// Makes the initial tilt run only until it passes 15 degrees. After that, steering takes over
    /// the rotation.
    /// </summary>
    private bool firstTime = true;

    void Update()
    {

        if (playerNeedsOperation == true)
        {
            // Tilts toward 20 degrees on x while keeping the stored yaw and roll.
            if (rotationValue == 1 && firstTime)
            {
                player.GetComponent<Rigidbody>().rotation = Quaternion.Lerp(player.transform.rotation,
                    Quaternion.Euler(20f, temp.y, temp.z), 5 * Time.deltaTime);
                // The limit of 15 is below the 20 target because the Lerp would otherwise approach
                // 20 without ever reaching it.
                if (player.transform.rotation.eulerAngles.x > 15)
                    firstTime = false;
            }

            switch (movementValue)
            {
                case 1:
                    if (rotationValue == 1)
                    {
                        player.GetComponent<Rigidbody>().isKinematic = false;
                        // Constant speed of 2 along the facing direction. Pushing only happens
                        // while tilted, which is rotationValue 1.
                        player.GetComponent<Rigidbody>().velocity = player.transform.forward * 2f;

                        wheel.transform.Rotate(2f, 0f, 0f);
                        player.GetComponent<Rigidbody>().rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(20f, xinput * 120f, xinput * 20f), 5 * Time.deltaTime);
                        // Stores the heading and roll in degrees for tilting or lowering later.
                        temp.y = player.transform.rotation.eulerAngles.y;
                        temp.z = player.transform.rotation.eulerAngles.z;
                    }
                    else
                    {
                        player.GetComponent<Rigidbody>().isKinematic = true;
                    }
                    break;
                case 2:
                    if (rotationValue == 1)
                    {
                        player.GetComponent<Rigidbody>().isKinematic = false;
                        player.GetComponent<Rigidbody>().velocity = (-player.transform.forward) * 2f;
                        wheel.transform.Rotate(2f, 0f, 0f);

                    }
                    else
                    {
                        player.GetComponent<Rigidbody>().isKinematic = true;
                    }
                    break;
                default:
                    player.GetComponent<Rigidbody>().isKinematic = true;
                    break;
            }

        }
        else
        {
            // When released, the body eases back to level and becomes kinematic. The next press
            // tilts it again from the start.
            player.GetComponent<Rigidbody>().rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(0f, temp.y, temp.z), 5 * Time.deltaTime);
            player.GetComponent<Rigidbody>().isKinematic = true;
            firstTime = true;
        }
    }

    //rotation of the wheelbarrow
    public void rotationStart(int val)
    {
        rotationValue = val;
        playerNeedsOperation = true;
    }

    public void rotationEnd()
    {
        // The value 2 means lowered, so the movement cases fall back to kinematic.
        rotationValue = 2;
        playerNeedsOperation = false;
    }

    //movement of the wheelbarrow
    public void movementStart(int val)
    {
        movementValue = val;
        playerNeedsOperation = true;
    }

    public void movementStop()
    {
        // The value 3 matches no case, so the default branch makes the body kinematic.
        movementValue = 3;
    }

}
