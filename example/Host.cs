/*
 * Drives the program by hand in place of a real engine loop. The constructor sets the screen size
 * and data folder, cancels any file dialog still open, builds the scene with Scene.Build, starts
 * WordCrow and runs one frame. Run takes one text command and acts on the scene through Find or
 * the static Input, FileBrowser and WordCrow hooks. Each command that reaches the end of its case
 * then advances one more frame. Find walks the active canvas tree to turn a name, label or A/X
 * path into an object. Show walks the same tree to print what is visible, folding leaf children
 * onto their parent's line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SimpleFileBrowser;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part at run time: sets the screen and the data folder, starts WordCrow on the
/// scene, runs frames and passes the user's input, one command a line, with a frame after each.
/// </summary>
public class Host
{
    /// <summary>
    /// Time step handed to every Engine.RunFrame call made here.
    /// </summary>
    public const float FrameTime = 0.05f;
    public const string Help = "Commands: press X [x y] | enter X | exit X | mouse x y | release [x y] | type X text (\\n for a new line) |\n"
        + "  key LETTERS or key Backspace | file PATH | cancel | open APP | frames N | show | quit\n"
        + "X is a visible object's name or label; A/X is an X under an A, X#n the n-th X. APP is an App.APP name.\n";

    public readonly Scene scene;

    public Host(bool portrait, string dataPath)
    {
        // Landscape is 1920x1080 and portrait is 1080x1920, the same two sizes as the Horizontal
        // and Vertical resizers that Scene gives each app; Scene.Build reads these values, so they
        // must be set before it runs.
        Screen.width = portrait ? 1080 : 1920;
        Screen.height = portrait ? 1920 : 1080;
        Application.persistentDataPath = dataPath;
        // Does nothing when the folder already exists.
        Directory.CreateDirectory(dataPath);
        // A dialog left open is answered as cancelled before the new scene is built.
        if (FileBrowser.IsOpen)
            FileBrowser.Answer(null);
        scene = Scene.Build();
        scene.wordCrow.Start();
        // Runs one frame after Start, before Program prints the first Show.
        Engine.RunFrame(FrameTime);
    }

    public string Run(string line)
    {
        // Runs of spaces collapse, so words holds no empty entries; a blank line returns empty
        // output and runs no frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        string output = "";
        switch (words[0])
        {
            case "press":
                // The target may hold spaces; two numbers after it are the mouse position.
                int end = words.Length;
                // This needs more than three words, so "press 10 20" still treats "10 20" as the
                // target. Example: "press Load Word List 300 500" sets the mouse to (300, 500) and
                // leaves end at 4, so the target is "Load Word List".
                if (end > 3 && float.TryParse(words[end - 2], out float x) && float.TryParse(words[end - 1], out float y))
                {
                    Input.mousePosition = new Vector3(x, y, 0);
                    end -= 2;
                }
                GameObject target = Find(string.Join(' ', words, 1, end - 1), go => go.GetComponent<Button>() != null || go.GetComponent<IPointerDownHandler>() != null);
                // Both handlers fire when an object has both. Find throws when nothing visible
                // passes the test.
                target.GetComponent<Button>()?.onClick.Invoke();
                target.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
                break;
            case "enter":
                // Here the target is the single second word, and any later words are ignored.
                Find(words[1], go => go.GetComponent<IPointerEnterHandler>() != null).GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData());
                break;
            case "exit":
                Find(words[1], go => go.GetComponent<IPointerExitHandler>() != null).GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData());
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                break;
            case "release":
                if (words.Length > 2)
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.ReleaseMouse();
                break;
            case "type":
                TMP_InputField field = Find(words[1], go => go.GetComponentInChildren<TMP_InputField>() != null).GetComponentInChildren<TMP_InputField>();
                if (!field.enabled)
                    return field.name + " can't be edited\n";
                // Strips the command word and then the target word, keeping inner spaces. Example:
                // "type Input hello\nworld" ends as "hello", a real newline, then "world".
                string text = line.Trim().Substring(words[0].Length).Trim();
                field.EndEdit(text.Substring(words[1].Length).Trim().Replace("\\n", "\n"));
                break;
            case "key":
                // "key ab" gives A then B, and each character must name a KeyCode member or
                // Enum.Parse throws. Only the exact word Backspace is taken whole.
                string[] keys = words[1] == "Backspace" ? new[] { "Backspace" } : Array.ConvertAll(words[1].ToUpper().ToCharArray(), c => c.ToString());
                for (int i = 0; i < keys.Length; i++)
                {
                    // A frame runs between presses, and the last press is followed by the frame
                    // after the switch.
                    if (i > 0)
                        Engine.RunFrame(FrameTime);
                    Input.PressKey(Enum.Parse<KeyCode>(keys[i]));
                }
                break;
            case "file":
                // 4 is the length of "file"; taking the rest of the line keeps spaces inside the
                // path.
                string path = line.Trim().Substring(4).Trim();
                if (!File.Exists(path))
                    return "no such file: " + path + "\n";
                FileBrowser.Answer(path);
                break;
            case "cancel":
                FileBrowser.Answer(null);
                break;
            case "open":
                // The name must be an App.APP member, and its numeric value is passed on as the
                // app index.
                scene.wordCrow.OpenApp((int)Enum.Parse<App.APP>(words[1]), false, true);
                break;
            case "frames":
                // Starts at 1 because the frame after the switch makes the Nth. Example: "frames
                // 3" runs 2 frames here and 1 after; 0 or 1 runs only that last frame.
                for (int i = 1; i < int.Parse(words[1]); i++)
                    Engine.RunFrame(FrameTime);
                break;
            case "show":
                output = Show();
                break;
            case "help":
                output = Help;
                break;
            default:
                // Unknown commands, like the early returns above, skip the frame step.
                return "unknown command: " + words[0] + "\n" + Help;
        }
        Engine.RunFrame(FrameTime);
        return output;
    }

    /// <summary>
    /// The topmost visible object named or labelled so that passes the test; "A/X" asks for an X
    /// under an A, and "X#n" for the n-th X in the tree.
    /// </summary>
    public GameObject Find(string target, Predicate<GameObject> test)
    {
        int pick = 0;
        int hash = target.LastIndexOf('#');
        // hash > 0 keeps a leading '#' as part of the name, and a suffix that is not a number
        // leaves the target whole. Example: "OK#2" asks for the second OK.
        if (hash > 0 && int.TryParse(target.Substring(hash + 1), out pick))
            target = target.Substring(0, hash);
        List<GameObject> found = new List<GameObject>();
        // Matches are collected depth first from the canvas, parents before children and earlier
        // siblings first.
        Walk(scene.canvas.gameObject, target.Split('/'), test, found);
        if (found.Count == 0 || pick > found.Count)
            throw new ArgumentException("nothing visible called " + target);
        // pick counts from 1. Zero or a negative pick gives the last match, the one latest in the
        // tree. Example: with both app resizers active, the Vertical copy wins over the Horizontal
        // one.
        return pick > 0 ? found[pick - 1] : found[found.Count - 1];
    }

    static void Walk(GameObject go, string[] path, Predicate<GameObject> test, List<GameObject> found)
    {
        // An inactive object hides its whole subtree, because its children are never visited.
        if (!go.activeSelf)
            return;
        if (Matches(go, path) && test(go))
            found.Add(go);
        for (int i = 0; i < go.transform.childCount; i++)
            Walk(go.transform.GetChild(i).gameObject, path, test, found);
    }

    static bool Matches(GameObject go, string[] path)
    {
        if (go.name != path[path.Length - 1] && Label(go) != path[path.Length - 1])
            return false;
        Transform t = go.transform.parent;
        // Earlier segments are matched right to left against strict ancestors, and any nodes in
        // between are skipped. Example: "Ask/Word" finds the Word tab under Ask even though Answer
        // has a Word tab too.
        for (int i = path.Length - 2; i >= 0; i--)
        {
            while (t != null && t.name != path[i] && Label(t.gameObject) != path[i])
                t = t.parent;
            if (t == null)
                return false;
            // Stepping past the matched ancestor keeps one ancestor from satisfying two segments.
            t = t.parent;
        }
        return true;
    }

    // The object's own text, or that of its child named "Label", on one line.
    static string Label(GameObject go)
    {
        TMP_Text text = go.GetComponent<TMP_Text>();
        // The search continues while no text has been found, so a Label child without text is
        // passed over; the method returns null when nothing is found.
        for (int i = 0; text == null && i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).name == "Label")
                text = go.transform.GetChild(i).GetComponent<TMP_Text>();
        // Newlines become spaces, so the label "Delete\nRow" is matched by the target "Delete
        // Row".
        return text?.text.Replace('\n', ' ');
    }

    // The visible texts, inputs and buttons, app by app.
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        ShowTree(scene.canvas.gameObject, sb);
        if (FileBrowser.IsOpen)
            sb.AppendLine("(file dialog: file PATH, or cancel)");
        return sb.ToString();
    }

    // A line for each object that shows anything itself or in its childless children.
    static void ShowTree(GameObject go, StringBuilder sb)
    {
        if (go.GetComponent<App>() != null)
            sb.AppendLine("== " + go.name + " ==");
        // The object's own item comes first, then one item per active leaf child. Null or empty
        // items are dropped, and a line is written only if any remain.
        List<string> items = new List<string> { Item(go) };
        List<GameObject> inner = new List<GameObject>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf)
                (Leaf(child) ? items : null)?.Add(Item(child));
            if (child.activeSelf && !Leaf(child))
                inner.Add(child);
        }
        items.RemoveAll(string.IsNullOrEmpty);
        if (items.Count > 0)
            sb.AppendLine("  " + go.name + ": " + string.Join("  ", items));
        foreach (GameObject child in inner)
            ShowTree(child, sb);
    }

    // Without visible children, or with only the label of a button.
    static bool Leaf(GameObject go)
    {
        // A child named Label is a caption and does not count, so a button with only its label is
        // a leaf.
        for (int i = 0; i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.activeSelf && go.transform.GetChild(i).name != "Label")
                return false;
        return true;
    }

    static string Item(GameObject go)
    {
        TMP_Text text = go.GetComponent<TMP_Text>();
        TMP_InputField input = go.GetComponent<TMP_InputField>();
        // Fields show as name[text], with newlines written as \n, the same escape that type
        // accepts.
        if (input != null)
            return go.name + "[" + input.text.Replace("\n", "\\n") + "]";
        // Anything press can act on shows as <label>, or as <name> when it has no label.
        if (go.GetComponent<Button>() != null || go.GetComponent<IPointerDownHandler>() != null)
            return "<" + (string.IsNullOrEmpty(Label(go)) ? go.name : Label(go)) + ">";
        // An object with no text of its own shows its Label child's text. A Label object itself
        // yields null, because it is read through its parent.
        if (text == null || go.name == "Label")
            return text == null ? Label(go)?.Replace("\n", " ") : null;
        // Other texts show as name=text, with line breaks written as " | "; an empty text yields
        // null.
        return text.text.Length > 0 ? go.name + "=" + text.text.Replace("\n", " | ") : null;
    }
}
