/*
 * Runs an endless side-scroller: each frame it moves every Runner_Obj under layer_1 at one shared
 * horizontal velocity. It ramps that speed up over time, counts a time score, and tracks coin and
 * missile counts against records saved in PlayerPrefs. Block requests only set a flag. The next
 * Update then spawns a pooled block 15 units past lastObj, or the home block 24 units past it
 * while a home restore is pending. Callers switch modes through PauseOff, PauseOn, SetDeath,
 * RestoreHome and HomeRestored. These set the pause, death, restoringHome and ready flags that
 * Update and the spawners read.
 */
using UnityEngine;

public class Master_Runner : MonoBehaviour {

	public Transform[] blocks;
	public Transform[] blocks_2;
	public Transform[] pauseBlocks;
	public Transform blockHome;

	public Transform blocksAsset;
	public Transform pauseBlocksAsset;

	public Transform layer_1;

	public Transform blocksAssetLev_1;
	/// <summary>
	/// Filled only for the tracks where Start or the inspector assigns it; Start fills blocksLev_2
	/// and blocksZeppelinLev_1 below.
	/// </summary>
	Runner_Obj[] blocksLev_1;

	public Transform blocksAssetLev_2;
	Runner_Obj[] blocksLev_2;

	public Transform blocksAssetZeppelinLev_1;
	Runner_Obj[] blocksZeppelinLev_1;

	public BlocksAsset_Info blocksAsset_1;
	public BlocksAsset_Info blocksAssetZeppelin_1;
	public BlocksAsset_Info blocksAssetPause_1;

	/// <summary>
	/// Speeds are negative because the track scrolls toward -x; wheels receive the negated value.
	/// </summary>
	private float pos = 12.0f;
	private float actualSpeed = 0.0f;
	
	private float speed = 0.0f;
	private float defaultSpeed = -3.5f;
	/// <summary>
	/// Compared against the size of speed, so the ramp-up stops once it is past 6.
	/// </summary>
	private float maxSpeed = 6.0f;
	private float deathSpeed = -2.0f;
	
	private bool addNewBlock_flag = false;
	/// <summary>
	/// The rightmost spawned block; every spawner places its new block relative to this and then
	/// replaces it.
	/// </summary>
	private Transform lastObj;
	
	private bool pause = true;

	private Rotate_Wheels_CS[] rotWheels;

	private float timerSpeedMult = 0.0f;
	private float timeSpeedMult = 15;

	private bool restart = false;
	private bool death = false;

	private bool restoringHome = false;
	private bool restoredHome = false;

	private bool ready = false;
	private bool running = false;

	public Transform playGui;

	public tk2dTextMesh coinsText;
	public tk2dTextMesh timeText;
	public tk2dTextMesh missilesText;
	
	public tk2dTextMesh submitUp;
	public tk2dTextMesh submitDown;

	int coins = 0;
	int missiles = 5;
	int missilesDefault = 5;
	float timeElapsed = 0;

	/// <summary>
	/// Index of the previous pick, shared by all spawners so the same block is not chosen twice in
	/// a row.
	/// </summary>
	private int last_obj_num = 0;

	private int bestCoins = 0;
	private bool newBestCoins = false;
	
	private int bestTime = 0;
	private bool newBestTime = false;

	public Transform labelsGoodEffect;

	public tk2dTextMesh logger;

	private bool zeppelin = false;

	// RateUS
	public AndroidRateUsPopUp ratePopUp;

	

