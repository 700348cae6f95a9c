/*
 * Blinks the object's renderer while isFlash is set, toggling visibility each time accumulated
 * frame time passes intervalTime, and holds it visible otherwise; ForceVestRef clears and sets
 * isFlash on hover.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;
using LitJson;           
using System.Security.Cryptography;

public class AutoFlash : MonoBehaviour
{
    [Range(0.1f, 1)]
    public float intervalTime;
    [HideInInspector]
    public bool isFlash;

    Renderer render;

    float time;

    void Start()
    {
        render = GetComponent<Renderer>();
        isFlash = true;
        
    }
    
    void Update()
    {

        if (isFlash)
        {
            time += Time.deltaTime;

            if (time > intervalTime)
            {
                render.enabled = !render.enabled;

                time = 0;
            }

        }
        else
        {
            // Resetting the timer makes blinking restart with a full interval.
            time = 0;
            render.enabled = true;
        }


    }
}
