// Stand-in for Unity's UI (namespace UnityEngine.UI): the state that the game's scripts set on
// texts, images and buttons. The example prints it and clicks the buttons through onClick.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public Image image;
		public bool interactable = true;
		public Action onClick;
	}
}
