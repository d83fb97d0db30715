/*
 * Cycles the colors of six sky sprites and six ground sprites through a six-entry palette as the
 * run's distance grows. Start picks the palette for the stage stored in PlayerPrefsManager and
 * shows entry 1. Each Update then reads WorldController.currentMeters and folds it into a 0–699
 * window split into 100 m bands. On entering a new band it blends over two seconds from that
 * band's entry to the next one. Bands 1 to 6 blend 1→2 through 6→1, so the cycle closes on itself,
 * while band 0 (under 100) starts no blend.
 */
using UnityEngine;

public class ChangeBGColors : MonoBehaviour {

    /// <summary>
    /// Must carry a WorldController, because Update reads its currentMeters every frame.
    /// </summary>
    public GameObject worldController;
    private string stageselection;
    
    /// <summary>
    /// All six sky objects get the same color each frame, as do all six ground objects; each one
    /// needs a SpriteRenderer.
    /// </summary>
    public GameObject sky1;
    public GameObject sky2;
    public GameObject sky3;
    public GameObject sky4;
    public GameObject sky5;
    public GameObject sky6;
    public GameObject ground1;
    public GameObject ground2;
    public GameObject ground3;
    public GameObject ground4;
    public GameObject ground5;
    public GameObject ground6;

    /// <summary>
    /// Seconds since the current blend began, and blends run only while it is at most 2. Starting
    /// at 2 means no blend runs before the first band change, so the sprites keep palette entry 1.
    /// </summary>
    private float colorChange = 2;

    /// <summary>
    /// Palette entries 1–6 for sky and mountain, as 0–255 channel values, while skyR/G/B and
    /// mountainR/G/B hold the color being applied. Stages not matched in Start leave every entry at
    /// 0, which renders black.
    /// </summary>
    private int sky1R, sky1G, sky1B, sky2R, sky2G, sky2B, sky3R, sky3G, sky3B, sky4R, sky4G, sky4B, sky5R, sky5G, sky5B,
        sky6R, sky6G, sky6B, skyR, skyG, skyB,
        mountain1R, mountain1G, mountain1B, mountain2R, mountain2G, mountain2B, mountain3R, mountain3G, mountain3B,
        mountain4R, mountain4G, mountain4B, mountain5R, mountain5G, mountain5B, mountain6R, mountain6G, mountain6B,
        mountainR, mountainG, mountainB;


    /// <summary>
    /// Distance folded into the 0–699 cycle window; metersIntervall is the band width that Start
    /// sets to 100.
    /// </summary>
    private int meters;
    private int metersIntervall;

    /// <summary>
    /// Marks which band's blend has started, so that a band starts its blend only once on entry;
    /// after the first band change exactly one flag is true.
    /// </summary>
    private bool color1, color2, color3, color4, color5, color6;