	// Use this for initialization
	void Start () {
		actualSpeed = 0.0f;
		speed = 0.0f;
		
		pause = true;
		
		// Starting blocks are found by tag to seed lastObj, and are held still because speed is 0
		// here.
		Runner_Obj[] runnerObjs = layer_1.GetComponentsInChildren<Runner_Obj>();
		for (int i = 0; i < runnerObjs.Length; i++) {
			if (runnerObjs[i].tag == "LastObj") {
				lastObj = runnerObjs[i].transform;
			}
			runnerObjs[i].rigidbody.velocity = new Vector3(speed, 0, 0);
		}

		GameObject wheels = GameObject.Find("Wheels");
		rotWheels = wheels.GetComponentsInChildren<Rotate_Wheels_CS>();
		for (int i = 0; i < rotWheels.Length; i++) {
			rotWheels[i].SetSpeedMult(-speed);
		}

		ready = true;

		// BestCoins
		bestCoins = PlayerPrefs.GetInt("bestCoins");
		// Until play starts, the counters show the stored records rather than zero.
		coins = bestCoins;
		if (bestCoins <= 0) {
			PlayerPrefs.SetInt("bestCoins", 0);
			PlayerPrefs.Save();
		}

		// BestTime
		bestTime = PlayerPrefs.GetInt("bestTime");
		timeElapsed = bestTime;
		if (bestTime <= 0) {
			PlayerPrefs.SetInt("bestTime", 0);
			PlayerPrefs.Save();
		}

		RefreshTextCoins();
		RefreshTextTime();
		RefreshTextMissiles();

		playGui.gameObject.SetActive(false);

		// The container is switched on briefly because GetComponentsInChildren skips components on
		// inactive objects, then switched off again so its templates stay hidden.
		blocksAssetLev_2.gameObject.SetActive(true);
		blocksLev_2 = blocksAssetLev_2.GetComponentsInChildren<Runner_Obj>();
		blocksAssetLev_2.gameObject.SetActive(false);

		blocksAssetZeppelinLev_1.gameObject.SetActive(true);
		blocksZeppelinLev_1 = blocksAssetZeppelinLev_1.GetComponentsInChildren<Runner_Obj>();
		blocksAssetZeppelinLev_1.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		if (!death && !pause) {

			// Every 15 s of running time speed grows by 10%: -3.5, -3.85, -4.235, -4.66, -5.12,
			// -5.64, -6.20. At -6.20 the size is past 6, so the timer stops advancing.
			if (-speed <= maxSpeed) {
				timerSpeedMult += Time.deltaTime;
				if (timerSpeedMult >= timeSpeedMult) {
					timerSpeedMult = 0.0f;
					speed *= 1.1f;
					actualSpeed = speed;
				}
			}

			// Score
			timeElapsed += (Time.deltaTime * 10);
			// When the stored record is 0, the first running frame already counts as a new best.
			// From then on bestTime follows the score.
			if (!newBestTime && timeElapsed >= bestTime) {
				NewBestTime();
			} else if (newBestTime == true) {
				bestTime = (int)timeElapsed;
			}
		}

		// Spawning is deferred to Update so NewBlock only raises a flag; a pending home restore
		// places the home block once instead and ends the restore.
		if (addNewBlock_flag && !restoringHome) {
			addNewBlock_flag = false;
			AddNewBlock_4();
		} else if (addNewBlock_flag && restoringHome) {
			AddBlockHome();
			restoringHome = false;
			addNewBlock_flag = false;
		}

		// Applied every frame so newly spawned blocks pick up the current speed, including pause
		// (0) and death (-2).
		Runner_Obj[] runnerObjs = layer_1.GetComponentsInChildren<Runner_Obj>();
		for (int i = 0; i < runnerObjs.Length; i++) {		
			if (runnerObjs[i].rigidbody.velocity.x != speed) runnerObjs[i].rigidbody.velocity = new Vector3(speed, 0, 0);
		}	

		RefreshTextTime();

	}
	
	public float GetSpeed() {
		return speed;
	}
	
	public void SetSpeedDeath() {
		
		restart = true;
		death = true;
		
		// Dying keeps the track moving slowly at -2 rather than stopping it.
		speed = deathSpeed;
		
		for (int i = 0; i < rotWheels.Length; i++) {
			rotWheels[i].SetSpeedMult(-speed);
		}
		
	}
	
