/*
 * Loops a 12-frame coin sprite animation at one frame per Update. When the car body or a wheel
 * touches the coin, it adds a coin to the count and flings the coin away. Contact with a fuel or
 * health pickup only knocks the coin aside.
 */
using UnityEngine;

public class CoinsAnnimation : MonoBehaviour
{

    private SpriteRenderer[] _mRend;
    private Sprite[] _mSprite = new Sprite[12];
    public GameObject mCoin;

    [SerializeField]
    private AudioClip _CoinsSound;


    // Use this for initialization
    void Start()
    {
        _mRend = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < _mSprite.Length; i++)
        {
            _mSprite[i] = Resources.Load("GamePlay/coin/" + (i + 1), typeof(Sprite)) as Sprite;
        }
        _mRend[0].sprite = _mSprite[0];

    }
    int _mImg = 0;

    // Update is called once per frame
    void Update()
    {
        // The index steps 1, 2, …, 11 and then reaches 12, which resets it to 0, so all 12 sprites
        // are shown in turn.
        if (_mImg < _mSprite.Length) {
            _mImg++;
        }
        if (_mSprite.Length == _mImg) {
            _mImg = 0;
        }
        _mRend[0].sprite = _mSprite[_mImg];
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "CarBody" || coll.gameObject.tag == "Wheel") {
            // Turning off the collider prevents further counts, and releasing the constraints lets
            // the velocity carry the coin up and behind.
            if (GameModel._isCarSoundEnabled) GetComponent<AudioSource>().PlayOneShot(_CoinsSound, 0.2f);
            GameModel._Coins++;
            mCoin.GetComponent<Collider2D>().enabled = false;
            mCoin.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            mCoin.GetComponent<Rigidbody2D>().velocity = new Vector2(-10, 7);
        }
        // This branch pushes the coin out of the way without adding to the coin count.
        if (coll.gameObject.tag == "Fuel" || coll.gameObject.tag =="Health") {
            mCoin.GetComponent<Collider2D>().enabled = false;
            mCoin.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            mCoin.GetComponent<Rigidbody2D>().velocity = new Vector2(-17, 30);
        }
    }
}