    void Start () {
        // LoadSettings must run first, because the branches below compare stageselection.
        LoadSettings();

        // Each branch fills all twelve palette entries for one stage; only Rock, Canyon, Upland
        // and Mountain are handled here.
        if (stageselection.Equals("Rock"))
        {
            sky1R = 240; sky1G = 160; sky1B = 140;
            mountain1R = 20; mountain1G = 60; mountain1B = 80;
            sky2R = 0; sky2G = 10; sky2B = 60;
            mountain2R = 30; mountain2G = 50; mountain2B = 80;

            sky3R = 130; sky3G = 140; sky3B = 190;
            mountain3R = 60; mountain3G = 110; mountain3B = 160;
            sky4R = 255; sky4G = 255; sky4B = 255;
            mountain4R = 255; mountain4G = 245; mountain4B = 220;

            sky5R = 255; sky5G = 220; sky5B = 200;
            mountain5R = 170; mountain5G = 140; mountain5B = 110;
            sky6R = 255; sky6G = 140; sky6B = 100;
            mountain6R = 60; mountain6G = 100; mountain6B = 120;
        } else if (stageselection.Equals("Canyon"))
        {
            sky1R = 140; sky1G = 180; sky1B = 255;
            mountain1R = 240; mountain1G = 160; mountain1B = 80;
            sky2R = 255; sky2G = 200; sky2B = 100;
            mountain2R = 60; mountain2G = 240; mountain2B = 150;

            sky3R = 250; sky3G = 130; sky3B = 180;
            mountain3R = 255; mountain3G = 220; mountain3B = 50;
            sky4R = 120; sky4G = 225; sky4B = 255;
            mountain4R = 255; mountain4G = 100; mountain4B = 100;

            sky5R = 100; sky5G = 255; sky5B = 170;
            mountain5R = 200; mountain5G = 100; mountain5B = 255;
            sky6R = 180; sky6G  = 50; sky6B = 110;
            mountain6R = 80; mountain6G = 100; mountain6B = 180;

        } else if (stageselection.Equals("Upland"))
        {
            sky1R = 26; sky1G = 48; sky1B = 124;
            mountain1R = 0; mountain1G = 0; mountain1B = 0;
            sky2R = 135; sky2G = 11; sky2B = 25;
            mountain2R = 0; mountain2G = 0; mountain2B = 0;

            sky3R = 10; sky3G = 137; sky3B = 248;
            mountain3R = 58; mountain3G = 58; mountain3B = 58;
            sky4R  = 89; sky4G = 205; sky4B = 255;
            mountain4R = 110; mountain4G = 163; mountain4B = 77;

            sky5R = 151; sky5G = 241; sky5B = 255;
            mountain5R = 94; mountain5G = 214; mountain5B = 20;
            sky6R = 230; sky6G = 83; sky6B = 4;
            mountain6R = 35; mountain6G = 90; mountain6B = 2;
        }
        else if(stageselection.Equals("Mountain"))
        {
            sky1R = 240; sky1G = 160; sky1B = 140;
            mountain1R = 20; mountain1G = 60; mountain1B = 80;
            sky2R = 0; sky2G = 10; sky2B = 60;
            mountain2R = 30; mountain2G = 50; mountain2B = 80;

            sky3R = 130; sky3G = 140; sky3B = 190;
            mountain3R = 60; mountain3G = 110; mountain3B = 160;
            sky4R = 255; sky4G = 255; sky4B = 255;
            mountain4R = 255; mountain4G = 245; mountain4B = 220;

            sky5R = 255; sky5G = 220; sky5B = 200;
            mountain5R = 170; mountain5G = 140; mountain5B = 110;
            sky6R = 255; sky6G = 140; sky6B = 100;
            mountain6R = 60; mountain6G = 100; mountain6B = 120;
        }

        // Show palette entry 1 until the first blend starts.
        skyR = sky1R; skyG = sky1G; skyB = sky1B;
        mountainR = mountain1R; mountainG = mountain1G; mountainB = mountain1B;

        // Bands are 100 m wide, so the seven-band cycle spans 700 m.
        metersIntervall = 100;
    }
    
