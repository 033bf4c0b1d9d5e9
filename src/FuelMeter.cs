/*
 * Draws a fuel gauge in the bottom-right area with IMGUI, sized from the screen. The needle angle
 * is taken from the current fuel. When the reading passes 200, the dial face blinks to a red
 * texture, with Update stepping a frame counter that OnGUI uses to pick the texture.
 */
using UnityEngine;

public class FuelMeter : MonoBehaviour
{
	public Texture2D speedometer_main_tex;
	public Texture2D speedometer_main_Red_tex;
	public Texture2D speedometer_needle_tex;
	public Texture2D speedometer_pin_tex;

	Rect speedometer_main_rect;
	Rect speedometer_needle_rect;
	Rect speedometer_pin_rect;

	Vector2 needle_pivot;

	float needle_angle;
	float zero_angle = -90;
	float speed_add_value = 1;
	float speed;
	public bool isKph;
	private int _ScreenWidth,_ScreenHeight;
	private int _ShowRedTex=0;

	// Use this for initialization
	void Start ()
	{
		_ScreenWidth=Screen.width;
		_ScreenHeight=Screen.height;
	}

	void Update ()
	{
		if(speed>200){
			_ShowRedTex++;
			// The counter cycles from 0 to 60, and red is drawn for values 30 and above, so the
			// dial is red for about half of each cycle.
			if(_ShowRedTex>60){
				_ShowRedTex=0;
			}
		}else{
			_ShowRedTex=0;
		}
	}

	void OnGUI ()
	{
		// This reduces to 0.256 × (height + width) / 3.5. For example, 1920×1080 gives a dial
		// about 219 pixels square, placed four dial widths from the right edge.
		float width = 3f * (0.512f * (Screen.height / 3.5f + Screen.width / 3.5f)) / 6;

		float needle_width = 2f * (Screen.height / 110f) + Screen.width / 110f / 6;
		float needle_height = 2f * (Screen.height / 30f) + Screen.width / 30f / 6;

		speedometer_main_rect = new Rect (Screen.width - 4 * width, Screen.height - width, width, width);
		speedometer_needle_rect = new Rect (speedometer_main_rect.x + speedometer_main_rect.width / 2 - needle_width / 2, Screen.height - width / 2 - needle_height, needle_width, needle_height);

		float pin_width = ScaleX (speedometer_pin_tex.width);
		float pin_height = ScaleY (speedometer_pin_tex.height);

		speedometer_pin_rect = new Rect (speedometer_main_rect.x + speedometer_main_rect.width / 2 - pin_width / 2, Screen.height - width / 2 - pin_height / 2, pin_width, pin_height);

		needle_pivot = new Vector2 (speedometer_needle_rect.x + needle_width / 2, speedometer_needle_rect.y + needle_height);


		if(_ShowRedTex<30){
			GUI.DrawTexture (speedometer_main_rect, speedometer_main_tex);
		}else{
			GUI.DrawTexture (speedometer_main_rect, speedometer_main_Red_tex);
		}

		if (isKph) {
		}
		else if (!isKph) {
			// When isKph is set, the previous speed value is kept unchanged.
			speed = 8.5f*GameModel._Fuel;
		}

		// Example: fuel 20 gives a speed of 170 and a needle angle of 80, and fuel 0 gives -90.
		// The red blink needs fuel above about 23.5.
		needle_angle = zero_angle + speed * speed_add_value;

		Matrix4x4 backup = GUI.matrix;

		GUIUtility.RotateAroundPivot (needle_angle, needle_pivot);

		GUI.DrawTexture (speedometer_needle_rect, speedometer_needle_tex);
		GUI.DrawTexture (speedometer_pin_rect, speedometer_pin_tex);
		// Restoring the matrix keeps the rotation from affecting any GUI drawn later.
		GUI.matrix = backup;
	}

	float ScaleX (float x)
	{
		// This amounts to x × width / 800, so a 1600-pixel-wide screen doubles the size.
		float backgroundRatio = (Screen.width - 800f) / 800f * 100f;
		float newSize = x * backgroundRatio / 100f;
		return x + newSize;
	}

	float ScaleY (float y)
	{
		float newSize = 0;
		// This amounts to y × height / 480, matching ScaleX against a 480-pixel reference height.
		float backgroundRatio = (Screen.height - 480f) / 480f * 100f;
		newSize = y * backgroundRatio / 100f;
		return y + newSize;
	}
}
