using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows the share of the cultivation object's children removed since Start as a percentage.
/// </summary>
public class checkPercentage : MonoBehaviour
{
    //assign cultivation object
    public Transform cultivationObject;
    //private variable declarations
    Transform[] cultivationChilds;
    public Text percentageText;
    /// <summary>
    /// Captured once in Start and stored as a float, so the division in Update is not integer
    /// division.
    /// </summary>
    float totalChild;
    float remainingChild;
    int percentage;
    // Start is called before the first frame update
    void Start()
    {

        //assign the no of child in the cultivation object to the array
        cultivationChilds = new Transform[cultivationObject.childCount];

        //for loop to get no of child in the cultivation object
        for (int i = 0; i < cultivationObject.childCount; i++)
        {
            //assign the child to the array
            cultivationChilds[i] = cultivationObject.GetChild(i);
        }

        //assign the total no of children
        totalChild = cultivationChilds.Length;
    }

    // Update is called once per frame
    void Update()
    {
        //assign the no of child in the cultivation object to the array
        cultivationChilds = new Transform[cultivationObject.childCount];

        //assign the no of remaining child that can be picked
        remainingChild = cultivationChilds.Length;

        //calculate percentage
        percentage = (int)((remainingChild / totalChild) * 100);
        // Shows the share removed, not the share left: 20 children at start with 5 left gives 25,
        // shown as 75%.
        percentage = 100 - percentage;

        //update the text percentage
        percentageText.text = percentage.ToString() + "%";
    }
}
