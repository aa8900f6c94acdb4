// The start: does the engine's part for the game's scripts. It builds the scenes from the real scripts,
// sets their fields as the Inspector would, and runs frames from commands typed one a line.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the shared settings and the one DayCount, builds each scene when the loader asks for it,
/// and turns each input line into one frame. The exceptions are look, unknown input and a press
/// that finds no button, which run no frame.
/// </summary>
public static class Program
{
    /// <summary>
    /// Game seconds per frame, so 20 frames make one second: wait 20 plays one second, and a fade
    /// time of 0.25 lasts 5 frames.
    /// </summary>
    public const float deltaTime = 0.05f;
    /// <summary>
    /// The last day. The ending gets it as theFinalDay, and each planet gets finalDay + 1 day
    /// objects, which is 4 objects for days 0 to 3.
    /// </summary>
    public const int finalDay = 3;
    /// <summary>
    /// Created once in Start and handed to the scripts of every scene. It is not a GameObject, so
    /// the clear of Engine.objects on a scene load leaves it alone and the day count carries over
    /// between scenes.
    /// </summary>
    public static DayCount dayCount;

    public static void Main()
    {
        Start();
        string line;
        // ReadLine gives null at the end of input, which ends the loop. An exception from a bad
        // command is not caught here, so it ends the program too.
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>Makes the one DayCount, registers the scenes in build order and loads scene 0.</summary>
    public static void Start()
    {
        dayCount = ScriptableObject.CreateInstance<DayCount>();
        // The list index is the build index (0 menu, 1 Soris, 2 Fiorn), so LoadScene(n) later
        // calls builders[n].
        SceneManager.builders = new List<Action> { Menu, () => Planet(1), () => Planet(2) };
        // LoadScene only records the index. The frame below finds no objects, then builds the menu
        // at its end, so the menu's Awake and Start first run on the frame of the first command.
        SceneManager.LoadScene(0);
        Engine.RunFrame(deltaTime);
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries lets words be split by several spaces. An empty line gives no words,
        // so FirstOrDefault yields null and the switch falls to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "key":
                // Enum.Parse is case-sensitive, so "key e" throws, as does a missing or unknown
                // name. The key counts as down only for the frame run at the end of this method,
                // which clears it again.
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                break;
            case "click":
                // Pixels on the 600 by 600 screen, with 0, 0 at the bottom left. The press lasts
                // for the one frame run at the end of this method.
                Mouse.current.position.value = new Vector2(int.Parse(words[1]), int.Parse(words[2]));
                Mouse.current.leftButton.wasPressedThisFrame = true;
                break;
            case "press":
                // Takes the first object in creation order that has this name, is shown and has a
                // Button. A button inside a hidden parent, such as an inactive dialogue box, is
                // therefore not found.
                Button button = Engine.objects.Where(shown => shown.name == words[1] && shown.activeInHierarchy).Select(shown => shown.GetComponent<Button>()).FirstOrDefault(found => found != null);
                if (button == null)
                {
                    Console.WriteLine($"no button {words[1]} is shown");
                    return;
                }
                // onClick runs at once, before the frame at the end of this method runs the
                // scripts.
                button.onClick();
                break;
            case "wait":
                // The loop runs N - 1 frames and the frame after the switch adds one. So wait 20
                // runs 20 frames, and wait 0 or wait 1 runs one.
                for (int frame = 1; frame < int.Parse(words[1]); frame++)
                {
                    Engine.RunFrame(deltaTime);
                }
                break;
            case "look":
                // look only prints; like the help text and a failed press, it runs no frame.
                Look();
                return;
            default:
                Console.WriteLine("commands: key E|Q|F, click X Y, press NAME, wait N, look");
                return;
        }
        Engine.RunFrame(deltaTime);
    }

