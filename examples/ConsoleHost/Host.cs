// The console host: plays the engine's part for the game's scripts. It builds the scenes, runs
// the frame loop and takes typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scripts as the engine would. Run installs FrameContext as the synchronization
/// context, sets the application fields and clock, builds scene 0 and runs one frame, then hands
/// each command line to Execute until quit. Apart from blank lines, comments, quit and wait, every
/// command ends with exactly one Frame. Frame sends the lifecycle messages through Call, which
/// invokes them by reflection, and records them in the Awoken, Enabled and Started sets. LoadScene
/// empties those sets together with the scene, so each new scene starts fresh.
/// </summary>
public static class Host
{
    /// <summary>
    /// Game seconds per frame: Frame adds it to Time.time, and wait divides by it, so 1 second is
    /// 20 frames.
    /// </summary>
    public const float FrameTime = 0.05f;

    private static readonly FrameContext Context = new FrameContext();
    /// <summary>
    /// Awoken and Started only grow until the next scene load, while Enabled also drops components
    /// whose object goes inactive.
    /// </summary>
    private static readonly HashSet<Component> Awoken = new HashSet<Component>();
    private static readonly HashSet<Component> Enabled = new HashSet<Component>();
    private static readonly HashSet<Component> Started = new HashSet<Component>();
    /// <summary>
    /// The method found for each pair of script type and message, or null when the type has none;
    /// this cache is kept across scene loads.
    /// </summary>
    private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

    public static void Main()
    {
        Run(ReadLines());
    }