	public void SetSpeedDefault() {
		
		restart = false;
		death = false;
		
		timerSpeedMult = 0.0f;
		// Resets the run: default speed, ramp timer, coins and score all start over.
		speed = defaultSpeed;
		
		for (int i = 0; i < rotWheels.Length; i++) {
			rotWheels[i].SetSpeedMult(-speed);
		}

		coins = 0;
		RefreshTextCoins();

		timeElapsed = 0;
		RefreshTextTime();
		
	}
	
	public void SetSpeedRestoreHome() {
		
		restart = false;
		death = false;
		
		timerSpeedMult = 0.0f;
		// -21, a fast scroll used while returning to the home block; the wheels keep their
		// previous multiplier.
		speed = defaultSpeed * 6;
		
	}
	
	public void SetSpeedPause() {
		
		timerSpeedMult = 0.0f;
		speed = 0;
		for (int i = 0; i < rotWheels.Length; i++) {
			rotWheels[i].SetSpeedMult(-speed);
		}
		
	}
	
	public void SetDeath() {
		SetSpeedDeath();

		// Records are written to PlayerPrefs only when this run beat them, and the button label
		// follows that result.
		if (newBestCoins) {
			SaveBestCoins(coins);
			submitUp.text = "SUBMIT SCORE";
			submitDown.text = "SUBMIT SCORE";
		} else {
			submitUp.text = "LEADERBOARDS";
			submitDown.text = "LEADERBOARDS";
		}

		if (newBestTime) {
			SaveBestTime((int)timeElapsed);
		}
	}
	
	public void RestoreHome()
	{
		// While set, the next block request in Update places the home block instead of a random
		// one.
		restoringHome = true;
		restoredHome = false;
		
		ready = false;

		// The counters go back to showing the records, and missiles are refilled to 5.
		coins = bestCoins;
		missiles = missilesDefault;
		timeElapsed = bestTime;
		RefreshTextCoins();
		RefreshTextMissiles();
		RefreshTextTime();

		pause = true;
		SetSpeedRestoreHome();
		playGui.gameObject.SetActive(false);
	}
	
	public void HomeRestored()
	{
		restoringHome = false;
		restoredHome = true;
		
		ready = true;
		
		// The scroll stops once the home block arrives; ready lets IsReady report true again.
		speed = 0;
	}
	
	public bool IsPause() {
		return pause;
	}
	
	public bool IsReady() {
		return ready;
	}
	
	public void RestorePlayerHome() {
		
	}

	void NewBlock() {
		addNewBlock_flag = true;
	}

	void AddBlockHome() {

		GameObject blockInstance = (GameObject)Instantiate(blockHome.gameObject);
		blockInstance.transform.parent = layer_1;
		blockInstance.transform.position = new Vector3(lastObj.position.x + 24, 0, 0);
		blockInstance.SetActive(true);
		blockInstance.SendMessage("Restore", SendMessageOptions.DontRequireReceiver);
		lastObj = blockInstance.transform;
	}

	
	// ADD NEW BLOCK
	void AddNewBlock_3() {

		if (!pause) {

			int i = 0;
			// The random float lies in [0, Length - 0.01), so the int cast yields 0..Length-1; for
			// 5 blocks, 0..4.
			float len = blocksLev_1.Length - 0.01f;
			i = (int)Random.Range(0.0f, len);
			
			// On a repeat the next index is taken, wrapping to 0 after the last one.
			if (i == last_obj_num) {
				i++;
				if (i >= blocksLev_1.Length) i = 0;
			}
			last_obj_num = i;
			
			GameObject blockInstance = (GameObject)Instantiate(blocksLev_1[i].gameObject);
			blockInstance.transform.parent = layer_1;
			blockInstance.transform.position = new Vector3(lastObj.position.x + 15, 0, 0);
			blockInstance.SetActive(true);
			lastObj = blockInstance.transform;

		} else {

			int i = 0;
			float len = pauseBlocks.Length - 0.01f;
			i = (int)Random.Range(0.0f, len);
			
			if (i == last_obj_num) {
				i++;
				if (i >= pauseBlocks.Length) i = 0;
			}
			last_obj_num = i;
			
			GameObject blockInstance = (GameObject)Instantiate(pauseBlocks[i].gameObject);
			blockInstance.transform.parent = layer_1;
			blockInstance.transform.position = new Vector3(lastObj.position.x + 15, 0, 0);
			blockInstance.SetActive(true);
			lastObj = blockInstance.transform;
		}
	}

