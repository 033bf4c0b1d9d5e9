/*
 * Loads the sky sprite for the selected path from Resources and stretches this object's sprite so
 * it fills the camera view, resizing again every frame.
 */
using UnityEngine;

public class ChangeSky : MonoBehaviour {

	private SpriteRenderer[] _mRend;
	private Sprite[] _mSprite=new Sprite[10];

	// Use this for initialization
	void Start () {
		_mRend=GetComponentsInChildren<SpriteRenderer>();
		for(int i=0;i<_mSprite.Length;i++){
			// Each slot loads the same path-based resource, so the index used below only needs to
			// fall inside the array.
			_mSprite[i] = Resources.Load ("GamePlay/NewPath/"+(GameModel._PathSelected+1)+"/Sky", typeof(Sprite)) as Sprite;
		}
		_mRend [0].sprite = _mSprite [GameModel._PathSelected];
		Resize ();
	}

	private void Resize() {
		// 2D
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr == null) return;

		// Texture / Sprite Scaler
		// 1
		transform.localScale = new Vector3(1f, 1f, 1f);

		// 2
		float width = sr.sprite.bounds.size.x;
		float heigt = sr.sprite.bounds.size.y;

		// 3
		float worldScreenHeigt = Camera.main.fieldOfView / 2.6f;
		float worldScreenWidth = worldScreenHeigt / Screen.height * Screen.width;

		// 4
		Vector3 xWidth = transform.localScale;
		xWidth.x = worldScreenWidth / width;
		transform.localScale = xWidth;

		Vector3 yHeigt = transform.localScale;
		yHeigt.y = worldScreenHeigt / heigt;
		transform.localScale = yHeigt;
	}

	// Update is called once per frame
	void Update () {
		this.Resize ();
	}
}
