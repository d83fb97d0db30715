using UnityEngine;
using UnityEngine.UI;

public class BlackText : MonoBehaviour {
    private Text text;

    void Start()
    {
        text = gameObject.GetComponent<Text>();
        // Spawns a copy offset by 10 right and 10 down; the copy's own BlackText is switched off, so
        // it does not copy itself again.
        Instantiate(text, new Vector3(transform.position.x + 10, transform.position.y - 10, transform.position.z), Quaternion.identity).GetComponent<BlackText>().enabled = false;
    }
}