	void AddNewBlockGen(Runner_Obj[] blocks) {
		int i = 0;
		float len = blocks.Length - 0.01f;
		i = (int)Random.Range(0.0f, len);
		
		if (i == last_obj_num) {
			i++;
			if (i >= blocks.Length) i = 0;
		}
		last_obj_num = i;
		
		// The pool is looked up by the template object's name, so each template needs a pool of
		// the same name.
		Transform block = PathologicalGames.PoolManager.Pools[blocks[i].gameObject.name].Spawn(blocks[i].gameObject.transform);
		block.parent = layer_1;

		block.position = new Vector3(lastObj.position.x + 15, 0, 0);
		block.gameObject.SetActive(true);
		lastObj = block;
	}

	void AddNewBlockGen_2(BlocksAsset_Info blocksAssetInfo) {

		int i = 0;

		float len = (blocksAssetInfo.num + 0.1f);
		// Range [1.1, num + 0.1) cast to int gives 1..num; with num 4 the picks are 1 to 4.
		i = (int)Random.Range(1.1f, len);
		
		if (i == last_obj_num) {
			i++;
			// With num 4, a repeat of 4 becomes 5, which is not below 4.1, so it wraps to 1.
			if (i >= len) i = 1;
		}
		last_obj_num = i;
		
		// Prefabs are looked up by the asset name with the index appended, so they must be
		// numbered 1..num in that pool.
		Transform block = PathologicalGames.PoolManager.Pools[blocksAssetInfo.poolName].prefabs[blocksAssetInfo.name + i];
		Transform instance = PathologicalGames.PoolManager.Pools[blocksAssetInfo.poolName].Spawn(block);

		instance.parent = layer_1;
		instance.position = new Vector3(lastObj.position.x + 15, 0, 0);
		instance.gameObject.SetActive(true);
		lastObj = instance;
	}

	void AddNewBlock_4() {
		
		// Paused play (the home screen) spawns from the pause set; running play spawns from the
		// zeppelin set or the normal set.
		if (!pause) {

			if (!zeppelin) {
				AddNewBlockGen_2(blocksAsset_1);
			} else {
				AddNewBlockGen_2(blocksAssetZeppelin_1);
			}

		} else {			
			AddNewBlockGen_2(blocksAssetPause_1);
		}
	}

	void AddNewBlock_2() {
		
		if (!pause) {
			
			int i = 0;
			float len = blocks.Length - 0.01f;
			i = (int)Random.Range(0.0f, len);
			
			if (i == last_obj_num) {
				i++;
				if (i >= blocks.Length) i = 0;
			}
			last_obj_num = i;
			
			GameObject blockInstance = (GameObject)Instantiate(blocks[i].gameObject);
			blockInstance.transform.parent = layer_1;
			blockInstance.transform.position = new Vector3(lastObj.position.x + 15, 0, 0);
			blockInstance.SetActive(true);
			lastObj = blockInstance.transform;
			
		} else {
			
			int i = 0;
			float len = pauseBlocks.Length - 0.01f;
			i = (int)Random.Range(0.0f, len);
			
			if (i == last_obj_num) {
				i++;
				if (i >= pauseBlocks.Length) i = 0;
			}
			last_obj_num = i;
			
			GameObject blockInstance = (GameObject)Instantiate(pauseBlocks[i].gameObject);
			blockInstance.transform.parent = layer_1;
			blockInstance.transform.position = new Vector3(lastObj.position.x + 15, 0, 0);
			blockInstance.SetActive(true);
			lastObj = blockInstance.transform;
		}
	}

