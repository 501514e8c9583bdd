/*
 * Fills safe_L_empty inversely to the player's distance from distanceB, starting once the player
 * has been found by tag a second after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class distanceChecker : MonoBehaviour
{
    public GameObject distanceB;
    public float distanceIs;
    public Image safe_L_empty;
    public float fill_value;
    public GameObject player;
    void Start()
    {
        Invoke("assignObjects",1f);
    }

    void assignObjects()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }
 
    void Update()
    {
        // Until assignObjects has found the player there is no distance to show.
        if (player == null) return;
        distanceIs = Vector3.Distance(player.gameObject.transform.position, distanceB.transform.position);
        Debug.Log(distanceIs);

        // With distance 20 and fill_value 0.02, fill is 1−0.4 = 0.6; Image clamps fillAmount to
        // 0–1.
        safe_L_empty.fillAmount = 1-(distanceIs * fill_value);
    }
}
