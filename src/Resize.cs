/*
 * Stretches this object's sprite to fill the main orthographic camera's view once at Start. It
 * scales x and y independently, so the aspect ratio is not kept, and it pads the height by a
 * factor of 2.04 instead of 2.
 */
using UnityEngine;

public class Resize : MonoBehaviour {
	void Start () {
		resize();
	}
	void resize() {
		SpriteRenderer _sr = GetComponent<SpriteRenderer>();
		if (_sr == null) return;
		transform.localScale = new Vector3(1, 1, 1);
		float width = _sr.sprite.bounds.size.x;
		float height = _sr.sprite.bounds.size.y;
		
		float worldScreenHeight = Camera.main.orthographicSize * 2.04f;
		// Example: orthographicSize 5 gives a height of 10.2; on a 1920x1080 screen the width is
		// about 18.13.
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
		Vector3 xWidth = transform.localScale;
		xWidth.x = (worldScreenWidth) / (width);
		transform.localScale = xWidth;
		Vector3 yHeight = transform.localScale;
		yHeight.y = worldScreenHeight / height;
		transform.localScale = yHeight;
	}
	void Update() 
	{
		
	}
}
