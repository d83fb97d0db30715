// The start: plays the Unity player's part. It registers and loads the scenes, runs the frame loop
// and takes one command a line from standard input (see README.md), printing Debug.Log lines as
// they come.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Sets up through Commands.Start, then passes each input line to Commands.Run until input ends
    /// or Host.quit is set; a command that answers with an empty string prints nothing.
    /// </summary>
    public static void Main()
    {
        Commands.Start();
        string line;
        // Host.quit is tested before each read, so once it is set no further line is read.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}

public static class Commands
{
    // the store's and the ad network's calls, not buttons
    static readonly string[] notButtons = { "UnlockPurchasedRoadFighter", "IAPCallBack" };

    /// <summary>
    /// The invariant culture is set first so numbers parse and print the same under any machine
    /// locale; Register must come before "load Menu", since it is what ties the name Menu to its
    /// builder.
    /// </summary>
    public static void Start()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset();
        Scenes.Register();
        Run("load Menu");
    }

    // an active object first, then any, by name or as a clone of that name
    public static GameObject Find(string name)
    {
        // A name matches itself or its instantiated copy, so "coin1" also finds "coin1(Clone)"; an
        // active match beats an inactive one, and null comes back when nothing matches.
        var all = Host.Objects.Where(o => o.name == name || o.name == name + "(Clone)").ToList();
        return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
    }

    // a player reaches active objects only; show reads any
    static GameObject Need(string name, bool active = true)
    {
        GameObject go = Find(name);
        // The ArgumentException ends the command, and Run turns its message into a "cannot ..."
        // line.
        if (go == null || (active && !go.activeInHierarchy)) throw new ArgumentException("no " + (active ? "active " : "") + "object " + name);
        return go;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // splits "NAME WITH SPACES n1 n2 ..." into the name and up to max trailing numbers
    static (string, float[]) NameAndNumbers(string rest, int max)
    {
        // Numbers come off the end only while more than one word is left, so the name never
        // becomes empty: "Life Bar 3 4" with max 2 gives ("Life Bar", [3, 4]), while "12" alone
        // gives ("12", []); inserting at index 0 keeps the written order.
        var words = rest.Split(' ').ToList();
        var numbers = new List<float>();
        while (numbers.Count < max && words.Count > 1 && float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float n))
        {
            numbers.Insert(0, n);
            words.RemoveAt(words.Count - 1);
        }
        return (string.Join(" ", words), numbers.ToArray());
    }

    public static string Run(string line)
    {
        // At most two parts keep the rest whole, spaces included; an empty line yields the verb ""
        // and the unknown command answer.
        string[] parts = line.Trim().Split(' ', 2);
        string verb = parts[0], rest = parts.Length > 1 ? parts[1] : "";
        try
        {
            switch (verb)
            {
                case "click": return Click(rest);
                case "tap": return Tap(rest);
                case "key":
                    string[] k = rest.Split(' ');
                    // "key Space 3" holds Space in keysHeld during three frames, then moves it to
                    // keysReleased and runs one more frame.
                    int frames = k.Length > 1 ? int.Parse(k[1]) : 1;
                    Host.keysHeld.Add(k[0]);
                    for (int i = 0; i < frames; i++) Host.Frame();
                    Host.keysHeld.Remove(k[0]);
                    Host.keysReleased.Add(k[0]);
                    Host.Frame();
                    return "";
                case "frames":
                    for (int i = 0; i < int.Parse(rest); i++) Host.Frame();
                    return "";
                case "place":
                    var (name, n) = NameAndNumbers(rest, 4);
                    GameObject body = Need(name);
                    // z is kept from the current position; four numbers also set the velocity, two
                    // or three set only the position, and fewer than two make the index throw,
                    // reported as a "cannot" line.
                    body.transform.position = new Vector3(n[0], n[1], body.transform.position.z);
                    if (n.Length == 4) body.GetComponent<Rigidbody2D>().velocity = new Vector2(n[2], n[3]);
                    return "";
                case "touch":
                    // The named object's collider is handed to the object called trunk, found with
                    // the engine's GameObject.Find rather than Commands.Find.
                    Host.Send(GameObject.Find("trunk"), "OnTriggerEnter2D", Need(rest).GetComponent<Collider2D>());
                    return "";
                case "hit":
                    string[] h = rest.Split(' ');
                    // "hit Head 5" takes the first active object tagged Head as the part and the
                    // first active object with a DetectCollision as the ground, then sends each
                    // side its message naming the other, with relative velocity (5, 0), or zero
                    // without a number; First throws when nothing matches.
                    GameObject part = Host.Objects.First(o => o.activeInHierarchy && o.CompareTag(h[0]));
                    GameObject ground = Host.Objects.First(o => o.activeInHierarchy && o.GetComponent<DetectCollision>() != null);
                    Vector2 speed = new Vector2(h.Length > 1 ? Number(h[1]) : 0, 0);
                    Host.Send(ground, "OnCollisionStay2D", new Collision2D { gameObject = part, relativeVelocity = speed });
                    Host.Send(part, "OnCollisionEnter2D", new Collision2D { gameObject = ground, relativeVelocity = speed });
                    return "";
                // Need is called with active false, so show also reaches inactive objects.
                case "show": return rest.Length == 0 ? ShowAll() : Show(Need(rest, false));
                case "load":
                    SceneManager.LoadScene(rest);
                    Host.Frame();
                    return "";
                default: return "unknown command: " + verb;
            }
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke in Click wraps an exception thrown by the called method in a
            // TargetInvocationException, so the inner message is the one printed.
            return "cannot " + line + ": " + (e.InnerException ?? e).Message;
        }
    }

    // a UI button: the object's public method of no or one parameter, then one frame
    static string Click(string rest)
    {
        // "click bikeScreen ClickBike 3" splits into three words, so only one-parameter methods
        // match and "3" is converted to that parameter's type; without a third word only
        // parameterless methods match.
        string[] p = rest.Split(' ', 3);
        GameObject go = Need(p[0]);
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            // Only methods declared on the script's own type are searched, and only the first
            // script with a match is called.
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == p[1] && m.GetParameters().Length == (p.Length > 2 ? 1 : 0) && !notButtons.Contains(m.Name));
            if (method == null) continue;
            object[] args = p.Length > 2 ? new[] { Convert.ChangeType(p[2], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : new object[0];
            method.Invoke(script, args);
            Host.Frame();
            return "";
        }
        return "no button " + p[1] + " on " + p[0];
    }

    // pointer down on the object, then up DX, DY pixels away, then one frame
    static string Tap(string rest)
    {
        // "tap buttonGas 0 -50" presses at (0, 0) and releases at (0, -50); with fewer than two
        // numbers the release is at (0, 0) too, and all down handlers run before any up handler.
        var (name, d) = NameAndNumbers(rest, 2);
        GameObject go = Need(name);
        foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
            handler.OnPointerDown(new PointerEventData { position = new Vector2(0, 0) });
        foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler>())
            handler.OnPointerUp(new PointerEventData { position = d.Length == 2 ? new Vector2(d[0], d[1]) : new Vector2(0, 0) });
        Host.Frame();
        return "";
    }

    static string ShowAll()
    {
        // Only active objects with non-empty Text are listed, followed by every entry of
        // Host.guiLabels.
        var lines = Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null && o.GetComponent<Text>().text.Length > 0)
            .Select(o => o.name + ": " + o.GetComponent<Text>().text).ToList();
        lines.AddRange(Host.guiLabels.Select(l => "GUI: " + l));
        return string.Join("\n", lines);
    }

    static string Show(GameObject go)
    {
        var lines = new List<string> { go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position +
            ", scale " + go.transform.localScale + ", rotation " + go.transform.eulerAngles };
        if (go.transform is RectTransform rect) lines.Add("size " + rect.sizeDelta);
        // Case order matters: EdgeCollider2D precedes Collider2D so an edge gets its own line, and
        // other colliders print only when they have a material.
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t: lines.Add("text \"" + t.text + "\", colour " + t.color + ", font " + t.fontSize); break;
                case Image i: lines.Add("image colour " + i.color + ", sprite " + i.sprite); break;
                case Shadow s: lines.Add("shadow " + s.effectColor); break;
                case ScrollRect s: lines.Add("scroll " + s.horizontalNormalizedPosition); break;
                case SpriteRenderer s: lines.Add("sprite " + s.sprite + ", colour " + s.color); break;
                case Rigidbody2D b: lines.Add("velocity " + b.velocity + ", torque " + b.torque + ", mass " + b.mass + ", angular drag " + b.angularDrag); break;
                case WheelJoint2D j: lines.Add("motor speed " + j.motor.motorSpeed + ", torque " + j.motor.maxMotorTorque); break;
                case ParticleSystem s: lines.Add("particle rate " + s.emission.rateOverTime.constant + ", playing " + s.isPlaying); break;
                case EdgeCollider2D e: lines.Add("edge points " + e.points.Length + ", first " + e.points[0] + ", friction " + e.sharedMaterial.friction); break;
                case Collider2D col when col.sharedMaterial != null: lines.Add("friction " + col.sharedMaterial.friction); break;
                case MeshFilter m: lines.Add("mesh vertices " + (m.mesh?.vertices?.Length ?? 0)); break;
                case MeshRenderer r: lines.Add("texture " + r.material.mainTexture); break;
                case Camera cam: lines.Add("camera size " + cam.orthographicSize); break;
                case AudioSource a: lines.Add("audio " + a.clip + ", playing " + a.isPlaying + ", volume " + a.volume); break;
                case WindZone w: lines.Add("wind " + w.windMain); break;
                // A null namespace picks types declared outside any namespace; only primitive and
                // string fields print, so arrays and object references are skipped.
                case MonoBehaviour m when m.GetType().Namespace == null:
                    // the game's scripts: their plain fields
                    foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string)))
                        lines.Add(m.GetType().Name + "." + f.Name + " = " + Convert.ToString(f.GetValue(m), CultureInfo.InvariantCulture));
                    break;
            }
        }
        return string.Join("\n", lines);
    }
}
