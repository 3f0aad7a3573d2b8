/*
 * Plays the round as a player would, through Program's Start and Line, and checks the objects
 * shown, texts, mood slider and clips heard, all read from the engine's static lists. Round
 * reaches a new round scene and clears heard so each test sees only its own clips. Until feeds
 * empty lines, one 0.1 s frame each, until a condition holds. Timings come from Line, where a
 * number n runs n × 10 frames, so waits are written in seconds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so xunit runs these one at a time: the engine's state is shared.
public class GameTests
{
    /// <summary>
    /// First throws when no object has the name, so a missing object fails the test with an
    /// exception, while Shown simply answers false.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    static bool Shown(string name) => Engine.objects.Any(o => o.name == name && o.activeSelf);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Scaled by 100 so it compares directly with Game's naladovost, penalta and mood fields that
    /// the asserts add and subtract.
    /// </summary>
    static float Mood => Find("babkaMoodslider").GetComponent<Slider>().value * 100;
    /// <summary>
    /// Looked up anew on each use, since every load of the round builds a new Game.
    /// </summary>
    static Game Game => Find("Game").GetComponent<Game>();

    static void Round()
    {
        // Start requests scene 0 and runs a zero-length frame, which clears the previous test's
        // objects and routines, so each test begins at a new menu.
        Program.Start();
        Program.Line("play");
        Engine.heard.Clear();
    }

    static void Until(Func<bool> done)
    {
        // The condition is checked before each line, so nothing runs if it already holds; 60 lines
        // are 6 s of play.
        for (var frame = 0; frame < 60 && !done(); frame++) Program.Line("");
        Assert.True(done());
    }

    [Fact]
    public void PlayLoadsTheRoundNextFrame()
    {
        Program.Start();
        Assert.True(Shown("Loader"));
        Program.Line("play");
        // The load that play requests is applied at the start of the frame this same Line runs, so
        // scene 1 is already up after one line.
        Assert.Equal(1, Engine.scene);
        Assert.True(Shown("Game"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Program.Start();
        // Start does not reset quit, and this static outlives each test, so it is cleared first.
        Engine.quit = false;
        Program.Line("quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EscapeGoesBackToTheMenu()
    {
        Round();
        Program.Line("escape");
        // The load that escape requests is only applied at the start of the next frame, which this
        // empty line runs.
        Program.Line("");
        Assert.Equal(0, Engine.scene);
        Assert.True(Shown("Loader"));
        Assert.False(Shown("Game"));
    }

    [Fact]
    public void ReturnRestartsTheRound()
    {
        Round();
        Program.Line("q");
        Program.Line("return");
        Program.Line("");
        // Eating with q beforehand means a pile of 3 and this mood can only come from a rebuilt
        // round.
        Assert.Equal("3", Text("babkaPukanceText"));
        Assert.Equal(49.8f, Mood, 3);
    }

    [Fact]
    public void TheRoundRuns()
    {
        Round();
        Assert.Equal("3", Text("babkaPukanceText"));
        Assert.Equal("66", Text("dedkoPukanceText"));
        var mood = Mood;
        // One second of play: the first frame plus nine more, since 1 × 10 rounds to 10 frames, so
        // mood falls by naladovost.
        Program.Line("1");
        Assert.Equal(mood - Game.naladovost, Mood, 3);
    }

    [Theory]
    [InlineData("q", 1)]
    [InlineData("w", 2)]
    public void EatingRaisesMoodAndShrinksThePile(string key, int pieces)
    {
        Round();
        var mood = Mood;
        Program.Line(key);
        Assert.Equal("- " + pieces, Text("dedoMinusText"));
        Assert.True(Shown("babkaLavaRukaEat"));
        Assert.False(Shown("babkaLavaRukaDefault"));
        Assert.Contains("eating", Engine.heard);
        Program.Line("");
        Assert.Equal("" + (3 - pieces), Text("babkaPukanceText"));
        // The fixed 0.4 covers the decline over the two frames run since mood was read.
        Assert.Equal(mood - 0.4f + (pieces == 1 ? Game.jedenPukanecMood : Game.dvaPukanceMood), Mood, 3);
        Program.Line("1");
        Assert.Equal("", Text("dedoMinusText"));
        Assert.True(Shown("babkaLavaRukaDefault"));
        Assert.False(Shown("babkaLavaRukaEat"));
    }

    [Fact]
    public void EatingTheLastPieceEndsTheRound()
    {
        Round();
        Program.Line("e");
        Program.Line("");
        Assert.True(Shown("gameOverPanel"));
    }

    [Fact]
    public void QWithNoPiecesLeftDoesNothing()
    {
        Round();
        Program.Line("e");
        // 1.1 gives 11 frames, past the one second after which the eating hand is reset, so a
        // refusal can only come from the empty pile.
        Program.Line("1.1");
        Engine.heard.Clear();
        Program.Line("q");
        Assert.Equal("", Text("dedoMinusText"));
        Assert.False(Shown("babkaLavaRukaEat"));
        Assert.DoesNotContain("eating", Engine.heard);
    }

    [Fact]
    public void ThrowingAPieceSendsTheMouseAndDistractsTheGrandfather()
    {
        Round();
        Program.Line("o");
        Assert.Equal("-1", Text("dedoMinusText"));
        Assert.True(Shown("babkaLavaRUkaThrow"));
        Assert.True(Shown("popcornMidAir"));
        Program.Line("0.5");
        Assert.False(Shown("popcornMidAir"));
        // Vector3 compares field by field here, so the piece must land exactly on the trap's
        // position.
        Assert.Equal(Find("PopcornTrap").transform.position, Find("pukanecPrefab(Clone)").transform.position);
        Assert.Equal("2", Text("babkaPukanceText"));
        Until(() => !Shown("pukanecPrefab(Clone)"));
        Assert.Equal(Find("PopcornTrap").transform.position, Find("mys").transform.position);
        Until(() => Game.dedkoDistracted);
        Assert.True(Shown("dedoHlavaDistract"));
        Until(() => !Game.dedkoDistracted);
        Assert.True(Shown("dedoHlavaDefault"));
    }

    [Fact]
    public void ThrowingIsRefusedUntilTheMouseIsBack()
    {
        Round();
        Program.Line("o");
        Program.Line("o");
        Until(() => Shown("pukanecPrefab(Clone)"));
        Until(() => !Shown("pukanecPrefab(Clone)"));
        // The mouse is still on its way back, so this throw is refused and the pile stays at 2.
        Program.Line("o");
        Program.Line("");
        Assert.Equal("2", Text("babkaPukanceText"));
        // Program places mys at x 0.92 and the trap at -0.27, so a positive x means the mouse has
        // gone back toward its start.
        Until(() => Find("mys").transform.position.x > 0);
        Program.Line("o");
        Program.Line("");
        Assert.Equal("1", Text("babkaPukanceText"));
    }

    [Fact]
    public void StealingWhileHeLooksAwayMovesPieces()
    {
        Round();
        Program.Line("o");
        Program.Line("1"); // the throw's popup is blanked 1 s after it, a steal's too if it falls then
        Until(() => Game.dedkoDistracted);
        Program.Line("p");
        // int.Parse accepts the popup's leading plus, so "+3" reads as 3.
        var stolen = int.Parse(Text("babkaPlusText"));
        Assert.InRange(stolen, 2, 4);
        Assert.Equal("+" + stolen, Text("babkaPlusText"));
        Assert.Equal("-" + stolen, Text("dedoMinusText"));
        Assert.True(Shown("babkaPravaRukaSteal"));
        Program.Line("");
        Assert.Equal("" + (2 + stolen), Text("babkaPukanceText"));
        Assert.Equal("" + (66 - stolen), Text("dedkoPukanceText"));
    }

    [Fact]
    public void StealingWhileHeWatchesCostsThePenalty()
    {
        Round();
        var mood = Mood;
        Program.Line("p");
        Assert.Equal("FAIL!", Text("dedoMinusText"));
        Assert.True(Shown("dedoHlavaRage"));
        Assert.Contains("mad", Engine.heard);
        Program.Line("");
        // The two frames run since mood was read cost 0.4, and the failed steal costs penalta on
        // top.
        Assert.Equal(mood - 0.4f - Game.penalta, Mood, 3);
        Program.Line("1");
        Assert.True(Shown("dedoHlavaDefault"));
        Assert.False(Shown("dedoHlavaRage"));
    }

    [Fact]
    public void StealingIsRefusedUntilTheHandsAreBack()
    {
        Round();
        Program.Line("p");
        Engine.heard.Clear();
        Program.Line("p");
        Assert.DoesNotContain("mad", Engine.heard);
        Until(() => Shown("babkaPravaRukaDefult"));
        Program.Line("p");
        Assert.Contains("mad", Engine.heard);
    }

    [Fact]
    public void MoodAtZeroLosesTheRound()
    {
        Round();
        Program.Line("25");
        Assert.True(Shown("gameOverPanel"));
        Assert.Contains("lostSound", Engine.heard);
        Assert.Equal("", Text("babkaPukanceText"));
        Assert.Equal("", Text("dedkoPukanceText"));
        Engine.heard.Clear();
        Program.Line("1"); // the clip plays through, not restarted each frame
        Assert.DoesNotContain("lostSound", Engine.heard);
    }

    [Fact]
    public void MoodAtAHundredWinsTheRound()
    {
        Round();
        // Raised so a single piece lifts mood from its start near 50 to the top.
        Game.jedenPukanecMood = 60;
        Program.Line("q");
        Program.Line("");
        Assert.True(Shown("youWinPanel"));
        Assert.Contains("winSound", Engine.heard);
        Engine.heard.Clear();
        Program.Line("1");
        Assert.DoesNotContain("winSound", Engine.heard);
    }
}
