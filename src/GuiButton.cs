/*
 * Draws a texture button with immediate-mode GUI and turns the first touch into a press event that
 * carries the button's id. Sizes and positions passed to most constructors are in an 800 by 480
 * design space and are scaled to the screen, while the X and Y setters take screen pixels
 * directly. The owner calls HandleInput from Update and OnGui from OnGUI, and both read the shared
 * pressed flag.
 */
using UnityEngine;

public class GuiButton  {

		public delegate void ButtonPressed(int id);
		public event ButtonPressed ButtonPressedEvent;

		private Texture2D _ButtonNormal;
		private Texture2D _ButtonPressed;
		/// <summary>
		/// At zero, the pressed look shows only while the button is held. Any other value swaps the
		/// two looks, so a held button shows the normal texture.
		/// </summary>
		private int  _ButtonState;
		private Rect  _RectButton;
		private bool  _isPressed;
		public int ButtonId{ get ;private set;}
		public  int ButtonState{ get {return _ButtonState;} set {_ButtonState = value;} }
		public float Left{ get { return _RectButton.x; }}
		public float Right{ get { return _RectButton.x + _RectButton.width;}}
		public float Top{ get { return _RectButton.y; }}
		public float Bottom{ get { return _RectButton.y + _RectButton.height; }}
		public float X{ get { return _RectButton.x;} set { _RectButton.x = value;}}
		public float Y{ get { return _RectButton.y;} set { _RectButton.y = value;}}
		public float Width{ get { return _RectButton.width;} set { _RectButton.width = value;} }
		public float Height{ get { return _RectButton.height;} set { _RectButton.height = value;} }
		public Vector2 Center{ get { return _RectButton.center;} }
		public Rect RectButton {get{return _RectButton;} set{ _RectButton = value;} }

		/// <summary>
		/// Kept between calls, so a release detected by the touch disappearing is tested against
		/// the last touch position seen.
		/// </summary>
		Vector2 position = new Vector2();


		public GuiButton(){}

