/*
 * Caches energyBar's RectTransform at start; the as-cast yields null if that transform is not a
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class Energy : MonoBehaviour {
    public GameObject worldController;
    public GameObject energyBar;
    private RectTransform energyBarRectTransform;

    void Start () {
        energyBarRectTransform = energyBar.transform as RectTransform;
    }

    void Update () {
	}
}
