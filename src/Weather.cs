/*
 * Runs a four-slot weather cycle of sun, fog and rain over a 2D stage. Start reads the stage name
 * and the saved weather, draws the four slots with odds set per stage, and applies slot 0 at once.
 * Each FixedUpdate advances a timer and scrolls three fog clouds with the trunk object's position.
 * During each transition window it also blends rain intensity and fog alpha in a straight line
 * toward the next slot's targets. SavePrevWeather stores whichever slot is current so the next run
 * starts with it.
 */
using UnityEngine;
using DigitalRuby.RainMaker; //rainPerfab

public class Weather : MonoBehaviour {
    string stageselection;
    public GameObject fogSky;
    public GameObject fog_cloud1;
	public GameObject fog_cloud2;
	public GameObject fog_cloud3;
    GameObject trunk;
    Rigidbody2D trunkRigidBody;
    float trunkPosX;
    float trunkSpeedX;
    /// <summary>
    /// kierrosG1 to kierrosG3 count the 90-unit jumps each fog cloud has made to keep the three
    /// clouds tiling around the view.
    /// </summary>
    int kierrosG1;
    int kierrosG2;
    int kierrosG3;
    float yOffSet;
    int scale;
    float bgPos;
    public GameObject rainPrefab2D;
    public GameObject raindWindzone;

    /// <summary>
    /// Holds one weather name per period: slot 0 is the starting weather and slots 1 to 3 are
    /// blended in later.
    /// </summary>
    string[] weatherArray;
    float time;
    int weatherPeriodTime;
    float weatherChangeTime;
    float rainIntensity;
    Color colorFog;
    Color colorBG;

    /// <summary>
    /// Each numbered group tracks one blended value: elapsed blend time, the value captured when
    /// the blend starts, the per-second step, whether a blend is active, and the last result. Group
    /// 1 drives rain intensity, group 2 fog alpha and group 3 background alpha.
    /// </summary>
    float changeTime1;
    float tempStart1;
    float step1;
    bool change1;
    float value1;
    float changeTime2;
    float tempStart2;
    float step2;
    bool change2;
    float value2;
    float changeTime3;
    float tempStart3;
    float step3;
    bool change3;
    float value3;

    float alphaFog;
    float alphaRain;
    float alphaBG;

    // Use this for initialization
    void Start() {
        // LoadSettings must run first, because it supplies the stage name and the prevWeather that
        // LotWeather copies into slot 0.
        LoadSettings();

            weatherArray = new string[4];

        trunk = GameObject.Find("trunk"); //gameobject.find
        trunkRigidBody = trunk.GetComponent<Rigidbody2D>();

        raindWindzone.GetComponent<WindZone>().windMain = 0;
        raindWindzone.GetComponent<WindZone>().windTurbulence = 0;
        raindWindzone.GetComponent<WindZone>().windPulseMagnitude = 0;
        raindWindzone.GetComponent<WindZone>().windPulseFrequency = 0;

        time = 0;
        scale = 30;
        yOffSet = 0;
        // With 30-second periods and 24-second transitions, slot 0 holds until 30 s, then blends
        // to slot 1 until 54 s and holds until 84 s. It blends to slot 2 until 108 s, holds until
        // 138 s, blends to slot 3 until 162 s, then holds.
        weatherPeriodTime = 30;
        weatherChangeTime = 24;

        alphaFog = 0.5f;
        alphaRain = 0.3f;
        alphaBG = 0.2f;
        
        LotWeatherByStage();
        SetStartWeather(weatherArray[0]);
    }


    private void LotWeatherByStage()
    {
        // The arguments are percent chances of sun, fog and rain; any stage not listed uses
        // 40/30/30.
        if (stageselection.Equals("Alps"))
        {
            LotWeather(40, 30, 30);
        }
        else if (stageselection.Equals("Greece"))
        {
            LotWeather(40, 30, 30);
        }
        else if (stageselection.Equals("Canyon"))
        {
            LotWeather(40, 30, 30);
        }
        else if (stageselection.Equals("Western"))
        {
            LotWeather(70, 20, 10);
        }
        else if (stageselection.Equals("Island"))
        {
            LotWeather(20, 30, 50);
        }
        else if (stageselection.Equals("Rock"))
        {
            LotWeather(70, 20, 10);
        }
        else if (stageselection.Equals("Winter"))
        {
            LotWeather(20, 60, 20);
        }
        else if (stageselection.Equals("Desert"))
        {
            LotWeather(70, 10, 20);
        }
        else if (stageselection.Equals("Mountain"))
        {
            LotWeather(40, 30, 30);
        }
        else {
            LotWeather(40, 30, 30);
        }
    }

