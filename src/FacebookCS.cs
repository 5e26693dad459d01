/*
 * Wraps the Facebook SDK to share a coin score as a feed post. Start begins FB.Init, and the
 * completion callback sets isInit and shows the login state. Post publishes at once when the user
 * is logged in. Otherwise it starts a login whose callback posts the stored score, or opens a web
 * page if the login did not succeed. logTxt shows the status at each step.
 */
using UnityEngine;


public class FacebookCS : MonoBehaviour 
{
	
	public tk2dTextMesh logTxt;
	public tk2dTextMesh facebookTxtUp;
	public tk2dTextMesh facebookTxtDown;

	private int scoreToPost;
	private bool isInit = false;
	/// <summary>
	/// Selects the store link in PostFeed. With any value but 1, Post skips the SDK and only opens
	/// the page.
	/// </summary>
	private int store = 1; //1 = Google Play; 2 = Amazon

	void Start()
	{
		
		CallFBInit();
 
	}

	private void CallFBInit()
	{

		FB.Init(OnInitComplete, OnHideUnity, null);

	}
	
	private void OnInitComplete()
	{
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		logTxt.text = "FB: "+FB.IsLoggedIn;
		isInit = true;
	} 
	
	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}

	/// <summary>
	/// If not logged in, the score is kept in scoreToPost and posted after a successful login.
	/// </summary>
	public void Post(int val)
	{

		if (store == 1) {
				if (FB.IsLoggedIn) {
						logTxt.text = "Start Post";
						PostFeed (val);
				} else {
						scoreToPost = val;
						CallFBLogin ();
				}
		} else {
						OpenLink();

		}
	}
	
	public void OpenLink()
	{
	    								Application.OpenURL ("https://www.facebook.com/monsterescape");
	}


	public void PostFeed(int val)
	{
		// Always overwritten by one of the two branches below.
		string linkAssetStr = "http://www.lookygames.example;" ;

		if (store == 1) {
						linkAssetStr = "https://play.google.com/store/apps/details?id=com.nortarenmeldevo.planetzoomescape" ;
		} else
						linkAssetStr = "amzn://apps/android?p=com.nortarenmeldevo.planetzoomescape" ;


		string iconUrl = "http://www.planetzoomthegame.example/ImpossibleEscape/PlanetZoom3DEscape/Icon_256.jpg";

		string linkName = "Planet Zoom 3D Escape";
		string linkCaption = "The Guy runs runs runs";

		FB.Feed(
			toId: "",
			link: linkAssetStr,
			linkName: linkName,
			linkCaption: linkCaption,
			linkDescription: "My last escape score: "+val+" coins",
			picture: iconUrl,
			mediaSource: "",
			actionName: "",
			actionLink: "",
			reference: "",
			properties: null,

			callback: LogCallback
			);

	}

	private void LogCallback(FBResult response)
	{
		Debug.Log (response.Text);
	}


	public void CallFBLogin()
	{
		logTxt.text = "Start Login";
		// Asks for email and publish_actions permissions; the outcome arrives in LoginCallback.
		FB.Login("email,publish_actions", LoginCallback);
	}

	private void LoginCallback(FBResult result)
	{
		FbDebug.Log("LoginCallback");

		logTxt.text = "Login Res: "+ result.Text;

		// The decision rests on IsLoggedIn, not the result text, so any login that leaves the user
		// logged out falls back to the page.
		if (FB.IsLoggedIn) {
			OnLoggedIn();
		}else{
			OpenLink();
		}
	}
	
	
	private void OnLoggedIn()
	{
		FbDebug.Log("Logged in. ID: " + FB.UserId);
		// Posts the value Post stored before starting the login.
		PostFeed (scoreToPost);
	}

	
}
