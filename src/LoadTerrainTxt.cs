/*
 * Reads one stage segment's terrain heights from a text resource into a fixed 4000-element float
 * array, picking the file by the stored stage name and the segment number.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class LoadTerrainTxt
{

    private string stageselection;
    private int terrainSteps;
    private string[] levels;
    string levelPath;

    public float[] loadTerrain(int stagePart)
    {
        LoadSettings();
        //create the float[] of the size 4000
        terrainSteps = 4000;
        float[] perlinTerrain = new float[terrainSteps];

        TextAsset mytxtData = Resources.Load<TextAsset>("StagesTxt/stage_" + stageselection + "_" + stagePart);
        if (mytxtData != null)
        {
            using (StreamReader r = new StreamReader(new MemoryStream(mytxtData.bytes)))
            {
                string line = r.ReadLine();
                // Only the first line is read; its values are separated by semicolons, so
                // "1.5;2;0.25" yields three entries.
                levels = line.Split(';');
                r.Close();
            }
        }
       
        for (int x=0; x < levels.Length; x++)
        {
            // InvariantCulture keeps "." as the decimal separator whatever the device locale;
            // slots beyond the number of values stay 0.
            perlinTerrain[x] = float.Parse(levels[x], CultureInfo.InvariantCulture);
        }
        return perlinTerrain;
    }
    
    void LoadSettings()
	{
		PlayerPrefsManager.instance.Load();
        stageselection = PlayerPrefsManager.instance.stageselection;
	}
}