    private void LotWeather(int sunProbability, int fogProbability, int rainProbability)
    {
        for (int i = 0; i < 4; i++)
        {
            // Random.Range with ints excludes the upper bound, so the draw is 1 to 99. With
            // 70/20/10, 1 to 70 gives Sun, 71 to 90 Fog and 91 to 99 Rain.
            int randomNum = Random.Range(1, 100);
            if (randomNum <= sunProbability)
            {
                weatherArray[i] = "Sun";
            } else if ((randomNum > sunProbability) && (randomNum <= (sunProbability+fogProbability)))
            {
                weatherArray[i] = "Fog";
            } else if (randomNum > fogProbability)
            {
                weatherArray[i] = "Rain";
            }
        }
        // Slot 0 is replaced by the saved weather so a new run continues from the last one; only
        // slots 1 to 3 keep their random draws.
        weatherArray[0] = prevWeather;
        Debug.Log(weatherArray[0] + ", " + weatherArray[1] + ", " + weatherArray[2] + ", " + weatherArray[3]);
    }

    private void SetStartWeather (string type)
    {
        // Fog is grey by default, darker for Rock and white for Winter. The training-mode check
        // comes last, so its white overrides any stage colour.
        colorFog = new Color(200f / 255, 200f / 255, 200f / 255, alphaFog);
        colorBG = new Color(200f / 255, 200f / 255, 200f / 255, alphaBG);

        if (stageselection.Equals("Rock"))
        {
            colorFog = new Color(80f / 255, 80f / 255, 80f / 255, alphaFog);
            colorBG = new Color(80f / 255, 80f / 255, 80f / 255, alphaBG);
        }

        if (stageselection.Equals("Winter"))
        {
            colorFog = new Color(255f / 255, 255f / 255, 255f / 255, alphaFog);
            colorBG = new Color(255f / 255, 255f / 255, 255f / 255, alphaBG);
        }

        if (PlayerPrefsManager.instance.trainingMode) //training, reset fog color
        {
            colorFog = new Color(255f / 255, 255f / 255, 255f / 255, alphaFog);
            colorBG = new Color(255f / 255, 255f / 255, 255f / 255, alphaBG);
        }

        // Sun hides the fog and Fog shows it at 0.5 alpha. Rain shows a lighter 0.3 fog with rain
        // at 0.3 intensity. A name that matches none of the three keeps the alphas set above and
        // leaves rainIntensity unchanged.
        if (type.Equals("Sun"))
        {
            rainIntensity = 0;
            colorFog.a = 0;
            colorBG.a = 0;
        }
        else if (type.Equals("Fog"))
        {
            rainIntensity = 0;
            colorFog.a = alphaFog;
            colorBG.a = alphaBG;
        }
        else if (type.Equals("Rain"))
        {
            rainIntensity = 0.3f;
            colorFog.a = alphaRain;
            colorBG.a = alphaBG;
        }

        SetColors();
    }
    void FixedUpdate() {

        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so time counts seconds of
        // physics time.
        time += Time.deltaTime;

        // Trunk position and speed are read first because MoveFogClouds uses both in this step.
        trunkPosX = trunk.transform.position.x / 4;
        trunkSpeedX = trunkRigidBody.velocity.x;

        MoveFogClouds();
        UpdateWeather();

    }