    private static IEnumerable<string> ReadLines()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }

    public static void Run(IEnumerable<string> commands)
    {
        SynchronizationContext previous = SynchronizationContext.Current;
        // With this context installed, an await in a script resumes through FrameContext, inside a
        // later Frame on this thread.
        SynchronizationContext.SetSynchronizationContext(Context);
        try
        {
            Assembly own = typeof(Host).Assembly;
            Application.companyName = own.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
            // Keeps only the text before the first '+', dropping any suffix of the informational
            // version.
            Application.version = own.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion.Split('+')[0];
            Application.IsQuitRequested = false;
            Time.time = 0f;
            // Scene 0 gets one frame before the first command, so its scripts have had Awake,
            // OnEnable, Start and one Update by then.
            LoadScene(0);
            Frame();
            foreach (string line in commands)
            {
                if (!Execute(line.Trim()) || Application.IsQuitRequested) break;
            }
            // The engine writes PlayerPrefs when the application ends.
            PlayerPrefs.Save();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
        }
    }

    // Runs one command and the frame after it; false ends the host.
    private static bool Execute(string line)
    {
        // These lines return before the trailing Frame, so they take no game time.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        // Splitting into at most three parts lets the argument keep its inner spaces: "type
        // NameField two words" gives type, NameField and "two words".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words[0];
        if (command == "quit") return false;
        if (command == "wait" && words.Length > 1)
        {
            // Seconds are rounded to whole frames: 1 gives 20, and 0.12 gives 2.4 and so 2.
            // Returning here skips the shared Frame below, so wait runs exactly that many frames.
            int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
            for (int i = 0; i < frames && !Application.IsQuitRequested; i++) Frame();
            return true;
        }
        if (command == "show")
        {
            foreach (GameObject o in GameObject.SceneObjects.Where(o => o.activeInHierarchy)) Console.WriteLine(Describe(o));
        }
        else if (words.Length < 2 || !new[] { "click", "tap", "swipe", "type" }.Contains(command))
        {
            Console.WriteLine("Unknown command: " + line);
        }
        else
        {
            // Inactive objects never match, and of several active objects with one name the first
            // in scene order wins.
            GameObject target = GameObject.SceneObjects.FirstOrDefault(o => o.name == words[1] && o.activeInHierarchy);
            // With no argument, swipe goes right (+100) and type empties the field.
            string argument = words.Length > 2 ? words[2] : "";
            if (target == null) Console.WriteLine("No active object named " + words[1]);
            else if (command == "click") Click(target);
            else if (command == "tap") Send<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData()));
            else if (command == "swipe") Swipe(target, argument == "left" ? -100f : 100f);
            else if (target.GetComponent<TMP_InputField>() is TMP_InputField input) input.text = argument;
            else Console.WriteLine(words[1] + " has no input field");
        }
        // Unknown commands and failed lookups also advance one frame.
        Frame();
        return true;
    }

    private static void Click(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable) button.onClick.Invoke();
        else Console.WriteLine(target.name + " cannot be pressed");
    }

    private static void Swipe(GameObject target, float distance)
    {
        // The move starts at the origin and ends at the distance, so the handlers see a purely
        // horizontal move: one OnDrag, then OnEndDrag.
        PointerEventData drag = new PointerEventData { pressPosition = new Vector2(0f, 0f), position = new Vector2(distance, 0f) };
        Send<IDragHandler>(target, h => h.OnDrag(drag));
        Send<IEndDragHandler>(target, h => h.OnEndDrag(drag));
    }

    private static void Send<T>(GameObject target, Action<T> deliver)
    {
        // Only the target's own components get the call, not its children's. The list is copied
        // first, so a handler that adds or removes components does not disturb the loop.
        foreach (T handler in target.Components.OfType<T>().ToList()) deliver(handler);
    }

    private static string Describe(GameObject o)
    {
        string line = o.name;
        if (o.GetComponent<TMP_Text>() is TMP_Text text) line += " text \"" + text.text.Replace("\r\n", "\\n").Replace("\n", "\\n") + "\"";
        if (o.GetComponent<TMP_InputField>() is TMP_InputField input) line += " input \"" + input.text + "\"";
        if (o.GetComponent<Button>() is Button button) line += button.interactable ? " [on]" : " [off]";
        if (o.GetComponent<Image>() is Image image) line += " image " + (image.sprite == null ? "none" : image.sprite.name) + " " + image.color;
        return line;
    }

    // A frame: continuations queued by await, Awake and Start once on newly active components,
    // OnEnable each time one becomes active, Update on every active one, then the scene that was
    // asked for.
    private static void Frame()
    {
        Context.RunQueued();
        Time.deltaTime = FrameTime;
        Time.time += FrameTime;
        // This list is taken once, so objects that scripts create during this frame join the
        // passes only on the next frame.
        List<MonoBehaviour> behaviours = GameObject.SceneObjects.SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour b in behaviours) if (b.gameObject.activeInHierarchy && Awoken.Add(b)) Call(b, "Awake");
        // Nothing is called when an object goes inactive. The script only leaves Enabled, so
        // OnEnable runs again when the object returns.
        foreach (MonoBehaviour b in behaviours) if (!b.gameObject.activeInHierarchy) Enabled.Remove(b); else if (Enabled.Add(b)) Call(b, "OnEnable");
        foreach (MonoBehaviour b in behaviours) if (b.gameObject.activeInHierarchy && Started.Add(b)) Call(b, "Start");
        foreach (MonoBehaviour b in behaviours) if (b.gameObject.activeInHierarchy && Started.Contains(b)) Call(b, "Update");
        // A scene asked for during this frame replaces the current one only after every Update.
        // Its scripts wake on the next frame.
        if (SceneManager.RequestedScene is int scene)
        {
            SceneManager.RequestedScene = null;
            LoadScene(scene);
        }
    }

    private static void Call(MonoBehaviour behaviour, string message)
    {
        // Looked up once for each script and message, not on every frame.
        (Type, string) key = (behaviour.GetType(), message);
        // A missing method is stored as null too, so the type is searched only once and the call
        // below skips it. Only a parameterless overload is found.
        if (!Messages.TryGetValue(key, out MethodInfo method))
        {
            method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            Messages[key] = method;
        }
        try
        {
            method?.Invoke(behaviour, null);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(behaviour.GetType().Name + "." + message + ": " + e.InnerException);
        }
    }

    private static void LoadScene(int index)
    {
        GameObject.SceneObjects.Clear();
        Awoken.Clear();
        Enabled.Clear();
        Started.Clear();
        Scenes.Build(index);
    }

    // The engine's single main thread: awaited work posts its continuation here, and the next
    // frame runs it. While an async method still waits on background work and nothing is queued,
    // the frame waits for it, so that game time does not run on while the work is done.
    private class FrameContext : SynchronizationContext
    {
        private readonly Queue<(SendOrPostCallback, object)> _queue = new Queue<(SendOrPostCallback, object)>();
        /// <summary>
        /// The number of async void methods still running: their builders call OperationStarted on
        /// the captured context when they begin and OperationCompleted when they end.
        /// </summary>
        private int _running;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_queue)
            {
                _queue.Enqueue((d, state));
                Monitor.PulseAll(_queue);
            }
        }

        public override void OperationStarted() { lock (_queue) _running++; }

        public override void OperationCompleted()
        {
            lock (_queue)
            {
                _running--;
                Monitor.PulseAll(_queue);
            }
        }

        public void RunQueued()
        {
            (SendOrPostCallback, object)[] work;
            lock (_queue)
            {
                while (_queue.Count == 0 && _running > 0) Monitor.Wait(_queue);
                // The work is taken and cleared under the lock but run outside it. A callback that
                // awaits again therefore queues for the next frame, and other threads can post in
                // the meantime.
                work = _queue.ToArray();
                _queue.Clear();
            }
            foreach ((SendOrPostCallback d, object state) in work)
            {
                try { d(state); }
                catch (Exception e) { Console.WriteLine(e); }
            }
        }
    }
}
