// The engine's host part, the start: loads the Login scene and reads a player's typed lines. After each line it
// runs frames until no coroutine waits (bounded), then prints the screen: the scene's name and its active
// objects with their texts, sprites and positions. The touch screen and the physics engine are not rebuilt:
// `draw` holds the pointer along points and `hit` reports the flying ball entering a collider.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The command summary is printed once at start and is repeated in the message when a pressed
    /// method matches no button, so the player sees the valid words again.
    /// </summary>
    public const string Help = "<method> presses its button | type <id> | tap | draw x,y x,y ... | hit basket|basket_Bad|bottom | quit";

    public static void Main()
    {
        // UTF-8 output lets non-ASCII scene texts, such as the Korean messages the tests expect,
        // print as written.
        Console.OutputEncoding = Encoding.UTF8;
        Console.WriteLine(Help);
        Start();
        Console.Write(Screen());
        string line;
        // The loop ends at end of input (ReadLine gives null) or on a line that trims to "quit".
        // Every other line, a blank one included, still runs frames and prints a fresh screen.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Play(line.Trim()));
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.Load("Login");
        // This waits until no scene change is pending and no coroutine is waiting, capped at 60
        // seconds of game time (1200 frames of 0.05 s), so the first screen shows Login after its
        // startup work.
        Engine.RunUntilIdle();
    }

    public static string Play(string line)
    {
        Command(line);
        Engine.RunUntilIdle();
        return Screen();
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so "  tap  " gives ["tap"]. Only the first word picks the
        // command, and any word that is not a command is taken as a button's method name.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            // The ID is cut from the line itself after the four letters "type", so inner spaces
            // are kept: "type a b" sets "a b". A "hit" line without exactly one name falls through
            // to Press("hit").
            if (words[0] == "type") Type(line.Substring(4).Trim());
            else if (words[0] == "tap") Press("OnClickTap");
            else if (words[0] == "draw") Draw(words.Skip(1).ToArray());
            else if (words[0] == "hit" && words.Length == 2) Hit(words[1]);
            else Press(words[0]);
        }
        catch (Exception e)
        {
            // Parse errors from draw, and other failures, are logged the way the engine logs
            // script errors, so one bad line does not end the session.
            Engine.LogError(e);
        }
    }

    /// <summary>
    /// Objects of that name that are inactive in the hierarchy are skipped. The result is null when
    /// none match.
    /// </summary>
    static GameObject Active(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static void Type(string text)
    {
        Text field = Active("userIdTxt")?.GetComponent<Text>();
        if (field == null) Console.WriteLine("(no ID field on this screen)");
        else field.text = text;
    }

    // 화면에 보이는, 누를 수 있는 버튼 중 그 메서드에 연결된 것
    static void Press(string method)
    {
        // Active objects are searched in hierarchy order. A button matches only if it is
        // interactable and its first listener's method has the given name; later listeners are not
        // compared, though Invoke calls them all.
        Button button = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.interactable && b.onClick.GetPersistentEventCount() > 0 && b.onClick.GetPersistentMethodName(0) == method);
        if (button == null) Console.WriteLine("(no button for " + method + " on this screen; " + Help + ")");
        else button.onClick.Invoke();
    }

    static void Draw(string[] points)
    {
        // The position is declared outside the loop so the release happens at the last point
        // parsed; with no points it happens at the origin.
        Vector3 position = default;
        try
        {
            foreach (string point in points)
            {
                string[] xy = point.Split(',');
                // Invariant culture makes "1.05" parse with a dot even when a test has switched
                // the culture. A point without a comma throws, and the finally block still
                // releases the pointer.
                position = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                Input.SetPointer(true, position);
                // Each point is held for one frame, so every Update sees the pointer down at that
                // position.
                Engine.Frame();
            }
        }
        finally
        {
            // 잘못된 점이 있어도 누른 포인터는 뗌
            Input.SetPointer(false, position);
            // The extra frame lets scripts see the pointer up before the command returns.
            Engine.Frame();
        }
    }

    // 물리 엔진 대신: 날아가는 공이 콜라이더에 들어감 (꺼진 콜라이더는 닿지 않음)
    static void Hit(string colliderName)
    {
        Collider2D collider = Active(colliderName)?.GetComponent<Collider2D>();
        // The ball in flight is the first child of the active "ball" object whose own active flag
        // is set. If "ball" is missing, the pattern fails and ball is null.
        GameObject ball = Active("ball")?.transform is Transform balls
            ? Enumerable.Range(0, balls.childCount).Select(i => balls.GetChild(i).gameObject).FirstOrDefault(b => b.activeSelf) : null;
        if (ball == null) Console.WriteLine("(no ball in flight)");
        else if (collider == null || !collider.enabled) Console.WriteLine("(the ball passes: " + colliderName + " is not there)");
        else ball.SendMessage("OnTriggerEnter2D", collider);
    }

    public static string Screen()
    {
        var screen = new StringBuilder("== " + Engine.sceneName + " ==" + (Time.timeScale == 0 ? " (paused)" : "") + "\n");
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            int depth = 0;
            // Depth counts ancestors and indents two spaces per level: a grandchild of a root gets
            // four spaces.
            for (Transform t = o.transform.parent; t != null; t = t.parent) depth++;
            screen.Append(new string(' ', 2 * depth) + o.name);
            // Newlines are escaped so each object stays on one screen line; empty texts are left
            // out.
            if (o.GetComponent<Text>() is Text text && text.text.Length > 0) screen.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) screen.Append(sprite.enabled ? " [" + sprite.sprite + "]" : " [hidden]");
            // overrideSprite is shown in place of sprite when set, as Image draws it.
            if (o.GetComponent<Image>() is Image image && (image.overrideSprite ?? image.sprite) != null) screen.Append(" [" + (image.overrideSprite ?? image.sprite) + "]");
            if (o.GetComponent<Button>() is Button button && !button.interactable) screen.Append(" (not interactable)");
            if (o.GetComponent<Collider2D>() is Collider2D collider && !collider.enabled) screen.Append(" (collider off)");
            if (o.GetComponent<LineRenderer>() is LineRenderer line)
                screen.Append(" line " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i))));
            // The position is printed only when x or y is non-zero; z is never shown.
            if (o.transform.position.x != 0 || o.transform.position.y != 0) screen.Append(" at " + o.transform.position);
            screen.Append('\n');
        }
        return screen.ToString();
    }
}
