/*
 * Lets other code request a rate dialog by raising a static event.
 */
using UnityEngine;

public class ELNONOR_RateUS_Handler : MonoBehaviour {
	public delegate void RateMyApp();
	public static	event 	RateMyApp 	_myEvent;
	 public static void showRateUsDialog(){
		 // The event stays null when nothing is subscribed, so the check keeps the call from
		 // failing.
		 if(_myEvent != null)
		 _myEvent();
	 }
}
