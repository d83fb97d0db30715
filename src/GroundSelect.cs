/*
 * At startup, gives each ground object a sprite for the selected stage, pairing array position
 * with a numbered texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroundSelect : MonoBehaviour
{
    public GameObject[] groundObjects;
    private SpriteRenderer[] spriteRendererGround;
    private string stageselection;
    
    void Start()
    {
        LoadSettings();
        
        spriteRendererGround = new SpriteRenderer[groundObjects.Length];
        
        
        for (int i = 0; i < spriteRendererGround.Length; i++)
        {
            spriteRendererGround[i] = groundObjects[i].GetComponent<SpriteRenderer>();
            // Index i loads ground(i+1) from the stage's textures folder, so element 0 gets
            // ground1; the as cast leaves null when nothing loads as a Sprite.
            spriteRendererGround[i].sprite = Resources.Load("Stages/" + stageselection  + "/textures/ground" +  (i + 1),  typeof(Sprite)) as Sprite;
        }
        

    }

    void LoadSettings()
	{
		PlayerPrefsManager.instance.Load();
        stageselection = PlayerPrefsManager.instance.stageselection;
	}
}
