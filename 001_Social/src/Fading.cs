using UnityEngine;

public class Fading : MonoBehaviour 
{	
	public Texture2D fadeOutTexture;
	// Fading graphic for fade in/out
	public float fadeSpeed;
	// Fading speed
	public int drawDepth = -1000;
	// Texture order, low numbers draw on top of high numbers
	
	
	private int fadeDir = -1;
	// Director to fade (-1: in, 1: out)
	private float alpha = 1.0f;
	// Textures alpha
	
	void OnGUI()
	{
		// Fading director
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		// Clamp to 0-1 value
		alpha = Mathf.Clamp01(alpha);
		
		// Set the color of the GUI
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		// Set texture order
		GUI.depth = drawDepth;
		// Draw the graphic to the screen
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
	}
	
	/// <summary>
	/// Returns fadeSpeed so callers can use it to time the fade.
	/// </summary>
	public float BeginFade (int direction)
	{
		fadeDir = direction;
		// Set the director and return
		return (fadeSpeed);
	}
	
	/// <summary>
	/// Each new scene starts opaque-fading back in.
	/// </summary>
	void OnLevelWasLoaded()
	{ // Check in fading on scene changed
		BeginFade(-1);
	}
}
