/*
 * Connects to Google Play Games through the plugin's Singletone event listeners, then submits to
 * or shows the Coins leaderboard. Start registers handlers, handles a session that is already
 * connected, and then starts the connection. When connected, ConnectWithScore and ConnectWithLoad
 * act at once. When not connected, they leave a pending action in score and call connect, and
 * OnPlayerConnected carries it out. A finished submission opens the leaderboard through
 * OnScoreSubmited. OnDestroy removes the listeners Start added, skipping any singleton already
 * destroyed.
 */
using UnityEngine;

public class GoogleLeaderboardCS : MonoBehaviour 
{
	
	public tk2dTextMesh logTxt;
	private bool connected = false;
	private int store = 1; //1 = Google Play; 2 = Amazon


	private string playerLabel = "Player disconnected";
	/// <summary>
	/// The action pending for the next connection: -1 means none, 0 means show the leaderboard, and
	/// above 0 is a score to submit.
	/// </summary>
	private int score = -1;



	/// <summary>
	/// Key for submitting and showing scores. LEADERBOARD_ID is used only to look the board up
	/// after leaderboards load.
	/// </summary>
	private const string LEADERBOARD_NAME 	= "Coins";
	
	private string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	
	void Start() {

		Singletone<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);

		Singletone<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);

		Singletone<GooglePlayConnection>.instance.addEventListener("connection_initialized", OnConnect);
		
		Singletone<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchivmentUpdated);
		Singletone<GooglePlayManager>.instance.addEventListener("player_loaded", OnPlayerInfoLoaded);
		Singletone<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
		
		
		
		// An existing session is reported right away. Score is still -1 at this point, so
		// OnPlayerConnected only sets the flag and the status text.
		if(GooglePlayConnection.state ==GPConnectionState.STATE_CONNECTED) {
				logTxt.text ="Already Connected" ;
				OnPlayerConnected();
		}
			
		
		Singletone<GooglePlayConnection>.instance.start(1);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SubmitScore(int rec_score)
	{



			// The result comes back as score_submited, and that handler then opens the
			// leaderboard.
			Singletone<GooglePlayManager>.instance.submitScore (LEADERBOARD_NAME, rec_score);

	
		
	}

	public bool IsConnected ()
	{
		
		return connected;
	}

	private void OnConnect()
	{
		
		Debug.Log ("OnConnect");
		this.logTxt.text = "OnConnect";
		
		
	}

	public void ConnectWithScore(int rec_score)
	{

		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {

			SubmitScore(rec_score);
			
			
		} else {

			// For example, ConnectWithScore(120) while disconnected stores 120, and
			// OnPlayerConnected submits it once the connection completes.
			score = rec_score;
			Singletone<GooglePlayConnection>.instance.connect();

		}

	}

	public void ConnectWithLoad()
	{
		
		
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {

			Singletone<GooglePlayManager>.instance.showLeaderBoard(LEADERBOARD_NAME);
										
		} else {
				
								Singletone<GooglePlayConnection>.instance.connect ();
			
								// Zero asks OnPlayerConnected to open the leaderboard after
								// connecting, rather than to submit anything.
								score = 0;
								
								

			
		}
	
		
	}
	
	private void OnAchivmentsLoaded(CEvent e)
	{
		// The handler removes itself first, so it reacts to a single load result.
		Singletone<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
		
		GooglePlayResult result = e.data as GooglePlayResult;
		// On success it shows the number of achievements the manager holds; on failure it shows
		// the result's message.
		if(result.isSuccess) {
			AndroidNative.showMessage("OnAchivmentsLoaded", "Total Achivments: " + Singletone<GooglePlayManager>.instance.achievements.Count.ToString() );
		} else {
			AndroidNative.showMessage("OnAchivmentsLoaded error: ", result.message);
		}
	}

	private void OnAchivmentUpdated(CEvent e)
	{
		
		GooglePlayResult result = e.data as GooglePlayResult;
		AndroidNative.showMessage("OnAchivmentUpdated ", "Id: " + result.achievementId + "\n status: " +  result.message);
	}

	
	
	
	private void OnLeaderBoardsLoaded(CEvent e)
	{
		Singletone<GooglePlayManager>.instance.removeEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
		
		GooglePlayResult result = e.data as GooglePlayResult;
		if(result.isSuccess) {
			// On success a message appears only if no board with LEADERBOARD_ID is found; a found
			// board produces no message.
			if(Singletone<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID) == null) {
				AndroidNative.showMessage("Leader boards loaded", LEADERBOARD_ID + " not found in leader boards list" );
				return;
			}
		} else {
			AndroidNative.showMessage("OnLeaderBoardsLoaded error: ", result.message);
		}
	}
	
	
	private void OnScoreSubmited(CEvent e) {
		
		Singletone<GooglePlayManager>.instance.showLeaderBoard(LEADERBOARD_NAME);
	}
	
	
	private void OnPlayerInfoLoaded(CEvent e)
	{
		
		
		GooglePlayResult result = e.data as GooglePlayResult;
		// playerLabel follows the log text: the player's name on success, or the error message on
		// failure.
		if(result.isSuccess) {
			this.logTxt.text = "Name: " +Singletone<GooglePlayManager>.instance.player.name;


			playerLabel = Singletone<GooglePlayManager>.instance.player.name;

		
			
		} else {
			this.logTxt.text = "Error: " + result.message;
			playerLabel = "error: " + result.message;
				
		}
	}
	
	
	private void OnPlayerDisconnected() {

		playerLabel = "Player disconnected";
		// Clearing the flag makes IsConnected report false until the next player_connected event.
		connected = false;
	}
	
	private void OnPlayerConnected() {

		this.logTxt.text = "Connected";
		connected = true;

		// For example, after ConnectWithScore(50) while offline, score is 50 and gets submitted.
		// After ConnectWithLoad it is 0, so the board opens.
		if (score > 0) {
						SubmitScore (score);
				} else if (score == 0) {
						Singletone<GooglePlayManager>.instance.showLeaderBoard (LEADERBOARD_NAME);
				}
		// The reset means a later reconnect repeats neither action.
		score = -1;
	}
	
	
	void OnDestroy() {
		// IsDestroyed is checked first, so teardown does not go through the instance of a
		// singleton that is already gone.
		if(!Singletone<GooglePlayConnection>.IsDestroyed) {
			Singletone<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
			Singletone<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
			Singletone<GooglePlayConnection>.instance.removeEventListener("connection_initialized", OnConnect);
		}
		
		if(!Singletone<GooglePlayManager>.IsDestroyed) {
			Singletone<GooglePlayManager>.instance.removeEventListener("achievement_updated", OnAchivmentUpdated);
			Singletone<GooglePlayManager>.instance.removeEventListener("player_loaded", OnPlayerInfoLoaded);
			Singletone<GooglePlayManager>.instance.removeEventListener("score_submited", OnScoreSubmited);
		}
	}
	

	
}
