/*
 * Drives a 2D car body by setting its two WheelJoint2D motors from the GameModel touch flags and
 * tilting it with torque. Start sets the acceleration rate and speed cap, moves the Rigidbody2D's
 * centre of mass and switches off child emitters. FixedUpdate, on each physics step while playing,
 * ramps the inputs, adds a slope term to one motor value, writes it to both joints and publishes
 * it as GameModel._mCarSpeed. It also scales dust and exhaust emission by horizontal velocity,
 * freezes the body while paused and frees the wheels at game over.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarMovement1 : MonoBehaviour {
	WheelJoint2D[] wheelJoints;
	public Transform centerOfMass;
	/// <summary>
	/// JointMotor2D is a struct, so this copy is edited each step and only takes effect when
	/// assigned back to both joints, which keeps both wheels at the same speed.
	/// </summary>
	JointMotor2D motorBack;
	float maxFwdSpeed = -99999f;
	float maxBwdSpeed = 800f;
	float accelerationRate = 1000f;
	float decelerationRate = -800f;
	float brakeSpeed = 2500f;
	float gravity = 9.81f;
	/// <summary>
	/// Input ramps move 0.4 per held step and stop once they pass 1 (or -1), so from 0 they go 0.4,
	/// 0.8, 1.2.
	/// </summary>
	float dir;
	float mRotateDirection = 1f;
	float torqueDir;
	float slope;
	public Transform rearWheel;
	public Transform frontWheel;
	private ParticleEmitter[] _Particle;
	
	private float _mMaxCarSpeed;
	private int _mDustRiseCounter = 100;
	private bool _mFire;
	/// <summary>
	/// Fixed time at which emitters 3 and 4 were started, used to stop them 0.8 s later.
	/// </summary>
	private float _mTime;
	private bool enterinpse;
	private float _mStartingAngleofCar;
	
	
	void Start(){
		// Emitters are addressed by index: every one except the last (the last two for car 7) is
		// switched off here.
		_Particle=GetComponentsInChildren<ParticleEmitter>();
		
		if(GameModel._CarSelected==7)
		{
			for(int i=0;i<_Particle.Length-2;i++)
				_Particle[i].emit=false;
		}
		else
		{
			for(int i=0;i<_Particle.Length-1;i++)
				_Particle[i].emit=false;
		}
		switch(GameModel._CarSelected)
		{
		case 0:
			accelerationRate = 1400f;
			break;
		case 1:
			accelerationRate = 1400f;
			break;
		case 2:
			accelerationRate = 1400f;
			break;
		case 3:
			accelerationRate = 1400f;
			break;
		case 4:
			accelerationRate = 1400f;
			break;
		case 5:
			accelerationRate = 1400f;
			break;
		case 6:
			accelerationRate = 1400f;
			break;
		case 7:
			accelerationRate = 1400f;
			break;
		case 8:
			accelerationRate = 1400f;
			break;
		default:
			accelerationRate = 1400f;
			break;
		}
		
		// Inertia is read before the centre of mass moves and written back after, so the move
		// leaves rotational inertia at its starting value.
		float mStartingInternia=this.GetComponent<Rigidbody2D> ().inertia;
		this.GetComponent<Rigidbody2D> ().centerOfMass = centerOfMass.transform.localPosition;
		this.GetComponent<Rigidbody2D> ().inertia=mStartingInternia;
		wheelJoints = gameObject.GetComponents<WheelJoint2D>();
		motorBack = wheelJoints[0].motor;
		motorBack = wheelJoints[1].motor;
		
		// FixedUpdate stops accelerating once the negated motor speed reaches this cap.
		if(GameModel._CarSelected==4)
		{
			_mMaxCarSpeed=2200;
		}
		else
		{
			_mMaxCarSpeed=3200f;
		}
		
	}
	
	void FixedUpdate() {
		if(GameModel._GameState == GameModel.GameState.GameStatePlaying){
			if(GetComponent<Rigidbody2D>().isKinematic){
				GetComponent<Rigidbody2D>().isKinematic = false;
			}
			// A jump flag clears the dust flag, so the dust emitter below drops to zero for this
			// step.
			if(GameModel._mJump==true||GameModel._mJumpFuel==true)
			{
				GameModel._mDustRise=false;
			}
			
			if(GameModel._CarSelected ==7)
			{
				if(GameModel._mDustRise==true)
				{
					// Emission follows velocity.x: at 2 the minimum is random in 20..60 and the
					// maximum is 120.
					_Particle[_Particle.Length-2].minEmission=UnityEngine.Random.Range(GetComponent<Rigidbody2D>().velocity.x*10,GetComponent<Rigidbody2D>().velocity.x*30);
					_Particle[_Particle.Length-2].maxEmission=GetComponent<Rigidbody2D>().velocity.x*60;
				}
				else
				{
					_Particle[_Particle.Length-2].minEmission=0f;
					_Particle[_Particle.Length-2].maxEmission=0f;
				}
				// For car 7 the last emitter always emits, using Abs so reversing still gives
				// positive rates; at velocity.x 2 the minimum is 5 plus 10..30 and the maximum is
				// 70.
				_Particle[_Particle.Length-1].minEmission=5+Mathf.Abs(UnityEngine.Random.Range(GetComponent<Rigidbody2D>().velocity.x*5,GetComponent<Rigidbody2D>().velocity.x*15));
				_Particle[_Particle.Length-1].maxEmission=10+Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x*30);
			}
			else
			{
				if(GameModel._mDustRise==true)
				{
					_Particle[_Particle.Length-1].minEmission=UnityEngine.Random.Range(GetComponent<Rigidbody2D>().velocity.x*10,GetComponent<Rigidbody2D>().velocity.x*30);
					_Particle[_Particle.Length-1].maxEmission=GetComponent<Rigidbody2D>().velocity.x*60;
				}
				else
				{
					_Particle[_Particle.Length-1].minEmission=0f;
					_Particle[_Particle.Length-1].maxEmission=0f;
				}
			}
			
			// Brake takes precedence over race and ramps both inputs toward -1.
			if(GameModel.mTouchBreak)
			{
				mRotateDirection=0.8f;
				if(torqueDir>-1){
					torqueDir -= 0.4f;
				}
				if(dir>-1){
					dir -= 0.4f;
				}
			}
			else if(GameModel.mTouchRace&&-(GameModel._mCarSpeed)<_mMaxCarSpeed){
				if(GetComponent<Rigidbody2D>().isKinematic){
					GetComponent<Rigidbody2D>().isKinematic = false;
				}
				mRotateDirection=0.8f;
				if(torqueDir<1){
					torqueDir += 0.4f;
				}
				if(dir<1){
					dir += 0.4f;
				}
			}
			else{
				mRotateDirection=0;
				torqueDir = 0f;
				dir = 0f;
			}
			
			// The start of this branch clears kinematic each step, so the freeze lasts only while
			// this condition keeps holding.
			if(GameModel._BackDistanceMileStone > 5 && !GameModel.mTouchRace) {
				GetComponent<Rigidbody2D>().isKinematic = true;
			}
			
			if(GetComponent<Rigidbody2D>().rotation > 35 || GetComponent<Rigidbody2D>().rotation > -25){
				// At full race ramp, torque is 31.415928 × 1.2 × 0.8, about 30.2.
				if(torqueDir!=0f)
					GetComponent<Rigidbody2D>().AddTorque (31.415928f*torqueDir*mRotateDirection, ForceMode2D.Force);
				else
					GetComponent<Rigidbody2D>().AddTorque (0);
			}
			
			// Euler z runs 0..360. A tilt between 120 and 220 sets GameModel._CarTurned; then 180
			// and above is shifted to -180..0 so the sine below gets a signed tilt.
			slope = this.transform.localEulerAngles.z;
			
			if(slope<220&&slope>120)
			{
				GameModel._CarTurned=true;
			}
			else
				GameModel._CarTurned=false;
			
			if(slope >=180 ){
				slope= slope-360;
			}
			
			
			if(dir!=0f){
				// Speed falls by dir × accelerationRate per second, offset by 9.81 × sin(slope) ×
				// 40. With dir 1 on flat ground, a rate of 1400 and a 0.02 s step, it drops by 28.
				motorBack.motorSpeed = Mathf.Clamp (motorBack.motorSpeed-(dir*accelerationRate - gravity*Mathf.Sin (slope*Mathf.PI/180)*40)*Time.deltaTime,maxFwdSpeed*16,maxBwdSpeed);
			}
			// When coasting with a negative speed, decelerationRate is negative, so the speed
			// rises toward 0 at 800 per second plus the slope term, and the upper clamp of 0 stops
			// it crossing zero.
			if(dir == 0 && motorBack.motorSpeed < 0 || (dir == 0 && motorBack.motorSpeed == 0 && slope < 0)){
				motorBack.motorSpeed = Mathf.Clamp (motorBack.motorSpeed-(decelerationRate - gravity*Mathf.Sin (slope*Mathf.PI/180)*40)*Time.deltaTime, maxFwdSpeed*16, 0);
			}else if(dir == 0 && motorBack.motorSpeed > 0 || (dir == 0 && motorBack.motorSpeed == 0 && slope > 0)){
				// When coasting with a positive speed, 100 per second (800/8) is subtracted with a
				// slope term doubled to 80, and the result is clamped at 0.
				motorBack.motorSpeed = Mathf.Clamp (motorBack.motorSpeed-((-decelerationRate/8) - gravity*Mathf.Sin (slope*Mathf.PI/180)*80)*Time.deltaTime, 0, maxBwdSpeed*16);
			}
			
			
			wheelJoints[0].motor = motorBack;
			wheelJoints[1].motor = motorBack;
			
			GameModel._mCarSpeed = motorBack.motorSpeed;
			
			// A one-shot GameModel flag starts emitters 3 and 4 for 0.8 s of fixed time, so at
			// least five emitters are needed.
			if(GameModel._mFuelHelthAnn)
			{
				GameModel._mFuelHelthAnn=false;
				_Particle[3].emit=true;
				_Particle[4].emit=true;
				_mTime=Time.fixedTime;
			}
			if(_Particle[3].emit&&_mTime+0.8f<Time.fixedTime)
			{
				_Particle[3].emit=false;
				_Particle[4].emit=false;
			}
		}else if(GameModel._GameState == GameModel.GameState.GameStatePaused){
			if(GameModel._CarSelected==7)
			{
				_Particle[_Particle.Length-1].minEmission=0;
				_Particle[_Particle.Length-1].maxEmission=0;
				_Particle[_Particle.Length-2].minEmission=0;
				_Particle[_Particle.Length-2].maxEmission=0;
			}
			else
			{
				_Particle[_Particle.Length-1].minEmission=0f;
				_Particle[_Particle.Length-1].maxEmission=0f;
			}
			GetComponent<Rigidbody2D>().isKinematic = true;
		}else if(GameModel._GameState == GameModel.GameState.GameStateGameOver){
			motorBack.motorSpeed=0;
			if(!_mFire)
			{
				if(!GameModel._mDriverInjured&&(GameModel._Fuel>1.2f)&&GameModel._CarSelected!=6&&GameModel._CarSelected!=3&&GameModel._CarSelected!=7&&GameModel._CarSelected!=9)
				{
					for(int i = 0; i < (_Particle.Length-3); i++)
					{
						_Particle [i].emit = true;
					}
				}
				
				wheelJoints[0].enabled=false;
				wheelJoints[1].enabled=false;
			}
		}
	}
	
	void OnGUI(){
		
	}
	
	/// <summary>
	/// Drains health on every physics step a contact lasts; at the default 50 steps per second,
	/// "Path" or "Track" contact costs 3.5 per second. Other tags cost nothing.
	/// </summary>
	void OnCollisionStay2D(Collision2D coll){
		switch(coll.gameObject.tag){
		case "Path":
			GameModel._PlayerHealth-=0.07f;
			break;
		case "Track":
			GameModel._PlayerHealth-=0.07f;
			break;
		case "Enemey":
			GameModel._PlayerHealth-=0.05f;
			break;
		}
	}
}