	void AddNewBlock() {

		int i = 0;
		float len = blocks.Length - 0.01f;
		i = (int)Random.Range(0.0f, len);
		
		if (i == last_obj_num) {
			i++;
			if (i >= blocks.Length) i = 0;
		}
		last_obj_num = i;
		
		GameObject blockInstance = (GameObject)Instantiate(blocks[i].gameObject);
		blockInstance.transform.parent = layer_1;
		blockInstance.transform.position = new Vector3(lastObj.position.x + 15, 0, 0);
		blockInstance.SetActive(true);
		lastObj = blockInstance.transform;

	}

	// PLAY & PAUSE
	public void PauseOff() {
		pause = false;

		newBestTime = false;
		newBestCoins = false;
		// Starting a run clears the new-record flags before the speed and counters are reset.
		SetSpeedDefault();
		

	}
	public void PauseOn() {
		pause = true;

		// Stops the scroll and the wheels, then shows the play GUI.
		SetSpeedPause();

		playGui.gameObject.SetActive(true);
	}

	public float SpeedMult() {
		// A stopped track reports 1 rather than 0. Otherwise the value is relative to the default
		// speed: -7 gives 2, death speed -2 gives about 0.57.
		if (speed == 0) return 1;

		return speed / defaultSpeed;
	}

	
	// COINS
	public void AddCoins(int rec_coins) {
		coins += rec_coins;

		// Unlike the time score, coins must exceed the record, not merely equal it. The
		// celebration runs once per run, and after that bestCoins tracks coins.
		if (!newBestCoins && coins > bestCoins) {
			NewBestCoins();
		}

		if (newBestCoins == true) {
			bestCoins = coins;
		}

		RefreshTextCoins();
	}

	void NewBestCoins() {

		newBestCoins = true;

		// Animation
		coinsText.transform.parent.animation.Play();

		// Effect
		GameObject instance = (GameObject)Instantiate(labelsGoodEffect.gameObject);
		// The effect is attached at the origin of the label's parent, the same object whose
		// animation plays.
		instance.transform.parent = coinsText.transform.parent;
		instance.transform.localPosition = new Vector3(0,0,0);
	}

	public bool IsNewBestCoins() {
		return newBestCoins;
	}
	
	public int BestCoins() {
		return bestCoins;
	}

	void NewBestTime() {
		
		newBestTime = true;
		
		// Animation
		timeText.transform.parent.animation.Play();
		
		// Effect
		GameObject instance = (GameObject)Instantiate(labelsGoodEffect.gameObject);
		instance.transform.parent = timeText.transform.parent;
		instance.transform.localPosition = new Vector3(0,0,0);

	}

	void RefreshTextCoins() {
		coinsText.text = "" + coins;
	}

	void RefreshTextTime() {
		timeText.text = "" + (int)timeElapsed;
	}

	void RefreshTextMissiles() {
		missilesText.text = "" + missiles;
	}

	public int MissilesNum() {
		return missiles;
	}

	public void RemoveMissiles(int rec_missiles) {
		// No lower bound is applied here; callers can check MissilesNum first.
		missiles -= rec_missiles;
		RefreshTextMissiles();
	}

	public void AddMissiles(int rec_missiles) {
		missiles += rec_missiles;
		RefreshTextMissiles();
	}

	/// <summary>
	/// Read by AddNewBlock_4 at the next spawn, so it affects only blocks spawned after the call.
	/// </summary>
	public void SetZeppelin(bool rec_zeppelin) {
		zeppelin = rec_zeppelin;
	}

	void SaveBestCoins(int rec) {
		PlayerPrefs.SetInt("bestCoins", rec);
		PlayerPrefs.Save();
	}

	void SaveBestTime(int rec) {
		PlayerPrefs.SetInt("bestTime", rec);
		PlayerPrefs.Save();
	}

}
