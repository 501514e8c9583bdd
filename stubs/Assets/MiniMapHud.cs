// Stand-in for the minimap and HUD assets (minimap items, HUD markers, orbit camera): only the members the scripts use.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
	public bool isHidden;

	public void HideItem ()
	{
		isHidden = true;
	}
}

public class bl_HudManager : MonoBehaviour
{
}

public class bl_Hud : MonoBehaviour
{
	public bool isHidden;

	public void Hide ()
	{
		isHidden = true;
	}
}

public class bl_CameraOrbit : MonoBehaviour
{
	public Transform Target;
	// Nearest and farthest distance from the target.
	public Vector2 DistanceClamp;
}