    private void UpdateWeather()
    {
        //change from sun to weather0
        if ((time > weatherPeriodTime) && (time <= (weatherPeriodTime + weatherChangeTime)))
        {
            change1 = true;
            change2 = true;
            change3 = true;
            //tässä muutetaan	
            if (weatherArray[1].Equals("Sun"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0);
                colorFog.a = ChangeWeather2(colorFog.a, 0);
                colorBG.a = ChangeWeather3(colorBG.a, 0);
            }
            else if (weatherArray[1].Equals("Fog"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0);
                colorFog.a = ChangeWeather2(colorFog.a, alphaFog);
                colorBG.a = ChangeWeather3(colorBG.a, alphaBG);
            }
            else if (weatherArray[1].Equals("Rain"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0.3f);
                colorFog.a = ChangeWeather2(colorFog.a, alphaRain);
                colorBG.a = ChangeWeather3(colorBG.a, alphaBG);
            }
            SetColors();

        }
        else if ((time > ((weatherPeriodTime) + weatherChangeTime)) && (time <= (weatherPeriodTime * 2 + weatherChangeTime)))
        {
            change1 = false;
            change2 = false;
            change3 = false;
        }
        else if ((time > (weatherPeriodTime * 2 + weatherChangeTime)) && (time <= (weatherPeriodTime * 2 + weatherChangeTime * 2)))
        {
            change1 = true;
            change2 = true;
            change3 = true;
            //tässä muutetaan	
            if (weatherArray[2].Equals("Sun"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0);
                colorFog.a = ChangeWeather2(colorFog.a, 0);
                colorBG.a = ChangeWeather3(colorBG.a, 0);
            }
            else if (weatherArray[2].Equals("Fog"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0);
                colorFog.a = ChangeWeather2(colorFog.a, alphaFog);
                colorBG.a = ChangeWeather3(colorBG.a, alphaBG);
            }
            else if (weatherArray[2].Equals("Rain"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0.3f);
                colorFog.a = ChangeWeather2(colorFog.a, alphaRain);
                colorBG.a = ChangeWeather3(colorBG.a, alphaBG);
            }
            SetColors();

        }
        else if ((time > (weatherPeriodTime * 2 + weatherChangeTime * 2)) && (time <= (weatherPeriodTime * 3 + weatherChangeTime * 2)))
        {
            change1 = false;
            change2 = false;
            change3 = false;
        }
        else if ((time > (weatherPeriodTime * 3 + weatherChangeTime * 2)) && (time <= (weatherPeriodTime * 3 + weatherChangeTime * 3)))
        {
            change1 = true;
            change2 = true;
            change3 = true;
            //tässä muutetaan	
            if (weatherArray[3].Equals("Sun"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0);
                colorFog.a = ChangeWeather2(colorFog.a, 0);
                colorBG.a = ChangeWeather3(colorBG.a, 0);
            }
            else if (weatherArray[3].Equals("Fog"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0);
                colorFog.a = ChangeWeather2(colorFog.a, alphaFog);
                colorBG.a = ChangeWeather3(colorBG.a, alphaBG);
            }
            else if (weatherArray[3].Equals("Rain"))
            {
                rainIntensity = ChangeWeather1(rainIntensity, 0.3f);
                colorFog.a = ChangeWeather2(colorFog.a, alphaRain);
                colorBG.a = ChangeWeather3(colorBG.a, alphaBG);
            }

            SetColors();
        }
        else if ((time > (weatherPeriodTime * 3 + weatherChangeTime * 3)))
        {
            change1 = false;
            change2 = false;
            change3 = false;
        }

        // Clearing a flag zeroes its elapsed time, so the next ChangeWeather call recaptures its
        // start value and step when the following transition begins.
        if (!change1) { changeTime1 = 0; }
        if (!change2) { changeTime2 = 0; }
        if (!change3) { changeTime3 = 0; }
    }

    private float ChangeWeather1(float start, float end)
    {
        // changeTime1 is zero only on the first call of a transition, so the start value and
        // per-second step are fixed once. For example, rain going from 0 to 0.3 over 24 s gives a
        // step of 0.0125, so after 12 s value1 is 0.15.
        if (changeTime1 == 0)
        {
            tempStart1 = start;
            step1 = (end - start) * (1f / weatherChangeTime);
        }
        // value1 is computed from the captured start rather than the start argument, so the blend
        // stays linear even though callers pass the previous result back in.
        if (change1)
        {
            changeTime1 += Time.deltaTime;
            value1 = tempStart1 + changeTime1 * step1;
        }
        return value1;
    }

