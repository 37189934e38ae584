/*
 * Builds the game's object tree in code instead of loading a scene file. Build is the only public
 * entry: it resets the engine, makes the service roots, asks one builder per screen for its
 * filled-in root, hands the screens to ScenesManagement and then switches every root on. All
 * objects come from Make, which leaves parentless objects inactive and children active, so a whole
 * screen wakes at once when its root is switched on. Builders run in the order their lookups need:
 * Menu finds the back buttons of the two puzzle roots by name, and the limit dialog reaches
 * PuzzleMap only after activation.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the objects that the game's scripts look up by name or have bound to their fields, as
/// Unity loads the scene: each root is filled in while inactive, then all are activated, so every
/// Awake runs once its fields are set. Art is blank placeholder sprites.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Eight colours: Piece takes the first seven, with white first and gray left out, Preview gets
    /// all eight, and the bonus puzzle uses entries 1 and 2.
    /// </summary>
    static readonly Color[] Colours = { Color.white, new Color(0.2f, 0.4f, 1), new Color(1, 0.2f, 0.2f), new Color(0.2f, 0.8f, 0.2f), new Color(1, 0.9f, 0.2f), new Color(1, 0.6f, 0.1f), new Color(0.6f, 0.3f, 0.9f), Color.gray };

    public static void Build()
    {
        // Called before any GameObject is created here, since each GameObject constructor adds the
        // new object to Engine.objects.
        Engine.Reset();
        GameObject camera = Make("Main Camera", null, 0, 0);
        // Moved back to z -10, while every other object stays at z 0 because Make sets only x and
        // y.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        GameObject manager = Make("ScenesManagement", null, 0, 0);
        GameObject sound = Make("SoundManager", null, 0, 0);
        // Each clip is made with only a name set, in this fixed order.
        sound.AddComponent<SoundManager>().clips = new[] { "Soundtrack", "Click", "Completed", "Connect", "Locked" }.Select(n => new AudioClip { name = n }).ToArray();
        GameObject achievements = Make("Achievements", null, 0, 0);
        achievements.AddComponent<Achievements>();
        GameObject ads = Make("AD_Controller", null, 0, 0);
        ads.AddComponent<AD_Controller>();

        GameObject splash = Make("SplashScreen", null, 0, 0);
        splash.AddComponent<SplScreen>();
        Make("Logo", splash.transform, 0, 0, "Logo");
        // Menu comes last because it looks up BackButton and BonusBackButton among the children of
        // main and bonus, which must already exist.
        GameObject main = MainPuzzle(), bonus = BonusPuzzle(), selection = PuzzleSelection(), menu = Menu(main, bonus);
        GameObject rate = Make("RateScene", null, 0, 0);
        // Both prompt buttons carry their own RateScene and a radius-1 collider; Rate sits at (0,
        // 2) and Later at (0, -2).
        Make("Rate", rate.transform, 0, 2, "Rate", 1).AddComponent<RateScene>();
        Make("Later", rate.transform, 0, -2, "Later", 1).AddComponent<RateScene>();
        GameObject buy = Make("BuyScene", null, 0, 0);
        Make("Later", buy.transform, 0, -2, "Later", 1).AddComponent<BuyScene>();
        // The order of this array becomes the order of ScenesManagement.Scenes and the order of
        // activation in the loop below.
        GameObject[] scenes = { splash, main, bonus, selection, menu, rate, buy };
        manager.AddComponent<ScenesManagement>().Scenes = scenes.Select(s => s.transform).ToArray();

        // Service roots are switched on before the screens, and each SetActive refreshes that
        // root's whole subtree.
        foreach (GameObject root in new[] { camera, manager, sound, achievements, ads }.Concat(scenes))
            root.SetActive(true);

        // Made after the map's stage buttons so that it lies above them for taps.
        GameObject limit = Dialog("LimitDialog", selection.transform, 0, 0);
        limit.AddComponent<LimitedDialog>();
        // A radius-5 circle around the selection root's origin, so a tap at (0, 0) lands inside
        // the dialog's collider.
        limit.AddComponent<CircleCollider2D>().radius = 5;
        // Child looks only among PuzzleSelection's direct children, where PuzzleSelection() placed
        // PuzzleMap; this field is set after the activation loop above.
        Child(selection, "PuzzleMap").GetComponent<PuzzleMap>().LimitDialog = limit.transform;
    }

    /// <summary>A new object at (x, y) under parent; a root is left inactive until the scene loads.</summary>
    static GameObject Make(string name, Transform parent, float x, float y, string sprite = null, float collider = 0)
    {
        // The constructor makes the object active, and the next line keeps that only for children,
        // so a child wakes with its root while a root waits for Build's loop.
        var g = new GameObject(name);
        g.SetActive(parent != null);
        g.transform.parent = parent;
        // Position is relative to the parent, or to the world for a root.
        g.transform.localPosition = new Vector3(x, y);
        // The sprite is a blank Sprite named after the argument; lookups and tests compare these
        // names, such as Digit or NoBest.
        if (sprite != null)
            g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        // A radius of 0, the default, leaves the object without a collider.
        if (collider > 0)
            g.AddComponent<CircleCollider2D>().radius = collider;
        return g;
    }

    /// <summary>
    /// Searches only direct children, not deeper ones; First throws InvalidOperationException when
    /// no child has that name.
    /// </summary>
    static Transform Child(GameObject parent, string name) => parent.transform.Cast<Transform>().First(t => t.name == name);

    /// <summary>
    /// One blank Sprite per name, in the given order.
    /// </summary>
    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

    /// <summary>
    /// Sprites "0" to "9" sit at indices 0 to 9, followed by the extras: Digits("B", "X") gives 12
    /// sprites, with B at index 10 and X at 11.
    /// </summary>
    static Sprite[] Digits(params string[] more) => Sprites(Enumerable.Range(0, 10).Select(i => i.ToString()).Concat(more).ToArray());

    static GameObject MainPuzzle()
    {
        GameObject root = Make("MainPuzzle", null, 0, 0);
        var puzzle = root.AddComponent<MainPuzzle>();
        // Piece() returns a root that Make leaves inactive and Build never switches on, so it
        // lives only as the template the puzzle holds.
        puzzle.prefabs = Piece();
        puzzle.FrameSprite = new Sprite { name = "Frame" };
        puzzle.Stage = Stage(root.transform);
        GameObject count = Make("MoveCount", root.transform, 0, 0);
        var moves = count.AddComponent<MoveCount>();
        puzzle.MoveCount = count.transform;
        // BestRow sits at y 13.5 and PerfectRow at 12.5 in MoveCount's space; BestRow holds the
        // current-move digits on the left (x -6, -5) and the best-move digits on the right (x 5,
        // 6).
        Transform best = Make("BestRow", count.transform, 0, 13.5f).transform, perfect = Make("PerfectRow", count.transform, 0, 12.5f).transform;
        moves.CurrentMove01 = Make("CurrentMove01", best, -6, 0, "Digit").transform;
        moves.CurrentMove02 = Make("CurrentMove02", best, -5, 0, "Digit").transform;
        moves.BestMove01 = Make("BestMove01", best, 5, 0, "Digit").transform;
        moves.BestMove02 = Make("BestMove02", best, 6, 0, "Digit").transform;
        moves.PerfectMove01 = Make("PerfectMove01", perfect, 5, 0, "Digit").transform;
        moves.PerfectMove02 = Make("PerfectMove02", perfect, 6, 0, "Digit").transform;
        // The sign sits at y 13, between the two rows, and at x 5.5, between the two digit
        // columns; it starts hidden.
        moves.PerfectSign = Make("PerfectSign", count.transform, 5.5f, 13, "Perfect").transform;
        moves.PerfectSign.gameObject.SetActive(false);
        // Eleven sprites: digits 0 to 9, with NoBest at index 10.
        moves.Numbers = Digits("NoBest");
        // Dialog() leaves this hint inactive, so it starts hidden even after MainPuzzle's root is
        // switched on.
        GameObject hint = Dialog("TextDialog", root.transform, 0, -9);
        hint.AddComponent<ActiveTransparent>();
        puzzle.Dialog = hint.transform;
        // Menu finds this object by the name BackButton, so renaming it breaks Menu().
        Make("BackButton", root.transform, 7, -14, "Back", 1).AddComponent<BackButton>();
        return root;
    }

    /// <summary>The piece prefab: colour 1 is blue, 7 entries for colours and blind-mode symbols.</summary>
    static GameObject Piece()
    {
        // The collider radius of 0.5 is in the piece's own space, before the 1.8 scale set next.
        GameObject piece = Make("Piece", null, 0, 0, "Piece", 0.5f);
        piece.transform.localScale = Vector3.one * 1.8f;
        var p = piece.AddComponent<PuzzleObject>();
        p.isActive = p.isTurn = true;
        // Seven child parts, each with a sprite of its own name.
        foreach (string part in new[] { "Inner", "Core", "Border", "MultiDot01", "MultiDot02", "MultiDot03", "MultiDot04" })
            Make(part, piece.transform, 0, 0, part);
        p.Blind = Make("Blind", piece.transform, 0, 0, "Blind").transform;
        p.Links = Links(piece.transform);
        // Take(7) keeps indices 0 to 6 and leaves out gray at index 7.
        p.PuzzleColor = Colours.Take(7).ToArray();
        // Each channel moves halfway to 1, so (0.2, 0.4, 1) becomes (0.6, 0.7, 1) and white stays
        // white; alpha stays 1.
        p.PuzzleSubColor = Colours.Take(7).Select(c => new Color((c.r + 1) / 2, (c.g + 1) / 2, (c.b + 1) / 2)).ToArray();
        // Symbol0 to Symbol6, one for each colour index.
        p.BlindModeSprite = Sprites(Enumerable.Range(0, 7).Select(i => "Symbol" + i).ToArray());
        return piece;
    }

    /// <summary>Up, down, left and right, each with a Border child.</summary>
    static Transform[] Links(Transform piece) => new[] { ("Up", 0f, 0.5f), ("Down", 0f, -0.5f), ("Left", -0.5f, 0f), ("Right", 0.5f, 0f) }
        .Select(l =>
        {
            // Each link sits half a unit from the centre in the piece's local space; the returned
            // transforms follow the order Up, Down, Left, Right.
            GameObject link = Make(l.Item1, piece, l.Item2, l.Item3, "Link");
            Make("Border", link.transform, 0, 0, "LinkBorder");
            return link.transform;
        }).ToArray();

    /// <summary>The stage label, and the next button two levels under the puzzle's root.</summary>
    static Transform Stage(Transform root)
    {
        // Both puzzles call this, so each puzzle root gets its own Stage, Bottom and Next.
        GameObject stage = Make("Stage", root, -4, 14.5f);
        var label = stage.AddComponent<StageLable>();
        // Four labels at x -1.5, -0.5, 0.5 and 1.5; Label0 shows the Stage sprite, and Label1 to
        // Label3 start as Digit.
        label.Labels = Enumerable.Range(0, 4).Select(i => Make("Label" + i, stage.transform, i - 1.5f, 0, i == 0 ? "Stage" : "Digit").transform).ToArray();
        label.Numbers = Digits("B", "X");
        // Next hangs under a Bottom object at the root's origin, which gives it the local position
        // (0, -14).
        GameObject next = Make("Next", Make("Bottom", root, 0, 0).transform, 0, -14, "Next", 1);
        // Starts hidden, so NextButton is attached while the object is inactive.
        next.SetActive(false);
        next.AddComponent<NextButton>();
        label.NextButton = next.transform;
        return stage.transform;
    }

    /// <summary>A frame of the Dialog's nine parts and outlines, with a Text child in the font.</summary>
    static GameObject Dialog(string name, Transform parent, float x, float y)
    {
        GameObject g = Make(name, parent, x, y);
        // Make gives children an active state, but every dialog must start hidden, so it is
        // switched off again.
        g.SetActive(false);
        var dialog = g.AddComponent<Dialog>();
        // Reflection gives one child for each public Transform field of Dialog except Text, named
        // and given a sprite after the field; a new Transform field on Dialog gets its part here
        // with no other change.
        foreach (var field in typeof(Dialog).GetFields().Where(f => f.FieldType == typeof(Transform) && f.Name != "Text"))
            field.SetValue(dialog, Make(field.Name, g.transform, 0, 0, field.Name).transform);
        // Text gets a FontSprites child instead of a sprite.
        dialog.Text = Text("Text", g.transform, 0, 0).transform;
        return g;
    }

    static GameObject Text(string name, Transform parent, float x, float y)
    {
        // The object itself stays at (0, 0); x and y go only into TextPosition below.
        GameObject g = Make(name, parent, 0, 0);
        var font = g.AddComponent<FontSprites>();
        font.FontImage = new Texture2D { name = "Font" };
        // Upper-case font, starting with empty text in opaque white.
        font.isUpperCase = true;
        font.Text = "";
        font.TextPosition = new Vector2(x, y);
        font.TextColor = new Color32(255, 255, 255, 255);
        return g;
    }

    static GameObject BonusPuzzle()
    {
        GameObject root = Make("BonusPuzzle", null, 0, 0);
        var puzzle = root.AddComponent<BonusPuzzle>();
        // Make leaves Dot and Multi parentless and inactive, and they are never switched on here,
        // like the main puzzle's Piece.
        GameObject dot = Make("Dot", null, 0, 0, "Dot", 0.5f);
        dot.transform.localScale = Vector3.one * 1.8f;
        var d = dot.AddComponent<BonusObject>();
        d.isActive = d.isTurn = true;
        d.Links = Links(dot.transform);
        d.Blind = Make("Blind", dot.transform, 0, 0, "Symbol1").transform;
        // Blind starts hidden, carrying Symbol1's sprite.
        d.Blind.gameObject.SetActive(false);
        puzzle.singledot = dot;
        puzzle.multidot = Make("Multi", null, 0, 0, "MultiDot");
        puzzle.FrameSprite = new Sprite { name = "Frame" };
        puzzle.MiniSprite = new Sprite { name = "MiniFrame" };
        // Entries 1 and 2 of Colours.
        puzzle.SingleColor = Colours[1];
        puzzle.MultiColor = Colours[2];
        puzzle.Stage = Stage(root.transform);
        // Same place as the main BackButton at (7, -14); Menu finds it by the name
        // BonusBackButton.
        puzzle.BonusBackButton = Make("BonusBackButton", root.transform, 7, -14, "Back", 1).AddComponent<BonusBackButton>().transform;
        // Plus01, Plus02 and Equal all start at (0, 13), stacked on one another.
        puzzle.Plus01 = Make("Plus01", root.transform, 0, 13, "Plus").transform;
        puzzle.Plus02 = Make("Plus02", root.transform, 0, 13, "Plus").transform;
        puzzle.Equal = Make("Equal", root.transform, 0, 13, "Equal").transform;
        puzzle.TextHint = Make("TextHint", root.transform, 0, -9, "Hint").transform;
        GameObject next = Make("NextButton", root.transform, 6, -11, "Next", 1), prev = Make("PrevButton", root.transform, -6, -11, "Prev", 1);
        // Both buttons get a SwitchBonusPuzzle holding both transforms, so either one can reach
        // the other.
        foreach (GameObject button in new[] { next, prev })
        {
            var s = button.AddComponent<SwitchBonusPuzzle>();
            s.NextButton = next.transform;
            s.PrevButton = prev.transform;
        }
        return root;
    }

    static GameObject PuzzleSelection()
    {
        GameObject root = Make("PuzzleSelection", null, 0, 0);
        GameObject map = Make("PuzzleMap", root.transform, 0, 0);
        var m = map.AddComponent<PuzzleMap>();
        // Four state sprites, in the order Locked, Open, Solved, Perfect.
        m.sprites = Sprites("Locked", "Open", "Solved", "Perfect");
        m.numbers = Digits("B", "X");
        // The frames and the current mark all start at the map's origin.
        m.LimitFrame50 = Make("LimitFrame50", map.transform, 0, 0, "Limit50").transform;
        m.LimitFrame65 = Make("LimitFrame65", map.transform, 0, 0, "Limit65").transform;
        m.BonusFrame = Make("BonusFrame", map.transform, 0, 0, "BonusLock").transform;
        m.ExtremeFrame = Make("ExtremeFrame", map.transform, 0, 0, "ExtremeLock").transform;
        m.CurrentMark = Make("CurrentMark", map.transform, 0, 0, "Mark").transform;
        // The preview is parked at (100, 200), far from every other position set in this file.
        GameObject preview = Make("Preview", root.transform, 100, 200);
        var p = preview.AddComponent<Preview>();
        p.Unknown = Make("Unknown", preview.transform, 0, 0, "Unknown").transform;
        p.Sprite = new Sprite { name = "Cell" };
        // All eight colours, gray included, where a piece gets only seven.
        p.PreviewColors = Colours;
        Text("CompleteNo", root.transform, -8, 15.5f);
        Text("PerfectNo", root.transform, 2, 15.5f);
        GameObject help = Make("Help", root.transform, 7.5f, 14, "Help", 1);
        // Explain's local (-7.5, -14) cancels Help's (7.5, 14), which puts Explain at the
        // selection root's origin.
        GameObject explain = Make("Explain", help.transform, -7.5f, -14, "Explain");
        // Alpha 0 makes it fully transparent, and it also starts inactive.
        explain.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        explain.SetActive(false);
        help.AddComponent<Explaination>().Explain = explain.transform;
        return root;
    }

    static GameObject Menu(GameObject main, GameObject bonus)
    {
        // The menu root sits at (-7, -14), and every button starts at its origin.
        GameObject root = Make("Menu", null, -7, -14);
        // Nine buttons in this order, each with a radius-0.5 collider and a sprite of its own
        // name.
        GameObject[] buttons = new[] { "Start", "Sound", "Music", "BlindMode", "GameCenter", "Map", "Rate", "More", "Prenium" }
            .Select(n => Make(n, root.transform, 0, 0, n, 0.5f)).ToArray();
        foreach (GameObject b in buttons)
        {
            var button = b.AddComponent<MenuButton>();
            // Each label's sprite is the button's name plus Label, for example StartLabel, placed
            // two units to the right.
            button.Label = Make("Label", b.transform, 2, 0, b.name + "Label").transform;
            button.Uncheck = Make("Uncheck", b.transform, 0, 0, "Uncheck").transform;
            // Every button gets the same array of all nine transforms, its own included.
            button.Button = buttons.Select(x => x.transform).ToArray();
            button.MainPuzzle = main.transform;
            button.BonusPuzzle = bonus.transform;
            button.BackButton = Child(main, "BackButton");
            button.BonusBackButton = Child(bonus, "BonusBackButton");
            // ButtonPress gets gray as its PressedColor.
            b.AddComponent<ButtonPress>().PressedColor = Color.gray;
        }
        return root;
    }
}
