// The start: plays the engine's part. It loads the menu scene, then reads one input a line from
// standard input, and saves PlayerPrefs so a second run remembers.
//   frames N                    run N frames
//   press BUTTON [VALUE]        a button down in the next frame, with VALUE also that axis
//   axis NAME VALUE             an axis held from the next frame on
//   touch PHASE X Y             a touch in the next frame
//   click OBJECT                a pointer click on the object
//   event OBJECT MESSAGE [INT]  an animation event on the object
//   collide OBJECT OTHER        OnCollisionEnter2D on the object, hit by the other
//   # ...                       printed as it is
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.SceneBuilder = Scenes.Build;
        PlayerPrefs.Load("playerprefs.txt");
        Host.LoadLevel(Scenes.Menu);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line.StartsWith("#"))
            {
                Console.WriteLine(line);
                continue;
            }
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ');
            switch (words[0])
            {
                case "frames": Host.Frames(int.Parse(words[1])); break;
                case "press": Host.Press(words[1], words.Length > 2 ? Number(words[2]) : 1f); break;
                case "axis": Host.Hold(words[1], Number(words[2])); break;
                case "touch": Host.Touch((TouchPhase)Enum.Parse(typeof(TouchPhase), words[1]), Number(words[2]), Number(words[3])); break;
                case "click": Act(line.Substring(6), Host.Click); break;
                case "event": Act(words[1], go => go.SendMessage(words[2], words.Length > 3 ? (object)int.Parse(words[3]) : null)); break;
                case "collide": Act(words[1], go => Act(words[2], other => Host.Collide(go, other))); break;
                default: Console.WriteLine("Unknown input: " + line); break;
            }
        }
        PlayerPrefs.Save();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Act(string name, Action<GameObject> act)
    {
        GameObject go = Host.Named(name);
        if (go == null) Console.WriteLine("No object named " + name);
        else act(go);
    }
}
