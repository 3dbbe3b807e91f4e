// The start: a console program that does the engine's part. It builds the scenes, runs frames,
// passes typed taps to what the buttons call and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Map glyphs by sprite name, drawn in this order, the last on top.
    /// </summary>
    static readonly (string sprite, char glyph)[] glyphs =
    {
        ("alien position", '+'), ("astronaut position", '+'), ("alien direction", '-'), ("astronaut direction", '-'),
        ("VOX", 'V'), ("alien egg", 'e'), ("astronaut egg", 'o'), ("teleport sprite", 'O'), ("sticky sprite", '*'),
        ("fake sprite", 'x'), ("wall", '#'), ("alien sprite", 'A'), ("astronaut sprite", 'S'),
    };

    /// <summary>
    /// The arrow under a hold, kept between commands so that release, or a hold on another arrow,
    /// can send it OnMouseUp first. Start clears it along with the engine.
    /// </summary>
    static ArrowManager held;

    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        // Each input line is echoed after "> " and followed by what Do returns. The loop ends when
        // input ends and ReadLine gives null.
        while ((line = Console.ReadLine()) != null)
            Console.Write("> " + line + "\n" + Do(line));
    }

    /// <summary>
    /// Loads scene 0 in a fresh engine and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        held = null;
        // build must be set before Load, because the scene is built at the end of Load's frame and
        // not inside LoadScene itself.
        SceneManager.build = Scenes.Build;
        Engine.Load(0);
        // This first frame runs Start on the menu's scripts before the first screen is printed.
        Frame();
    }

    /// <summary>
    /// Runs one command and a frame; returns what it said, then the screen.
    /// </summary>
    public static string Do(string _command)
    {
        // The split makes at most three pieces, so the last keeps its inner spaces: "type name1
        // Ann Lee" gives the verb type, the name name1 and the text "Ann Lee".
        var words = _command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string said;
        try
        {
            said = words.Length == 0 ? "" : Run(words[0], words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
        }
        catch (Exception e)
        {
            // A command that throws, such as a slide value that float.Parse rejects, reports its
            // message instead, and the frame below still runs.
            said = e.Message + "\n";
        }
        // Every line, even an empty one, advances time by at least one step of 0.02 s.
        Frame();
        return said + Screen();
    }

    /// <summary>
    /// A frame, and one more after a scene load, so that the new scene shows as it starts.
    /// </summary>
    static void Frame()
    {
        int loads = Engine.loads;
        Engine.Frame();
        // A load asked for during this frame is carried out at the frame's end, so the second
        // frame gives the new scene its Start before the screen is drawn.
        if (Engine.loads != loads)
            Engine.Frame();
    }

    static string Run(string _verb, string _name, string _rest)
    {
        string said;
        switch (_verb)
        {
            case "wait":
                // Seconds become frames by dividing by the step. This loop runs one fewer, since
                // Do runs the last frame. "wait 1" gives 50 frames, 49 of them here; "wait 0" or a
                // negative value gives only Do's frame.
                for (int i = (int)Math.Round(float.Parse(_name, CultureInfo.InvariantCulture) / Engine.step); i > 1; i--)
                    Frame();
                return "";
            case "release":
                held?.OnMouseUp();
                held = null;
                return "";
            case "tap":
                var button = Find<Button>(_name, out said);
                // A disabled button is reported and not called. A missing or hidden one has
                // already put its message in said and comes back null, so onClick is skipped.
                if (button != null && !button.interactable)
                    return _name + " is off: nothing happens\n";
                button?.onClick();
                return said;
            case "type":
                var field = Find<InputField>(_name, out said);
                // The rest of the line becomes the text, or an empty string when nothing follows
                // the name.
                if (field != null)
                    field.text = _rest;
                return said;
            case "slide":
                var slider = Find<Slider>(_name, out said);
                // Invariant culture, so "2.5" reads as two and a half whatever the system locale.
                if (slider != null)
                    slider.value = float.Parse(_rest, CultureInfo.InvariantCulture);
                return said;
            case "hold":
                var arrow = Find<ArrowManager>(_name, out said);
                if (arrow != null)
                {
                    // Only one arrow is held at a time: the previous one is released before the
                    // new one goes down.
                    held?.OnMouseUp();
                    held = arrow;
                    arrow.OnMouseDown();
                }
                return said;
        }
        // An unknown verb answers with this list instead of failing.
        return "commands: tap NAME, type NAME TEXT, slide NAME VALUE, hold ARROW, release, wait SECONDS\n";
    }

    /// <summary>
    /// A control of the running scene by name; a hidden one can't be reached.
    /// </summary>
    public static T Find<T>(string _name, out string _said) where T : Component
    {
        // Names match in any letter case, so "tap play" reaches Play. Engine.Objects leaves out
        // templates, and among objects sharing a name the first one created that has a T wins.
        var found = Engine.Objects.FirstOrDefault(_o => _o.name.Equals(_name, StringComparison.OrdinalIgnoreCase) && _o.GetComponent<T>() != null);
        // Hidden means inactive itself or through any parent. The caller then gets null together
        // with this message.
        _said = found == null ? "there is no " + _name + "\n" : found.activeInHierarchy ? "" : _name + " is hidden: nothing happens\n";
        return _said == "" ? found.GetComponent<T>() : null;
    }

    /// <summary>
    /// The open panels with their texts and controls, the players, the map, the camera and the sound.
    /// </summary>
    public static string Screen()
    {
        // The header shows the build index and Time.time with two decimals, for example "-- scene
        // 1, 3.40 s".
        var screen = new StringBuilder($"-- scene {SceneManager.GetActiveScene().buildIndex}, {Time.time:F2} s\n");
        // Only direct children of a Canvas that are active themselves count as open panels; Items
        // lists what is inside them.
        foreach (var canvas in Engine.Objects.Where(_o => _o.name == "Canvas"))
            foreach (Transform panel in canvas.transform)
                if (panel.gameObject.activeSelf) screen.Append(panel.gameObject.name + ":" + Items(panel) + "\n");
        var sprites = Engine.Objects.Where(_o => _o.activeInHierarchy && _o.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.enabled).ToList();
        if (sprites.Count > 0)
        {
            var walls = sprites.Where(_s => _s.name == "wall").Select(_s => _s.transform.position).ToList();
            // The map's bounds come from the walls alone. In the 12 by 7 level, x runs 0 to 11 and
            // y 0 to 6, giving left 0, top 6 and 7 rows of 12 dots. The integer casts are exact
            // for the whole-number wall positions.
            int left = (int)walls.Min(_p => _p.x), top = (int)walls.Max(_p => _p.y);
            var map = Enumerable.Range(0, top + 1 - (int)walls.Min(_p => _p.y)).Select(_r => new StringBuilder(new string('.', (int)walls.Max(_p => _p.x) + 1 - left))).ToArray();
            // A later glyph overwrites an earlier one in the same cell. So the alien's sprite
            // hides the position marker under it, and a wall hides a direction marker that points
            // into it.
            foreach (var (sprite, glyph) in glyphs)
            {
                // Clones carry "(Clone)" in their names, so an egg laid from the alien egg
                // template still finds its glyph.
                foreach (var drawn in sprites.Where(_s => _s.name.Replace("(Clone)", "") == sprite))
                {
                    // Rows count down from top because y grows upward, so the alien at 1,5 lands
                    // at row 1, column 1. Sprites outside the walls' box are dropped.
                    int row = top - Mathf.RoundToInt(drawn.transform.position.y), column = Mathf.RoundToInt(drawn.transform.position.x) - left;
                    if (row >= 0 && row < map.Length && column >= 0 && column < map[row].Length)
                        map[row][column] = glyph;
                }
            }
            foreach (var tag in new[] { "alien", "astronaut" })
            {
                // This lookup only finds an active object with the tag; a player that is not found
                // is left out of the text.
                var player = GameObject.FindGameObjectWithTag(tag);
                if (player == null)
                    continue;
                var sprite = player.transform.GetChild(0);
                // Child 0 is the player's sprite, and a negative x scale on it means the player
                // faces left.
                screen.Append($"{tag} at {Place(player.transform.position)} facing {(sprite.localScale.x < 0 ? "left" : "right")}");
                // Parts are the active children of that sprite with a SpriteRenderer, such as the
                // astronaut's shield or sticky; the suit has no renderer and is not listed.
                foreach (Transform part in sprite)
                    if (part.gameObject.activeSelf && part.GetComponent<SpriteRenderer>() != null) screen.Append(", " + part.gameObject.name);
                screen.Append('\n');
            }
            screen.Append(string.Join("\n", map.Select(_r => _r.ToString()))).Append('\n');
            // The first object with a Camera gives the camera's place.
            screen.Append($"camera at {Place(Engine.Objects.First(_o => _o.GetComponent<Camera>() != null).transform.position)}\n");
        }
        foreach (var source in Engine.Objects.Select(_o => _o.GetComponent<AudioSource>()).Where(_s => _s != null))
        {
            // Each AudioSource shows its clip only while it plays, then one line for each entry in
            // its sounds list.
            if (source.isPlaying)
                screen.Append($"music: {source.clip.name}{(source.loop ? " (loop)" : "")}\n");
            foreach (var sound in source.sounds)
                screen.Append($"sound: {sound.name}\n");
        }
        return screen.ToString();
    }

    /// <summary>
    /// At most one decimal with trailing zeros dropped, and a comma between x and y: 10,1 or 2.5,3.
    /// </summary>
    static string Place(Vector3 _position) => string.Format(CultureInfo.InvariantCulture, "{0:0.#},{1:0.#}", _position.x, _position.y);

    static string Items(Transform _parent)
    {
        string items = "";
        foreach (Transform child in _parent)
        {
            var item = child.gameObject;
            // An inactive item is skipped together with everything under it, since the recursion
            // below is never reached.
            if (!item.activeSelf)
                continue;
            // The first matching component decides how the item shows. A button is [name] or [name
            // off], a text shows its quoted text, a field is name="text" and a slider name=value.
            // An arrow is in angle brackets, marked held while its Image is black, and a plain
            // image is in parentheses.
            if (item.GetComponent<Button>() is Button button)
                items += button.interactable ? $" [{item.name}]" : $" [{item.name} off]";
            else if (item.GetComponent<Text>() is Text text)
                items += $" {item.name} \"{text.text}\"";
            else if (item.GetComponent<InputField>() is InputField field)
                items += $" {item.name}=\"{field.text}\"";
            else if (item.GetComponent<Slider>() is Slider slider)
                items += $" {item.name}={slider.value}";
            else if (item.GetComponent<ArrowManager>() != null)
                items += $" <{item.name}{(item.GetComponent<Image>().color.Equals(Color.black) ? " held" : "")}>";
            else if (item.GetComponent<Image>() != null)
                items += $" ({item.name})";
            // Nested controls are appended right after their parent, depth first.
            items += Items(child);
        }
        return items;
    }
}