    private float ChangeWeather2(float start, float end)
    {
        // This is the same linear blend as ChangeWeather1, with its own state, used for fog alpha.
        if (changeTime2 == 0)
        {
            tempStart2 = start;
            step2 = (end - start) * (1f / weatherChangeTime);
        }
        if (change2)
        {
            changeTime2 += Time.deltaTime;
            value2 = tempStart2 + changeTime2 * step2;
        }
        return value2;
    }

    private float ChangeWeather3(float start, float end)
    {
        // This is the same linear blend again, with its own state, used for background alpha.
        if (changeTime3 == 0)
        {
            tempStart3 = start;
            step3 = (end - start) * (1f / weatherChangeTime);
        }
        if (change3)
        {
            changeTime3 += Time.deltaTime;
            value3 = tempStart3 + changeTime3 * step3;
        }
        return value3;
    }

    private void SetColors()
    {
        // Pushes the current values to the rain effect and to the sky and cloud sprites. It runs
        // after every blend step because the blends only update fields.
        rainPrefab2D.GetComponent<RainScript2D>().RainIntensity = rainIntensity;

        fogSky.GetComponent<SpriteRenderer>().color = colorFog;
        fog_cloud1.GetComponent<SpriteRenderer>().color = colorFog;
        fog_cloud2.GetComponent<SpriteRenderer>().color = colorFog;
        fog_cloud3.GetComponent<SpriteRenderer>().color = colorFog;
    }

    private void UpdateWind (float speed)
    {
        raindWindzone.GetComponent<WindZone>().windMain = speed;
    }

    private void MoveFogClouds()
    {

		// Clouds move at 0.75 of the trunk's x (x/4 times 3), shifted by -11, and sit 30 units
		// apart. Adding kierros times 90 moves a cloud past the other two.
		bgPos = -6 - trunkPosX*3 - 5;
        fog_cloud1.transform.localPosition = new Vector3(bgPos + scale * 0 + kierrosG1 * scale * 3, yOffSet, 10);
        fog_cloud2.transform.localPosition = new Vector3(bgPos + scale * 1 + kierrosG2 * scale * 3, yOffSet, 10);
		fog_cloud3.transform.localPosition = new Vector3(bgPos + scale * 2 + kierrosG3 * scale * 3, yOffSet, 10);

        // When moving forward, a cloud left of -35 jumps 90 units ahead on the next step; when
        // moving back, one right of 50 jumps 90 units behind. At bgPos -40, cloud 1 sits at -40,
        // kierrosG1 becomes 1, and the cloud next appears near 50.
        if(trunkSpeedX >= 0) {
            if (fog_cloud1.transform.localPosition.x < -35) {
                kierrosG1++;
            }
            if (fog_cloud2.transform.localPosition.x < -35) {
                kierrosG2++;
            }
            if (fog_cloud3.transform.localPosition.x < -35) {
                kierrosG3++;
            }
        } else {
            if (fog_cloud1.transform.localPosition.x > 50) {
                kierrosG1--;
            }
            if (fog_cloud2.transform.localPosition.x > 50) {
                kierrosG2--;
            }
            if (fog_cloud3.transform.localPosition.x > 50) {
                kierrosG3--;
            }

        }
    }

    private void LoadSettings()
    {
        // Load refreshes the stored preferences before the stage name and saved weather are read.
        PlayerPrefsManager.instance.Load();
        stageselection = PlayerPrefsManager.instance.stageNormalselection;
        prevWeather = PlayerPrefsManager.instance.prevWeather;
    }
    string prevWeather;
    public void SavePrevWeather()
    {
        // The thresholds fall at the middle of each transition (42 s, 96 s and 150 s), so the
        // saved weather is the one the blend is nearer to.
        if (time <= (weatherPeriodTime + weatherChangeTime / 2))
        {
            prevWeather = weatherArray[0];
        }
        else if (time <= (weatherPeriodTime * 2 + weatherChangeTime * 1.5f))
        {
            prevWeather = weatherArray[1];
        }
        else if (time <= (weatherPeriodTime * 3 + weatherChangeTime * 2.5f))
        {
            prevWeather = weatherArray[2];
        }
        else
        {
            prevWeather = weatherArray[3];
        }

        // The value is written back and saved so LoadSettings can hand it to slot 0 on the next
        // run.
        PlayerPrefsManager.instance.prevWeather = prevWeather;
        PlayerPrefsManager.instance.Save();
    }
}
