/*
 * Animates the end-of-run results panel. setInformation hides every element, fills in the stage
 * name, distance, coins and elapsed time from the WorldController, and switches the animation on.
 * FixedUpdate then advances a timer and, at staggered offsets from 0.1 to 0.6 seconds, fades in
 * texts and grey stars, pops in one gold star per distance goal reached, and finally shows the
 * exit button. Nothing animates until setInformation is called, because update starts false.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinishScreen : MonoBehaviour
{
	public GameObject worldControllerObject;
	private WorldController worldController;
	private string stageselection;
	
	private float time;
	private float effectTime;
	private bool update;
	
	private bool newBestRecord;
	public Text StageNameText;
	public Text yourDistanceHeader;
	public Text yourDistanceMeters;
	public Text yourCoinsHeader;
	public Text yourCoinsAmount;
	public Text bestRecordNotification;
	
	public GameObject buttonExit;
	
	public GameObject starGrey1;
	public GameObject starGrey2;
	public GameObject starGrey3;
	public GameObject starGrey4;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject star4;
	
	public Text timeText;
	
	void Start ()
	{
		worldController = worldControllerObject.GetComponent<WorldController>();
		setVariables();
		
	}
	void setVariables()
	{
		// Alpha 0 hides each text while it stays active, so FixedUpdate can fade it in by raising
		// alpha alone.
		bestRecordNotification.color = new Color(1.0f, 1.0f, 1.0f, 0f);
		yourDistanceHeader.color = new Color(1.0f, 1.0f, 1.0f, 0f);
		yourDistanceMeters.color = new Color(1.0f, 1.0f, 1.0f, 0f);
		yourCoinsHeader.color = new Color(1.0f, 1.0f, 1.0f, 0f);
		yourCoinsAmount.color = new Color(1.0f, 1.0f, 1.0f, 0f);
			
		buttonExit.SetActive(false);
			
		starGrey1.SetActive(true);
		starGrey2.SetActive(true);
		starGrey3.SetActive(true);
		starGrey4.SetActive(true);
			
		starGrey1.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0f);
		starGrey2.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0f);
		starGrey3.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0f);
		starGrey4.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0f);
			
		// Gold stars start at triple size; FixedUpdate shrinks each one toward 1 as it appears.
		star1.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
		star2.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
		star3.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
		star4.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
		
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		star4.SetActive(false);
	}
	
	public void setInformation()
	{
		// Looked up here as well as in Start, so the method works even if it is called before
		// Start has run.
		worldController = worldControllerObject.GetComponent<WorldController>();
		setVariables();
		time = 0.0f;
		update = true;
		newBestRecord = false;

        LoadSettings(); 
		StageNameText.text = stageselection;
		yourDistanceMeters.text = Math.Round(worldController.maxMeters, 1) + "m";
		yourCoinsAmount.text = "+" + worldController.tempCoins;
		// Shows the minutes and the leftover whole seconds: with seconds 135.7 and minutes 2, the
		// int cast turns 15.7 into 15, giving " 2:15".
		timeText.text = " " + worldController.minutes + ":" + 
						(int)(worldController.seconds - 
							  worldController.minutes*60);
		CheckBestRecord();
	}
	
	void CheckBestRecord()
	{
		// Strictly greater: equalling the previous best does not count as a new record.
		if (worldController.maxMeters > worldController.prevBestRecord)
		{
			newBestRecord = true;
		}
		else
		{
			newBestRecord = false;
		}
	}
	
    private void FixedUpdate()
    {
		if (update)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so time counts
			// seconds since setInformation.
			time+= Time.deltaTime;
			
			effectTime = 0.1f;
			if (time > effectTime)
			{
				// Alpha is time minus the offset, so the element reaches full opacity one second
				// after its offset.
				yourDistanceHeader.color = new Color(1.0f, 1.0f, 1.0f, time- effectTime);	
			}
			effectTime = 0.1f;
			if (time > effectTime)
			{
				yourDistanceMeters.color = new Color(1.0f, 1.0f, 1.0f, time- effectTime);	
			}
			effectTime = 0.2f;
			if (time > effectTime)
			{
				starGrey1.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, time- effectTime);	
				starGrey2.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, time- effectTime);	
				starGrey3.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, time- effectTime);	
				starGrey4.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, time- effectTime);	
			}

			effectTime = 0.2f;
			if (time > effectTime)
			{
				// A star appears only if this run's best distance meets that goal; each higher
				// goal uses a later offset, so the stars pop in one after another.
				if (worldController.maxMeters >= worldController.goalMeters1)
				{
					star1.SetActive(true);
					// Scale runs from 3 at the offset down to 1 half a second later: at time 0.45,
					// (0.2 - 0.45 + 0.5) * 4 + 1 = 2. After that the check fails and the last
					// scale set remains.
					if ((effectTime - time + 0.5f) >= 0)
					{
						float scale = (effectTime - time + 0.5f) * 4 + 1;
						star1.transform.localScale = new Vector3(scale, scale, 1.0f);	
					}
				}
			}
			
			effectTime = 0.3f;
			if (time > effectTime)
			{
				if (worldController.maxMeters >= worldController.goalMeters2)
				{
					star2.SetActive(true);
					if ((effectTime - time + 0.5f) >= 0)
					{
						float scale = (effectTime - time + 0.5f) * 4 + 1;
						star2.transform.localScale = new Vector3(scale, scale, 1.0f);	
					}
				}
			}
			effectTime = 0.4f;
			if (time > effectTime)
			{
				if (worldController.maxMeters >= worldController.goalMeters3)
				{
					star3.SetActive(true);
					if ((effectTime - time + 0.5f) >= 0)
					{
						float scale = (effectTime - time + 0.5f) * 4 + 1;
						star3.transform.localScale = new Vector3(scale, scale, 1.0f);	
					}
				}
			}
			effectTime = 0.5f;
			if (time > effectTime)
			{
				if (worldController.maxMeters >= worldController.goalMeters4)
				{
					star4.SetActive(true);
					if ((effectTime - time + 0.5f) >= 0)
					{
						float scale = (effectTime - time + 0.5f) * 4 + 1;
						star4.transform.localScale = new Vector3(scale, scale, 1.0f);	
					}
					if (time > effectTime + 0.6f)
					{
						if (worldController.earnedGoal4show)
						{
						}
						
					}
					
				}
			}
			
			effectTime = 0.6f;
			if (time > effectTime)
			{
				if (newBestRecord == true)
				{
					// Fades in with a blue tint at 0.6 seconds, and only when CheckBestRecord
					// found a new best.
					bestRecordNotification.color = new Color(60f/255f, 180f/255f, 255f/255f, time - effectTime);
				}	
			}
			
			
			
			
			
			effectTime = 0.6f;
			if (time > effectTime)
			{
				yourCoinsHeader.color = new Color(255f/255f, 245f/255f, 100f/255f, time- effectTime);	
			}
			effectTime = 0.6f;
			if (time > effectTime)
			{
				yourCoinsAmount.color = new Color(255f/255f, 245f/255f, 100f/255f, time- effectTime);	
			}
			effectTime = 0.6f;
			if (time > effectTime)
			{
				// Enabled at 0.6 seconds, the latest offset used, alongside the coin texts.
				buttonExit.SetActive(true);
			}
			
		}
		
    }
	
	void LoadSettings()
	{
		PlayerPrefsManager.instance.Load();
        stageselection= PlayerPrefsManager.instance.stageselection;
	}

}
