/*
 * Reports a tap on this clothing button, by its object name, to ClothesScreenScript.ClickCloth.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSelectCloth : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject clothesScreenScript;
    private float pointerDownY;
    private float pointerDiff;

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownY = eventData.position.y;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
     
        // Only vertical travel counts: a release within 3 units of the press is a tap, while 4
        // units is a drag and selects nothing.
        pointerDiff = Mathf.Abs(pointerDownY - eventData.position.y);
        if (pointerDiff <= 3.0f)
        {
            clothesScreenScript.GetComponent<ClothesScreenScript>().ClickCloth(gameObject.name);
        }
    }
}
