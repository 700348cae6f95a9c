/*
 * Turns the object about the world up axis with the mouse scroll wheel, and has a coroutine that
 * drags it after the cursor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AutoRotate : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {

    [Range(0,6)]
    public float speed = 1;
    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame

    void Update () {

        if ((Input.GetAxis("Mouse ScrollWheel")) < 0)
        {
            // Each scrolled frame turns 5 degrees times speed; speed 2 gives 10 degrees, and
            // backward scroll turns the opposite way.
            transform.Rotate(Vector3.up * 5*-speed, Space.World);
        }
        if ((Input.GetAxis("Mouse ScrollWheel")) > 0)
        {
            transform.Rotate(Vector3.up * 5*speed, Space.World);
        }
    }

    IEnumerator FollowMouse()
    {
        Vector3 ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
        // The mouse is projected at the object's own screen depth, and this offset keeps the
        // grabbed point under the cursor.
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input .mousePosition .x,Input .mousePosition .y, ScreenSpace.z));
        Debug.Log("down");
        while (true)
        {
            Debug.Log(Time.deltaTime);
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
            transform.position = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            yield return 0;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }
}
