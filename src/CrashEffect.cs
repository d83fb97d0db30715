/*
 * Once StartEffect is called, flashes this object's Image red with alpha falling from 0.4 by 2 per
 * second, then makes it fully transparent after 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrashEffect : MonoBehaviour {

    private bool effect;
    private float effectTime;

    public void StartEffect()
    {
        effect = true;
    }

	void Update () {
        if (effect)
        {
            effectTime += Time.deltaTime;
            gameObject.GetComponent<Image>().color = new Color(1, 0.2f, 0.2f, 0.4f - effectTime * 2);
            if (effectTime > 0.2f)
            {
                effect = false;
                effectTime = 0;
                gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            }
        }
	}
}
