/*
 * Opens a serial port at startup and writes one text line per vibration command, built from enum
 * names plus a duration byte or a mode name; writes are dropped while the port is closed.
 * UUIDToserver sends "uuid", reads the reply line, queries the server with it, and passes the JSON
 * "msg" to one of two events chosen by "result".
 */
using UnityEngine;
using System;
using System.IO.Ports;
using System.Net.Http;
using LitJson;

/// <summary>
/// The serial link to the vest, a text line per command, and the check of its UUID with the server.
/// </summary>
public class PortControl : MonoBehaviour
{
    public enum VibrateOn { lUp, lMid, lDown, lBack, rUp, rMid, rDown, rBack }
    public enum MultiPointTypeMode { allStimulate }
    public enum StereotypedMode { tap, knock, hit }

    public static PortControl Instance;

    public string portName;
    public string serverUrl;

    public event Action<string> OnUUIDIsTrue;
    public event Action<string> OnUUIDIsFalse;
    public event Action<string, string> OnUuidFail;

    SerialPort port;

    public bool VestIsWorking { get { return port != null && port.IsOpen; } }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        try
        {
            // The one-second ReadTimeout bounds the ReadLine in UUIDToserver; a timeout throws and
            // ends in OnUuidFail.
            port = new SerialPort(portName) { ReadTimeout = 1000 };
            port.Open();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public void Vibration(VibrateOn position, byte durationTime)
    {
        // For example, (lUp, 20) writes "lUp 20".
        Send(position + " " + durationTime);
    }

    public void Vibration(VibrateOn position, StereotypedMode mode)
    {
        Send(position + " " + mode);
    }

    public void Vibration(MultiPointTypeMode mode)
    {
        Send(mode.ToString());
    }

    void Send(string line)
    {
        if (VestIsWorking)
        {
            port.WriteLine(line);
        }
    }

    /// <summary>
    /// Asks the server about the vest's UUID; a failure raises OnUuidFail with the uuid read so far.
    /// </summary>
    public void UUIDToserver()
    {
        // Declared outside the try so the catch can report it; it stays empty if the write or the
        // read throws.
        string uuid = string.Empty;
        try
        {
            port.WriteLine("uuid");
            uuid = port.ReadLine().Trim();
            using HttpClient client = new HttpClient();
            JsonData reply = JsonMapper.ToObject(client.GetStringAsync(serverUrl + "?uuid=" + uuid).GetAwaiter().GetResult());
            // A missing or non-bool "result" throws and also ends in OnUuidFail.
            Action<string> handler = (bool)reply["result"] ? OnUUIDIsTrue : OnUUIDIsFalse;
            handler?.Invoke((string)reply["msg"]);
        }
        catch (Exception e)
        {
            OnUuidFail?.Invoke(e.Message, uuid);
        }
    }
}
