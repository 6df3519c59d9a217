using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds one game's scene, then plays the mouse commands read from standard input,
/// one a line, doing the engine's part.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Contains("--eat-pill"))
        {
            // As the game that feeds the pill does.
            PlayerPrefs.SetString("isEatPill", "true");
        }
        if (args.Length == 0 || !Scenes.Build(args[0]))
        {
            System.Console.Error.WriteLine("usage: example prepare-gift|look-after-baby|parkour [--eat-pill] < moves.txt");
            return 1;
        }
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
        return 0;
    }
}

/// <summary>
/// The input commands, in world units as the camera at the origin shows them (x -9.6..9.6,
/// y -5.4..5.4; 100 screen pixels a unit).
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        Engine.Output("> " + line.Trim());
        float[] n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        switch (words[0])
        {
            case "click":
                Press(n[0], n[1]);
                Release();
                break;
            case "drag":
                Press(n[0], n[1]);
                for (int i = 1; i <= 10; i++)
                {
                    MoveTo(n[0] + (n[2] - n[0]) * i / 10, n[1] + (n[3] - n[1]) * i / 10);
                    Engine.Frame();
                }
                Engine.Frame();
                Release();
                break;
            case "wait":
                Engine.Run(n[0]);
                break;
            case "dump":
                Dump();
                break;
            case "replay":
                // As the replay popup's button, which calls Manager_Parkour.ReplayGame.
                Button button = Engine.FindAll<Button>().FirstOrDefault();
                if (button == null)
                {
                    Engine.Output("no button is shown");
                    return;
                }
                button.onClick.Invoke();
                Engine.Frame();
                break;
            default:
                Engine.Output("unknown command: " + line.Trim());
                break;
        }
    }

    static void MoveTo(float x, float y)
    {
        Input.mousePosition = new Vector3(x * Camera.PixelsPerUnit + Camera.Width / 2, y * Camera.PixelsPerUnit + Camera.Height / 2, 0);
    }

    static void Press(float x, float y)
    {
        MoveTo(x, y);
        Input.held = true;
        Engine.Frame();
    }

    static void Release()
    {
        Input.held = false;
        Engine.Frame();
    }

    /// <summary>Each active object: name, tag and position; and each Text's text.</summary>
    static void Dump()
    {
        foreach (Transform t in Engine.FindAll<Transform>())
        {
            Text text = t.GetComponent<Text>();
            Engine.Output("  " + t.name + " [" + t.tag + "] " + t.position + (text != null ? " text \"" + text.text + "\"" : ""));
        }
    }
}
