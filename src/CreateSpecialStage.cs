/*
 * Builds a stage of boxes and pickups at startup from a semicolon-separated number list stored as
 * a text resource. Start reads the saved stage name and picks the stone or wood prefab set for it.
 * It then loads the numbers into boxArray and spawns one object per seven-number record, so the
 * prefab choice must happen before CreateBoxes runs.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

public class CreateSpecialStage : MonoBehaviour {
	private string stageselection;
	/// <summary>
	/// Flat list of seven-float records: x, y, x scale, y scale, type, dynamic flag, triangle flag.
	/// </summary>
	public float[] boxArray;

	public GameObject boxStonePrefab, boxStonedynamicPrefab, boxWoodPrefab, triangleStonePrefab, triangleWoodPrefab;
	private GameObject boxStatic,boxDynamic,boxStaticTriangle;
	private GameObject[] go;
	private string[] boxes;

	private Rigidbody2D body;
    // Start is called before the first frame update
    void Start() {
		LoadSettings();

		// Any stage name other than Stone or Upland falls back to the stone set. Upland swaps in
		// wood for the static box and the triangle, while every branch uses the same dynamic box.
		if(stageselection.Equals("Stone")){
			boxStatic = boxStonePrefab;
			boxDynamic = boxStonedynamicPrefab;
			boxStaticTriangle = triangleStonePrefab;
		}
		else if(stageselection.Equals("Upland")){
			boxStatic = boxWoodPrefab;
			boxDynamic = boxStonedynamicPrefab;
			boxStaticTriangle = triangleWoodPrefab;
			
		} else {
			boxStatic = boxStonePrefab;
			boxDynamic = boxStonedynamicPrefab;
			boxStaticTriangle = triangleStonePrefab;
		}


		LoadBoxesArray();
		CreateBoxes();
		
    }

	public GameObject coin1Prefab, coin5Prefab, coin10Prefab, coin15Prefab, coin20Prefab, coin25Prefab, coin30Prefab,energyPrefab,wrenchPrefab,goldPrefab;

	private void LoadBoxesArray() {
		TextAsset temp = Resources.Load<TextAsset>("Stages/" + stageselection + "/stage");
		if (temp != null) {
			
			using (StreamReader sr = new StreamReader(new MemoryStream(temp.bytes))) {
				// Only the first line is read, so all records must sit on it.
				string value = sr.ReadLine();

				boxes = value.Split(';');
				sr.Close();
			}
		}
		boxArray = new float[boxes.Length];
		for (int i = 0; i < boxes.Length; i++) {
			// Invariant culture makes "1.5" parse as 1.5 whatever the device locale's decimal
			// separator is.
			boxArray[i] = float.Parse(boxes[i], CultureInfo.InvariantCulture);
		}
	}

	private void CreateBoxes() {
		int size = 2000;
		go = new GameObject[size];
		float xJakaja = 0.25f;
		GameObject tempObj = boxStatic;

		for (int i = 0; i < size; i++) {

			float posX = boxArray[i * 7];
			float posY = boxArray[1 + i * 7];

			float scaleX = boxArray[2 + i * 7];
			float scaleY = boxArray[3 + i * 7];

			int type = (int)boxArray[4 + i * 7];

			int dynamicStatusInt = (int)boxArray[5 + i * 7];
			int triangleStatus = (int)boxArray[6 + i * 7];


			// For a box (type 0), the triangle flag wins over the dynamic flag. Types 1 to 10 map
			// to coins, energy, gold and wrench. Any other type keeps the previous record's
			// prefab, which starts as boxStatic.
			if (type == 0) {

				if (triangleStatus == 0) {
					if (dynamicStatusInt == 0) {
						tempObj = boxStatic;
					}
					else {
						tempObj = boxDynamic;
					}
				}
				else {
					tempObj = boxStaticTriangle;
				}
			}
			else if (type == 1) {
				tempObj = coin1Prefab;

			}
			else if (type == 2) {
				tempObj = coin5Prefab;
			}
			else if (type == 3) {
				tempObj = coin10Prefab;
			}
			else if (type == 4) {
				tempObj = coin15Prefab;
			}
			else if (type == 5) {
				tempObj = coin20Prefab;
			}
			else if (type == 6) {
				tempObj = coin25Prefab;
			}
			else if (type == 7) {
				tempObj = coin30Prefab;
			}
			else if (type == 8) {
				tempObj = energyPrefab;
			}
			else if (type == 9) {
				tempObj = goldPrefab;
			}
			else if (type == 10) {
				tempObj = wrenchPrefab;
			}
			// Example: posX 40 and posY -8 place the object at (55 + 10, 200 - 2) = (65, 198).
			go[i] = Instantiate(tempObj, new Vector3(55f + posX * xJakaja, 200f + posY * xJakaja), Quaternion.identity);

			// Only boxes are resized, so a record scale of 5 becomes 2. Pickups keep their prefab
			// scale.
			if (type == 0) {
				go[i].transform.localScale = new Vector3(scaleX * 0.4f, scaleY * 0.4f, 1f);
			}

		}


	}

	private void LoadSettings(){
		PlayerPrefsManager.instance.Load();
		stageselection = PlayerPrefsManager.instance.stageselection;
	}

}
