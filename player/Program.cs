// スタート: シーンを登録して起動し、標準入力のコマンドを一行ずつ実行する
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Sets invariant culture both as the default for new threads and for this thread. This way
        // wait parses "1.5" and look prints the ball with a '.' whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Scenes.Register();
        // The first argument names the scene to start. With no argument the "title" scene is used.
        Host.Boot(args.Length > 0 ? args[0] : "title");
        // Runs one step before any input is read.
        Host.Step(); // 最初のフレーム (Start) を済ませてから操作を受ける

        string line;
        // Reads until standard input ends (ReadLine returns null) or until a quit command.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Execute returns false only for quit.
                if (!Commands.Execute(line))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // A failing command is printed and the loop moves on to the next line.
                Console.WriteLine("[Player] error: " + e);
            }
        }
        return 0;
    }
}

public static class Commands
{
    // 1 行のコマンドを実行する。quit なら false
    public static bool Execute(string line)
    {
        // The trimmed line is echoed, then split at its first space. "click Canvas/Result/Retry"
        // gives cmd "click" and arg "Canvas/Result/Retry". A line with no space has an empty arg.
        line = line.Trim();
        Console.WriteLine("> " + line);
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            // A blank line is echoed and otherwise does nothing.
            case "":
                break;
            case "quit":
                return false;
            case "wait":
                float sec;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out sec))
                {
                    Console.WriteLine("usage: wait SECONDS");
                    break;
                }
                // Converts seconds to frames at 30 per second, rounded: "wait 1.5" runs 45 frames,
                // and "wait 0.01" rounds to 0.
                Host.Frames((int)Math.Round(sec * 30));
                break;
            case "tap":
                // Press and release each get their own step, so the game sees them on different
                // frames.
                Host.Press();
                Host.Step();
                Host.Release();
                Host.Step();
                break;
            case "click":
                Click(arg);
                break;
            case "push":
                Parse.ParsePush.Deliver(arg);
                // Advances one frame after the push is delivered.
                Host.Step();
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("unknown command: " + cmd + " (wait, tap, click, push, look, quit)");
                break;
        }
        return true;
    }

    // "Canvas/Result/Retry" のようなパスでオブジェクトを探す (非アクティブも)
    public static GameObject FindPath(string path)
    {
        int slash = path.IndexOf('/');
        string rootName = slash < 0 ? path : path.Substring(0, slash);
        foreach (var root in Host.Roots)
        {
            // Only roots named like the first segment are searched, and the rest of the path goes
            // to Transform.Find. When several roots share that name, the first one that holds the
            // whole path wins. A path with no slash returns the root itself.
            var t = root.name != rootName ? null : slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
            if (t != null)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    static void Click(string path)
    {
        var go = FindPath(path);
        var button = go != null ? go.GetComponent<Button>() : null;
        if (button == null)
        {
            Console.WriteLine("no button at " + path);
            return;
        }
        // Covered is checked first, so a covered button is never passed to Host.Click. Both
        // refusals print the same message.
        if (Covered(go) || !Host.Click(button))
        {
            Console.WriteLine("not clickable: " + path);
        }
        // The frame still advances after a refused click, but not when no button was found.
        Host.Step();
    }

    // 表示中のポップアップ背景より先に描かれる (背景の下にあって触れない) ボタンか
    static bool Covered(GameObject button)
    {
        var popup = (PopupUI)GameObject.FindObjectOfType(typeof(PopupUI));
        // There is no cover when no PopupUI exists or its background is hidden.
        if (popup == null || !popup.PopupBg.activeInHierarchy)
        {
            return false;
        }
        Transform root = popup.PopupBg.transform;
        // Climbs to the top of the background's hierarchy so that one traversal reaches both
        // objects. A button under a different root is never reached, so it counts as not covered.
        while (root.parent != null)
        {
            root = root.parent;
        }
        return DrawnFirst(root, button.transform, popup.PopupBg.transform) == button.transform;
    }

    // 描く順 (親, 子を上から) にたどって a と b のうち先に描かれるほう
    static Transform DrawnFirst(Transform t, Transform a, Transform b)
    {
        // Walks depth-first, each parent before its children and children in index order. Returns
        // null when neither object is under t.
        if (t == a || t == b)
        {
            return t;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            var first = DrawnFirst(t.GetChild(i), a, b);
            if (first != null)
            {
                return first;
            }
        }
        return null;
    }

    // 表示中の Text, Button, Image とボールの位置
    static void Look()
    {
        foreach (var root in Host.Roots)
        {
            Look(root, root.name);
        }
        // The ball line is printed only while a GameManager and its ball exist.
        var game = GameManager.Instance;
        if (game != null && game.BallObject != null)
        {
            var p = game.BallObject.transform.position;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ball ({0:F2}, {1:F2})", p.x, p.y));
        }
    }

    static void Look(GameObject go, string path)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeInHierarchy)
        {
            return;
        }
        var text = go.GetComponent<Text>();
        if (text != null)
        {
            // Newlines are escaped so each entry stays on one line. Paths are built the same way
            // FindPath reads them, so a printed path can be passed to click.
            Console.WriteLine("text " + path + " = " + (text.text ?? "").Replace("\n", "\\n"));
        }
        var button = go.GetComponent<Button>();
        if (button != null)
        {
            Console.WriteLine("button " + path + " " + (button.interactable ? "on" : "off"));
        }
        var image = go.GetComponent<Image>();
        if (image != null)
        {
            Console.WriteLine("image " + path + " " + (image.sprite != null ? image.sprite.name : "-"));
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            var child = go.transform.GetChild(i).gameObject;
            Look(child, path + "/" + child.name);
        }
    }
}
