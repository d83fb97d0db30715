/*
 * Streams decorations, pickups and obstacles in and out around the bike as it moves. Start reads
 * the saved stage and bike, picks a per-stage vertical offset, loads that stage's prefabs, and
 * parses five-value records (x, y, kind, width, height) from a text resource. FixedUpdate walks
 * two cursors through the records. One spawns the next record once it is under 100 units ahead of
 * the trunk, and the other destroys spawned objects once they are 100 units behind. Each cursor
 * moves at most one record per streaming step.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Decorations : MonoBehaviour {

	/// <summary>
	/// Found by name in Start and read only for the best distance when deciding whether gold
	/// appears.
	/// </summary>
	private GameObject worldController;
	private float xOffSet;
	private float xSize,ySize;
	private bool isBox,isItem;
	private string stageselection,bikeselection;
	private int frames;
	private string[] txtTemp;
	private GameObject bikeTrunk;
	private float bikePosX;
	/// <summary>
	/// Spawned objects, indexed by their record's starting position in decorationList, so only
	/// every fifth slot is used.
	/// </summary>
	private GameObject[] go;
	/// <summary>
	/// Cursors into decorationList that always point at a record start, a multiple of 5. The add
	/// cursor leads, and the remove cursor trails behind to destroy what the add cursor made.
	/// </summary>
	private int optimizeIndexAdd, optimizeIndexRemove;
	/// <summary>
	/// isGold marks the current record as gold. consumedGold then suppresses spawning for that one
	/// record and is cleared afterwards.
	/// </summary>
	private bool isGold,consumedGold;
	
	public Canvas canvasObject;
	public GameObject startsignPrefab,energyPrefab,damagePrefab,coin1Prefab,coin2Prefab,coinRandPrefab,goldPrefab,stone1Prefab,stone2Prefab,log1Prefab,
	biker1Prefab,biker2Prefab,biker3Prefab,biker1forwardPrefab,biker2forwardPrefab,biker3forwardPrefab;
	private GameObject square1Prefab,square2Prefab,squareDynamic1Prefab,
	rectangle1Prefab,vertical1Prefab, triangle1Prefab,triangle2Prefab;
	private GameObject decorationTempPrefab;
	private GameObject[] decorationTempPrefabArray;
	public Text energyDistanceText,damageDistanceText;
	/// <summary>
	/// Random size offset for scenery. It is 0 for pickups and obstacles, so they keep their prefab
	/// scale.
	/// </summary>
	private float treeScale;
	/// <summary>
	/// addItem is cleared by random rolls to skip a record while the cursor still advances.
	/// </summary>
	private bool strengthEnabled, addItem;

	
	/// <summary>
	/// Vertical offset added to the record's y when spawning, recomputed for each record.
	/// </summary>
	private float yOffSet = -0.6f;
	/// <summary>
	/// Base vertical offset for scenery, chosen per stage in Start.
	/// </summary>
	private float decoYOffSet = -0.6f;

	/// <summary>
	/// Starts true so that every physics step streams during the first 600 steps.
	/// </summary>
	private bool streamThisFrame = true;

    // Start is called before the first frame update
    void Start() {
		worldController = GameObject.Find("WorldController");
		// LoadSettings must run before SetStrengthAvailable and the stage checks below, which read
		// the names it fills.
		LoadSettings();
		// The object named trunk supplies the x position that streaming follows.
		bikeTrunk = GameObject.Find("trunk");
		
		SetStrengthAvailable();

		// Stage names not listed here fall back to -4.5, the same value as Alps, Island, Desert
		// and Mountain.
		if(stageselection.Equals("Alps")){
			decoYOffSet = -4.5f;
		} else if(stageselection.Equals("Greece")){
			decoYOffSet = -5.0f;
		}else if(stageselection.Equals("Western")){
			decoYOffSet = -7.5f;
		}else if(stageselection.Equals("Island")){
			decoYOffSet = -4.5f;
		} else if(stageselection.Equals("Winter")){
			decoYOffSet = -5.3f;
		} else if(stageselection.Equals("Desert")){
			decoYOffSet = -4.5f;
		} else if(stageselection.Equals("Rock")){
			decoYOffSet = -6.5f;
		} else if(stageselection.Equals("Mountain")){
			decoYOffSet = -4.5f;
		} else if(stageselection.Equals("Canyon")){
			decoYOffSet = -6.5f;
		} else  {
			decoYOffSet = -4.5f;
		}
		// Records must be parsed before setGoArray sizes the spawn array from their count.
		loadDecorationTxt();
		SetStageDecorations();

		

		setGoArray();
    }

	private void SetStrengthAvailable(){
		// These two bike names disable strength, and every other bike enables it.
		if(bikeselection.Equals("Grand Pappa") || bikeselection.Equals("Retro Rider")){
			strengthEnabled = false;

		} else {
			strengthEnabled = true;
		}
		
	}

	private void SetStageDecorations(){
		// Every stage loads deco1 upward into the scenery array, and kind code j matches element j
		// of it. Only Mountain, Rock and Canyon also load the box and triangle prefabs used by
		// kinds 200 to 231.
		if(stageselection.Equals("Alps")){
				decorationTempPrefabArray = new GameObject[3];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			decorationTempPrefabArray[2] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco3");
		} 

		else if(stageselection.Equals("Greece")){
				decorationTempPrefabArray = new GameObject[2];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			
		} else if(stageselection.Equals("Western")){
				decorationTempPrefabArray = new GameObject[2];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
		} else if(stageselection.Equals("Island")){
				decorationTempPrefabArray = new GameObject[3];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			decorationTempPrefabArray[2] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco3");

			
		} else if(stageselection.Equals("Winter")){
				decorationTempPrefabArray = new GameObject[2];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			
		} else if(stageselection.Equals("Desert")){
				decorationTempPrefabArray = new GameObject[3];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			decorationTempPrefabArray[2] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco3");
			
		} else if(stageselection.Equals("Mountain")){
				decorationTempPrefabArray = new GameObject[4];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			decorationTempPrefabArray[2] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco3");
			decorationTempPrefabArray[3] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco4");

			square1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/square1");
			square2Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/square2");
			squareDynamic1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/squareDynamic1");
			rectangle1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/rectangle1");
			vertical1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/vertical1");
			triangle1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/triangle1");
			triangle2Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/triangle2");

		} else if(stageselection.Equals("Rock")){
				decorationTempPrefabArray = new GameObject[4];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			decorationTempPrefabArray[2] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco3");
			decorationTempPrefabArray[3] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco4");

			square1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/square1");
			square2Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/square2");
			squareDynamic1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/squareDynamic1");
			rectangle1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/rectangle1");
			vertical1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/vertical1");
			triangle1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/triangle1");
			triangle2Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/triangle2");

		} else if(stageselection.Equals("Canyon")){
				decorationTempPrefabArray = new GameObject[4];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			decorationTempPrefabArray[2] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco3");
			decorationTempPrefabArray[3] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco4");

			square1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/square1");
			square2Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/square2");
			squareDynamic1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/squareDynamic1");
			rectangle1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/rectangle1");
			vertical1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/vertical1");
			triangle1Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/triangle1");
			triangle2Prefab = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/triangle2");

		} else {
				decorationTempPrefabArray = new GameObject[3];
			decorationTempPrefabArray[0] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco1");
			decorationTempPrefabArray[1] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco2");
			decorationTempPrefabArray[2] = (GameObject)Resources.Load("Stages/" + stageselection + "/prefabs/deco3");
		}

		
	}

	/// <summary>
	/// Counts the gold records reached. It starts at -1 so the first gold makes it 0.
	/// </summary>
	private int goldIterator = -1;
	private int energyDistanceIterator = 2;
	private void loadDecorationTxt() {
		// A missing resource or an empty first line leaves txtTemp null, so decorationList stays
		// empty.
		TextAsset temp =  Resources.Load<TextAsset>("StagesTxt/decoration_"+stageselection);
		txtTemp = null;
		if (temp != null) {
			
			using (StreamReader sr = new StreamReader(new MemoryStream(temp.bytes))) {
				string value = sr.ReadLine();
				if (value != null) {
					txtTemp = value.Split(';');
				}
				sr.Close();
			}
		}

		

		if (txtTemp != null) {
			// z is the position within a five-value record, 1 to 5. Only x and y are halved.
			// Example: "40;10;2;0;0" becomes 20, 5, 2, 0, 0.
			int z = 0;
			for (int i = 0; i < txtTemp.Length; i++) {
				z++;
				if (z <= 2) {
					// ArrayList stores each value boxed, so every later read casts back with
					// (float).
					decorationList.Add(float.Parse(txtTemp[i], CultureInfo.InvariantCulture) * 0.5f);
				}
				else {
					decorationList.Add(float.Parse(txtTemp[i], CultureInfo.InvariantCulture));
				}

				if (z == 5) {
					z = 0;

				}
			}

			
			
		}
		
	}
	ArrayList decorationList = new ArrayList();
	
	private void setGoArray() {
		// Indices used are record starts below Count, so this size covers every one of them.
		int size = decorationList.Count * 5;
		go = new GameObject[size];
	}

    void FixedUpdate() {
		frames++;

		// After 600 steps, streaming runs only on multiples of five, such as steps 605, 610 and
		// 615.
		if (frames > 600) {
			if(frames % 5 == 0){
				streamThisFrame = true;
			} else {
				streamThisFrame = false;
			}
		}
		
		if(streamThisFrame){
			bikePosX = bikeTrunk.transform.position.x;
			isBox = false;
			isItem = false;
			// add logic
			if(optimizeIndexAdd < decorationList.Count && (float)decorationList[optimizeIndexAdd] < bikePosX + 100){

				// Kind codes from 0 up to the scenery count pick a scenery prefab with a random
				// size offset of -14 to 2, since integer Random.Range excludes 3. Example:
				// treeScale -4 with decoYOffSet -4.5 gives -4.5 + 0.75 = -3.75.
				for(int j = 0; j<decorationTempPrefabArray.Length;j++){
					if((float)decorationList[optimizeIndexAdd + 2] == j){
						decorationTempPrefab = decorationTempPrefabArray[j];
						treeScale = Random.Range(-14,3);
						yOffSet = decoYOffSet-(treeScale - 1f )*0.15f ;
					}
				}
				 // These are the defaults for each record. The special kind codes below override
				 // prefab and offsets, and a kind matching nothing keeps the previous record's
				 // prefab.
				 xOffSet = 0;
				addItem = true;
				if ((float)decorationList[optimizeIndexAdd + 2] == 999) {
					decorationTempPrefab = startsignPrefab;
					treeScale = 0;
					yOffSet = 2.8f;
				}
				
				else if ((float)decorationList[optimizeIndexAdd + 2] == 11) {
					decorationTempPrefab = coin1Prefab;
					treeScale = 0;
					yOffSet = 2.3f;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 15) {
					decorationTempPrefab = coin2Prefab;
					treeScale = 0;
					yOffSet = 2.3f;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 16) {
					decorationTempPrefab = coinRandPrefab;
					treeScale = 0;
					yOffSet = 2.3f;
					// Random.Range(1, 7) yields 1 to 6, so the values 2, 4 and 5 keep the coin
					// half of the time.
					int z = Random.Range(1, 7);
					if (z == 2 || z == 4 || z == 5) {
						addItem = true;
					} else {
						addItem = false;
					}
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 150) {
				
					decorationTempPrefab = goldPrefab;
					treeScale = 0;
					yOffSet = 2.3f;
					goldIterator++;
					isGold = true;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 301) {
					decorationTempPrefab = stone1Prefab;
					treeScale = 0;
					yOffSet = 3.15f;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 302) {
					decorationTempPrefab = stone2Prefab;
					treeScale = 0;
					yOffSet = 3.15f;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 303) {
					decorationTempPrefab = log1Prefab;
					treeScale = 0;
					yOffSet = 2.9f;
					
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 80) {
					treeScale = 0;
					yOffSet = 1;
					// Half the time one of three bikers appears, each equally likely because
					// Range(1, 4) yields 1 to 3.
					int z = Random.Range(1,7);
					if(z == 2 || z == 4 || z == 5){
						addItem = true;
						int k = Random.Range(1,4);
						if(k == 1){
							decorationTempPrefab = biker1Prefab;
						} else if( k == 2){
							decorationTempPrefab = biker2Prefab;
						} else if( k == 3){
							decorationTempPrefab = biker3Prefab;
						}
					} else {
						addItem = false;
					}
				}
				

				else if ((float)decorationList[optimizeIndexAdd + 2] == 200) {
					decorationTempPrefab = square1Prefab;
					treeScale = 0;
					xOffSet = 0;
					yOffSet = 0;
					// Box and triangle kinds take width and height from the record's fourth and
					// fifth values. Some kinds stretch them, for example kind 220 multiplies width
					// by 4.5.
					xSize = (float)decorationList[optimizeIndexAdd + 3];
					ySize = (float)decorationList[optimizeIndexAdd + 4];
					isBox = true;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 201) {
					decorationTempPrefab = square2Prefab;
					treeScale = 0;
					xOffSet = 0;
					yOffSet = 0;
					xSize = (float)decorationList[optimizeIndexAdd + 3];
					ySize = (float)decorationList[optimizeIndexAdd + 4];
					isBox = true;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 202) {
					decorationTempPrefab = squareDynamic1Prefab;
					treeScale = 0;
					xOffSet = 0;
					yOffSet = 0;
					xSize = (float)decorationList[optimizeIndexAdd + 3];
					ySize = (float)decorationList[optimizeIndexAdd + 4];
					isBox = true;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 210) {
					decorationTempPrefab = rectangle1Prefab;
					treeScale = 0;
					xOffSet = 0;
					yOffSet = 0;
					xSize = (float)decorationList[optimizeIndexAdd + 3]*1f;
					ySize = (float)decorationList[optimizeIndexAdd + 4]*2f;
					isBox = true;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 220) {
					decorationTempPrefab = vertical1Prefab;
					treeScale = 0;
					xOffSet = 0;
					yOffSet = 0;
					xSize = (float)decorationList[optimizeIndexAdd + 3]*4.5f;
					ySize = (float)decorationList[optimizeIndexAdd + 4];
					isBox = true;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 230) {
					decorationTempPrefab = triangle1Prefab;
					treeScale = 0;
					xOffSet = 0;
					yOffSet = -0.2f;
					xSize = (float)decorationList[optimizeIndexAdd + 3]*1f;
					ySize = (float)decorationList[optimizeIndexAdd + 4]*1f;
					isBox = true;
				} else if ((float)decorationList[optimizeIndexAdd + 2] == 231) {
					decorationTempPrefab = triangle2Prefab;
					treeScale = 0;
					xOffSet = 0;
					yOffSet = -0.2f;
					xSize = (float)decorationList[optimizeIndexAdd + 3]*1f;
					ySize = (float)decorationList[optimizeIndexAdd + 4]*1f;
					isBox = true;
				}

				if(isGold){
					// Example: x 482.6 gives (482.6 - 82.6) / 4 = 100, so this gold shows only if
					// bestDistance is 100 or less.
					if(((float)decorationList[optimizeIndexAdd] - 82.6f)/4f >= worldController.GetComponent<WorldController>().bestDistance){
						consumedGold = false;
					} else {
						consumedGold = true;
					}
					
					isGold = false;
				}
				if(!consumedGold && addItem){
					// The prefab's own y position is added on top of the record's y and the
					// offset.
					go[optimizeIndexAdd] = Instantiate(decorationTempPrefab, new Vector3((float)decorationList[optimizeIndexAdd] + xOffSet, (float)decorationList[optimizeIndexAdd + 1] + yOffSet + decorationTempPrefab.transform.position.y), Quaternion.identity);

					if (isBox) {
						// Boxes scale with the record sizes, so a width of 25 gives an x scale of
						// 2.
						go[optimizeIndexAdd].transform.localScale = new Vector3(xSize * 0.08f, ySize * 0.08f, 1);

					} else if (!isItem) {
						// Non-box objects add a tenth of treeScale to each axis. For example, -10
						// takes a scale of 1 to 0, while pickups with treeScale 0 keep their
						// scale.
						go[optimizeIndexAdd].transform.localScale = new Vector3(go[optimizeIndexAdd].transform.localScale.x + treeScale * 0.1f, go[optimizeIndexAdd].transform.localScale.y + treeScale * 0.1f, 1);
					}
				}
				// Cleared so the next record spawns unless it is itself hidden gold.
				consumedGold = false;

				// The cursor advances even when nothing was spawned, which keeps it aligned with
				// record starts.
				optimizeIndexAdd = optimizeIndexAdd + 5;

			}

			// remove logic
			if (optimizeIndexRemove < decorationList.Count && (float)decorationList[optimizeIndexRemove] < bikePosX - 100) {
				// Slots of skipped records were never filled, so this can hit an empty slot.
				Destroy(go[optimizeIndexRemove]);
				optimizeIndexRemove = optimizeIndexRemove + 5;
			}

		}
		
    }
	private void LoadSettings(){
		// Load refreshes the saved preferences before the stage and bike names are copied.
		PlayerPrefsManager.instance.Load();
		stageselection = PlayerPrefsManager.instance.stageselection;
		bikeselection = PlayerPrefsManager.instance.bikeselection;

	}
	
}
