using UnityEngine;
using UnityEngine.UI;

public class BlackText : MonoBehaviour {
    private Text text;

    void Start()
    {
        text = gameObject.GetComponent<Text>();
        // Spawns a copy offset by 10 right and 10 down; the copy carries this component too.
        Instantiate(text, new Vector3(transform.position.x + 10, transform.position.y - 10, transform.position.z), Quaternion.identity);
    }
}