		public GuiButton(Texture2D normal, Texture2D Pressed, int buttonId){

						_ButtonNormal = normal;
						_ButtonPressed = Pressed;
						ButtonId = buttonId;
						// The rect size comes from the texture's own size scaled to the screen, so
						// the normal texture must be present here.
						_RectButton = new Rect (0, 0, ScaleX (_ButtonNormal.width), ScaleY (_ButtonNormal.height));
				}
		public GuiButton(Texture2D normal, Texture2D pressed, float x, float y, int buttonId){

						_ButtonNormal	= normal;
						_ButtonPressed 	= pressed;
						ButtonId		= buttonId;
						_RectButton 	= new Rect (ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));	
				}
		public GuiButton(string normal, string pressed, float x, float y, int buttonId){

				// Resources.Load combined with as yields null for a missing path, and reading its
				// width below then fails, so the normal path has to exist under a Resources
				// folder.
				_ButtonNormal	= Resources.Load(normal,typeof(Texture2D)) as Texture2D;
				_ButtonPressed 	= Resources.Load(pressed,typeof(Texture2D)) as Texture2D;
				ButtonId		= buttonId;
				_RectButton 	= new Rect (ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));
	}

		/// <summary>
		/// Chains to the normal-only Rect constructor and then adds the pressed texture; the rect
		/// is used unscaled.
		/// </summary>
		public GuiButton(Texture2D normal, Texture2D pressed, Rect rect, int buttonId) : this(normal, rect, buttonId){

						_ButtonPressed 	= pressed;
		}


		/// <summary>
		/// Chains to the normal-only sized constructor, so width and height are scaled along with x
		/// and y.
		/// </summary>
		public GuiButton(Texture2D normal, Texture2D pressed, float x, float y, float width, float height, int buttonId) : this(normal, x, y, width, height, buttonId){

						_ButtonPressed 	= pressed;
		}



		public GuiButton(Texture2D normal, int buttonId){
					_ButtonNormal 	= normal;
					ButtonId 		= buttonId;
					// Empty rect at the origin; the owner must set position and size before the
					// button can be seen or hit.
					_RectButton 	=  new Rect();
		}

		public GuiButton(string normal, float x, float y, int buttonId){

					_ButtonNormal	= Resources.Load(normal,typeof(Texture2D)) as Texture2D;
					// With no pressed texture, OnGui shows presses by drawing the normal texture
					// at half alpha.
					_ButtonPressed 	= null;
					ButtonId = buttonId;
					_RectButton =  new Rect (ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));
		
					
		}
		public GuiButton(Texture2D normal, float x, float y, int buttonId){

					_ButtonNormal 	= normal;
					ButtonId 		= buttonId;
					_RectButton 	=  new Rect (ScaleX(x), ScaleY(y), ScaleX(_ButtonNormal.width), ScaleY(_ButtonNormal.height));
		
				}
		public GuiButton(Texture2D normal, Rect rect, int buttonId){

					_ButtonNormal 	= normal;
					ButtonId 		= buttonId;
					_RectButton = rect;

				}

		public GuiButton(Texture2D normal, float x, float y, float width, float height, int buttonId){

					_ButtonNormal	= normal;
					ButtonId 		= buttonId;
					_RectButton 	=  new Rect (ScaleX(x), ScaleY(y), ScaleX(width), ScaleY(height));
		
		}
			

		public void OnGui(){

				if (_ButtonState == 0)
				{
						if (!_isPressed)
							GUI.DrawTexture (_RectButton, _ButtonNormal);
						else {
								if (_ButtonPressed != null)
						GUI.DrawTexture (_RectButton, _ButtonPressed);
							else{
								// GUI.color is global, so it is restored right after the
								// half-alpha draw to keep later GUI calls unaffected.
								Color color = GUI.color;
								GUI.color = new Color (color.r, color.g, color.b, 0.5f);
								GUI.DrawTexture (_RectButton, _ButtonNormal);
								GUI.color = color;}
						}
				}
				else{
					
						if (_isPressed)
								GUI.DrawTexture (_RectButton, _ButtonNormal);
						else {
							if (_ButtonPressed != null)
						GUI.DrawTexture (_RectButton, _ButtonPressed);
							else{
								Color color = GUI.color;
								GUI.color = new Color (color.r, color.g, color.b, 0.5f);
								GUI.DrawTexture (_RectButton, _ButtonNormal);
								GUI.color = color;	}
						}	
				}

		}


	public void HandleInput(){
		
					if (Input.touchCount > 0) {
				


								Touch touch = Input.GetTouch (0);
				
								// Touch positions start at the bottom of the screen while GUI
								// rects start at the top, so y is flipped before the hit test.
								position = new Vector2 (touch.position.x, Screen.height - touch.position.y);

			

								switch (touch.phase) {
								case TouchPhase.Began: 
										if (_RectButton.Contains (position)) {
												_isPressed = true;

										}
										break;

								case TouchPhase.Ended: 
				// A press fires only if it began inside and ended inside; sliding off before
				// release clears the flag without an event.
				if (_isPressed) {
					
				
													if (_RectButton.Contains (position) && ButtonPressedEvent != null) {
															ButtonPressedEvent (ButtonId);
					
													}

							
													_isPressed = false;
								}

								break;
				
								}

						} else if (_isPressed) {				

							

				// When the touches vanish without an Ended phase being seen, the release is
				// decided from the last stored position.
				if (_RectButton.Contains (position) && ButtonPressedEvent != null)
										ButtonPressedEvent (ButtonId);
									_isPressed = false;

						}
	}
		
		/// <summary>
		/// Same design-space scaling as GameOver.ScaleX: on a 1600-wide screen FactorX is 100, so
		/// ScaleX(100) returns 200.
		/// </summary>
		float ScaleX(float x)
		{
			float FactorX = (Screen.width - 800) / 800f * 100;
			float finalx = (x * FactorX ) / 100 ;
			return x + finalx;
		}
		
		float ScaleY(float y)
		{
			float FactorY = (Screen.height - 480) / 480f * 100;
			float finaly = (y * FactorY ) / 100 ;
			return (y + finaly);
		}




}
