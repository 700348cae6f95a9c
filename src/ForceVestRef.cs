/*
 * Marks one clickable vest point: hovering pauses its blink, and a click, a raycast hit or
 * ShakeMode plays its shake and sends its forceType vibration to PortControl.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;

public class ForceVestRef : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public ForceData forceType;

    AutoFlash flashEffectComponent;
    AutoShake shakeEffectComponent;

 

    // Use this for initialization
    void Start ()
    {
        flashEffectComponent = GetComponent<AutoFlash>();
        shakeEffectComponent = GetComponent<AutoShake>();
    }
	
    public void OnImpacted()
    {
        shakeEffectComponent.TakeShake();
      
        // Vibration is sent only when a PortControl instance exists, so the visual shake still
        // plays without one.
        if (PortControl.Instance)
        {
            PortControl.Instance.Vibration(forceType.impactPosition, forceType.vibrantMode);
        }
      
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (flashEffectComponent)
        {
            // Stopping the flash leaves the renderer shown while hovered.
            flashEffectComponent.isFlash = false;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnImpacted();

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (flashEffectComponent)
        {
            flashEffectComponent.isFlash = true;
        }
    }

}
