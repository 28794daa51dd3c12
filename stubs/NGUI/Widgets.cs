// Stand-in for the NGUI toolkit's widgets and its UICamera: labels, sprites, sliders, textures and
// buttons hold what the panels set; UICamera.Notify delivers press and click messages.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	/// <summary>The widget under the pointer, set by the host while it presses one.</summary>
	public static GameObject hoveredObject;

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	/// <summary>min to max, both included.</summary>
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}
