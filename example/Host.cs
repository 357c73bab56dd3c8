// The host: does the engine's part for the scripts in src/. It builds the scenes (Scenes.cs), runs
// the frames and takes the player's commands, one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using ZenFulcrum.Track;

public static partial class Host
{
    public static void Main()
    {
        // Start must come first: it registers the scene builders and runs the frame that builds
        // Splash.
        Start();
        // Quitting is checked before each read, so once Application.Quit sets it the loop ends
        // without waiting for another line; end of input ends it too.
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null) Do(line);
    }

    public static void Start()
    {
        // Scenes must be registered before the first frame, because Engine.Frame calls the builder
        // stored under the pending name when that frame ends.
        Engine.Register("Splash", SplashScene);
        Engine.Register("MainMenu", MainMenuScene);
        Engine.Register("Vehicleselect", VehicleselectScene);
        Engine.Register("LevelSelection", LevelSelectionScene);
        Engine.Register("Level", LevelScene);
        SceneManager.LoadScene("Splash");
        // LoadScene only marks Splash as pending; this frame builds it at its end, and its
        // behaviours get Start on the next frame.
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // Runs of spaces are dropped, so a blank line gives no words and FirstOrDefault gives
        // null, which the null case ignores.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument (w[1] out of range), a number that does not parse, an unknown key
        // name or a failing handler is printed as type and message, and the loop goes on.
        try
        {
            switch (w.FirstOrDefault())
            {
                case "wait":
                    // Each frame is one 0.02 s step, so wait 1.5 runs 75 frames. The count ignores
                    // the time scale, so while it is 0 the frames still run but scaled time stands
                    // still.
                    for (int i = (int)Math.Round(Number(w[1]) / 0.02); i > 0; i--) Engine.Frame();
                    break;
                case "click": Click(w[1]); Settle(); break;
                case "slide": Slide(w[1], Number(w[2])); Settle(); break;
                // The key is only queued; the frame that Settle runs is the one in which
                // Input.GetKeyDown sees it.
                case "key": Engine.Press(Enum.Parse<KeyCode>(w[1])); Settle(); break;
                case "enter": Enter(w[1]); Settle(); break;
                case "show": Show(); break;
                case "prefs":
                    if (File.Exists("PlayerPrefs.txt")) Console.Write(File.ReadAllText("PlayerPrefs.txt"));
                    break;
                case null: break;
                default:
                    Console.WriteLine("commands: wait S, click NAME, slide NAME V, key Escape, enter NAME, show, prefs");
                    break;
            }
        }
        catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
    }

    // The frame after an action; when it loads a scene, one more so that the new scene starts.
    static void Settle()
    {
        string scene = SceneManager.GetActiveScene().name;
        Engine.Frame();
        // The load is applied at the end of the frame above, so a changed name means the new scene
        // was just built and its behaviours still need their Start frame. A reload of the same
        // scene keeps the name and gets no second frame here.
        if (SceneManager.GetActiveScene().name != scene) Engine.Frame();
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Unity answers a tap only on an active, interactable button.
    static void Click(string name)
    {
        Button b = GameObject.Find(name)?.GetComponent<Button>();
        // Null when no object has that name or the object carries no Button.
        if (b == null) Console.WriteLine("no active button " + name);
        else if (!b.interactable) Console.WriteLine(name + " is not interactable");
        else b.onClick.Invoke();
    }

    // Drags the slider to the value and lets go.
    static void Slide(string name, float value)
    {
        Slider s = GameObject.Find(name)?.GetComponent<Slider>();
        if (s == null) { Console.WriteLine("no active slider " + name); return; }
        // The Slider clamps the value, so slide Throttle 15 gives 10, the throttle's maximum set
        // in Scenes.cs.
        s.value = value;
        // Only sliders given a PointerUp, such as TrackChangeSlider, do anything more on release;
        // the others just keep the new value.
        s.GetComponent<PointerUp>()?.action();
    }

    static void Enter(string name)
    {
        GameObject trigger = GameObject.Find(name);
        Collider c = trigger?.GetComponent<Collider>();
        // !GameManager.Player uses Unity's object truth test. Child 0 of the player is the Cart,
        // which carries the BoxCollider and the Player tag in LevelPrefab.
        if (c == null || !c.enabled || !GameManager.Player) Console.WriteLine("no trigger " + name + " to touch");
        else Engine.Contact(trigger, GameManager.Player.transform.GetChild(0).GetComponent<Collider>());
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + (AudioListener.pause ? ", sound off" : ", sound on") + ", time scale " + Time.timeScale);
        foreach (GameObject g in SceneManager.GetActiveScene().GetRootGameObjects()) Show(g, "  ");
    }

    static void Show(GameObject g, string indent)
    {
        // An inactive object hides its whole subtree, just as Engine.Tree skips it for Start and
        // Update.
        if (!g.activeSelf) return;
        // Components that Describe has nothing to say about give null and are dropped, so an
        // object with none prints its name alone.
        string[] parts = g.GetComponents<Component>().Select(Describe).Where(s => s != null).ToArray();
        Console.WriteLine(indent + g.name + (parts.Length > 0 ? ": " + string.Join(", ", parts) : ""));
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, indent + "  ");
    }

    /// <summary>
    /// The first matching case wins, so the disabled-Behaviour case only covers types not named
    /// above: a disabled Text still shows its text. For Animation only the first enabled state is
    /// listed, and with none the component is left out.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => "\"" + t.text + "\"",
        Image i => "image " + (i.overrideSprite ?? i.sprite)?.name + (i.enabled ? "" : " (hidden)")
            + (i.rectTransform.sizeDelta.x != 0 ? " width " + i.rectTransform.sizeDelta.x.ToString("0.0") : ""),
        Button b => b.interactable ? "button" : "button (not interactable)",
        Slider s => "slider " + s.value,
        Animator a => "animator " + (a.enabled ? "on" : "off") + (a.GetBool("Open") ? ", open" : ""),
        Animation a => a.Cast<AnimationState>().Where(s => s.enabled).Select(s => "playing " + s.name + " at speed " + s.speed).FirstOrDefault(),
        AudioSource a => "audio " + a.clip?.name + (a.isPlaying ? " playing" : "") + " at volume " + a.volume,
        Rigidbody r => "speed " + r.velocity.magnitude + " at " + r.transform.position,
        TrackCart t => (t.enabled ? "on " : "derailed at ") + t.CurrentTrack.name,
        AutoCam a => "camera on " + a.Target?.name + (a.enabled ? "" : " (AutoCam disabled)"),
        AIBehave p => "at " + p.transform.position,
        Behaviour b when !b.enabled => c.GetType().Name + " disabled",
        _ => null,
    };
}

// The host's physics: the throttle's value is the speed of every car of the train.
public class Drive : MonoBehaviour
{
    public Slider throttle;

    void Update()
    {
        // With no player, for example outside a level, nothing is moved.
        if (!GameManager.Player) return;
        Transform train = GameManager.Player.transform;
        // Each frame, every child of the player that has a Rigidbody (the four cars, not the
        // On_Vehicle models) is set moving along z at the throttle's value: 6 gives velocity (0,
        // 0, 6).
        for (int i = 0; i < train.childCount; i++)
        {
            Rigidbody car = train.GetChild(i).GetComponent<Rigidbody>();
            if (car != null) car.velocity = new Vector3(0, 0, throttle.value);
        }
    }
}

// What a slider does when the finger lets go of it (an event trigger in Unity).
public class PointerUp : MonoBehaviour
{
    /// <summary>
    /// Set by the scene builder; Host.Slide calls it after setting the slider's value.
    /// </summary>
    public Action action;
}
