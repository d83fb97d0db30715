/*
 * Pulses this object's scale between 0.97 and 1.07 on x and y: buttonEffectSize ramps from 0 to
 * 0.5 and back at one unit per second, so a full pulse takes about one second.
 */
using UnityEngine;

public class ButtonSizeEffect : MonoBehaviour{

    private float buttonEffectSize = 0;
    private bool buttonEffectIncrease;

    void FixedUpdate () {
        if (buttonEffectSize <= 0)
        {
            buttonEffectIncrease = true;
        }
        else if (buttonEffectSize >= 0.5f)
        {
            buttonEffectIncrease = false;
        }
        if (buttonEffectIncrease)
        {
            buttonEffectSize += Time.deltaTime;
        }
        else
        {
            buttonEffectSize -= Time.deltaTime;
        }

        transform.localScale = new Vector3(0.97f + buttonEffectSize * 0.2f, 0.97f + buttonEffectSize * 0.2f, 1);

    }
}
