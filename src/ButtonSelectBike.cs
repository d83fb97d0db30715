/*
 * Reports a tap on this bike button, by its object name, to BikeScreenScript.ClickBike.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSelectBike : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject bikeScreenScript;
    private float pointerDownX;
    private float pointerDiff;

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownX = eventData.position.x;
    }

    public void OnPointerUp(PointerEventData eventData)
    {

        pointerDiff = Mathf.Abs(pointerDownX - eventData.position.x);
        // Only horizontal travel counts: a release 7 units or less from the press is a tap, while
        // 8 units is a drag and selects nothing.
        if (pointerDiff <= 7.0f)
        {
            bikeScreenScript.GetComponent<BikeScreenScript>().ClickBike(gameObject.name);
        }
    }
}
