// Stand-in for the game engine's rendering, animation and sound, plain ones: renderers and blank
// placeholder sprites, an orthographic Camera that renders its background colour into a target
// texture, textures whose PNG encoding is handed to BigGustave, an Animator whose state is the
// last trigger set (its controller is a blank placeholder), and sound that prints a line.
using System;
using BigGustave;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public enum TextureFormat { RGB24 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		internal Color[] pixels;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = false)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>Copies a rectangle of RenderTexture.active to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (sx < from.width && sy < from.height && dx < width && dy < height) pixels[dy * width + dx] = from.pixels[sy * from.width + sx];
				}
			}
		}

		public void Apply() { }

		/// <summary>A PNG file's bytes; row 0 is the bottom of the picture.</summary>
		public byte[] EncodeToPNG()
		{
			PngBuilder png = PngBuilder.Create(width, height, false);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					png.SetPixel((byte)(Math.Clamp(c.r, 0, 1) * 255), (byte)(Math.Clamp(c.g, 0, 1) * 255), (byte)(Math.Clamp(c.b, 0, 1) * 255), x, height - 1 - y);
				}
			}
			return png.Save();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1f);
		public RenderTexture targetTexture;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.Objects)
				{
					Camera c = g.GetComponent<Camera>();
					if (g.tag == "MainCamera" && c != null && c.enabled && g.activeInHierarchy) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 at = transform.position;
			return new Vector3(at.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				at.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, at.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
		}

		/// <summary>Draws the background colour into the target texture (nothing draws sprites here).</summary>
		public void Render()
		{
			if (targetTexture != null) Array.Fill(targetTexture.pixels, backgroundColor);
		}
	}

	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		string state = string.Empty;

		public void SetTrigger(string name) { state = name; }
		public void SetFloat(string name, float value) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}

	public class AudioClip : Object { }

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	/// <summary>The clips hold no sound, so a clip ends as it starts: isPlaying stays false.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get { return false; } }

		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip sound, float volumeScale = 1f)
		{
			if (sound != null && AudioListener.volume > 0) Console.WriteLine("sound " + sound.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}
