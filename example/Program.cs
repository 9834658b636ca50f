// The host's part: starts the game's scripts on the engine stand-in, runs its frames and takes the
// player's input as typed commands, one a line; after each it writes the screen lines it caused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Takes the switch code from the first argument, or "1" without one. It then reads commands
    /// until input ends and prints a command's lines only when it caused some.
    /// </summary>
    public static void Main(string[] args)
    {
        Console.WriteLine(string.Join("\n", Start(args.Length > 0 ? args[0] : "1")));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var lines = Do(line);
            if (lines.Count > 0) Console.WriteLine(string.Join("\n", lines));
        }
    }

    // Opens the first scene; code is the switch code the platform answers with.
    public static List<string> Start(string code)
    {
        Engine.Lines.Clear();
        AndroidJavaObject.code = code;
        // Builders must be registered before the load. LoadScene only marks the scene as pending,
        // and the Frame below builds and wakes it.
        Scenes.Register();
        SceneManager.LoadScene("anquan");
        Engine.Frame();
        return Engine.Lines.ToList();
    }

    /// <summary>
    /// Runs one command and returns only the lines it caused. Input is set before the frames that
    /// use it, because Engine.Frame clears it at the end of each frame.
    /// </summary>
    public static List<string> Do(string command)
    {
        Engine.Lines.Clear();
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "";
        // A missing word parses "" and throws FormatException, so "wait" alone or "touch 5" falls
        // to the usage line below.
        float N(int i) => float.Parse(i < words.Length ? words[i] : "", CultureInfo.InvariantCulture);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "click":
                    // A name with no shown button answers at once and runs no frame.
                    if (!Engine.Click(name)) return new List<string> { "no button " + name + " shown" };
                    Engine.Frame();
                    break;
                case "wait":
                    // Each frame uses 0.02 s. "wait 0.1" runs five frames and leaves t near zero,
                    // and the 0.001 margin keeps float drift from adding a sixth.
                    for (float t = N(1); t > 0.001f; t -= Engine.frame) Engine.Frame();
                    break;
                case "drag":
                    Input.Set(true, false, false, N(1));
                    Engine.Frame();
                    break;
                case "hold":
                    // "hold 0.1" gives 5 frames, the first pressing and the last releasing; Max
                    // keeps at least one frame.
                    int frames = Math.Max(1, (int)Math.Round(N(1) / Engine.frame));
                    for (int i = 0; i < frames; i++)
                    {
                        // A one-frame hold is pressed and released in the same frame.
                        Input.Set(true, i == 0, i == frames - 1, 0);
                        Engine.Frame();
                    }
                    break;
                case "touch":
                    Input.Set(false, false, false, 0, new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(N(1), N(2)) });
                    Engine.Frame();
                    break;
                case "pinch":
                    float d = N(1);
                    var still = new Touch { phase = TouchPhase.Moved };
                    // The first touch stays still while the second begins at x 200 and then moves
                    // d further, so the distance between them grows by d, or shrinks when d is
                    // negative.
                    Input.Set(false, false, false, 0, still, new Touch { phase = TouchPhase.Began, position = new Vector2(200, 0) });
                    Engine.Frame();
                    Input.Set(false, false, false, 0, still, new Touch { phase = TouchPhase.Moved, position = new Vector2(200 + d, 0), deltaPosition = new Vector2(d, 0) });
                    Engine.Frame();
                    break;
                case "look":
                    Engine.Write(Scenes.Look());
                    break;
                default:
                    // An empty or unknown command gets the same usage line as a bad number.
                    throw new FormatException();
            }
        }
        catch (FormatException)
        {
            return new List<string> { "commands: click NAME, wait SECONDS, drag DX, hold SECONDS, touch DX DY, pinch D, look" };
        }
        return Engine.Lines.ToList();
    }
}
