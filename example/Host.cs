// The host: plays Unity's part around the game's scripts. It registers the assets and scenes, loads one, and turns
// typed commands into input, pointer events and frames, printing what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Every line the host prints goes to this writer, log lines included, because the sink set in
    /// Start reads the field at each call; assigning another writer redirects all later output.
    /// </summary>
    public static TextWriter output = Console.Out;
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// The log sink is set first so messages from reset and loading are printed, both scenes are
    /// registered before Load looks one up by name, and the last Step runs the loaded scene once
    /// before the first command.
    /// </summary>
    public static void Start(string scene)
    {
        // Plain log lines print as they are; other kinds get their type name in front, so a
        // warning prints as "Warning: " followed by the line.
        Debug.sink = (type, line) => output.WriteLine(type == LogType.Log ? line : type + ": " + line);
        Engine.Reset();
        PlayerPrefs.Reload();
        GameAssets.Register();
        SceneManager.Register("Menu", MenuScene.Build);
        SceneManager.Register("Game", GameScene.Build);
        SceneManager.Load(scene);
        Engine.Step();
    }

    /// <summary>Runs one typed command; false once the app has quit.</summary>
    public static bool Execute(string line)
    {
        // Tokens are split on spaces with empties dropped, so "  tap 1  2 " gives [tap, 1, 2]; a
        // blank line does nothing and reports the app as still running.
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        try
        {
            switch (a[0])
            {
                case "tap": Tap(F(a[1]), F(a[2])); break;
                // Everything after the command word is rejoined, so names with spaces work: "click
                // Slot 3" clicks the object named "Slot 3".
                case "click": Click(string.Join(" ", a.Skip(1))); break;
                case "drag":
                    // With "onto" after at least one name word, the words on each side name the
                    // slot and the window: "drag Slot 1 onto Loot" gives onto = 3, slot "Slot 1",
                    // window "Loot". Otherwise the last two words are X and Z: "drag Slot 1 0 5"
                    // drags "Slot 1" to (0, 5), while "drag Slot" makes the range 1..0, which
                    // throws and is reported as bad arguments.
                    int onto = System.Array.IndexOf(a, "onto");
                    if (onto > 1) DragOnto(string.Join(" ", a[1..onto]), string.Join(" ", a[(onto + 1)..]));
                    else Drag(string.Join(" ", a[1..^2]), F(a[^2]), F(a[^1]));
                    break;
                case "pinch": Pinch(F(a[1]), F(a[2])); break;
                case "wait": Engine.Run(F(a[1])); break;
                case "screen": Screen(); break;
                case "background": Engine.Focus(false); Engine.Focus(true); Engine.Step(); break;
                case "quit": Application.Quit(); break;
                default: output.WriteLine("unknown command: " + a[0] + " (tap X Z, click NAME, drag NAME X Z, drag NAME onto WINDOW, pinch D1 D2, wait S, screen, background, quit)"); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is FormatException)
        {
            output.WriteLine("bad arguments: " + line);
        }
        // Checked after every command, so the caller's loop ends as soon as the quitting flag is
        // set.
        return !Application.quitting;
    }

    static float F(string s) { return float.Parse(s, inv); }

    #region Pointer
    static PointerEventData Pointer(Vector2 position) { return new PointerEventData(EventSystem.current) { position = position }; }

    /// <summary>
    /// UI positions are already screen pixels because SceneKit centres the canvas on the screen, so
    /// they are used as they are; world objects are projected through the main camera.
    /// </summary>
    static Vector2 ScreenPosition(GameObject go)
    {
        if (go.transform is RectTransform) return go.transform.position;
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>
    /// Only objects active in the hierarchy match, so a hidden window's buttons can't be clicked;
    /// the first match in scene order wins, and null means no match.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>
    /// Mouse state is set before any event, so code polling Input sees the press even with a null
    /// target. The step between down and up lets one frame see the button held. ExecuteHierarchy
    /// returns the object that handled the event or null, which decides both "answered" and the
    /// click check.
    /// </summary>
    static void Press(Vector2 position, GameObject target)
    {
        Input.SetMousePosition(position);
        Input.SetMouseButton(0, true);
        PointerEventData data = Pointer(position);
        bool answered = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) != null;
        Engine.Step();
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
        Input.SetMouseButton(0, false);
        if (target != null && ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler) == null && !answered)
            output.WriteLine(target.name + " does not answer a click");
        Engine.Step();
    }

    /// <summary>
    /// The ground point (x, 0, z) is projected to a pixel and a ray is cast back through it, so the
    /// target is the first collider on that ray, which may be an object standing in front of the
    /// point; with no hit the press still happens, with no target.
    /// </summary>
    static void Tap(float x, float z)
    {
        Camera cam = Camera.main;
        Vector2 position = cam.WorldToScreenPoint(new Vector3(x, 0f, z));
        Physics.Raycast(cam.ScreenPointToRay(position), out RaycastHit hit);
        if (hit.collider == null) output.WriteLine("nothing there");
        Press(position, hit.collider?.gameObject);
    }

    static void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null) { output.WriteLine("no active object named " + name); return; }
        Press(ScreenPosition(go), go);
    }

    /// <summary>
    /// Pointer exit goes to the slot before the move, so the slot is no longer hovered when the
    /// drag ends over the world point.
    /// </summary>
    static void Drag(string slot, float x, float z)
    {
        GameObject go = Find(slot);
        if (go == null) { output.WriteLine("no active object named " + slot); return; }
        Vector2 start = ScreenPosition(go);
        Vector2 end = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
        BeginDrag(go, start);
        ExecuteEvents.ExecuteHierarchy(go, Pointer(end), ExecuteEvents.pointerExitHandler);
        MoveTo(end);
        EndDrag(go, end);
    }

    /// <summary>
    /// The window gets pointer enter before the move, so it is the hovered object when the drag
    /// ends on it.
    /// </summary>
    static void DragOnto(string slot, string window)
    {
        GameObject go = Find(slot), target = Find(window);
        if (go == null || target == null) { output.WriteLine("no active object named " + (go == null ? slot : window)); return; }
        Vector2 start = ScreenPosition(go), end = ScreenPosition(target);
        BeginDrag(go, start);
        ExecuteEvents.ExecuteHierarchy(go, Pointer(end), ExecuteEvents.pointerExitHandler);
        ExecuteEvents.ExecuteHierarchy(target, Pointer(end), ExecuteEvents.pointerEnterHandler);
        MoveTo(end);
        EndDrag(go, end);
    }

    static void BeginDrag(GameObject go, Vector2 start)
    {
        Input.SetMousePosition(start);
        Input.SetMouseButton(0, true);
        ExecuteEvents.ExecuteHierarchy(go, Pointer(start), ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.ExecuteHierarchy(go, Pointer(start), ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(go, Pointer(start), ExecuteEvents.beginDragHandler);
        Engine.Step();
    }

    /// <summary>
    /// The pointer moves in ten equal steps with a frame after each; i / 10 runs from 0.1 to 1.0,
    /// so (0, 0) to (100, 50) goes (10, 5), (20, 10) and on to exactly (100, 50).
    /// </summary>
    static void MoveTo(Vector2 end)
    {
        Vector2 from = Input.mousePosition;
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMousePosition(Vector2.Lerp(from, end, i / 10f));
            Engine.Step();
        }
    }

    static void EndDrag(GameObject go, Vector2 end)
    {
        ExecuteEvents.ExecuteHierarchy(go, Pointer(end), ExecuteEvents.endDragHandler);
        Input.SetMouseButton(0, false);
        Engine.Step();
    }

    /// <summary>
    /// Two touches sit on a horizontal line through the screen centre, each half the distance from
    /// it, over eleven frames (i = 0..10). For d1 = 100 and d2 = 200 they start at centre ±50 and
    /// end at ±100; then all touches are removed and one more step runs.
    /// </summary>
    static void Pinch(float d1, float d2)
    {
        Vector2 center = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        for (int i = 0; i <= 10; i++)
        {
            float d = Mathf.Lerp(d1, d2, i / 10f) / 2f;
            Input.SetTouches(center - Vector2.right * d, center + Vector2.right * d);
            Engine.Step();
        }
        Input.SetTouches();
        Engine.Step();
    }
    #endregion

    /// <summary>
    /// Names run from the root down, joined by slashes, so a Rock under World gives "World/Rock".
    /// </summary>
    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    static void Screen()
    {
        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
        Camera cam = Camera.main;
        TimeController time = UnityEngine.Object.FindObjectOfType<TimeController>();
        if (time != null) output.WriteLine("clock " + time.GameTime.H.ToString("00") + ":" + time.GameTime.M.ToString("00"));
        if (cam != null) output.WriteLine("camera at (" + cam.transform.position.x.ToString("0.0", inv) + ", " + cam.transform.position.y.ToString("0.0", inv) + ", " + cam.transform.position.z.ToString("0.0", inv) + ")");
        // An object counts as shown when it is active, not scaled to zero on x or y, and every
        // CanvasGroup on it or above it has alpha above 0; with no CanvasGroup at all, All is
        // true.
        var live = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.transform.lossyScale.x != 0 && g.transform.lossyScale.y != 0
            && g.GetComponentsInParent<CanvasGroup>().All(c => c.alpha > 0)).ToArray();
        foreach (GameObject go in live)
        {
            foreach (Text t in go.GetComponents<Text>())
                if (t.enabled && t.text != "") output.WriteLine("text " + go.name + ": " + t.text.Replace("\n", " "));
            // A filled image always reports as "bar"; only non-filled images with alpha below 1
            // report as "faded".
            foreach (Image i in go.GetComponents<Image>())
                if (i.enabled && i.type == Image.Type.Filled) output.WriteLine("bar " + go.name + ": " + i.fillAmount.ToString("0.00", inv));
                else if (i.enabled && i.color.a < 1f) output.WriteLine("faded " + go.name + ": " + i.color.a.ToString("0.00", inv));
            foreach (Renderer r in go.GetComponents<Renderer>())
                if (r.isVisible) output.WriteLine("seen " + Path(go.transform) + " at (" + go.transform.position.x.ToString("0.0", inv) + ", " + go.transform.position.z.ToString("0.0", inv) + ")"
                    + (r.sharedMaterial != null && r.sharedMaterial.shader?.name == "Outlined_Diffuse_Bumped" ? " outlined" : ""));
            // Images with a sprite also print the sprite's name, so a bar or faded image with a
            // sprite gets two lines.
            foreach (Image i in go.GetComponents<Image>())
                if (i.enabled && i.sprite != null) output.WriteLine("image " + go.name + ": " + i.sprite.name);
            foreach (Button b in go.GetComponents<Button>())
                if (b.enabled) output.WriteLine("button " + go.name + (b.interactable ? "" : " (disabled)"));
            foreach (Slider sl in go.GetComponents<Slider>())
                output.WriteLine("slider " + go.name + ": " + sl.value.ToString("0.00", inv));
            foreach (Light l in go.GetComponents<Light>())
                if (l.enabled) output.WriteLine("light " + go.name + ": " + l.intensity.ToString("0.00", inv));
            foreach (Animator a in go.GetComponents<Animator>())
                if (a.enabled && a.currentClip != null) output.WriteLine("animation " + Path(go.transform) + ": " + a.currentClip.name);
            foreach (AudioSource s in go.GetComponents<AudioSource>())
                if (s.isPlaying) output.WriteLine("sound " + s.clip.name);
        }
    }
}
