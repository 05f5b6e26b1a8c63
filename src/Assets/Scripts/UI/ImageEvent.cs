/*
 * Drags a UI image with the mouse by moving its parent pivot, unless load-button mode is on, in
 * which case a press opens photo loading instead. On each move the pivot is shifted by the mouse
 * delta. The image is then detached, the pivot is reset to zero and the image is reattached, so
 * the image keeps its new spot while the pivot returns to the origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PelbeLor.Library.Unity;

public class ImageEvent : MonoBehaviour {

    private float m_distance;
    private RectTransform m_rectTransform;
    private RectTransform m_pivotRectTransform;

    private Vector3 m_downPos;
    
    private float m_currentScale = 1.0f;
    private Vector3 m_preMousePos = Vector3.zero;

    private bool m_isButtonLoadActive = false;

    void Start()
    {
        m_pivotRectTransform = transform.parent.GetComponent<RectTransform>();
        m_rectTransform = transform.GetComponent<RectTransform>();
    }

    public void setButtonLoadActive(bool isActive)
    {
        m_isButtonLoadActive = isActive;
    }

    public void OnPointDown()
    {
        if (m_isButtonLoadActive)
        {
            TMonoSingleton<UIManager>.Instance.UIFriendBear.OnClickLoadPhoto();
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            m_downPos = Input.mousePosition;
        }
    }

    public void OnPointUp()
    {
        // Clearing the last position makes the next drag start fresh instead of jumping by the
        // distance moved between drags.
        m_preMousePos = Vector3.zero;
    }

    public void OnPointMove()
    {
        if (m_isButtonLoadActive)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            // A zero last position marks the first move of a drag, which only records the
            // position.
            if (m_preMousePos != Vector3.zero)
            {
                m_pivotRectTransform.localPosition += new Vector3(Input.mousePosition.x - m_preMousePos.x, Input.mousePosition.y - m_preMousePos.y, Input.mousePosition.z - m_preMousePos.z);
                // The image is moved out before the pivot reset and back in afterwards so it keeps
                // the offset it just gained.
                m_rectTransform.SetParent(m_pivotRectTransform.parent);
                m_pivotRectTransform.localPosition = new Vector3(0,0,0);
                m_rectTransform.SetParent(m_pivotRectTransform);
                TMonoSingleton<UIManager>.Instance.UIFriendBear.SetSaveButtonInteractable(true);
            }
            m_preMousePos = Input.mousePosition;
        }
    }
}
