/*
 * On a left-click, casts a ray from the main camera through the cursor and impacts the first vest
 * point hit.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;

public class RayToPoint : MonoBehaviour {
    Ray ray;
    RaycastHit hit;

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame

    void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {

                // Only the hit collider's own object is searched, so a ForceVestRef on a parent is
                // not found.
                ForceVestRef vestRef = hit.collider.gameObject.GetComponent<ForceVestRef>();
                if (vestRef != null)
                {
                    vestRef.OnImpacted();
                }
            }
        }
    }
}
