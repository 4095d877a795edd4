/*
 * Turns presses of an alert's yes, no and cancel buttons into one OnClicked event that carries a
 * RESPONSE value, so a single subscriber can tell the three apart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAlertPanel : MonoBehaviour
{
    public enum RESPONSE
    {
        YES,
        NO,
        CANCEL,
    };

    public Text bodyText;
    public Button yesButton;
    public Button noButton;
    public Button cancelButton;

    // 클릭했을 때 호출할 콜백함수 이벤트
    // 클릭 후에 hide되기 때문에, 콜백함수를 받아옴
    public event Action<RESPONSE> OnClicked = (obj) => {};

    public void OnClickedYes()
    {
        // OnClicked starts with an empty handler, so raising it with no subscriber does not throw.
        OnClicked(RESPONSE.YES);
    }

    public void OnClickedNo()
    {
        OnClicked(RESPONSE.NO);
    }

    public void OnClickCancel()
    {
        OnClicked(RESPONSE.CANCEL);
    }
}
