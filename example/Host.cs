using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part of the player: steps frames and turns typed lines into input. Each line is one
/// command; what happens is printed by the engine as it happens.
/// </summary>
public static class Host
{
    #region variables
    public const float FRAME_TIME = 0.02f;
    #endregion
    #region public methods
    /// <summary>Registers the scenes and launches: scene 0 loads.</summary>
    public static void Start()
    {
        Scenes.RegisterAll();
        Engine.Relaunch();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(FRAME_TIME);
    }

    public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / FRAME_TIME)); }

    /// <summary>Runs one typed line; false for quit.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click": Click(rest); break;
            case "down": Pointer(At(words), TouchPhase.Began); Input.PressMouse(); Frames(1); break;
            case "drag": Pointer(At(words), TouchPhase.Moved); Frames(1); break;
            case "up": Pointer(Input.mousePosition, TouchPhase.Ended); Input.ReleaseMouse(); Frames(1); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Frames(1); break;
            case "wait": Wait(Number(words[1])); break;
            case "car": MoveCar(words); break;
            case "type": Type(rest); break;
            case "show": Show(rest); break;
            case "restart": Engine.Relaunch(); Frames(1); break;
            case "quit": return false;
            default: Engine.Say("unknown command: " + words[0]); break;
        }
        return !Application.QuitRequested;
    }

    /// <summary>Presses and releases the pointer on the named active object.</summary>
    public static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        GameObject uiCamera = GameObject.Find("UICamera");
        if (target == null || uiCamera == null)
        {
            Engine.Say("nothing to click named " + name);
            return;
        }
        Input.mousePosition = uiCamera.camera.WorldToScreenPoint(target.transform.position);
        Input.PressMouse();
        Frames(1);
        Input.ReleaseMouse();
        Frames(1);
    }

    /// <summary>The player's car moved there and stopped, as driving would, facing yaw degrees.</summary>
    public static void MoveCar(Vector3 position, float yaw)
    {
        GameObject car = GameObject.Find("Car");
        if (car == null || car.GetComponent<MainCarScript>().MyCar == null)
        {
            Engine.Say("no car here");
            return;
        }
        GameObject myCar = car.GetComponent<MainCarScript>().MyCar;
        myCar.transform.position = position;
        myCar.transform.eulerAngles = new Vector3(0f, yaw, 0f);
        myCar.rigidbody.velocity = Vector3.zero;
        Frames(1);
    }
    #endregion
    #region private methods
    private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>The pointer of a touch screen: the touch and the mouse it stands for.</summary>
    private static void Pointer(Vector3 position, TouchPhase phase)
    {
        Input.mousePosition = position;
        Input.touches = new[] { new Touch { position = position, phase = phase } };
    }

    private static Vector3 At(string[] words) { return new Vector3(Number(words[1]), Number(words[2]), 0f); }

    private static void MoveCar(string[] words)
    {
        MoveCar(new Vector3(Number(words[1]), Number(words[2]), Number(words[3])), words.Length > 4 ? Number(words[4]) : 0f);
    }

    /// <summary>Types into the enabled text input of the screen (the licence plate).</summary>
    private static void Type(string text)
    {
        UIInput input = UnityEngine.Object.FindObjectOfType<UIInput>();
        if (input == null || !input.enabled)
        {
            Engine.Say("no input to type into");
            return;
        }
        input.value = text;
        Frames(1);
    }

    private static void Show(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Engine.Say(name + ": not shown");
        }
        else if (target.GetComponent<UILabel>() != null)
        {
            Engine.Say(name + ": \"" + target.GetComponent<UILabel>().text + "\"");
        }
        else
        {
            Engine.Say(name + ": at " + target.transform.position + ", turned " + target.transform.eulerAngles);
        }
    }
    #endregion
}
