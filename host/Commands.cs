using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The typed commands, positions in world units: down X Y, move X Y, up, tap X Y (a press frame,
/// then a release frame), key escape, wait N (frames), show NAME, quit. Each input runs one frame.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command; false once the run is over.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "down": Frame(Point(words), true); break;
            case "move": Frame(Point(words), Input.GetMouseButton(0)); break;
            case "up": Frame(Input.mousePosition, false); break;
            case "tap": Frame(Point(words), true); Frame(Input.mousePosition, false); break;
            case "key": Input.Press(Enum.Parse<KeyCode>(words[1], true)); Engine.Frame(); break;
            case "wait": for (int i = int.Parse(words[1]); i > 0 && !Application.quitRequested; i--) Engine.Frame(); break;
            case "show": Show(words[1]); break;
            case "quit": return false;
            case null: break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return !Application.quitRequested;
    }

    static Vector3 Point(string[] words) =>
        Camera.main.WorldToScreenPoint(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));

    static void Frame(Vector3 screenPosition, bool held)
    {
        Input.Set(screenPosition, held);
        Engine.Frame();
    }

    /// <summary>The named object's active subtree: name, world position, sprite and alpha.</summary>
    static void Show(string name)
    {
        GameObject target = GameObject.Find(name) ?? Engine.All.FirstOrDefault(g => g.name == name);
        if (target == null)
            Console.WriteLine(name + ": no such object");
        else if (!target.activeInHierarchy)
            Console.WriteLine(name + ": inactive");
        else
            Show(target.transform, "");
    }

    static void Show(Transform t, string indent)
    {
        SpriteRenderer r = t.GetComponent<SpriteRenderer>();
        Console.WriteLine(indent + t.name + " " + (Vector2)t.position + (r == null ? "" : $" {(!r.enabled ? "(off)" : r.sprite == null ? "-" : r.sprite.name)} {r.color.a:0.##}"));
        foreach (Transform child in t)
            if (child.gameObject.activeSelf)
                Show(child, indent + "  ");
    }
}
