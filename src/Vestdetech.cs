/*
 * Polls PortControl each frame, showing one of two objects and colouring the label green or red
 * depending on whether the vest reports working.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using LitJson;

public class Vestdetech : MonoBehaviour {
    public GameObject ShowWhenDetech;
    public GameObject ShowNotDetech;
    public Text _Text;

	// Use this for initialization
	void Start () {
        
    }

	// Update is called once per frame

	void Update () {

        // Both objects are set every frame, so changes made elsewhere are overridden.
        if (PortControl .Instance.VestIsWorking)
        {
            _Text.color = Color.green;
            ShowWhenDetech.SetActive(true);
            ShowNotDetech.SetActive(false);
        }
        else
        {
            _Text.color = Color.red;
            ShowWhenDetech.SetActive(false);
            ShowNotDetech.SetActive(true);
        }


    }
}
