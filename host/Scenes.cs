/*
 * Builds the two scenes in code whenever the engine asks, through SceneManager.build: index 0
 * gives the main menu and any other index gives the game. Each builder makes GameObjects with
 * Make, adds the game's components and fills their public fields directly, then wires buttons,
 * fields and sliders as lambdas over those components. The game scene reads walls, VOX pickups and
 * the two starting cells from a text grid, then builds both players. Egg and mine objects become
 * templates that leave the scene so Instantiate can copy them. Last, it points the camera, the
 * GameManager and the arrows at the two players.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes as its scene files would; art is left blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Walls go on this layer, and each player's impassable mask is built from it as 1 &lt;&lt; 8,
    /// which is 256.
    /// </summary>
    public const int impassableLayer = 8;

    /// <summary>
    /// Row 0 is the top of the map. Game turns row r into y = 6 - r and column c into x = c, so A
    /// at row 1, column 1 starts at 1,5 and S at row 5, column 10 starts at 10,1. '#' is a wall, V
    /// a VOX pickup, and any other character is floor.
    /// </summary>
    static readonly string[] level =
    {
        "############",
        "#A...V....V#",
        "#.##...#...#",
        "#...#..V...#",
        "#.V....##..#",
        "#..##.....S#",
        "############",
    };

    public static void Build(int _index)
    {
        // Index 0 is the main menu; every other index builds the game scene.
        if (_index == 0)
            MainMenu();
        else
            Game();
    }

    static void MainMenu()
    {
        // Menu defaults: two empty player names, three rounds of 60 seconds, 5 eggs and 3 traps,
        // starting at round one.
        var data = Make("PlayerDataManager").AddComponent<PlayerDataManager>();
        data.playerName = new[] { "", "" };
        data.maxRounds = 3;
        data.roundTime = 60;
        data.maxEggs = 5;
        data.maxTrap = 3;
        data.currentRound = 1;
        Audio("menu theme");

        var canvas = Make("Canvas").transform;
        var menu = canvas.gameObject.AddComponent<MainMenuManager>();
        var rules = Make("Rules", canvas).transform;
        string[] names = { "rounds", "time", "eggs", "traps" };
        // Slider ranges follow the order of names: rounds 1 to 10, time 5 to 120 seconds, eggs 1
        // to 10, traps 1 to 5.
        int[] least = { 1, 5, 1, 1 }, most = { 10, 120, 10, 5 };
        menu.optionsTxt = new Text[4];
        menu.optionsSlider = new Slider[4];
        for (int i = 0; i < 4; i++)
        {
            // Each pass needs its own copy, because the lambda would otherwise read the shared
            // loop variable, which is 4 once the loop ends and lies past the end of the arrays.
            int index = i;
            // The label is named with a capital, "Rounds", while the slider keeps "rounds".
            // Program.Find matches names in any case but also requires a Slider, so "slide rounds"
            // still reaches the slider and not the label.
            menu.optionsTxt[i] = Label(rules, char.ToUpper(names[i][0]) + names[i].Substring(1));
            menu.optionsSlider[i] = Make(names[i], rules).AddComponent<Slider>();
            menu.optionsSlider[i].minValue = least[i];
            menu.optionsSlider[i].maxValue = most[i];
            menu.optionsSlider[i].wholeNumbers = true;
            // The new value is ignored here; ChangeSliderText is given only the option's index.
            menu.optionsSlider[i].onValueChanged = _value => menu.ChangeSliderText(index);
        }

        // Each player has a field at i and another at i + 2.
        var players = Make("Names", canvas).transform;
        menu.playerName = new InputField[4];
        for (int i = 0; i < 4; i++)
        {
            int index = i;
            // For i = 0 to 3 the names come out as name1, name2, name1b and name2b.
            menu.playerName[i] = Make("name" + (i % 2 + 1) + (i < 2 ? "" : "b"), players).AddComponent<InputField>();
            menu.playerName[i].onValueChanged = _text =>
            {
                // Fields 0 and 1 go to UpdatePlayerName, and fields 2 and 3 go to
                // UpdatePlayerName2 with the same player index, 0 or 1. CheckInteractable runs
                // after every edit.
                if (index < 2)
                    menu.UpdatePlayerName(index);
                else
                    menu.UpdatePlayerName2(index - 2);
                menu.CheckInteractable();
            };
        }
        // A 0.3 s clip, handed to PlayButtonSound before LoadScene.
        var click = new AudioClip { name = "click", length = 0.3f };
        menu.playButton = Tap(players, "Play", () =>
        {
            menu.PlayButtonSound(click);
            menu.LoadScene();
        });
        menu.changeScenePanel = Panel(canvas, "Transition");
    }

    static void Game()
    {
        Audio("game theme");
        // One object carries both GameManager and GameMenuManager, and it is also what the
        // astronaut receives as gameManager.
        var managers = Make("GameManager");
        var game = managers.AddComponent<GameManager>();
        var menu = managers.AddComponent<GameMenuManager>();
        var canvas = Make("Canvas").transform;

        var hud = Make("HUD", canvas).transform;
        menu.countDownGame = Label(hud, "timer");
        // Pause opens the final panel with true and also activates it directly.
        Tap(hud, "Pause", () =>
        {
            menu.OpenFinalPanel(true);
            menu.finalPanel.SetActive(true);
        });
        var arrows = new List<ArrowManager>();
        // One arrow is made for each ArrowDirection value, named in lower case, each with an Image
        // and bound to the GameManager. Its player is set at the end, once player1 exists.
        foreach (ArrowDirection direction in Enum.GetValues(typeof(ArrowDirection)))
        {
            var arrow = Make(direction.ToString().ToLower(), hud);
            arrow.AddComponent<Image>();
            var arrowManager = arrow.AddComponent<ArrowManager>();
            arrowManager.dir = direction;
            arrowManager.manager = game;
            arrows.Add(arrowManager);
        }
        menu.buttonsPanel = new[] { Make("Alien buttons", hud), Make("Astronaut buttons", hud) };
        // These are declared here and filled in further down. The button lambdas below read the
        // variables only when tapped, so by then they reach the alien controller and egg checkers
        // built later.
        AlienController alien = null;
        EggChecker[] checkers = new EggChecker[2];
        menu.actionButton = new[]
        {
            Tap(menu.buttonsPanel[0].transform, "alienAction", () => checkers[0].ActionButton()),
            Tap(menu.buttonsPanel[1].transform, "astronautAction", () => checkers[1].ActionButton()),
        };
        menu.mineButton = Tap(menu.buttonsPanel[0].transform, "trap", () => alien.TrapButton());
        // Both action panels start hidden.
        foreach (var panel in menu.buttonsPanel)
            panel.SetActive(false);

        var start = Panel(canvas, "Start panel");
        menu.startPanel = start.gameObject;
        menu.playerImg = new[] { Icon(start.transform, "alien image"), Icon(start.transform, "astronaut image") };
        menu.playerName = Label(start.transform, "player");
        menu.startRound = Label(start.transform, "round");
        // Start begins the countdown and closes its own panel through that panel's Animator.
        Tap(start.transform, "Start", () =>
        {
            game.StartCountDown();
            start.ClosePanel(start.GetComponent<Animator>());
        });

        menu.astronautUpgrade = Panel(canvas, "Upgrade panel");
        string[] upgrades = { "faster", "antiTrap", "biggerTime" };
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            // Button 0 is faster, 1 is antiTrap and 2 is biggerTime. Its index goes to
            // TypeOfAstronaut before the panel closes.
            Tap(menu.astronautUpgrade.transform, upgrades[i], () =>
            {
                menu.TypeOfAstronaut(index);
                menu.astronautUpgrade.ClosePanel(menu.astronautUpgrade.GetComponent<Animator>());
            });
        }

        // The countdown clip shows 3, 2, 1 and closes its panel at 3 s.
        menu.countDownPanel = Panel(canvas, "Countdown");
        menu.countDownText = Label(menu.countDownPanel.transform, "count");
        menu.countDownPanel.gameObject.AddComponent<CountDownAnimation>().manager = menu;
        menu.countDownPanel.GetComponent<Animator>().clips[""] = new[]
        {
            (0f, "AE_CountDown", "3"), (1f, "AE_CountDown", "2"), (2f, "AE_CountDown", "1"), (3f, "AE_ClosePanel", (string)null),
        };

        var score = Panel(canvas, "Score panel");
        menu.scorePanel = score.gameObject;
        menu.scoreName = new Text[2];
        menu.score = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            menu.scoreName[i] = Label(score.transform, "player" + (i + 1));
            menu.score[i] = Label(score.transform, "score" + (i + 1));
        }
        menu.scoreRound = Label(score.transform, "round");
        // Continue closes the score panel and then opens the final panel with false, where Pause
        // passes true.
        Tap(score.transform, "Continue", () =>
        {
            score.ClosePanel(score.GetComponent<Animator>());
            menu.OpenFinalPanel(false);
        });

        // The final panel is a plain hidden object with no PanelManager or Animator, so it is
        // shown and hidden only through SetActive.
        var final = Make("Final panel", canvas);
        final.SetActive(false);
        menu.finalPanel = final;
        menu.icon = new[] { Icon(final.transform, "alien icon"), Icon(final.transform, "astronaut icon") };
        // title starts as "Winner"; the other labels start empty.
        menu.title = Label(final.transform, "title", "Winner");
        menu.winner = Label(final.transform, "winner");
        // Retry and Swap differ only in the flag they pass to menu.Retry.
        Tap(final.transform, "Retry", () => menu.Retry(false));
        Tap(final.transform, "Swap", () => menu.Retry(true));
        Tap(final.transform, "Menu", () => menu.MainMenu());

        // The level: walls on the impassable layer, VOX, and where the two players start.
        Vector3 alienStart = default, astronautStart = default;
        // Every cell is scanned; a grid without A or S leaves that start at 0,0.
        for (int row = 0; row < level.Length; row++)
        {
            for (int column = 0; column < level[row].Length; column++)
            {
                float x = column, y = level.Length - 1 - row;
                switch (level[row][column])
                {
                    case '#':
                        var wall = Sprite("wall", null, x, y);
                        wall.layer = impassableLayer;
                        // Walls get a solid collider. The engine reports a touching pair only when
                        // one side is a trigger, so walls only meet triggers such as the players.
                        wall.AddComponent<Collider2D>();
                        break;
                    case 'V':
                        var vox = Sprite("VOX", null, x, y);
                        // VOX pickups are triggers, each linked to the GameManager.
                        Trigger(vox);
                        vox.AddComponent<VOX_controller>().manager = game;
                        break;
                    case 'A':
                        alienStart = new Vector3(x, y);
                        break;
                    case 'S':
                        astronautStart = new Vector3(x, y);
                        break;
                }
            }
        }

        // Alien first, astronaut second; this index order matches checkers, buttonsPanel and
        // actionButton.
        var alienBody = Player("alien", playerType.Alien, alienStart, menu, out checkers[0]);
        var astronautBody = Player("astronaut", playerType.Astronaut, astronautStart, menu, out checkers[1]);
        // Child 0 of the astronaut is its sprite, made first in Player. The shield and sticky
        // sprites hang under it and start hidden, so Program lists them only once something
        // activates them.
        var suit = astronautBody.transform.GetChild(0);
        Make("suit", suit);
        Sprite("shield", suit, 0, 0).SetActive(false);
        Sprite("sticky", suit, 0, 0).SetActive(false);

        alien = alienBody.AddComponent<AlienController>();
        checkers[0].player1 = alien;
        // Egg and mine templates leave the scene when made, so they are neither drawn nor updated.
        // Each Instantiate then makes a scene copy whose name ends in (Clone).
        alien.egg = Template(Sprite("alien egg", null, 0, 0), "AlienEgg");
        alien.teleport_mine = Template(Make("teleport"), "Untagged", "teleport sprite");
        // The component is added after Template has taken the object out of the scene. Clones
        // still get it, because Instantiate copies whatever the template holds at the moment of
        // the call.
        alien.teleport_mine.AddComponent<teleport_mine>();
        alien.sticky_mine = Template(Make("sticky"), "Untagged", "sticky sprite");
        alien.sticky_mine.AddComponent<sticky_mine>().astronaut = astronautBody;
        // The fake mine has two sprite children, fake base and fake sprite, and only fake sprite
        // has a map glyph.
        alien.fake_mine = Template(Make("fake"), "Untagged", "fake base", "fake sprite");
        alien.fake_mine.AddComponent<fake_mine>();
        // The alien controller shares its player's position and direction markers rather than
        // having markers of its own.
        alien.alien_position = alienBody.GetComponent<PlayerController>().pointer;
        alien.alien_direction = alienBody.GetComponent<PlayerController>().character_forward;
        alien.teleport_mines_list = Make("teleport traps").transform;
        alien.sticky_mines = Make("sticky traps").transform;
        alien.fake_mines = Make("fake traps").transform;

        var astronaut = astronautBody.AddComponent<AstronautController>();
        checkers[1].player2 = astronaut;
        astronaut.egg = Template(Sprite("astronaut egg", null, 0, 0), "AstronautEgg");
        astronaut.gameManager = managers;
        astronaut.astronaut_position = astronautBody.GetComponent<PlayerController>().pointer;
        astronaut.astronaut_direction = astronautBody.GetComponent<PlayerController>().character_forward;

        var camera = Make("Main Camera");
        // The camera starts over the alien, 10 units back on z.
        camera.transform.position = new Vector3(alienStart.x, alienStart.y, -10f);
        game.cam = camera.AddComponent<Camera>();
        var follow = camera.AddComponent<camera_follow>();
        follow.alien = alienBody;
        follow.astronaut = astronautBody;

        // player1 is the alien and player2 the astronaut, and every arrow drives player1 to begin
        // with.
        game.player1 = alienBody.GetComponent<PlayerController>();
        game.player2 = astronautBody.GetComponent<PlayerController>();
        game.checker = checkers;
        foreach (var arrow in arrows)
            arrow.player = game.player1;
    }

    /// <summary>
    /// A player: its sprite at child 0, the position and direction markers, a trigger collider,
    /// an Animator and its EggChecker.
    /// </summary>
    static GameObject Player(string _tag, playerType _type, Vector3 _start, GameMenuManager _menu, out EggChecker _checker)
    {
        // The body sits at the start cell, and its children come in a fixed order. Child 0 is the
        // sprite, child 1 the position marker on the body, and child 2 the direction marker one
        // cell to the right.
        var body = Make(_tag, null, _start.x, _start.y);
        body.tag = _tag;
        Sprite(_tag + " sprite", body.transform, 0, 0);
        var controller = body.AddComponent<PlayerController>();
        controller.player = _type;
        controller.pointer = Sprite(_tag + " position", body.transform, 0, 0).transform;
        controller.character_forward = Sprite(_tag + " direction", body.transform, 1, 0).transform;
        // A layer mask with only bit 8 set, the walls' layer.
        controller.impassable_Terrain = 1 << impassableLayer;
        controller.anim = body.AddComponent<Animator>();
        // This trigger is what lets the body's overlaps with walls, VOX and other colliders be
        // reported by the engine's trigger pass.
        Trigger(body);
        _checker = body.AddComponent<EggChecker>();
        _checker.manager = _menu;
        _checker.type = _type;
        return body;
    }

    /// <summary>
    /// An asset that Instantiate clones: a trigger with a tag and its sprite children.
    /// </summary>
    static GameObject Template(GameObject _asset, string _tag, params string[] _children)
    {
        // The tag is set on the template so that every clone carries it; for example, each laid
        // alien egg is tagged AlienEgg.
        _asset.tag = _tag;
        Trigger(_asset);
        foreach (var child in _children)
            Sprite(child, _asset.transform, 0, 0);
        // This takes the template and all its children out of Engine.Objects, so Program neither
        // finds nor draws them, while Instantiate can still copy them.
        Engine.Prefab(_asset);
        return _asset;
    }

    static void Audio(string _music)
    {
        var audio = Make("AudioManager");
        // Makes one 90 s music clip named after the scene's theme. The children music and sounds
        // each get an AudioSource, in that order.
        audio.AddComponent<AudioManager>().music = new[] { new AudioClip { name = _music, length = 90f } };
        Make("music", audio.transform).AddComponent<AudioSource>();
        Make("sounds", audio.transform).AddComponent<AudioSource>();
    }

    static GameObject Make(string _name, Transform _parent = null, float _x = 0f, float _y = 0f)
    {
        var made = new GameObject(_name);
        // SetParent with false keeps the local position, so _x and _y are relative to the parent,
        // or world coordinates when there is no parent.
        made.transform.SetParent(_parent, false);
        made.transform.localPosition = new Vector3(_x, _y);
        return made;
    }

    static GameObject Sprite(string _name, Transform _parent, float _x, float _y)
    {
        var made = Make(_name, _parent, _x, _y);
        made.AddComponent<SpriteRenderer>();
        return made;
    }

    static void Trigger(GameObject _gameObject)
    {
        var collider = _gameObject.AddComponent<Collider2D>();
        collider.isTrigger = true;
        collider.radius = 0.25f;
    }

    /// <summary>
    /// A panel that opens from its PanelManager and whose closing clip ends in AE_ClosePanel.
    /// </summary>
    static PanelManager Panel(Transform _canvas, string _name)
    {
        var panel = Make(_name, _canvas);
        // Panels start hidden. Their Play clip ends in AE_ClosePanel at 0.25 s, and callers fetch
        // this Animator with GetComponent when closing them.
        panel.SetActive(false);
        panel.AddComponent<Animator>().clips["Play"] = new[] { (0.25f, "AE_ClosePanel", (string)null) };
        return panel.AddComponent<PanelManager>();
    }

    static Text Label(Transform _parent, string _name, string _text = "")
    {
        var label = Make(_name, _parent).AddComponent<Text>();
        label.text = _text;
        return label;
    }

    static GameObject Icon(Transform _parent, string _name)
    {
        var icon = Make(_name, _parent);
        icon.AddComponent<Image>();
        return icon;
    }

    static Button Tap(Transform _parent, string _name, Action _onClick)
    {
        var button = Make(_name, _parent).AddComponent<Button>();
        // Assignment replaces any earlier handler, so each button runs only the action given here.
        button.onClick = _onClick;
        return button;
    }
}
