/*
 * Drives the game end to end: each test starts it with Program.Start, feeds text commands such as
 * press, click, key and wait through Program.Command in order, then inspects Engine.objects by
 * name. Find takes the last object with a name, while Shown and Count only consider objects active
 * in the hierarchy. WalkTo turns a world x into a screen click. FinishQuest and TalkToMira bundle
 * walks and presses that several tests share, so their effects carry into the later commands of
 * the same test.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Each job of the game, played through the start's scenes with typed commands.</summary>
public class JobTests
{
    /// <summary>
    /// Opens the slot menu, starts a new game in the first slot and waits 2, the prefix most tests
    /// pass to Play.
    /// </summary>
    static readonly string[] newGame = { "press Play", "press Slot1", "wait 2" };

    static void Play(params string[] commands)
    {
        // Play begins each test; Then appends further commands to the same run without calling
        // Start again.
        Program.Start();
        Then(commands);
    }

    static void Then(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Commands run one at a time in the given order, so a wait between them is what lets
            // movement and timers advance before the next assertion.
            Program.Command(command);
        }
    }

    /// <summary>
    /// Last rather than First, so when several objects share a name the most recently listed one is
    /// used.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.Last(found => found.name == name);

    /// <summary>
    /// An object that is inactive, or whose parent is inactive, counts as hidden even though it is
    /// still in the list.
    /// </summary>
    static bool Shown(string name) => Engine.objects.Any(found => found.name == name && found.activeInHierarchy);

    static int Count(string name) => Engine.objects.Count(found => found.name == name && found.activeInHierarchy);

    static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

    static Vector3 Position(string name) => Find(name).transform.position;

    /// <summary>
    /// AssertClosed expects this Dialogue.integer value to be back at 0 once a talk ends.
    /// </summary>
    static int Page(string npc) => Find(npc).GetComponent<Dialogue>().integer;

    /// <summary>
    /// Click-to-move counts as available exactly while the camera's MoveMarkScr is enabled;
    /// dialogue tests expect it off while a box is open.
    /// </summary>
    static bool CanMove => Find("Camera").GetComponent<MoveMarkScr>().enabled;

    /// <summary>The box is hidden, the dialogue rewound and click-to-move back.</summary>
    static void AssertClosed(string npc)
    {
        Assert.False(Shown(npc + "Box"));
        Assert.Equal(0, Page(npc));
        Assert.True(CanMove);
    }

    /// <summary>Clicks the floor at world x on the player's line, with the camera unturned.</summary>
    static void WalkTo(float x, int frames)
    {
        // Screen x 300 sits on the player and each world unit is 20 pixels: with the player at 0,
        // WalkTo(5) clicks 300 + 5 × 20 = 400, the click the marker test expects at x 5; the :0
        // format rounds to a whole pixel.
        Then($"click {300 + (x - Position("Player").x) * 20:0} 300", $"wait {frames}");
    }

    /// <summary>Walks into Oren's region and reads his talk to its end: the quest's page, then the kick-out.</summary>
    static void FinishQuest()
    {
        WalkTo(-6, 30);
        Then("press OrenNext", "press OrenNext");
    }

    static void TalkToMira()
    {
        // F does nothing from the start position, so the walk has to end near Mira before the key
        // is sent.
        WalkTo(5.5f, 60);
        Then("key F");
    }

    [Fact]
    public void PlayShowsTheSaveSlots()
    {
        Play("press Play");
        Assert.False(Shown("Play"));
        Assert.True(Shown("Slot1"));
    }

    [Fact]
    public void SlotStartsANewGameTravelAddsADayAndThePortalLoadsItsScene()
    {
        Play("press Play");
        // The day is set to 2 before the slot press to show that starting a new game resets it to
        // 0 and marks the first entry.
        Program.dayCount.dayCount = 2;
        Then("press Slot1");
        Assert.Equal(1, SceneManager.buildIndex);
        Assert.Equal(0, Program.dayCount.dayCount);
        Assert.True(Program.dayCount.isFirstTimeEntering);
        Then("press Travel");
        Assert.Equal(2, SceneManager.buildIndex);
        Assert.Equal(1, Program.dayCount.dayCount);
        // After the portal click and 40 frames the scene is back at index 1 while the day stays 1,
        // so only Travel adds a day.
        Then("wait 2", "click 300 470", "wait 40");
        Assert.Equal(1, SceneManager.buildIndex);
        Assert.Equal(1, Program.dayCount.dayCount);
    }

    [Fact]
    public void TutorialShowsOnceAfterANewGame()
    {
        Play(newGame);
        Assert.True(Shown("Tutorial"));
        Then("press Travel", "wait 2");
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void PlanetsShowDayZeroFirstAndTheDayLater()
    {
        Play(newGame);
        Assert.True(Shown("SorisDay0"));
        Then("press Travel", "wait 2");
        Assert.True(Shown("FiornDay0"));
        Assert.False(Shown("FiornDay1"));
        Then("press Travel", "wait 2");
        Assert.True(Shown("SorisDay2"));
        Assert.False(Shown("SorisDay0"));
    }

    [Fact]
    public void ClickOnTheFloorDropsAMarkerThePlayerWalksTo()
    {
        Play(newGame);
        Then("click 400 300", "wait 5");
        // Click 400 300 is 100 pixels right of centre, world x 5 at 20 pixels per unit; after 5
        // frames the player is only partway there.
        Assert.Equal(5, Position("WalkMarker").x, 2);
        Assert.InRange(Position("Player").x, 0.3f, 1.5f);
        Then("wait 30");
        Assert.InRange(Vector3.Distance(Position("Player"), Position("WalkMarker")), 0, 0.5f);
        // Another click must still leave just one active marker.
        Then("click 10 10");
        Assert.Equal(1, Count("WalkMarker"));
    }

    [Fact]
    public void CameraFollowsAndTurnsWithEAndQ()
    {
        Play(newGame);
        Then("click 400 300", "wait 10", "key E");
        Assert.Equal(Position("Player").x, Position("CameraRig").x, 3);
        // One E gives 315, that is -45; two Q presses then leave the camera at 45, so each press
        // turns 45 degrees.
        Assert.Equal(315, Find("CameraRig").transform.eulerAngles.y, 1);
        Then("key Q", "key Q");
        Assert.Equal(45, Find("Camera").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void NearAnNpcABubbleFacesTheCameraAndFOpensTheBoxUntilThePlayerWalksAway()
    {
        Play(newGame);
        Then("key F");
        Assert.False(Shown("MiraBox"));
        WalkTo(11, 25);
        Vector3 toCamera = Position("Camera") - Position("TalkBubble");
        Vector3 facing = Find("TalkBubble").transform.forward;
        // Assuming forward is unit length, its dot product with the vector to the camera exceeds
        // 0.99 of that vector's length only when the bubble faces within about 8 degrees of the
        // camera.
        Assert.True(facing.x * toCamera.x + facing.y * toCamera.y + facing.z * toCamera.z > toCamera.magnitude * 0.99f);
        // The click while the box is open sets a new target; 30 frames of walking away then close
        // the box and rewind the dialogue.
        Then("key F", "press MiraNext", "click 300 500");
        Assert.True(Shown("MiraBox"));
        Assert.False(Shown("TalkBubble"));
        Assert.Equal(1, Count("WalkMarker"));
        Assert.Equal(1, Page("Mira"));
        Then("wait 30");
        AssertClosed("Mira");
    }

    [Fact]
    public void WalkingIntoTheRegionOpensTheTalkAndStopsThePlayer()
    {
        Play(newGame);
        WalkTo(-6, 30);
        Assert.True(Shown("OrenBox"));
        Assert.False(Shown("WalkMarker"));
        Vector3 stopped = Position("Player");
        Then("wait 5");
        // Positions are compared exactly, so any drift during the 5 frames fails.
        Assert.Equal(stopped.x, Position("Player").x);
    }

    [Fact]
    public void DialogueShowsPagesAndClosesAtTheQuestLock()
    {
        Play(newGame);
        TalkToMira();
        Assert.Equal("Mira", Text("MiraName"));
        Assert.Equal("Hi, I am Mira.", Text("MiraText"));
        Assert.False(CanMove);
        Then("press MiraNext");
        Assert.Equal("Go and talk to Oren.", Text("MiraText"));
        Then("press MiraNext");
        AssertClosed("Mira");
    }

    [Fact]
    public void ChoicesJumpAndPathEndsAndTheLastPageCloseAndRewind()
    {
        Play(newGame);
        FinishQuest();
        TalkToMira();
        // After the finished quest, three presses reach the question page; the wait lets the
        // choice buttons replace Next.
        Then("press MiraNext", "press MiraNext", "press MiraNext", "wait 2");
        Assert.Equal("Will you help me?", Text("MiraText"));
        Assert.False(Shown("MiraNext"));
        Assert.True(Shown("Later"));
        Then("press Yes");
        Assert.False(Shown("No"));
        Assert.False(Shown("Later"));
        Then("press MiraNext");
        Assert.Equal("Good luck.", Text("MiraText"));
        Then("press MiraNext");
        AssertClosed("Mira");
        // Walking back to x 0 leaves Mira, so the next talk starts again from page 0.
        WalkTo(0, 40);
        TalkToMira();
        Then("press MiraNext", "press MiraNext", "press MiraNext", "wait 2", "press Later");
        Assert.Equal("Come back when you can.", Text("MiraText"));
        Then("press MiraNext");
        AssertClosed("Mira");
        // Closing also rewinds the shown text to the first page.
        Assert.Equal("Hi, I am Mira.", Text("MiraText"));
    }

    [Fact]
    public void ConsequencesOnTheirPageEnableDisableRenameAndKickOut()
    {
        Play(newGame);
        FinishQuest();
        Assert.False(Shown("OrenBox"));
        Assert.True(CanMove);
        TalkToMira();
        Then("press MiraNext", "press MiraNext", "press MiraNext");
        Assert.True(Shown("Rock"));
        Then("press Yes", "press MiraNext");
        Assert.True(Shown("Bridge"));
        Assert.False(Shown("Rock"));
        Assert.Equal("Mira, friend", Text("MiraName"));
    }

    [Fact]
    public void GiftSpawnsOnlyOnItsPageAndRestSkipsADayOnAnyPage()
    {
        Play(newGame);
        FinishQuest();
        TalkToMira();
        Then("press Gift");
        Assert.False(Shown("Present"));
        Then("press MiraNext", "press MiraNext", "press MiraNext", "press Yes", "press Gift");
        Assert.Equal(1, Count("Present"));
        Assert.Equal(3, Position("Present").z);
        // Rest moves the day from 0 to 1 and reloads scene 1, after which no present is active.
        Then("press Rest");
        Assert.Equal(1, Program.dayCount.dayCount);
        Assert.Equal(1, SceneManager.buildIndex);
        Assert.Equal(0, Count("Present"));
    }

    [Fact]
    public void AnEveryFrameSpawnAndDaySkipFireOnceWhileThePageStays()
    {
        Play(newGame);
        FinishQuest();
        // A second consequence is added at runtime for page 4 with Yes, spawn and day skip; 5
        // frames on that page must still give one present and one skipped day.
        DialogueConsequenses gift = Find("Mira").AddComponent<DialogueConsequenses>();
        gift.dialogue = Find("Mira").GetComponent<Dialogue>();
        gift.dayCount = Program.dayCount;
        gift.requiredDialogueInt = 4;
        gift.gameObjectToSpawn = Find("Present");
        gift.Yes = gift.consequenseSpawn = gift.consequenceDaySkip = true;
        TalkToMira();
        Then("press MiraNext", "press MiraNext", "press MiraNext", "press Yes", "wait 5");
        Assert.Equal(1, Count("Present"));
        Assert.Equal(1, Program.dayCount.dayCount);
    }

    [Fact]
    public void FinishedQuestLiftsTheLockAndStopsItsConsequence()
    {
        Play(newGame);
        FinishQuest();
        TalkToMira();
        Then("press MiraNext");
        // Once the quest is done the hint no longer appears and the lock no longer ends the talk,
        // so a second Next reaches a new line.
        Assert.False(Shown("Hint"));
        Then("press MiraNext");
        Assert.Equal("Oh, Oren sent you!", Text("MiraText"));
    }

    [Fact]
    public void OnTheFinalDayAChoicePlaysItsDestructionThenCreditsThenTheMenu()
    {
        Play(newGame);
        // Three trips take the day count from 0 to 3.
        Then("press Travel", "wait 2", "press Travel", "wait 2", "press Travel", "wait 2");
        Assert.False(Shown("Kahal"));
        Assert.False(Shown("Fiorn"));
        Assert.True(Shown("FinalDialogue"));
        Then("press DestroyKahal");
        Assert.True(Shown("FadeScreen"));
        Assert.False(Shown("Cutscene"));
        // The waits of 7, 4, 4 and 6 step through the ending: destruction by 7, fade by 11,
        // credits by 15 and the menu scene 0 by 21.
        Then("wait 7");
        Assert.True(Shown("KahalDestruct"));
        Assert.False(Shown("FiornDestruct"));
        Assert.False(Shown("World"));
        Assert.False(Shown("FadeTriquel"));
        Then("wait 4");
        Assert.True(Shown("FadeTriquel"));
        Assert.False(Shown("Credits"));
        Then("wait 4");
        Assert.True(Shown("Credits"));
        Assert.False(Shown("Cutscene"));
        Then("wait 6");
        Assert.Equal(0, SceneManager.buildIndex);
    }
}
