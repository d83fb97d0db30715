/*
 * Animates a life icon both ways. DestroyLife swells it toward scale 2.4 while fading it out over
 * 0.7 s, then deactivates it. AddLife makes it opaque and plays the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeDestroy : MonoBehaviour {

    bool effectDestroy, effectAdd;
    private float effectTimeDestroy, effectTimeAdd;

    public void DestroyLife()
    {
        effectDestroy = true;
        effectTimeDestroy = 0;
    }

    public void AddLife()
    {
        gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        // Update replaces this scale on its next run, so the shrink starts from 2.4.
        transform.localScale = new Vector3(0, 0, 1);
        effectAdd = true;
        effectTimeAdd = 0;
    }

    void Update()
    {
        if (effectDestroy)
        {
            effectTimeDestroy += Time.deltaTime;
            transform.localScale = new Vector3(1 + effectTimeDestroy * 2.0f, 1 + effectTimeDestroy * 2.0f, 1);
            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1 - effectTimeDestroy / 0.7f);
            if (effectTimeDestroy > 0.7f)
            {
                effectDestroy = false;
                gameObject.SetActive(false);
            }
        }

        if (effectAdd)
        {
            effectTimeAdd += Time.deltaTime;
            // At 0.35 s the scale is 1.7 and alpha is 0.5; the first frame past 0.7 s leaves the
            // scale just under 1.
            transform.localScale = new Vector3(2.4f - effectTimeAdd * 2.0f, 2.4f - effectTimeAdd * 2.0f, 1);
            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, effectTimeAdd / 0.7f);
            if (effectTimeAdd > 0.7f)
            {
                effectAdd = false;
            }
        }
    }
}
