/*
 * Drives the gift-catching game built by Scene.Game through Host frames, checking the tutorial,
 * lane moves, catching, scoring at machines and when input and spawning are held back. The helpers
 * step the engine in 1/60 s frames until an object named "Gift" appears or is gone, or send swipes
 * until the player reports the wanted lane. The player and spawner are reached through the
 * GameManager and GiftSpawner instances that the scene built for the current test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    static Player Player
    {
        get { return GameManager.Instance.m_player; }
    }

    static Gift NextGift()
    {
        // This loop has no time limit, so it runs for as long as no gift exists.
        while (GameObject.Find("Gift") == null)
        {
            Host.Frame(1 / 60f);
        }
        return GameObject.Find("Gift").GetComponent<Gift>();
    }

    static void Land()
    {
        // With the 0.5 s fall time that Scene.Game sets, this takes about 30 frames.
        while (GameObject.Find("Gift") != null)
        {
            Host.Frame(1 / 60f);
        }
    }

    static void SwipeTo(int lane)
    {
        // A swipe from 500 up to 800, or down to 200, moves the player one lane. The loop counts
        // on GetCurrentLane reporting the new lane at once, before the move has finished.
        while (Player.GetCurrentLane() != lane)
        {
            Scene.Swipe(500, Player.GetCurrentLane() < lane ? 800 : 200);
        }
    }

    static bool[] Displays(TutorialSequence tutorial)
    {
        // The flags come back in the order Catch, Swipe, Tap, as Scene.Game builds them.
        return tutorial.m_stepDisplay.Select(d => d.activeSelf).ToArray();
    }

    [Fact]
    public void TutorialRunsFromCatchToScoreAndHandsOverToNormalPlay()
    {
        TutorialSequence tutorial = Scene.Game(0);
        Host.Frame(1 / 60f);
        Assert.True(tutorial.m_tutorialDisplay.activeSelf);
        Assert.Equal("Catch the presents before they hit the floor", tutorial.m_instruction.text);
        Assert.Equal(GiftType.RaceCar, GameObject.Find("Gift").GetComponent<Gift>().m_type);

        // Catch step: the player starts in lane 1, and the first gift lands there and is held 0.1
        // s later.
        Land();
        Host.Run(0.1f);
        Assert.True(Player.IsHoldingGift());
        Assert.Equal(new[] { false, true, false }, Displays(tutorial));
        // Swipe step: the first swipe up reaches lane 2 and the text still asks for a swipe. The
        // second reaches lane 3, where the Tap step then scores the RaceCar.
        Scene.Swipe(500, 800);
        Host.Run(0.3f);
        Assert.Equal(2, Player.GetCurrentLane());
        Assert.StartsWith("Swipe", tutorial.m_instruction.text);
        Scene.Swipe(500, 800);
        Host.Run(0.3f);
        Assert.StartsWith("Tap", tutorial.m_instruction.text);
        Assert.Equal(new[] { false, false, true }, Displays(tutorial));

        Scene.Swipe(500, 500);
        Host.Run(0.1f);
        Assert.Equal(1, GameManager.Instance.GetScore());
        Assert.False(tutorial.m_tutorialDisplay.activeSelf);
        Assert.Equal(1, tutorial.m_hud.alpha);
        // The flag shows up in the file only after the game has called PlayerPrefs.Save.
        Assert.Contains("TutorialShown=1", File.ReadAllText("PlayerPrefs.txt"));
        // The lane changes without any Host.Run, so normal play takes input at once after the
        // tutorial.
        Scene.Swipe(500, 200);
        Assert.Equal(2, Player.GetCurrentLane());
        Assert.NotNull(NextGift());
    }

    [Fact]
    public void ALaterStartSkipsTheTutorialIntoNormalPlay()
    {
        TutorialSequence tutorial = Scene.Game(1);
        Host.Run(0.5f);
        Assert.False(tutorial.m_tutorialDisplay.activeSelf);
        // When the tutorial is skipped, the instruction text is never set.
        Assert.Null(tutorial.m_instruction.text);
        Assert.Equal(1, tutorial.m_hud.alpha);
        Scene.Swipe(500, 800);
        Assert.Equal(2, Player.GetCurrentLane());
        Assert.NotNull(NextGift());
    }

    [Fact]
    public void GiftsAreCaughtInThePlayersLaneAndScoreOnlyAtTheirMachine()
    {
        Scene.Game(1);
        // A 1 s interval makes gifts follow one another within the test.
        GiftSpawner.Instance.m_spawnInterval = 1;

        Gift gift = NextGift();
        GiftType type = gift.m_type;
        SwipeTo(gift.m_lane);
        Land();
        Assert.True(Player.IsHoldingGift());
        SwipeTo((int)type);
        Scene.Swipe(500, 500);
        Assert.Equal(1, GameManager.Instance.GetScore());

        gift = NextGift();
        // Standing one lane beside the gift (wrapping past the last lane) lets it land uncaught.
        SwipeTo((gift.m_lane + 1) % GameManager.LaneCount);
        Land();
        Assert.False(Player.IsHoldingGift());

        gift = NextGift();
        type = gift.m_type;
        SwipeTo(gift.m_lane);
        Land();
        // One lane past the gift's machine, a tap keeps the gift and the score stays 1.
        SwipeTo(((int)type + 1) % GameManager.LaneCount);
        Scene.Swipe(500, 500);
        Assert.False(Player.IsHoldingGift());
        Assert.Equal(1, GameManager.Instance.GetScore());
    }

    [Fact]
    public void AGiftLandingOnFullHandsIsLost()
    {
        Scene.Game(1);
        // The player starts in lane 1, so the Doll is caught. The Robot then lands on full hands,
        // and dropping in lane 1 scores once and leaves the hands empty.
        GiftSpawner.Instance.ForceSpawnGift(1, GiftType.Doll);
        Land();
        GiftSpawner.Instance.ForceSpawnGift(1, GiftType.Robot);
        Land();
        Player.DropGift();
        Assert.Equal(1, GameManager.Instance.GetScore());
        Assert.False(Player.IsHoldingGift());
    }

    [Fact]
    public void MovesStayWithinTheLanesAndTakeTheirTime()
    {
        Scene.Game(1);
        // A move lasts no longer than 0.25 s. From lane 2, two quick moves up stop at lane 3 and
        // four moves down stop at 0, so moves are accepted while one is under way, but the lane is
        // held between 0 and 3.
        Player.MoveUp();
        Assert.True(Player.IsMoving());
        Host.Run(0.25f);
        Assert.False(Player.IsMoving());
        Player.MoveUp();
        Player.MoveUp();
        Assert.Equal(3, Player.GetCurrentLane());
        for (int i = 0; i < 4; ++i)
        {
            Player.MoveDown();
        }
        Assert.Equal(0, Player.GetCurrentLane());
        Host.Run(0.25f);
        // At lane 0, a further move down starts no move.
        Player.MoveDown();
        Assert.False(Player.IsMoving());
    }

    [Fact]
    public void ShortSwipesAreTapsAndLongTouchesDoNothing()
    {
        Scene.Game(1);
        GiftSpawner.Instance.ForceSpawnGift(1, GiftType.Doll);
        Land();
        // A 150 px touch held for 0.5 s does nothing. The same 150 px over one frame counts as a
        // tap and scores the Doll in lane 1.
        Host.TouchDown(new Vector2(500, 500));
        Host.Run(0.5f);
        Host.TouchUp(new Vector2(500, 650));
        Host.Frame(1 / 60f);
        Assert.Equal(1, Player.GetCurrentLane());
        Assert.True(Player.IsHoldingGift());

        Scene.Swipe(500, 650);
        Assert.Equal(1, Player.GetCurrentLane());
        Assert.Equal(1, GameManager.Instance.GetScore());
    }

    [Fact]
    public void TheSpawnerWaitsForResumeAndThePlayerForEnableInput()
    {
        // The tutorial's first gift lands within the 5 s, and no other follows it. The swipe made
        // while the tutorial waits does not move the player.
        Scene.Game(0);
        Scene.Swipe(500, 800);
        Assert.Equal(1, Player.GetCurrentLane());
        Host.Run(5);
        Assert.Null(GameObject.Find("Gift"));
    }
}
