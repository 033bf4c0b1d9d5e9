using UnityEngine;

public class DustColour : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().material.SetColor("_TintColor",Color.gray);
		GetComponent<Renderer>().material.mainTexture =Resources.Load<Texture2D>("GamePlay/DustParticle/"+GameModel._PathSelected);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
