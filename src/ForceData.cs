/*
 * Pairs a vest impact position with the vibration mode sent there.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;

[Serializable]
public struct ForceData
{
    public PortControl.VibrateOn impactPosition;
    public PortControl.StereotypedMode vibrantMode;

}