    void Update () {
        // The int cast drops the fraction, so 149.9 m falls in band 1.
        meters = (int)worldController.GetComponent<WorldController>().currentMeters;
        // From 700 m on, 100 is added before folding, which shifts the cycle by one band: 750
        // becomes 850 and then 150, so the run passes from band 6 (600–699) straight to band 1
        // rather than band 0.
        if (worldController.GetComponent<WorldController>().currentMeters >= metersIntervall * 7)
        {
            meters += metersIntervall;
        }

        if(meters >= metersIntervall * 7)
        {
            // Integer remainder modulo 700, because meters / 700 truncates: 1450 becomes 1450 −
            // 700·2 = 50.
            meters = meters - (metersIntervall * 7 * (meters/(metersIntervall * 7)));
        }

        // Each branch fires only on the first frame in a band whose flag is still false. It sets
        // that flag alone and resets colorChange, which starts a fresh two-second blend. Band 0
        // matches no branch and leaves the previous state untouched.
        if(color1 == false && meters >= metersIntervall && meters < metersIntervall * 2)
        {
            color1 = true;
            color2 = false;
            color3 = false;
            color4 = false;
            color5 = false;
            color6 = false;
            colorChange = 0;
        }
        else if(color2 == false && meters >= metersIntervall * 2 && meters < metersIntervall * 3)
        {
            color1 = false;
            color2 = true;
            color3 = false;
            color4 = false;
            color5 = false;
            color6 = false;
            colorChange = 0;
        }
        else if(color3 == false && meters >= metersIntervall * 3 && meters < metersIntervall * 4)
        {
            color1 = false;
            color2 = false;
            color3 = true;
            color4 = false;
            color5 = false;
            color6 = false;
            colorChange = 0;
        }
        else if(color4 == false && meters >= metersIntervall * 4 && meters < metersIntervall * 5)
        {
            color1 = false;
            color2 = false;
            color3 = false;
            color4 = true;
            color5 = false;
            color6 = false;
            colorChange = 0;
        }
        else if(color5 == false && meters >= metersIntervall * 5 && meters < metersIntervall * 6)
        {
            color1 = false;
            color2 = false;
            color3 = false;
            color4 = false;
            color5 = true;
            color6 = false;
            colorChange = 0;
        }
        else if(color6 == false && meters >= metersIntervall * 6 && meters < metersIntervall * 7)
        {
            color1 = false;
            color2 = false;
            color3 = false;
            color4 = false;
            color5 = false;
            color6 = true;
            colorChange = 0;
        }


        // Time.deltaTime advances the blend in seconds whatever the frame rate.
        colorChange += Time.deltaTime;

        // Once colorChange passes 2 no branch writes, so the color from the last frame at or below
        // 2 is held until the next band change.
        if(colorChange <= 2)
        {
            if (meters >= metersIntervall && meters < metersIntervall * 2)
            {
                // The channel difference is halved in integer arithmetic before it is scaled by
                // colorChange, so odd differences lose half a step. With Rock, sky R goes 240 +
                // (−240/2)·1 = 120 at one second and 0 at two. With Canyon, (255 − 140)/2 = 57, so
                // at two seconds sky R is 254, not 255.
                skyR = (int)(sky1R + ((sky2R - sky1R) / 2 * colorChange));
                skyG = (int)(sky1G + ((sky2G - sky1G) / 2 * colorChange));
                skyB = (int)(sky1B + ((sky2B - sky1B) / 2 * colorChange));
                mountainR = (int)(mountain1R + ((mountain2R - mountain1R) / 2 * colorChange));
                mountainG = (int)(mountain1G + ((mountain2G - mountain1G) / 2 * colorChange));
                mountainB = (int)(mountain1B + ((mountain2B - mountain1B) / 2 * colorChange));
            }
            else if (meters >= metersIntervall * 2 && meters < metersIntervall * 3)
            {
                skyR = (int)(sky2R + ((sky3R - sky2R) / 2 * colorChange));
                skyG = (int)(sky2G + ((sky3G - sky2G) / 2 * colorChange));
                skyB = (int)(sky2B + ((sky3B - sky2B) / 2 * colorChange));
                mountainR = (int)(mountain2R + ((mountain3R - mountain2R) / 2 * colorChange));
                mountainG = (int)(mountain2G + ((mountain3G - mountain2G) / 2 * colorChange));
                mountainB = (int)(mountain2B + ((mountain3B - mountain2B) / 2 * colorChange));
            }
            else if (meters >= metersIntervall * 3 && meters < metersIntervall * 4)
            {
                skyR = (int)(sky3R + ((sky4R - sky3R) / 2 * colorChange));
                skyG = (int)(sky3G + ((sky4G - sky3G) / 2 * colorChange));
                skyB = (int)(sky3B + ((sky4B - sky3B) / 2 * colorChange));
                mountainR = (int)(mountain3R + ((mountain4R - mountain3R) / 2 * colorChange));
                mountainG = (int)(mountain3G + ((mountain4G - mountain3G) / 2 * colorChange));
                mountainB = (int)(mountain3B + ((mountain4B - mountain3B) / 2 * colorChange));
            }
            else if (meters >= metersIntervall * 4 && meters < metersIntervall * 5)
            {
                skyR = (int)(sky4R + ((sky5R - sky4R) / 2 * colorChange));
                skyG = (int)(sky4G + ((sky5G - sky4G) / 2 * colorChange));
                skyB = (int)(sky4B + ((sky5B - sky4B) / 2 * colorChange));
                mountainR = (int)(mountain4R + ((mountain5R - mountain4R) / 2 * colorChange));
                mountainG = (int)(mountain4G + ((mountain5G - mountain4G) / 2 * colorChange));
                mountainB = (int)(mountain4B + ((mountain5B - mountain4B) / 2 * colorChange));
            }
            else if (meters >= metersIntervall * 5 && meters < metersIntervall * 6)
            {
                skyR = (int)(sky5R + ((sky6R - sky5R) / 2 * colorChange));
                skyG = (int)(sky5G + ((sky6G - sky5G) / 2 * colorChange));
                skyB = (int)(sky5B + ((sky6B - sky5B) / 2 * colorChange));
                mountainR = (int)(mountain5R + ((mountain6R - mountain5R) / 2 * colorChange));
                mountainG = (int)(mountain5G + ((mountain6G - mountain5G) / 2 * colorChange));
                mountainB = (int)(mountain5B + ((mountain6B - mountain5B) / 2 * colorChange));
            }
            else if (meters >= metersIntervall * 6 && meters < metersIntervall * 7)
            {
                // Band 6 blends from entry 6 back to entry 1, the color that band 1's blend starts
                // from.
                skyR = (int)(sky6R + ((sky1R - sky6R) / 2 * colorChange));
                skyG = (int)(sky6G + ((sky1G - sky6G) / 2 * colorChange));
                skyB = (int)(sky6B + ((sky1B - sky6B) / 2 * colorChange));
                mountainR = (int)(mountain6R + ((mountain1R - mountain6R) / 2 * colorChange));
                mountainG = (int)(mountain6G + ((mountain1G - mountain6G) / 2 * colorChange));
                mountainB = (int)(mountain6B + ((mountain1B - mountain6B) / 2 * colorChange));
            }
        }

        // Channels are divided by 255 into the 0–1 range that Color expects; the three-argument
        // Color sets alpha to 1.
        sky1.GetComponent<SpriteRenderer>().color = new Color(skyR / 255.0f, skyG / 255.0f, skyB / 255.0f);
        sky2.GetComponent<SpriteRenderer>().color = new Color(skyR / 255.0f, skyG / 255.0f, skyB / 255.0f);
        sky3.GetComponent<SpriteRenderer>().color = new Color(skyR / 255.0f, skyG / 255.0f, skyB / 255.0f);
        sky4.GetComponent<SpriteRenderer>().color = new Color(skyR / 255.0f, skyG / 255.0f, skyB / 255.0f);
        sky5.GetComponent<SpriteRenderer>().color = new Color(skyR / 255.0f, skyG / 255.0f, skyB / 255.0f);
        sky6.GetComponent<SpriteRenderer>().color = new Color(skyR / 255.0f, skyG / 255.0f, skyB / 255.0f);

        // Ground sprites take the mountain color.
        ground1.GetComponent<SpriteRenderer>().color = new Color(mountainR / 255.0f, mountainG / 255.0f, mountainB / 255.0f);
        ground2.GetComponent<SpriteRenderer>().color = new Color(mountainR / 255.0f, mountainG / 255.0f, mountainB / 255.0f);
        ground3.GetComponent<SpriteRenderer>().color = new Color(mountainR / 255.0f, mountainG / 255.0f, mountainB / 255.0f);
        ground4.GetComponent<SpriteRenderer>().color = new Color(mountainR / 255.0f, mountainG / 255.0f, mountainB / 255.0f);
        ground5.GetComponent<SpriteRenderer>().color = new Color(mountainR / 255.0f, mountainG / 255.0f, mountainB / 255.0f);
        ground6.GetComponent<SpriteRenderer>().color = new Color(mountainR / 255.0f, mountainG / 255.0f, mountainB / 255.0f);


    }
    /// <summary>
    /// Calls PlayerPrefsManager.instance.Load before reading stageselection; the instance must
    /// already exist when Start runs.
    /// </summary>
    private void LoadSettings()
    {
        PlayerPrefsManager.instance.Load();
        stageselection = PlayerPrefsManager.instance.stageselection;
    }
}
