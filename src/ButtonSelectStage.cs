/*
 * Reports a tap on this stage button, by its object name, to StageScreenScript.clickStage.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSelectStage : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject stageScreenScript;
    private float pointerDownX;
    private float pointerDiff;

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownX = eventData.position.x;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pointerDiff = Mathf.Abs(pointerDownX - eventData.position.x);
        // Vertical travel is ignored; a release up to 7 units sideways from the press selects the
        // stage.
        if (pointerDiff <= 7.0f)
        {
            stageScreenScript.GetComponent<StageScreenScript>().clickStage(gameObject.name);
        }
    }
}
