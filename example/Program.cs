// The start: does the engine's part for the game in src/. It registers the two scenes, loads the
// menu, then plays one action a line from standard input and after each prints one line of what
// the screen shows. A frame is 1/60 s.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each input line goes through Act, which sets the stub's Input fields or calls straight into a
/// scene object, then advances whole frames through Frames. Screen reads back only the components
/// of active objects once the action is done. Frames resets the per-frame input: a release and a
/// pressed key last exactly one frame. A held mouse and the touch count stay set until Lift clears
/// them and runs one more frame. Open must come first, since every action looks its objects up in
/// the loaded scene.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Open();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Act(line);
            Console.WriteLine(Screen());
        }
    }

    public static void Open()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    public static void Act(string line)
    {
        // RemoveEmptyEntries lets repeated spaces through. A blank line yields no words, so
        // FirstOrDefault gives null and the default branch reports the line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "frames":
                // "frames 60" advances one second of game time with no input. A missing or
                // non-numeric count throws from int.Parse, which nothing catches, so the loop in
                // Main ends.
                Frames(int.Parse(words[1]));
                break;
            case "hold":
                // Only the x coordinate comes from the line; y and z stay 0. "hold 120 30" keeps
                // the pointer down for 30 frames, then Lift releases it in a 31st frame.
                Input.mousePosition = new Vector3(float.Parse(words[1]), 0, 0);
                Input.mouseHeld = true;
                Input.touchCount = 1;
                Frames(int.Parse(words[2]));
                Lift();
                break;
            case "drag":
                // The slider is found by object name, so words[1] is an owner prefix as Scenes
                // builds them, such as CharacterSelScroll. A name with no active match falls to
                // the default branch.
                Slider joystick = GameObject.Find(words[1] + ".joystick")?.GetComponent<Slider>();
                if (joystick == null)
                {
                    goto default;
                }
                Input.touchCount = 1;
                // The value is written again before every frame, so a script that moves the slider
                // meanwhile is overridden. "drag FirstTrailSelected 0.8 10" pushes 0.8 for ten
                // frames, then releases.
                for (int i = 0; i < int.Parse(words[3]); i++)
                {
                    joystick.value = float.Parse(words[2]);
                    Frames(1);
                }
                Lift();
                break;
            case "tap":
                // The type name comes before the first dot and the method name after the last dot.
                // The type is looked up by full name in the assembly holding GameController, and
                // GetMethod finds only public methods.
                string[] target = words[1].Split('.');
                Type type = typeof(GameController).Assembly.GetType(target[0]);
                Object component = type == null ? null : Object.FindObjectOfType(type);
                MethodInfo method = type?.GetMethod(target.Last());
                if (component == null || method == null)
                {
                    goto default;
                }
                // Every word after the target becomes an int argument. If the count or the types
                // do not match the method, Invoke throws.
                method.Invoke(component, words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
                Frames(1);
                break;
            case "touch":
                // "touch ScoreArea 3" delivers three contacts before a single frame runs; without
                // a count there is one contact.
                for (int i = 0; i < (words.Length > 2 ? int.Parse(words[2]) : 1); i++)
                {
                    Touch(words[1]);
                }
                Frames(1);
                break;
            case "key":
                // Enum.Parse takes a name such as Escape or its number, and throws on anything
                // else. Frames clears the key again after this one frame.
                Input.keyDown = Enum.Parse<KeyCode>(words[1]);
                Frames(1);
                break;
            default:
                Console.Error.WriteLine("unknown action: " + line);
                break;
        }
    }

    /// <summary>
    /// Texts, bars and sprites of the active objects as name=value, then the open panels.
    /// </summary>
    public static string Screen()
    {
        // A component of a type the switch does not list gives null and is dropped. Label text has
        // its whitespace collapsed, so a multi-line text stays on the one output line. An Image
        // shows its sprite's name, or its fill when it has no sprite. A SpriteRenderer is hidden
        // when it has no sprite or its alpha is 0.
        string[] shown = Object.FindObjectsOfType<Component>().Select(component => component switch
        {
            TMP_Text label when label.text != null => string.Join(" ", label.text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)),
            Slider slider => slider.value.ToString("0.00"),
            Scrollbar scrollbar => scrollbar.value.ToString("0.000"),
            Image image => image.sprite?.name ?? image.fillAmount.ToString("0.00"),
            SpriteRenderer renderer when renderer.sprite != null && renderer.color.a > 0 => renderer.sprite.name,
            _ => null
        } is string value ? component.name + "=" + value : null).Where(s => s != null).ToArray();
        // Every object has a Transform, so reading names off Transforms lists each active object
        // ending in Panel exactly once.
        string[] panels = Object.FindObjectsOfType<Transform>().Select(t => t.name).Where(n => n.EndsWith("Panel")).ToArray();
        return string.Join("; ", shown) + "; open: " + string.Join(" ", panels);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // The step is fixed so runs repeat exactly: 60 frames are one second of game time.
            Time.deltaTime = 1 / 60f;
            Engine.Frame();
            // These are cleared after the frame, so a release or a key press is seen by the
            // Updates of exactly one frame.
            Input.mouseReleased = false;
            Input.keyDown = KeyCode.None;
        }
    }

    static void Lift()
    {
        Input.mouseHeld = false;
        // The release is set for the single frame run below; Frames then clears it.
        Input.mouseReleased = true;
        Input.touchCount = 0;
        Frames(1);
    }

    /// <summary>
    /// A contact of the player, or of the diamond with the bottom collider: both sides are told.
    /// </summary>
    static void Touch(string tag)
    {
        GameObject other = GameObject.FindWithTag(tag);
        // The diamond's bottom collider is paired with the diamond; every other tag is paired with
        // the player.
        GameObject self = GameObject.FindWithTag(tag == "CollectiblesCollider" ? "Collectibles" : "Player");
        if (self == null || other == null)
        {
            return;
        }
        if (tag == "Platform")
        {
            // A platform counts as a collision rather than a trigger, and only the player's side
            // is told.
            self.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
            return;
        }
        self.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
        // Each side gets the other's Collider2D. Scenes gives every tagged object one, so the
        // argument is not null there.
        other.SendMessage("OnTriggerEnter2D", self.GetComponent<Collider2D>());
        if (tag == "ScoreArea")
        {
            // For the score area, the player enters and leaves within the same call, so the
            // contact is over before the next frame.
            self.SendMessage("OnTriggerExit2D", other.GetComponent<Collider2D>());
        }
    }
}
