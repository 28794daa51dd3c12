/*
 * Renders one camera into an offscreen texture at screen size. On request, it reads that image
 * back, saves it as a PNG under the persistent data folder and shows it on a UI image or texture.
 * Capture must run before WriteCapture, since WriteCapture does nothing while no render texture
 * exists. The latest screenshot is kept so the next write can destroy it. On the first Awake of a
 * run, every .png in the persistent folder is deleted, and an icon image is written there if
 * isUseIcon is set.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CaptureCam : MonoBehaviour
{
	/// <summary>
	/// Assigned in every Awake, so the most recently awakened component is the one other code
	/// reaches.
	/// </summary>
	public static CaptureCam Instance;

	public Camera cameraComponent;
	private RenderTexture rt;
    public bool debugFollow;
	private int captureWidth = 0;
	private int captureHeight = 0;

	Texture2D pola;
	const float polaroidScale = 0.33f;

	/// <summary>
	/// Static, so the PNG cleanup and icon write happen once per run even if the component is
	/// created again.
	/// </summary>
	protected static bool hasInit = false;
    public bool isUseIcon = false;
	public Texture2D iconTexture;

	public void Capture () {
		captureWidth = Screen.width;
		captureHeight = Screen.height;

		// The previous render texture is destroyed before a new one is made, so repeated captures
		// do not keep old textures around.
		if (rt != null) {
			Destroy (rt);
		}
		rt = new RenderTexture(captureWidth, captureHeight, 24);
		cameraComponent.targetTexture = rt;
		cameraComponent.Render();
		cameraComponent.targetTexture = null;
	}

	public void WriteCapture(string fileName, Image polaroidRenderer){
		if (rt != null) {
			Texture2D screenShot = new Texture2D (captureWidth, captureHeight, TextureFormat.RGB24, false);
			// ReadPixels copies from the active render texture, so rt must be made active before
			// the read and cleared afterwards.
			RenderTexture.active = rt;
			screenShot.ReadPixels (new Rect (0f, 0f, captureWidth, captureHeight), 0, 0);
			cameraComponent.targetTexture = null;
			RenderTexture.active = null;

			byte[] bytes = screenShot.EncodeToPNG ();
			string path = Path.Combine (Application.persistentDataPath, fileName);
			Debug.Log ("CaptureCam.WriteCapture:" + fileName + " path:" + path);
			File.WriteAllBytes (path, bytes);
			screenShot.Apply ();
            
			if (pola != null) {
				Destroy (pola);
			}
			// The new screenshot replaces the one destroyed above and stays alive because the
			// sprite shown on the image uses it.
			pola = screenShot;
			polaroidRenderer.sprite = Sprite.Create(screenShot, new Rect(0f,0f,captureWidth,captureHeight), new Vector2(0.5f, 0.5f));
		}
	}
	
    public void WriteCapture(string fileName, UITexture polaroidRenderer){
		if (rt != null) {
			Texture2D screenShot = new Texture2D (captureWidth, captureHeight, TextureFormat.RGB24, false);
			RenderTexture.active = rt;
			screenShot.ReadPixels (new Rect (0f, 0f, captureWidth, captureHeight), 0, 0);
			cameraComponent.targetTexture = null;
			RenderTexture.active = null;

			byte[] bytes = screenShot.EncodeToPNG ();
			string path = Path.Combine (Application.persistentDataPath, fileName);
			Debug.Log ("CaptureCam.WriteCapture:" + fileName + " path:" + path);
			File.WriteAllBytes (path, bytes);
			screenShot.Apply ();

			if (polaroidRenderer) {
				if (pola != null) {
					Destroy (pola);
				}
				pola = screenShot;
				polaroidRenderer.mainTexture = screenShot;
			}
		}
	}


	void Awake(){
		Instance = this;
		if (!hasInit) {
			hasInit = true;
            deleteImage( Application.persistentDataPath );
			if( isUseIcon ){
				initImageIcon();
			}
		}
	}

	private void initImageIcon(){
		byte[] b = iconTexture.EncodeToPNG (); 
		string p = Path.Combine (Application.persistentDataPath, "Icon.png");
		Debug.Log ("CaptureCam.WriteCapture:" + "Icon.png" + " path:" + p);
		File.WriteAllBytes (p, b);
        iconTexture.Apply();
	}

	private void deleteImage( string srcFolder )
	{
		DirectoryInfo folder = new DirectoryInfo (srcFolder);
		FileInfo[] files = folder.GetFiles ();
		foreach( FileInfo file in files )
		{
			// Only files whose extension is exactly .png are removed; other files in the folder
			// are left alone.
			if( file.Extension == ".png" ){
				file.Delete();
			}
		}
	}
}