    static void Look()
    {
        Console.WriteLine($"scene {SceneManager.buildIndex}, day {dayCount.dayCount}");
        foreach (GameObject shown in Engine.objects.Where(found => found.activeInHierarchy))
        {
            Vector3 position = shown.transform.position;
            TMP_Text label = shown.GetComponent<TMP_Text>();
            string text = label == null ? "" : $" \"{label.text}\"";
            // Position is in world space even for children, and y is the yaw in degrees. Objects
            // with a TMP_Text also show its text in quotes.
            Console.WriteLine($"{shown.name} ({position.x:0.##}, {position.y:0.##}, {position.z:0.##}) y {shown.transform.eulerAngles.y:0}{text}");
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject made = new GameObject(name);
        // The parent is set before any position, so MakeAt's world position is then turned into a
        // local one under that parent.
        made.transform.parent = parent?.transform;
        // An inactive object also hides all its descendants, because activeInHierarchy checks each
        // parent in turn.
        made.SetActive(active);
        made.tag = tag;
        return made;
    }

    static GameObject MakeAt(string name, GameObject parent, float x, float y, float z, string tag = "Untagged")
    {
        GameObject made = Make(name, parent, true, tag);
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static Collider Box(GameObject owner, float x, float y, float z, bool isTrigger)
    {
        Collider box = owner.AddComponent<Collider>();
        // Size is the full width, height and depth around the owner's position; for example 24, 1,
        // 24 reaches 12 units each way on x and z.
        box.size = new Vector3(x, y, z);
        box.isTrigger = isTrigger;
        return box;
    }

    static GameObject MakeButton(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject button = Make(name, parent, active);
        button.AddComponent<Button>().onClick = onClick;
        return button;
    }

    static void Menu()
    {
        GameSlotSelection selection = Make("MainMenu").AddComponent<GameSlotSelection>();
        selection.menuButtons = Make("MenuButtons");
        // Starts hidden, so "press Slot1" reports no button until something makes SlotButtons
        // active.
        selection.slotButtons = Make("SlotButtons", null, false);
        MakeButton("Play", selection.menuButtons, selection.PressPlay);
        foreach (string slot in new[] { "Slot1", "Slot2" })
        {
            // Both slots are set up alike: a new game that loads build index 1 (Soris) with the
            // shared DayCount.
            SceneChanger slotChanger = Make(slot, selection.slotButtons).AddComponent<SceneChanger>();
            slotChanger.newGame = true;
            slotChanger.dayCount = dayCount;
            slotChanger.sceneToLoad = 1;
            slotChanger.gameObject.AddComponent<Button>().onClick = slotChanger.ChangeScene;
        }
    }

    /// <summary>Soris (build index 1) and Fiorn (build index 2), one builder for both.</summary>
    static void Planet(int buildIndex)
    {
        // Any index other than 1 is named Fiorn. otherPlanet is 2 for 1 and 1 for 2, so Travel and
        // the portal lead to the other planet.
        string planet = buildIndex == 1 ? "Soris" : "Fiorn";
        int otherPlanet = 3 - buildIndex;

        // Prefabs is inactive, so its children keep activeSelf true but are left out of tag
        // searches and get no Awake or Update. A copy made by Instantiate has no parent and is
        // therefore active.
        GameObject prefabs = Make("Prefabs", null, false);
        GameObject marker = Make("WalkMarker", prefabs, true, "moveMark");
        GameObject bubble = Make("TalkBubble", prefabs, true, "Talk Bubble");
        InterractionIconScr icon = bubble.AddComponent<InterractionIconScr>();
        icon.Bubble = bubble;
        icon.Tag = "NPC";
        GameObject gift = Make("Present", prefabs);

        GameObject world = Make("World");
        // A box 1 high centred at y -0.5, so the floor's top lies at y 0.
        Box(Make("Floor", world, true, "floor"), 24, 1, 24, false).transform.position = new Vector3(0, -0.5f, 0);
        GameObject player = Make("Player", world, true, "Player");
        // The player starts at the origin with a non-trigger box; trigger messages pair one
        // trigger with one non-trigger collider.
        Box(player, 1, 2, 1, false);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.speed = 4;
        movement.rotationSpeed = 10;
        GameObject kahal = MakeAt("Kahal", world, -6, 1, -6);
        GameObject fiorn = MakeAt("Fiorn", world, 6, 1, -6);
        GameObject hint = MakeAt("Hint", world, -6, 3, 0);
        // Hint and Bridge start hidden and Rock starts shown; the consequences below list each of
        // them in gameObjectsToAlter.
        hint.SetActive(false);
        GameObject bridge = MakeAt("Bridge", world, 0, 0, -10);
        bridge.SetActive(false);
        GameObject rock = MakeAt("Rock", world, 0, 1, -4);

        SpawnDayStuff days = Make("DayStuff").AddComponent<SpawnDayStuff>();
        days.Soris = buildIndex == 1;
        days.Fiorn = buildIndex == 2;
        days.dayCount = dayCount;
        // Makes four hidden children of World, named SorisDay0 to SorisDay3 (or FiornDay0 to
        // FiornDay3).
        days.dayDatas = Enumerable.Range(0, finalDay + 1).Select(day => Make(planet + "Day" + day, world, false)).ToArray();

        TutorialBegin tutorial = Make("TutorialStarter").AddComponent<TutorialBegin>();
        tutorial.daycount = dayCount;
        tutorial.tutorialShit = Make("Tutorial", null, false);

        GameObject rig = Make("CameraRig");
        rig.AddComponent<CameraMove>().Player = player;
        GameObject camera = Make("Camera", rig, true, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 20, 0);
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        // unitsPerPixel is 2 × 15 / 600 = 0.05, so the screen spans 30 by 30 world units.
        // Euler(90, 0, 0) points the camera straight down, with screen right as +x and screen up
        // as +z. A click at 400 300 therefore aims 5 units toward +x of the camera.
        camera.AddComponent<Camera>().orthographicSize = 15;
        MoveMarkScr mover = camera.AddComponent<MoveMarkScr>();
        // markPrefab is a private field, so it is set by reflection. GetField gives null if no
        // such field exists, and SetValue then throws.
        typeof(MoveMarkScr).GetField("markPrefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mover, marker);

        // Mira talks when F is pressed near her; her talk waits on a quest from Oren.
        Dialogue mira = Talker("Mira", 6, world, bubble, "Hi, I am Mira.", "Go and talk to Oren.", "Oh, Oren sent you!", "Will you help me?", "Take this gift.", "Good luck.", "Then I will help myself.", "Come back when you can.");
        // These arrays replace the empty ones Talker gave; Oren keeps his.
        mira.questLockedInterractions = new[] { 3 };
        mira.dialogueChoicePoints = new[] { 4 };
        mira.dialoguePathEnds = new[] { 7, 8 };
        GameObject miraBox = mira.dialogueBox;
        // Each frame on the choice page shows one more of the choices.
        mira.choiceButtons = new[]
        {
            MakeButton("Yes", miraBox, () => mira.SetToDialogue(5), false),
            MakeButton("No", miraBox, () => mira.SetToDialogue(7), false),
            MakeButton("Later", miraBox, () => mira.SetToDialogue(8), false),
        };
        // The quest's QuestConsequenses below also gets this same component as dialConseq.
        DialogueConsequenses hintShown = Consequence(mira, 1, true);
        hintShown.consequenseEnable = true;
        hintShown.gameObjectsToAlter = new[] { hint };
        // bridgeBuilt, rockGone and giftGiven all use page 4, each as its own component on Mira's
        // object. The engine sends them messages in the order they were added.
        DialogueConsequenses bridgeBuilt = Consequence(mira, 4, true);
        bridgeBuilt.consequenseEnable = true;
        bridgeBuilt.gameObjectsToAlter = new[] { bridge };
        bridgeBuilt.consequenceChangeDialogueName = true;
        bridgeBuilt.integerToChangeStings = new[] { 4, 5 };
        bridgeBuilt.NewName = Enumerable.Repeat("Mira, friend", 6).ToArray();
        DialogueConsequenses rockGone = Consequence(mira, 4, true);
        rockGone.consequenseDisable = true;
        rockGone.gameObjectsToAlter = new[] { rock };
        // Passes false where the two consequences above pass true. The Gift button also calls it,
        // and that button shows whenever Mira's box does.
        DialogueConsequenses giftGiven = Consequence(mira, 4, false);
        giftGiven.consequenseSpawn = true;
        giftGiven.gameObjectToSpawn = gift;
        giftGiven.spawnArea = new Vector3(6, 0, 3);
        MakeButton("Gift", miraBox, giftGiven.ForceConsequenceOnInt);
        DialogueConsequenses rest = Consequence(mira, 0, false);
        rest.consequenceDaySkip = true;
        rest.consequenceLoadScene = true;
        // Rest reloads the planet it is on, because sceneToLoad is this scene's own build index.
        rest.sceneToLoad = buildIndex;
        MakeButton("Rest", miraBox, rest.ForceConsequence);

        // Oren talks as soon as the player walks into his region, and sends the player off.
        Dialogue oren = Talker("Oren", -6, world, null, "Halt! I am Oren.", "Tell Mira I said hello.", "Now go!");
        EnterRegionDialogueTrigger region = oren.gameObject.AddComponent<EnterRegionDialogueTrigger>();
        // Uses the InteractionPopup that Talker added to the same object.
        region.interPop = oren.GetComponent<InteractionPopup>();
        region.deleteWalkMarkers = true;
        // Page 2 is the last of Oren's three lines.
        Consequence(oren, 2, true).consequenceKickOutOfDialogue = true;

        QuestManager quest = Make("Quest").AddComponent<QuestManager>();
        quest.receiverDialogue = mira;
        quest.targetDialogue = oren;
        quest.requiredTargetInt = 1;
        quest.questNumber = 1;
        quest.isDialogueBased = true;
        quest.questActive = true;
        QuestConsequenses questDone = quest.gameObject.AddComponent<QuestConsequenses>();
        questDone.qstMngr = quest;
        questDone.disableConsequence = true;
        questDone.dialConseq = hintShown;

        SceneChanger travel = Make("Travel").AddComponent<SceneChanger>();
        travel.changeDay = true;
        travel.dayCount = dayCount;
        travel.sceneToLoad = otherPlanet;
        // Travel sits at the root, so "press Travel" finds it in any state of the scene.
        travel.gameObject.AddComponent<Button>().onClick = travel.ChangeScene;
        GameObject portal = MakeAt("Portal", world, 0, 1, 8);
        // Portal at y 1 against the player at y 0: they overlap when |x| < (4 + 1) / 2 = 2.5 and
        // |z - 8| < (2 + 1) / 2 = 1.5, since the y gap of 1 is under (1 + 2) / 2.
        Box(portal, 4, 1, 2, true);
        portal.AddComponent<SceneChanger>().sceneToLoad = otherPlanet;

        EndingScr ending = Make("Ending").AddComponent<EndingScr>();
        ending.dayCount = dayCount;
        ending.theFinalDay = finalDay;
        ending.Kahal = kahal;
        ending.Fiorn = fiorn;
        ending.FinalDialogue = Make("FinalDialogue", null, false);
        // These three buttons stay hidden inside FinalDialogue until it is made active.
        MakeButton("DestroyFiorn", ending.FinalDialogue, ending.DestroyFiorn);
        MakeButton("DestroyKahal", ending.FinalDialogue, ending.DestroyKahal);
        MakeButton("DestroyBoth", ending.FinalDialogue, ending.DestroyBoth);
        ending.PreCutsceneStuff = world;
        ending.CutsceneStuff = Make("Cutscene", null, false);
        ending.KahalDestruct = Make("KahalDestruct", ending.CutsceneStuff, false);
        ending.FiornDestruct = Make("FiornDestruct", ending.CutsceneStuff, false);
        ending.BothDestruct = Make("BothDestruct", ending.CutsceneStuff, false);
        ending.FadeScreen = Make("FadeScreen", null, false);
        ending.FadeTriquel = Make("FadeTriquel", null, false);
        ending.Credits = Make("Credits", null, false);
        // Every fade lasts 0.25 s, which is 5 frames at 0.05.
        ending.fadeTime = ending.fadeTime2 = ending.fadeTime3 = ending.theFinalFade = 0.25f;
    }

    /// <summary>An NPC tagged NPC with its trigger, InteractionPopup and Dialogue, and its dialogue box
    /// holding the name, the text, a Next button and one choice button.</summary>
    static Dialogue Talker(string name, float x, GameObject world, GameObject bubble, params string[] lines)
    {
        GameObject npc = MakeAt(name, world, x, 1, 0, "NPC");
        // The NPC's 4 by 1 by 4 trigger sits at y 1. The player's box overlaps it when both the x
        // and z gaps are under 2.5, so Mira at x 6 is reached once the player is past x 3.5.
        Box(npc, 4, 1, 4, true);
        Dialogue dialogue = npc.AddComponent<Dialogue>();
        // One name per line of text, all the same.
        dialogue.names = Enumerable.Repeat(name, lines.Length).ToArray();
        dialogue.dialogueText = lines;
        // The box is a hidden root object, so its Next and choice buttons can only be pressed once
        // it is active.
        dialogue.dialogueBox = Make(name + "Box", null, false);
        dialogue.characterName = Make(name + "Name", dialogue.dialogueBox).AddComponent<TMP_Text>();
        dialogue.dialogueTmp = Make(name + "Text", dialogue.dialogueBox).AddComponent<TMP_Text>();
        dialogue.nextButton = Make(name + "Next", dialogue.dialogueBox);
        dialogue.nextButton.AddComponent<Button>().onClick = dialogue.NextDialogue;
        dialogue.choiceButtons = new[] { Make(name + "Choices", dialogue.dialogueBox, false) };
        // One empty array is shared by all three fields. Mira's get new arrays later; Oren's stay
        // this shared one.
        dialogue.dialogueChoicePoints = dialogue.dialoguePathEnds = dialogue.questLockedInterractions = new int[0];
        InteractionPopup popup = npc.AddComponent<InteractionPopup>();
        popup.dialogScr = dialogue;
        popup.dialogueBox = dialogue.dialogueBox;
        popup.popup = bubble;
        popup.height = 1.5f;
        return dialogue;
    }

    static DialogueConsequenses Consequence(Dialogue dialogue, int page, bool everyFrame)
    {
        // Each call adds another component, so one NPC can carry several consequences.
        DialogueConsequenses consequence = dialogue.gameObject.AddComponent<DialogueConsequenses>();
        consequence.dialogue = dialogue;
        consequence.dayCount = dayCount;
        consequence.requiredDialogueInt = page;
        consequence.Yes = everyFrame;
        return consequence;
    }
}
