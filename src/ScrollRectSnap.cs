/*
 * Snaps a horizontal UI panel of buttons to the selected index GameModel.minButtonNum. A touch
 * that ends inside a scaled vertical band moves the index by one, clamped to the button range.
 * While not dragging, Update eases Panel.anchoredPosition.x toward -index times the button
 * spacing. The selected entry's bttn, LockBttn and RateBttn are enlarged and its rate button
 * raised, while the others are shrunk and lowered. Nothing happens while the buy popup is open or
 * during play.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform Panel;
    public Button[] bttn;
    public Button[] LockBttn;
    public Button[] RateBttn;
    private int bttnDistance;
    private float[] distance;
    private bool dragging = false;
    private float SelectedItemRateYPos;
    public RectTransform Center;
    private float NonSelectedItemRateYPos;
    private int counter = 0;
    private Vector2 _StartTouch = new Vector2(0f, 0f);
    private Vector2 _EndTouch = new Vector2(0f, 0f);

    private void Update()
    {
		
		// Each frame with the popup open restarts the counter, so input and snapping resume only
		// on the sixth frame after it closes.
		this.counter++;
		if (this.counter > 5)
		{
			if (!GameModel._IsBuyPopUpOpen)
			{
				for (int i = 0; i < this.bttn.Length; i++)
				{
					this.distance[i] = Mathf.Abs((this.Center.transform.position.x - this.bttn[i].transform.position.x));
				}
				if (GameModel._GameState != GameModel.GameState.GameStatePlaying)
				{
					this.HandleInput();
					if (!this.dragging)
					{
						// Target x is -index * spacing; for example, index 2 with spacing 300
						// gives -600.
						this.LerpToBttn(GameModel.minButtonNum * -this.bttnDistance);
					}
				}
			}
			else
			{
				this.counter = 0;
			}
		}
    }

    private void HandleInput()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 position = touch.position;
            TouchPhase phase = touch.phase;
            if (phase == TouchPhase.Began)
            {
                this._StartTouch = position;
            }
            else if (phase == TouchPhase.Ended)
            {
                this._EndTouch = position;
                // The swipe must start between scaled heights 150 and 380 on the 480-high
                // reference; touch y is measured from the bottom.
                if ((this._StartTouch.y < this.ScaleY(380f)) && (this._StartTouch.y > this.ScaleY(150f)))
                {
                    // A leftward swipe of more than scaled 20 pixels selects the next item,
                    // stopping at the last index; a rightward one selects the previous item,
                    // stopping at 0.
                    if (((this._StartTouch.x - this._EndTouch.x) > this.ScaleX(20f)) && (GameModel.minButtonNum < (this.bttn.Length - 1)))
                    {
                        GameModel.minButtonNum++;
                    }
                    if (((this._EndTouch.x - this._StartTouch.x) > this.ScaleX(20f)) && (GameModel.minButtonNum > 0))
                    {
                        GameModel.minButtonNum--;
                    }
                }
                // Restyles every entry on each touch end, even when the index did not change.
                for (int i = 0; i < this.bttn.Length; i++)
                {
                    if (i == GameModel.minButtonNum)
                    {
                        this.bttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.66f, 1.33f, 1f);
                        this.LockBttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.66f, 1.33f, 1f);
                        this.RateBttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1f);
                        this.RateBttn[i].GetComponent<RectTransform>().transform.position = new Vector3(this.RateBttn[i].GetComponent<RectTransform>().transform.position.x, this.SelectedItemRateYPos, this.RateBttn[i].GetComponent<RectTransform>().transform.position.z);
                    }
                    else
                    {
                        this.bttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.3f, 1f, 1f);
                        this.LockBttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.3f, 1f, 1f);
                        this.RateBttn[i].GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);
                        // Unselected rate buttons rest ScaleY(10) below the starting height, while
                        // the selected one sits ScaleY(30) above it.
                        this.RateBttn[i].GetComponent<RectTransform>().transform.position = new Vector3(this.RateBttn[i].GetComponent<RectTransform>().transform.position.x, this.NonSelectedItemRateYPos - this.ScaleY(10f), this.RateBttn[i].GetComponent<RectTransform>().transform.position.z);
                    }
                }
            }
        }
    }

    private void LerpToBttn(int position)
    {
        // With t = deltaTime * 20, at 60 fps each frame closes about a third of the gap; below 20
        // fps t exceeds 1, Lerp clamps it, and the panel jumps straight to the target.
        float x = Mathf.Lerp(this.Panel.anchoredPosition.x, position, Time.deltaTime * 20f);
        this.Panel.anchoredPosition = new Vector2(x, this.Panel.anchoredPosition.y);
    }

    private void OnGUI()
    {
    }

    public void StartDrag()
    {
        this.dragging = true;
    }

    public float ScaleX(float x)
    {
        float percent = ((Screen.width - 800f) / 800f) * 100f;
        float offset = (x * percent) / 100f;
        return (x + offset);
    }

    public float ScaleY(float y)
    {
        float percent = ((Screen.height - 480f) / 480f) * 100f;
        float offset = (y * percent) / 100f;
        return (y + offset);
    }

    private void Start()
    {
		
		this.distance = new float[this.bttn.Length];
		// Spacing is the absolute x gap between the first two buttons, truncated to int. Snapping
		// to index * spacing needs at least two buttons, evenly spaced.
		this.bttnDistance = (int) Mathf.Abs((this.bttn[1].GetComponent<RectTransform>().anchoredPosition.x - this.bttn[0].GetComponent<RectTransform>().anchoredPosition.x));
		// Takes the resting height from RateBttn[1] before any restyle moves it.
		this.NonSelectedItemRateYPos = this.RateBttn[1].GetComponent<RectTransform>().transform.position.y;
		this.SelectedItemRateYPos = this.NonSelectedItemRateYPos - this.ScaleY(30f);
		// Applies 18 lerp steps at once so the panel starts near the selected item rather than
		// sliding from its layout position; how close it gets depends on Time.deltaTime at that
		// moment.
		for (int j = 0; j < 18; j++)
		{
			this.LerpToBttn(GameModel.minButtonNum * -this.bttnDistance);
		}
		for (int i = 0; i < this.bttn.Length; i++)
		{
			if (i == GameModel.minButtonNum)
			{
				this.bttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.66f, 1.33f, 1f);
				this.LockBttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.66f, 1.33f, 1f);
				this.RateBttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1f);
				this.RateBttn[i].GetComponent<RectTransform>().transform.position = new Vector3(this.RateBttn[i].GetComponent<RectTransform>().transform.position.x, this.SelectedItemRateYPos,this.RateBttn[i].GetComponent<RectTransform>().transform.position.z);
			}
			else
			{
				this.bttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.3f, 1f, 1f);
				this.LockBttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.3f, 1f, 1f);
				this.RateBttn[i].GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);
				this.RateBttn[i].GetComponent<RectTransform>().transform.position = new Vector3(this.RateBttn[i].GetComponent<RectTransform>().transform.position.x, this.NonSelectedItemRateYPos - this.ScaleY(10f),this.RateBttn[i].GetComponent<RectTransform>().transform.position.z);
			}
		}
    }

    public void EndDrag()
    {
        this.dragging = false;
    }
}
