// Stand-in for Unity's UI components: Text, Image, Button, Slider.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Unlike Unity's Button, this one has no onClick.
	/// </summary>
	public class Button : Behaviour
	{
	}

	public class Slider : Behaviour
	{
		public float value { get; set; }
	}
}
