/*
 * Builds the game's scenes in code, then plays them and draws them as text. SceneManager runs one
 * build action from buildOrder per load. Each action creates game objects, adds the game's
 * components and fills their serialized fields through Set, by reflection. Level1 turns the level1
 * map into pieces and two patrolling guards, and records each with its glyph in pieces, which
 * Screen and the tests read. Play.Turn feeds keys to Engine.Frame, and Screen reads back the
 * active canvas images, the mask and the pieces' grid cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game's scenes in build order, built as Unity's scene loading would, from the project's own components.
public static class Scenes
{
    /// <summary>
    /// An entry's index is its build index, so NewGame loads TitleScreen as scene 0, and LoadScene
    /// by name searches these names. EndScreen builds only the managers, with no canvas or pieces
    /// of its own.
    /// </summary>
    public static readonly (string name, Action build)[] buildOrder =
    {
        ("TitleScreen", TitleScreen),
        ("Level1", Level1),
        ("EndScreen", Managers),
    };

    // # wall, P player, M Soldier mask, G goal; the guards walk the loops below.
    public static readonly string[] level1 =
    {
        "###########",
        "#P..#.....#",
        "#...#.....#",
        "#.M.......#",
        "#...#...G.#",
        "#...#.....#",
        "###########",
    };

    // The level's pieces with their glyphs, for the screen.
    public static readonly List<(GameObject piece, char glyph)> pieces = new List<(GameObject piece, char glyph)>();

    /// <summary>
    /// Each scene gets fresh managers. The grid and its GridManager share one object, and the
    /// manager's grid field is assigned directly.
    /// </summary>
    static void Managers()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject grid = new GameObject("Grid");
        grid.AddComponent<GridManager>().grid = grid.AddComponent<Grid>();
        new GameObject("PlayerInputManager").AddComponent<PlayerInputManager>();
    }

    static void TitleScreen()
    {
        Managers();
        // Both images are children of the canvas, which is how Screen finds them. The end image is
        // made inactive before any Awake runs, since the load sends Awake only after the build
        // returns.
        GameObject canvas = new GameObject("Canvas");
        GameObject endImage = Child(canvas, "end");
        endImage.SetActive(false);
        // The fade Animator is the canvas's own, so its trigger list is what the tests read for
        // "Fade".
        Set(canvas.AddComponent<CanvasManager>(), "titleImage", Child(canvas, "title"), "endImage", endImage, "fadeAnimator", canvas.AddComponent<Animator>());
        GameObject music = new GameObject("Music");
        Set(music.AddComponent<MusicManager>(), "audioSource", music.AddComponent<AudioSource>());
    }

    static void Level1()
    {
        Managers();
        // A reload runs Level1 again. Clearing drops the destroyed objects of the last load, so
        // lookups by glyph find the new ones first. Scenes without pieces don't clear the list,
        // but their stale entries compare equal to null and Screen skips them.
        pieces.Clear();
        for (int row = 0; row < level1.Length; row++)
        {
            for (int x = 0; x < level1[row].Length; x++)
            {
                char glyph = level1[row][x];
                // Floor cells get no object; Screen draws them from its blank map.
                if (glyph == '.')
                {
                    continue;
                }
                GameObject piece = new GameObject(glyph.ToString());
                // Row 0 is the top, so y counts up from the bottom row: the player at row 1,
                // column 1 of the 7 rows lands at (1, 5).
                piece.transform.position = new Vector3(x, level1.Length - 1 - row, 0);
                pieces.Add((piece, glyph));
                if (glyph == '#')
                {
                    piece.tag = "Obstacle";
                    piece.AddComponent<ObstacleScript>();
                }
                if (glyph == 'P')
                {
                    piece.tag = "Player";
                    // The two controllers are told apart by name; the tests expect the masked one
                    // on the player's animator after it picks up the mask.
                    Set(piece.AddComponent<PlayerScript>(), "moveSpeed", 20f, "animator", piece.AddComponent<Animator>(), "spriteRenderer", piece.AddComponent<SpriteRenderer>(),
                        "unmaskedAnimator", new RuntimeAnimatorController { name = "unmasked" }, "maskedAnimator", new RuntimeAnimatorController { name = "masked" });
                }
                if (glyph == 'M')
                {
                    Set(piece.AddComponent<MaskScript>(), "maskType", GameManager.maskTypes.Soldier);
                }
                if (glyph == 'G')
                {
                    piece.AddComponent<GoalScript>();
                }
            }
        }
        // Each loop lists four cells in walking order; the guards get no position here.
        Guard(GameManager.maskTypes.Soldier, new Vector3Int(5, 3), new Vector3Int(6, 3), new Vector3Int(6, 4), new Vector3Int(5, 4));
        Guard(GameManager.maskTypes.None, new Vector3Int(8, 4), new Vector3Int(9, 4), new Vector3Int(9, 5), new Vector3Int(8, 5));
    }

    static void Guard(GameManager.maskTypes type, params Vector3Int[] loop)
    {
        // Each guard gets its own path object whose point children hold the loop, each with
        // NPCPathScript and a marker sprite. The guard also gets a sprite child and one child per
        // arrow, which Screen draws.
        GameObject guard = new GameObject(type + " guard");
        GameObject path = new GameObject("path");
        foreach (Vector3Int point in loop)
        {
            GameObject marker = Child(path, "point");
            marker.transform.position = point;
            marker.AddComponent<NPCPathScript>();
            marker.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "marker" };
        }
        NPCScript npc = guard.AddComponent<NPCScript>();
        npc.pathPointsHolder = path;
        Set(npc, "moveSpeed", 20f, "sightRange", 1, "enemyType", type, "animator", guard.AddComponent<Animator>(), "spriteHolder", Child(guard, "sprite"),
            "upArrow", Child(guard, "^"), "downArrow", Child(guard, "v"), "leftArrow", Child(guard, "<"), "rightArrow", Child(guard, ">"));
        // The glyph is the first letter of the type name, so the Soldier guard is drawn and found
        // as S and the None guard as N.
        pieces.Add((guard, type.ToString()[0]));
    }

    /// <summary>
    /// Setting parent registers the child with the parent's transform, so enumerating that
    /// transform yields it.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // Sets serialized fields by name, as a scene file does.
    static void Set(Component component, params object[] fieldsAndValues)
    {
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            // A name that is not found gives a null field and throws at SetValue, and an
            // odd-length list throws on the missing value. Private fields declared in a base class
            // are not found by this lookup.
            FieldInfo field = component.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(component, fieldsAndValues[i + 1]);
        }
    }
}

// A turn as the start plays it, and the screen as text.
public static class Play
{
    // The keys pressed together for one frame, then 0.6 s of frames.
    public static void Turn(params string[] words)
    {
        // Arrow words become the key names of the arrow bindings, e.g. "left" becomes "leftArrow";
        // letters, "space", "r" and "escape" pass unchanged.
        string[] keys = words.Select(word => word is "up" or "down" or "left" or "right" ? word + "Arrow" : word).ToArray();
        // Keys are held for the first frame only. With 35 empty frames after it, a turn is 36
        // frames of 1/60 s, or 0.6 s.
        Engine.Frame(1 / 60f, keys);
        for (int frame = 1; frame < 36; frame++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    public static string Screen()
    {
        // Lists the names of the canvas's active children, such as "title"; if none is active, the
        // status line shows "none".
        string shown = string.Join(" ", CanvasManager.Instance.transform.Cast<Transform>().Where(image => image.gameObject.activeSelf).Select(image => image.gameObject.name));
        string text = $"{SceneManager.GetActiveScene().name} | shown: {(shown == "" ? "none" : shown)} | mask: {GameManager.Instance.currentMask}";
        // Outside Level1 the list is empty or holds only destroyed objects, so only the status
        // line is returned.
        if (!Scenes.pieces.Any(piece => piece.piece != null))
        {
            return text;
        }
        char[][] map = Scenes.level1.Select(row => new string('.', row.Length).ToCharArray()).ToArray();
        foreach ((GameObject piece, char glyph) in Scenes.pieces.Where(piece => piece.piece != null))
        {
            // Inverse of the row flip in Level1: cell y 5 goes to map row 7 - 1 - 5 = 1.
            Vector3Int cell = GridManager.Instance.getCellPosFromGridObject(piece);
            char drawn = glyph;
            // a guard is drawn as the arrow of its next step
            foreach (Transform child in piece.transform)
            {
                // An active child named ^, v, < or > replaces the glyph; if more than one is
                // active, the last one wins.
                if (child.gameObject.activeSelf && "^v<>".Contains(child.gameObject.name))
                {
                    drawn = child.gameObject.name[0];
                }
            }
            map[Scenes.level1.Length - 1 - cell.y][cell.x] = drawn;
        }
        return text + "\n" + string.Join("\n", map.Select(row => new string(row)));
    }
}
