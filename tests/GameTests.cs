/*
 * Replays the game through the same build order and Play.Turn that the start uses, then checks
 * positions, scene names, active images and animator triggers. Each test first calls
 * Engine.NewGame, which destroys every live object, kept ones included, and clears the coroutines.
 * The helpers find pieces by glyph in Scenes.pieces and ask GridManager for their cells, so they
 * work only once Level1 has been built. Cells are traced with y counting up from the bottom row of
 * Scenes.level1.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game as the start plays it: scenes from example/, keys pressed a turn at a time. One class: the engine's state is static.
public class GameTests
{
    /// <summary>
    /// The P cell of level1: column 1, row 1 of 7, so y = 7 - 1 - 1 = 5.
    /// </summary>
    static readonly Vector3Int start = new Vector3Int(1, 5);

    static void ToLevel1(string turns = "")
    {
        Engine.NewGame(Scenes.buildOrder);
        // "x" is bound to no action, but it counts as a pressed key for the any-key binding that
        // leaves the title.
        Play.Turn("x");
        Turns(turns);
    }

    static void Turns(string keys)
    {
        foreach (string key in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            Play.Turn(key);
        }
    }

    static GameObject Piece(char glyph)
    {
        // Throws when no piece has the glyph; the guards are S and N.
        return Scenes.pieces.First(piece => piece.glyph == glyph).piece;
    }

    static Vector3Int Cell(char glyph)
    {
        return GridManager.Instance.getCellPosFromGridObject(Piece(glyph));
    }

    static GameObject Child(GameObject parent, string name)
    {
        return parent.transform.Cast<Transform>().First(child => child.gameObject.name == name).gameObject;
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static Animator Fade()
    {
        return CanvasManager.Instance.GetComponent<Animator>();
    }

    [Fact]
    public void Title_AnyKeyFadesThenLoadsLevel1()
    {
        Engine.NewGame(Scenes.buildOrder);
        // One frame is enough to set the Fade trigger while the scene is still the title; the load
        // comes during the next turn.
        Engine.Frame(1 / 60f, "x");
        Assert.Contains("Fade", Fade().triggers);
        Assert.Equal("TitleScreen", Scene());
        Play.Turn();
        Assert.Equal("Level1", Scene());
        Assert.False(Child(CanvasManager.Instance.gameObject, "title").activeSelf);

        // A second key before the load still loads Level1, and only it.
        Engine.NewGame(Scenes.buildOrder);
        // The second key arrives during the fade; the two turns after it must still end on Level1.
        Engine.Frame(1 / 60f, "x");
        Engine.Frame(1 / 60f, "y");
        Play.Turn();
        Play.Turn();
        Assert.Equal("Level1", Scene());
    }

    [Fact]
    public void Move_OneCellFacingIt()
    {
        ToLevel1("d");
        // "d" moves one cell right, from (1,5) to (2,5), and the sprite faces right with flipX
        // false.
        Assert.Equal(new Vector3Int(2, 5), Cell('P'));
        Assert.False(Piece('P').GetComponent<SpriteRenderer>().flipX);
        Assert.Contains("Walk", Piece('P').GetComponent<Animator>().triggers);
        Play.Turn("left");
        Assert.Equal(start, Cell('P'));
        Assert.True(Piece('P').GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void Wait_PassesATurn()
    {
        // Space waits: the player stays while each guard takes one step of its loop, Soldier from
        // (5,3) to (6,3) and None from (8,4) to (9,4).
        ToLevel1("space");
        Assert.Equal(start, Cell('P'));
        Assert.Equal(new Vector3Int(6, 3), Cell('S'));
        Assert.Equal(new Vector3Int(9, 4), Cell('N'));
    }

    [Fact]
    public void Patrol_WalksTheLoopShowingTheNextStep()
    {
        ToLevel1();
        Vector3Int[] loop = { new Vector3Int(5, 3), new Vector3Int(6, 3), new Vector3Int(6, 4), new Vector3Int(5, 4) };
        string[] arrows = { ">", "^", "<", "v" };
        // Five checks for four steps: turn 4 wraps back to the first cell. The arrow shows the
        // step to come, so (5,3) to (6,3) shows >.
        for (int turn = 0; turn <= 4; turn++)
        {
            Assert.Equal(loop[turn % 4], Cell('S'));
            Assert.Equal(arrows[turn % 4], Piece('S').transform.Cast<Transform>().Single(child => child.gameObject.activeSelf && "^v<>".Contains(child.gameObject.name)).gameObject.name);
            Play.Turn("space");
        }
        Assert.All(Piece('S').GetComponent<NPCScript>().pathPointsHolder.transform.Cast<Transform>(), point => Assert.Null(point.GetComponent<SpriteRenderer>().sprite));
    }

    [Fact]
    public void Seen_StopsTheGuardsAndTheGoalThenReloadsTheLevel()
    {
        // Path: d d to (3,5), s s to (3,3), d to (4,3), one cell left of the Soldier guard's loop.
        // Console output is captured so the goal's message can be looked for.
        ToLevel1("d d s s d");
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Fade().triggers.Clear();
        Engine.Frame(1 / 60f, "d");
        // Counts the Soldier's Walk triggers after the frame that sets the fade; an equal count
        // one frame later shows the guards have stopped.
        int walks = Piece('S').GetComponent<Animator>().triggers.Count(trigger => trigger == "Walk");
        Assert.Contains("Fade", Fade().triggers);
        Engine.Frame(1 / 60f, "space");
        Assert.Equal(walks, Piece('S').GetComponent<Animator>().triggers.Count(trigger => trigger == "Walk"));
        Play.Turn();
        // The goal never reports; instead the level reloads and the player is back at start.
        Assert.DoesNotContain("Level Finished!", log.ToString());
        Assert.Equal("Level1", Scene());
        Assert.Equal(start, Cell('P'));
    }

    [Fact]
    public void Mask_DisguisesThePlayer()
    {
        // Two steps down put the player at (1,3), beside the mask at (2,3); the next "d" steps
        // onto it.
        ToLevel1("s s");
        GameObject mask = Piece('M');
        Play.Turn("d");
        Assert.Equal(GameManager.maskTypes.Soldier, GameManager.Instance.currentMask);
        // Uses the overloaded ==, under which a destroyed object equals null; Assert.Null would
        // check the reference, which is still set.
        Assert.True(mask == null);
        // The player now holds the mask's former cell.
        Assert.Same(Piece('P'), GridManager.Instance.getGridObjectByCellPos(new Vector3Int(2, 3)));
        Assert.Equal("masked", Piece('P').GetComponent<Animator>().runtimeAnimatorController.name);
    }

    [Fact]
    public void Goal_FadesThenLoadsTheEndScreen()
    {
        ToLevel1();
        Fade().triggers.Clear();
        // Trace: s s to (1,3); d d d d picks up the mask at (2,3) and passes the wall's gap at
        // (4,3) to (5,3); s to (5,2); d d d to (8,2), the G cell.
        Turns("s s d d d d s d d d");
        Assert.Contains("Fade", Fade().triggers);
        Assert.Equal("EndScreen", Scene());
        Assert.True(Child(CanvasManager.Instance.gameObject, "end").activeSelf);
    }

    [Fact]
    public void Restart_ReloadsTheLevel()
    {
        ToLevel1("d r");
        // The move before r is undone by the reload.
        Assert.Equal("Level1", Scene());
        Assert.Equal(start, Cell('P'));
    }

    [Fact]
    public void Quit_EndsTheGame()
    {
        // Escape is bound to Quit; after it, Engine.Frame returns at once.
        ToLevel1("escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Music_PlaysFromTheTitleOn()
    {
        Engine.NewGame(Scenes.buildOrder);
        Play.Turn();
        MusicManager music = MusicManager.Instance;
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Play.Turn("x");
        Assert.Equal("Level1", Scene());
        // The same MusicManager survives the load into Level1 and is not destroyed.
        Assert.Same(music, MusicManager.Instance);
        Assert.False(music == null);
    }

    [Fact]
    public void WallAndDiagonal_RefuseTheMove()
    {
        // "w" from (1,5) would enter the wall at (1,6). Pressing s and d together reads as the
        // diagonal (1,-1), which is also refused. The Soldier guard still at (5,3) shows that
        // neither refused move passed a turn.
        ToLevel1("w");
        Play.Turn("s", "d");
        Assert.Equal(start, Cell('P'));
        Assert.Equal(new Vector3Int(5, 3), Cell('S'));
    }

    [Fact]
    public void Sight_SoldierLetsTheMaskedPlayerStandWhileTheOtherTypeSeesIt()
    {
        // Path: s s to (1,3), then d through the mask at (2,3) to (6,3), masked, beside the
        // Soldier guard at (5,4). The next "d" to (7,3) ends in a reload: the player is back at
        // start with mask None.
        ToLevel1("s s d d d d d");
        Assert.Equal(new Vector3Int(6, 3), Cell('P'));
        Assert.Equal(new Vector3Int(5, 4), Cell('S'));
        Play.Turn("d");
        Assert.Equal(start, Cell('P'));
        Assert.Equal(GameManager.maskTypes.None, GameManager.Instance.currentMask);

        // A guard that steps onto the player's cell sees the player.
        ToLevel1("s s d d d d d space space d d w");
        Assert.Equal(start, Cell('P'));
    }

    [Fact]
    public void Facing_GuardsTurnTheirSpritesOppositeWaysByType()
    {
        // One wait sets the Soldier's sprite to x scale -1 and the None guard's to 1; two more
        // waits swap both.
        ToLevel1("space");
        Assert.Equal(-1, Child(Piece('S'), "sprite").transform.localScale.x);
        Assert.Equal(1, Child(Piece('N'), "sprite").transform.localScale.x);
        Turns("space space");
        Assert.Equal(1, Child(Piece('S'), "sprite").transform.localScale.x);
        Assert.Equal(-1, Child(Piece('N'), "sprite").transform.localScale.x);
    }
}
