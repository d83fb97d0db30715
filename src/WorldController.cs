using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the race: distance from the trunk, the clock, coins, energy and lives, and the end of the
/// run with its results saved and the finish screen shown.
/// </summary>
public class WorldController : MonoBehaviour {

	public GameObject[] lifeIcons;          // LifeDestroy on each
	public GameObject lifeAdd;              // the LifeAdd burst
	public GameObject crashEffect;
	public GameObject finishScreen;
	public GameObject weather;

	public bool playerCrashed;
	public bool energyOut;
	public bool strengthOut;
	public bool gasButtonDown;              // set by BikeControls each step
	public bool gasTouched;
	public bool earnedGoal4show;

	public float currentMeters;
	public float maxMeters;
	public float bestDistance;
	public float prevBestRecord;
	public float seconds;
	public int minutes;
	public int tempCoins;
	public int goalMeters1, goalMeters2, goalMeters3, goalMeters4;

	private string stageselection;
	private int stageIndex = -1;
	private int lifes;
	private float wheelieCoins;
	private int coinMultiX2;
	private GameObject trunk;
	private bool clockRunning;
	private float energy = 1f;              // full; 60 s of gas empties it
	private float headHitWait;              // a touch is reported every step, so one hit a second counts
	private bool rearWheelDown, frontWheelDown;
	private float wheelieCoinsPart;

	void Start () {
		PlayerPrefsManager.instance.Load();
		stageselection = PlayerPrefsManager.instance.stageselection;
		lifes = PlayerPrefsManager.instance.currentLifes;
		wheelieCoins = PlayerPrefsManager.instance.wheelieCoins;
		coinMultiX2 = PlayerPrefsManager.instance.coinMultiX2;

		prevBestRecord = PlayerPrefs.GetFloat("bestRecord" + stageselection, 0);
		bestDistance = prevBestRecord;

		// a training track is not in stageName and has no goals
		for (int i = 0; i < PlayerPrefsManager.instance.stagesQuantity; i++) {
			if (stageselection.Equals(PlayerPrefsManager.instance.stageName[i])) {
				stageIndex = i;
				goalMeters1 = PlayerPrefsManager.instance.goal1Meters[i];
				goalMeters2 = PlayerPrefsManager.instance.goal2Meters[i];
				goalMeters3 = PlayerPrefsManager.instance.goal3Meters[i];
				goalMeters4 = PlayerPrefsManager.instance.goal4Meters[i];
			}
		}

		for (int i = 0; i < lifeIcons.Length; i++) {
			lifeIcons[i].SetActive(i < lifes);
		}

		trunk = GameObject.Find("trunk");
		currentMeters = (trunk.transform.position.x - 82.6f) / 4f;
	}

	void FixedUpdate () {
		if (playerCrashed) {
			return;
		}
		// Decorations turns distance back into x with the same formula.
		float meters = (trunk.transform.position.x - 82.6f) / 4f;

		// a wheelie: the rear wheel on the ground and the front wheel up in this step
		if (rearWheelDown && !frontWheelDown && meters > currentMeters) {
			wheelieCoinsPart += (meters - currentMeters) * wheelieCoins;
			tempCoins += (int)wheelieCoinsPart;
			wheelieCoinsPart -= (int)wheelieCoinsPart;
		}
		rearWheelDown = false;
		frontWheelDown = false;

		currentMeters = meters;
		if (currentMeters > maxMeters) {
			maxMeters = currentMeters;
		}

		if (clockRunning) {
			seconds += Time.deltaTime;
			minutes = (int)(seconds / 60);
		}
		if (headHitWait > 0) {
			headHitWait -= Time.deltaTime;
		}

		if (gasButtonDown) {
			energy -= Time.deltaTime / 60f;
			if (energy <= 0) {
				energy = 0;
				energyOut = true;
				PlayerCrashed();
			}
		}
	}

	public void StartSign() {
		clockRunning = true;
	}

	public void RearWheelCollides() {
		rearWheelDown = true;
	}

	public void FrontWheelCollides() {
		frontWheelDown = true;
	}

	public void AddCoins1() {
		tempCoins += 10;
	}

	public void AddCoins2() {
		tempCoins += 50;
	}

	public void AddCoinRand() {
		tempCoins += Random.Range(10, 101);
	}

	public void FillEnergy() {
		energy = 1f;
	}

	/// <summary>
	/// Costs a life; with none left strengthOut is set, and the next head hit ends the run.
	/// </summary>
	public void HeadCollides() {
		if (playerCrashed || headHitWait > 0) {
			return;
		}
		headHitWait = 1f;
		if (strengthOut) {
			PlayerCrashed();
			return;
		}
		lifes--;
		lifeIcons[lifes].GetComponent<LifeDestroy>().DestroyLife();
		crashEffect.GetComponent<CrashEffect>().StartEffect();
		if (lifes == 0) {
			strengthOut = true;
		}
	}

	/// <summary>
	/// Gives back a lost life, up to the icons shown at the start.
	/// </summary>
	public void AddGold() {
		if (lifes < PlayerPrefsManager.instance.currentLifes) {
			lifeIcons[lifes].SetActive(true);
			lifeIcons[lifes].GetComponent<LifeDestroy>().AddLife();
			lifes++;
			lifeAdd.SetActive(true);
			lifeAdd.GetComponent<LifeAdd>().AddLife();
			strengthOut = false;
		}
	}

	/// <summary>
	/// Ends the run once: goal coins for goals reached for the first time, the 2x coin bonus, the
	/// counts and the best record saved, then the finish screen.
	/// </summary>
	public void PlayerCrashed() {
		if (playerCrashed) {
			return;
		}
		playerCrashed = true;
		PlayerPrefsManager prefs = PlayerPrefsManager.instance;

		if (stageIndex >= 0) {
			if (maxMeters >= goalMeters1 && prevBestRecord < goalMeters1) {
				tempCoins += prefs.goal1Coins[stageIndex];
			}
			if (maxMeters >= goalMeters2 && prevBestRecord < goalMeters2) {
				tempCoins += prefs.goal2Coins[stageIndex];
			}
			if (maxMeters >= goalMeters3 && prevBestRecord < goalMeters3) {
				tempCoins += prefs.goal3Coins[stageIndex];
			}
			earnedGoal4show = maxMeters >= goalMeters4 && prevBestRecord < goalMeters4;
		}
		if (coinMultiX2 == 1) {
			tempCoins *= 2;
		}

		if (maxMeters > prevBestRecord) {
			bestDistance = maxMeters;
			PlayerPrefs.SetFloat("bestRecord" + stageselection, maxMeters);
		}

		// Save also writes the best record set above.
		prefs.coins += tempCoins;
		prefs.countDrive++;
		prefs.countFromGame++;
		prefs.fromGameScreen = true;
		prefs.Save();

		weather.GetComponent<Weather>().SavePrevWeather();
		finishScreen.SetActive(true);
		finishScreen.GetComponent<FinishScreen>().setInformation();
	}

	// the finish screen's exit button
	public void ClickExit() {
		SceneManager.LoadScene("Menu");
	}
}
