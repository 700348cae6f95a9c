// Plays the engine's part: builds the scene, then runs frames on commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Arguments: the vest's serial port and the UUID server's URL.
    /// </summary>
    public static void Main(string[] args)
    {
        // Makes float parsing and printing use a dot whatever the machine's locale, so commands
        // such as "wait 0.6" parse and scales print as "1.04".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PortControl port = new GameObject("PortControl").AddComponent<PortControl>();
        port.portName = args[0];
        port.serverUrl = args[1];
        new GameObject("Camera").AddComponent<RayToPoint>();
        GameObject vest = new GameObject("Vest");
        ShakeMode shakeMode = vest.AddComponent<ShakeMode>();
        vest.AddComponent<AutoRotate>().speed = 2;
        foreach (PortControl.VibrateOn on in Enum.GetValues<PortControl.VibrateOn>())
        {
            int i = (int)on;
            GameObject spot = new GameObject(on.ToString());
            spot.transform.SetParent(vest.transform);
            // Indices 0 to 3 form a column at x = -1 and the rest sit at x = 1, with y falling by
            // one per index from 1; index 5, for example, lands at (1, 0, 10). With the stub
            // camera, "point x y" reaches the spot whose circle of radius 0.5 holds (x, y).
            spot.transform.position = new Vector3(i < 4 ? -1 : 1, 1 - i % 4, 10);
            spot.AddComponent<Renderer>();
            spot.AddComponent<SphereCollider>().radius = 0.5f;
            spot.AddComponent<AutoFlash>().intervalTime = 0.5f;
            AutoShake shake = spot.AddComponent<AutoShake>();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The fields are non-public, so they are set by reflection; if AutoShake has no field
            // of that name, GetField returns null and SetValue throws. The curve rises from 1 to
            // 1.3 at time 0.15 and falls back to 1 at 0.3.
            typeof(AutoShake).GetField("animationCurve", flags).SetValue(shake, new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.15f, 1.3f), new Keyframe(0.3f, 1)));
            typeof(AutoShake).GetField("speed", flags).SetValue(shake, 1f);
            // Modes cycle by index modulo 3: index 4 gets mode 1 and index 5 gets mode 2.
            spot.AddComponent<ForceVestRef>().forceType = new ForceData { impactPosition = on, vibrantMode = (PortControl.StereotypedMode)(i % 3) };
        }
        Vestdetech status = new GameObject("Status").AddComponent<Vestdetech>();
        status.ShowWhenDetech = new GameObject("working");
        status.ShowNotDetech = new GameObject("not working");
        status._Text = status.gameObject.AddComponent<Text>();
        // This frame runs before any input is read, so every behaviour has had Start before the
        // first command; its state is not printed.
        Scene.Frame(0.02f);

        GameObject pointed = null;
        PointerEventData data = new PointerEventData();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Appending two zeros keeps words[1] and words[2] present for bare commands such as
            // "press"; a word that is not a number leaves x or y at 0.
            string[] words = (line + " 0 0").Split(' ');
            float.TryParse(words[1], out float x);
            float.TryParse(words[2], out float y);
            int frames = 1;
            switch (words[0])
            {
                case "click": Input.mousePosition = new Vector3(x, y, 0); Input.mouseButtonDown = true; break;
                case "scroll": Input.scrollWheel = x; break;
                // Drops the seven characters of "button ", so a label keeps its inner spaces, as
                // in "Right side Shake".
                case "button": GUILayout.pressed = line.Substring(7); break;
                case "turns": shakeMode.TakeTurnsShake(x); break;
                case "random": shakeMode.TakeRangShake(); break;
                // Turns seconds into 0.02-second frames: 0.6 gives 30 frames, and "wait 0" runs
                // none but still prints a line. Rounding keeps a float quotient just under 30 from
                // losing a frame.
                case "wait": frames = (int)Math.Round(x / 0.02f); break;
                case "press": pointed?.GetComponent<IPointerClickHandler>()?.OnPointerClick(data); break;
                case "point":
                    Input.mousePosition = new Vector3(x, y, 0);
                    GameObject reached = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
                    // Enter and exit fire only when the object under the pointer changes, and the
                    // exit on the old object comes first; pointing at empty space exits without
                    // entering.
                    if (reached != pointed)
                    {
                        pointed?.GetComponent<IPointerExitHandler>()?.OnPointerExit(data);
                        reached?.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(data);
                        pointed = reached;
                    }
                    break;
            }
            // Frame clears the click, scroll and button input at its end, so each such command
            // acts in exactly one frame.
            for (int f = 0; f < frames; f++)
            {
                Scene.Frame(0.02f);
            }
            Color c = status._Text.color;
            // Prints one line per command. Each spot appears as name:shown or name:hidden with its
            // x scale to two decimals, followed by the vest's y turn, the status colour (green,
            // red or blank), whether the working object is active, and the last TextArea text.
            Console.WriteLine(string.Join(" ", vest.transform.GetComponentsInChildren<Renderer>().Select(r => r + (r.enabled ? ":shown:" : ":hidden:")
                + r.transform.localScale.x.ToString("0.00"))) + " | turn " + vest.transform.eulerAngles.y + " | status "
                + (c.g > 0 ? "green " : c.r > 0 ? "red " : "") + (status.ShowWhenDetech.activeSelf ? "working" : "not working") + " | text " + GUI.text);
        }
    }
}
