// Stand-in for the Unity engine's UI components (UnityEngine.UI). Nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Transform rectTransform { get { return transform; } }
	}

	public class Text : MonoBehaviour { }

	public class Outline : MonoBehaviour
	{
		public Color effectColor;
	}
}
