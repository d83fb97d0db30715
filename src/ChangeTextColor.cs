/*
 * Colors this object's Text and Shadow by stage: Island gets black text with a transparent shadow,
 * and any other stage gets white text with an opaque black shadow.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextColor : MonoBehaviour {

    private string stageselection;

    void Start()
    {
        LoadSettings();
        if (stageselection.Equals("Island"))
        {
            gameObject.GetComponent<Text>().color = new Color(0, 0, 0, 1);
            gameObject.GetComponent<Shadow>().effectColor = new Color(0, 0, 0, 0);
        }
        else
        {
            gameObject.GetComponent<Text>().color = new Color(1, 1, 1, 1);
            gameObject.GetComponent<Shadow>().effectColor = new Color(0, 0, 0, 1);
        }
    }
    /// <summary>
    /// Reads stageselection as the manager currently holds it, without calling Load.
    /// </summary>
    private void LoadSettings()
    {
        stageselection = PlayerPrefsManager.instance.stageselection;
    }
}
