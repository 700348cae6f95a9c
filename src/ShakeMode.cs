/*
 * Drives vest vibration test patterns for the ForceVestRef points under this object: all at once,
 * by side, one after another, or in shuffled order, from an on-screen button panel. Start caches
 * the points and subscribes to PortControl's UUID callbacks, whose responses fill the text box
 * that OnGUI draws each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System .IO;
using LitJson;
using System.Security.Cryptography;

public class ShakeMode : MonoBehaviour {

    ForceVestRef [] vestShake;
    private string str_respond=string .Empty; 
    // Use this for initialization
    void Start () {
        vestShake = GetComponentsInChildren<ForceVestRef>();
        // All three UUID outcomes overwrite the same string; the failure callback also logs the
        // uuid.
        PortControl.Instance.OnUUIDIsTrue += delegate (string respond)
        {
            str_respond = respond;

        };
        PortControl.Instance.OnUUIDIsFalse += delegate (string respond)
        {
            str_respond = respond;

        };
        
        PortControl.Instance.OnUuidFail += (respond, uuid) => {
            Debug.Log(uuid);
            str_respond = respond;
        };

	}

    public void AllShake()
    {
        PortControl.Instance.Vibration(PortControl.MultiPointTypeMode.allStimulate);
    }

    public void SideShake(bool isRightShake, bool isLeftShake,byte  durationTime)
    {
        if (isRightShake)
        {
            // Each side's four points get the same durationTime; the vest points' own shake
            // visuals are not played here.
            PortControl.Instance.Vibration(PortControl.VibrateOn.rUp, durationTime);
            PortControl.Instance.Vibration(PortControl.VibrateOn.rDown, durationTime);
            PortControl.Instance.Vibration(PortControl.VibrateOn.rMid, durationTime);
            PortControl.Instance.Vibration(PortControl.VibrateOn.rBack, durationTime);

        }
        if (isLeftShake)
        {
            PortControl.Instance.Vibration(PortControl.VibrateOn.lBack, durationTime);
            PortControl.Instance.Vibration(PortControl.VibrateOn.lDown, durationTime);
            PortControl.Instance.Vibration(PortControl.VibrateOn.lMid, durationTime);
            PortControl.Instance.Vibration(PortControl.VibrateOn.lUp, durationTime);

        }

    }

    public void TakeTurnsShake(float intervalTime)
    {
        StartCoroutine(Shake(intervalTime));
    }



    IEnumerator Shake(float nextTime)
    {
        // Points fire in GetComponentsInChildren order, nextTime seconds apart, including a wait
        // after the last one.
        for (int i = 0; i < vestShake.Length; i++)
        {
           
            vestShake[i].OnImpacted();

                yield return new WaitForSeconds(nextTime);
        }

    }

    public void TakeRangShake()
    {
       
            StartCoroutine(RangShake());
      
    }
    IEnumerator RangShake()
    {
        List<int> shaken = new List<int>();

        // i counts only successful picks, so each index fires exactly once in random order; a
        // repeated draw retries at once without waiting, and an empty array ends immediately.
        for (int i = 0; i < vestShake.Length;)
        {
            // Random.Range with ints excludes the upper bound, so indices stay in range.
            int number = UnityEngine.Random.Range(0, vestShake.Length);


            if (!shaken.Contains(number))
            {
                shaken.Add(number);
                vestShake[number].OnImpacted();

                Debug.Log(vestShake[number]);
                i++;

                yield return new WaitForSeconds(0.2f);

            }
           
        }
            
    }
    void OnGUI()
    {
        if (GUILayout.Button("ALL Shake"))
        {
            this.AllShake();
        }

        if (GUILayout.Button("Right side Shake"))
        {
            this.SideShake(true, false, 10);

        }
        if (GUILayout.Button("Left side Shake"))
        {
            this.SideShake(false, true, 10);

        }
        if (GUILayout.Button("Vest UUID"))
        {
            
            // Clearing first leaves the box empty until a callback answers.
            str_respond = string.Empty;
            PortControl.Instance.UUIDToserver();
        }
        GUI.TextArea(new Rect(10, 270, 300, 100), str_respond);
    }
}
