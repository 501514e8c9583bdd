/*
 * Shows the frame rate as a large label at screen centre, refreshed about every 0.6 seconds, or
 * "Pause" when Time.timeScale is not 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fps : MonoBehaviour {
 	
	private float count;

	void OnGUI()
	{
		Rect rect = new Rect(Screen.width/2, Screen.height/2, 400, 400);
		guiStyle.fontSize = 50 ;
		GUI.Label(rect, label, guiStyle);
	}

	private string label = string.Empty;
	GUIStyle guiStyle = new GUIStyle();
	IEnumerator Start()
	{   GUI.depth = 2;
		while(true)
		{
			if(Time.timeScale == 1.0f)
			{
				yield return new WaitForSeconds(0.1f);
				// Uses a single frame, not an average: 0.016 s gives 62.5, which Mathf.Round shows
				// as 62.
				count = (1/Time.deltaTime);
				label = "FPS :" + (Mathf.Round(count));
			}
			else
			{
				label = "Pause";
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
