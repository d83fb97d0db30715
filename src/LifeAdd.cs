/*
 * Once AddLife is called, grows this object over one second to 2 wide and 2.5 tall while fading
 * its Image to transparent, then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeAdd : MonoBehaviour {

    bool effect;
    private float effectTime;

    public void AddLife()
    {
        effect = true;
    }


    void Update () {
        if (effect)
        {
            effectTime += Time.deltaTime;
            transform.localScale = new Vector3(1 + effectTime * 1.0f, 1 + effectTime * 1.5f, 1);
            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1 - effectTime / 1.0f);
            if (effectTime > 1.0f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
