using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: starts the first scene, steps frames and carries out the player's commands
/// (wait, click, scroll, type, touch, move, release, back, suspend, resume, show, quit).
/// </summary>
public static class Host
{
    /// <summary> Steps frames in real time (play/), or as fast as possible (tests). </summary>
    public static bool Paced;
    static readonly Stopwatch s_clock = new Stopwatch();
    static long s_frames;

    /// <summary> Starts the game's first scene, or the library's state controller example. </summary>
    public static void Boot(string dataPath, int? seed = null, bool example = false)
    {
        Engine.DataPath = dataPath;
        Engine.Seed = seed;
        Engine.Reset();
        s_clock.Restart(); s_frames = 0;
        s_urlsShown = s_callsShown = 0;
        if (example) FirstScene.LoadExample(); else FirstScene.Load();
    }

    public static void Step(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            if (Paced)
            {
                var due = TimeSpan.FromSeconds(s_frames / 60.0) - s_clock.Elapsed;
                if (due > TimeSpan.Zero) System.Threading.Thread.Sleep(due);
            }
            Engine.Step();
            s_frames++;
        }
    }

    /// <summary> Carries out one command line; what it prints goes to output. False when the game has quit. </summary>
    public static bool Execute(string line, TextWriter output)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words[0])
            {
                case "wait": Step((int)Math.Round(F(1) * 60)); break;
                case "click": output.Write(Click(words[1], words.Skip(2).ToArray())); Step(1); break;
                case "scroll": output.Write(Scroll(words[1], F(2))); Step(1); break;
                case "type": output.Write(TypeText(line.Trim().Substring(4).Trim())); Step(1); break;
                case "touch": Input.HostTouch(new Vector2(F(1), F(2))); Step(1); break;
                case "move": Input.HostMove(new Vector2(F(1), F(2))); Step(1); break;
                case "release": Input.HostRelease(); Step(1); break;
                case "back": Input.HostKey(KeyCode.Escape); Step(1); break;
                case "suspend": Engine.Broadcast("OnApplicationPause", true); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); Step(1); break;
                case "show": output.Write(Show()); break;
                case "quit": Application.Quit(); break;
                default: output.WriteLine($"unknown command: {words[0]}"); break;
            }
        }
        // a missing or malformed number or argument: the command is left out
        catch (Exception ex) when (Unreadable(ex))
        {
            output.WriteLine($"cannot read \"{line.Trim()}\": {ex.Message}");
        }
        Report(output);
        return !Engine.QuitRequested;
    }

    /// <summary> What reading a missing or malformed value throws (a command's or an option's). </summary>
    public static bool Unreadable(Exception ex) =>
        ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException;

    static int s_urlsShown, s_callsShown;

    /// <summary> What the phone shows beside the game: the addresses it opens, and the share sheet of an intent it starts. </summary>
    static void Report(TextWriter output)
    {
        foreach (var url in Application.OpenedUrls.Skip(s_urlsShown)) output.WriteLine($"opened {url}");
        s_urlsShown = Application.OpenedUrls.Count;
        var calls = AndroidJavaObject.Calls;
        for (; s_callsShown < calls.Count; s_callsShown++)
        {
            if (!calls[s_callsShown].EndsWith(".startActivity(android.content.Intent)")) continue;
            int start = calls.FindLastIndex(s_callsShown, c => c == "new android.content.Intent()");
            var intent = calls.GetRange(start, s_callsShown - start);
            string file = intent.FirstOrDefault(c => c.StartsWith("new java.io.File("))?[17..^1];
            var extras = intent.Where(c => c.StartsWith("android.content.Intent.putExtra(null, ")).Select(c => c[38..^1]);
            output.WriteLine("shared " + string.Join(" ", extras.Select(e => e == "android.net.Uri.fromFile" ? "picture " + file : $"\"{e}\"")));
        }
    }

    /// <summary>
    /// A button press: calls the public handler Type.Method on the active component of that type, a script of a screen or
    /// popup (under a Canvas); a handler that buttons are wired to (On Click) needs one of them shown and interactable.
    /// </summary>
    static string Click(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) return $"click needs Type.Method\n";
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var component = Active(typeName);
        if (component == null) return $"no active {typeName}\n";
        if (component.GetComponentInParent<Canvas>() == null) return $"{typeName} is not a screen or popup: only their buttons can be pressed\n";
        var wired = component.GetComponentsInChildren<Button>(true).Where(b => b.onClick.target == component && b.onClick.method == methodName
            && (b.onClick.argument == null || string.Equals(b.onClick.argument, string.Join(" ", args), StringComparison.OrdinalIgnoreCase))).ToArray();
        if (wired.Length > 0 && !wired.Any(b => b.gameObject.activeInHierarchy && b.interactable)) return $"the button of {target} is not shown or not interactable\n";
        var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
        if (method == null) return $"{typeName} has no public {methodName} taking {args.Length} argument(s)\n";
        var ps = method.GetParameters();
        var values = ps.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        try { method.Invoke(component, values); }
        catch (TargetInvocationException ex) { UnityEngine.Debug.LogException(ex.InnerException); }
        return "";
    }

    /// <summary> The active script of that type (by its name). </summary>
    static MonoBehaviour Active(string typeName) =>
        UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == typeName);

    /// <summary> A drag of the scroll view in the active component of that type to the horizontal position x (0..1). </summary>
    static string Scroll(string typeName, float x)
    {
        var scroll = Active(typeName)?.GetComponentInChildren<ScrollRect>();
        if (scroll == null) return $"no scroll view in an active {typeName}\n";
        scroll.horizontalNormalizedPosition = x;
        return "";
    }

    /// <summary> Typing on the keyboard: the text goes into the active input field that takes input. </summary>
    static string TypeText(string text)
    {
        var field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.interactable);
        if (field == null) return "no active input field\n";
        field.text = text;
        return "";
    }

    static object Parse(string s, Type t) =>
        t.IsEnum ? Enum.Parse(t, s) : t == typeof(string) ? s : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);

    // an image as a player sees it: its name, the sprite it shows, a material over it (grey for not owned), dimmed
    static string Shown(Image i) =>
        i.name + (i.sprite != null ? "=" + i.sprite.name : "") + (i.material != null ? $" ({i.material.name})" : "") + (i.color.a < 1 ? $" dimmed {i.color.a:0.##}" : "");

    // an effect part's animation, when it is not the one named after the part
    static string State(Transform t)
    {
        var animator = t.GetComponent<Animator>();
        var clip = animator?.runtimeAnimatorController?.animationClips.FirstOrDefault(c => animator.GetCurrentAnimatorStateInfo(0).IsName(c.name));
        return clip == null || clip.name == t.name ? "" : $"({clip.name})";
    }

    /// <summary> The active screens and popups with their texts, the bear, fish, boss, ball and points on screen, the boss's HP bar and the effects. </summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (var rootName in new[] { "Main UI", "PopUp UI" })
        {
            var root = GameObject.Find(rootName);
            if (root == null) continue;
            foreach (Transform child in root.transform)
            {
                var ui = child.GetComponent<UIBase>();
                if (ui == null || !child.gameObject.activeInHierarchy) continue;
                var texts = child.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)).Select(t => "\"" + t.Replace("\n", " ") + "\"");
                sb.AppendLine($"{(rootName == "Main UI" ? "screen" : "popup")} {child.name}: {string.Join(" ", texts)}");
                var images = child.GetComponentsInChildren<Image>().Where(i => i.enabled && i.color.a > 0).Select(Shown).ToArray();
                if (images.Length > 0) sb.AppendLine("  images: " + string.Join(", ", images));
            }
        }
        var sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name + (a.loop ? " (loop)" : "")).ToArray();
        if (sounds.Length > 0) sb.AppendLine("sounds: " + string.Join(", ", sounds));
        foreach (var picture in UnityEngine.Object.FindObjectsOfType<RawImage>().Where(r => r.texture != null))
        {
            var t = picture.transform;
            sb.AppendLine($"picture {t.parent.name}/{t.name} {picture.texture.width}x{picture.texture.height} at ({t.position.x:0}, {t.position.y:0}) scale {t.lossyScale.x:0.##} turned {t.eulerAngles.z:0}");
        }
        foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>()) sb.AppendLine($"label {label.name}: \"{label.text}\"");
        var camera = Camera.main;
        if (camera != null)
        {
            string At(Transform t) { var p = camera.WorldToScreenPoint(t.position); return $"({p.x:0}, {p.y:0})"; }
            foreach (var enemy in UnityEngine.Object.FindObjectsOfType<EnemyBase>()) sb.AppendLine($"fish {enemy.name} {enemy.GetSpawnType()} at {At(enemy.transform)}");
            foreach (var bear in UnityEngine.Object.FindObjectsOfType<Character>())
            {
                var head = bear.transform.Find("Character/cha_head00");
                sb.AppendLine($"bear {head.GetComponent<SpriteRenderer>().sprite?.name} with {head.Find("item/cha_item00").GetComponent<SpriteRenderer>().sprite?.name} at {At(bear.transform)}");
            }
            foreach (var boss in UnityEngine.Object.FindObjectsOfType<Boss>()) sb.AppendLine($"boss {boss.name} HP {boss.GetBossHP:0.#} {boss.StateController.CurrentState} at {At(boss.transform)}");
            foreach (var ball in UnityEngine.Object.FindObjectsOfType<Ball>()) sb.AppendLine($"ball at {At(ball.transform)}");
            foreach (var point in UnityEngine.Object.FindObjectsOfType<Point>())
                foreach (Transform p in point.transform)
                    if (p.gameObject.activeInHierarchy)
                        sb.AppendLine(p.Find("Bomb")?.gameObject.activeSelf == true ? $"point {p.name} red at {At(p)}"
                            : $"point {p.name} number {Array.IndexOf(point.NumSet, p.GetComponent<SpriteRenderer>().sprite) + 1} at {At(p)}");
            var finger = UnityEngine.Object.FindObjectOfType<TutorialManager>()?.GuideFinger;
            if (finger != null && finger.activeInHierarchy) sb.AppendLine($"guide finger at {At(finger.transform)}");
        }
        var bossState = UnityEngine.Object.FindObjectsOfType<UIBossState>().FirstOrDefault();
        if (bossState != null) sb.AppendLine($"boss HP bar {bossState.transform.Find("BossHP/HP").localScale.x:0%}");
        // the effects over the game (UIEffect's scene object): the active ones with their shown parts
        var effects = GameObject.Find("/UIEffect");
        if (effects != null)
            foreach (Transform e in effects.transform)
                if (e.gameObject.activeSelf)
                    sb.AppendLine($"effect {e.name}{string.Concat(e.GetComponentsInChildren<Transform>().Where(t => t.childCount == 0 && t != e).Select(t => " " + t.name + State(t)))}");
        if (sb.Length == 0) sb.AppendLine("(nothing)");
        return sb.ToString();
    }
}
