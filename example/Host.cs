// The host's part that Unity's player does on a phone: opens a scene and plays it from typed
// commands (click, type, drag, wait, show, quit), printing what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Forgets any earlier run, registers the scenes, opens this one and runs its first frame.</summary>
    public static void Start(string scene)
    {
        Player.Reset();
        Scenes.Register();
        Player.Open(scene);
        Player.Frame();
    }

    /// <summary>Carries out one command; false once the run ends.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        switch (words[0])
        {
            case "click" when words.Length == 2:
                Click(words[1]);
                break;
            case "type" when words.Length >= 2:
                InputField field = GameObject.Find(words[1])?.GetComponent<InputField>();
                if (field == null) Console.WriteLine("no input field " + words[1]);
                else field.text = string.Join(" ", words.Skip(2));
                break;
            case "drag" when numbers.Length == 4 && !numbers.Any(float.IsNaN):
                Drag(new Vector3(numbers[0], numbers[1], 0), new Vector3(numbers[2], numbers[3], 0));
                break;
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                Player.Run(numbers[0]);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: click NAME | type NAME TEXT | drag X1 Y1 X2 Y2 | wait SECONDS | show | quit");
                break;
        }
        return !Player.quit;
    }

    static void Click(string name)
    {
        Button button = Player.Objects.Where(o => o.name == name && o.activeInHierarchy)
            .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable);
        if (button == null)
        {
            Console.WriteLine("nothing to click at " + name);
            return;
        }
        button.onClick.Invoke();
        // The frame of the click, then the next, so that a scene it loads has run its first frame.
        Player.Frame();
        Player.Frame();
    }

    /// <summary>Pressed at the first pixel, held and moved over a few frames, released at the second.</summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Input.Feed(from, true, true, false);
        Player.Frame();
        for (int i = 1; i <= 10; i++)
        {
            Input.Feed(new Vector3(from.x + (to.x - from.x) * i / 10, from.y + (to.y - from.y) * i / 10, 0), false, true, false);
            Player.Frame();
        }
        Input.Feed(to, false, false, true);
        Player.Frame();
        Input.Feed(to, false, false, false);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject o in Player.Objects.Where(o => o.activeInHierarchy))
        {
            if (o.GetComponent<Text>() is Text text) Console.WriteLine($"text {o.name}: {text.text}");
            if (o.GetComponent<InputField>() is InputField field) Console.WriteLine($"input {o.name}: {field.text}");
            if (o.GetComponent<Button>() is Button button) Console.WriteLine($"button {o.name}" + (button.interactable ? "" : " (not interactable)"));
            if (o.GetComponent<ObstacleScript>() is ObstacleScript block) Console.WriteLine($"block at {(Vector2)o.transform.position}: {block.hitPoints} ({o.GetComponentInChildren<TextMesh>().text})");
        }
        Console.WriteLine("balls flying: " + GameObject.FindGameObjectsWithTag("Ball").Length);
    }
}
