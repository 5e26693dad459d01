/*
 * Turns EasyTouch gestures into game input. Touch-down enlarges a picked object while the master
 * is paused, and otherwise sends the touch to a Tappable object or to the player. Touch-up either
 * runs a menu label's action or drives the player's pause and gravity. The swipe flag links the
 * handlers: a swipe end sets it, and while it is set, touch-down does nothing and touch-up slides
 * the player sideways. Handlers are added in OnEnable and removed on disable or destroy.
 */
using UnityEngine;

public class EasyTouch_Runner : MonoBehaviour 
{

	public Runner_Player runnerPlayer;
	public Master_Runner master ;
	public GoogleLeaderboardCS googleLeaderboard;
	private bool swipe = false ;
	public FacebookCS facebookCs;

	// Variables
	private int score;

	void OnEnable()
	{
		// Subscribe at the different events
		
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	// At the swipe beginning 
	void On_SwipeStart( Gesture gesture){
	}

	// At the tap release
	void On_TouchUp (Gesture gesture)
	{
		if (!swipe) {

			GameObject picked = gesture.pickObject ;

			// Menu labels are handled only while the master reports pause; otherwise the release
			// goes to the player.
			if (picked && master.IsPause ()) {

					// Undoes the 1.1 scale applied to the same object on touch-down.
					picked.transform.localScale = new Vector3(1f,1f,1f);

					if (picked.name == "Label_MoreGames") {
							Application.OpenURL ("https://play.google.com/store/apps/developer?id=Wellalin%20Games&hl");
					} else if (picked.name == "Label_Facebook") {
							Debug.Log ("Label_Facebook");
							facebookCs.Post(master.BestCoins ());
					} else if (picked.name == "Label_Rate") {
							Application.OpenURL ("https://play.google.com/store/apps/details?id=com.nortarenmeldevo.planetzoomescape");
					}  else if(picked.name == "Label_Submit"){
							Debug.Log ("Label_Submit");
							// A new best is submitted, and the leaderboard opens after the
							// submission; otherwise the leaderboard is only shown.
							if (master.IsNewBestCoins ()) {
									Debug.Log ("NewBestCoins");
									googleLeaderboard.ConnectWithScore (master.BestCoins ());

							} else {
								googleLeaderboard.ConnectWithLoad ();
							}
					
					}


			} else if (runnerPlayer.IsPause () && !runnerPlayer.isPauseTutorial() && runnerPlayer.IsReady ()) {
				
					// Releasing during a plain pause only unpauses. A tutorial pause falls through
					// to the next branch instead.
					runnerPlayer.PauseOff ();
			
			} else if (runnerPlayer.IsReady ()) {
				
					// A tutorial pause ends and gravity flips on the same tap, so the tutorial tap
					// is also the first move.
					if (runnerPlayer.isPauseTutorial())
						runnerPlayer.PauseOff ();

					runnerPlayer.ChangeGravity (); 


		  		}

		} else {
			runnerPlayer.SlideHor ();
		}

		// Cleared after every release, so only the release that follows a swipe end counts as a
		// slide.
		swipe = false ;
	}

	// At the touch beginning
	void On_TouchDown( Gesture gesture){
		
		if (!swipe) {
						if (gesture.pickObject && master.IsPause ()) {
								gesture.pickObject.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
						}

						if (gesture.pickObject && runnerPlayer.IsReady ()) {
								// Objects tagged Tappable get a Tapped message instead of the
								// player's TouchDown. DontRequireReceiver avoids an error when
								// nothing on the object handles it.
								if (gesture.pickObject.tag == "Tappable") {
										
									gesture.pickObject.SendMessage ("Tapped", SendMessageOptions.DontRequireReceiver);
									
								} else {
										runnerPlayer.TouchDown ();
								}
						} else if (runnerPlayer.IsReady ()) {
								runnerPlayer.TouchDown ();
						}
				}
	}

	// At the tap simple
	void On_SimpleTap( Gesture gesture){
	}

	
	// At the swipe end
	void On_SwipeEnd( Gesture gesture){

		swipe = true;

	}
	
	void OnDisable()
	{
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		EasyTouch.On_SimpleTap -= On_SimpleTap;

		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;

	}

	void Start(){

	}

	void Update(){

		// On Android the back button reports as Escape, so it quits the app.
		if (Input.GetKeyDown (KeyCode.Escape))
			Application.Quit ();

	}

	
}
