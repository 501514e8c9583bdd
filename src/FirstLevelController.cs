/*
 * Loads the environment scene on top of this one. On the first run it stores a flag and stays; on
 * later runs it loads the scene numbered levelNumber at once.
 */
using UnityEngine;

public class firstLevelController : MonoBehaviour
{
    public int levelNumber;
    private void Awake()
    {
        Application.LoadLevelAdditive("M_Environment");
    }
    // Start is called before the first frame update
    void Start()
    {
        if (!PlayerPrefs.HasKey("storyFirstTime"))
        {
            PlayerPrefs.SetInt("storyFirstTime", 1);
        }
        else
        {
            // The key is already there, so this is not the first run.
            mainMenu();
        }
    }

    public void mainMenu()
    {
        Application.LoadLevel(levelNumber);
    }
}
