/*
 * Builds the whole game scene under a root object that stays inactive until every component's
 * fields and listeners are set, then activates and returns it. Add and Set write each component's
 * fields by name through reflection, private ones included, so the game scripts get the values a
 * scene file would give them; Art makes blank named assets. The wiring between objects is also
 * done here. The titles give quest 1, and quest 1's completion gives quest 2. The shooting range's
 * events switch the gun's shooting and the stamina's adrenaline. Program later looks up live
 * components by object name through Find.
 */
using System.Linq;
using System.Reflection;
using MyPooler;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the engine would load it: under an inactive root, each component's
/// serialized fields set as the scene file would, then activated. Art is blank placeholders with names.
/// </summary>
public static class Scene
{
    public static GameObject Build()
    {
        var root = new GameObject("Scene");
        // The root stays inactive so nothing under it is live while fields are still unset; the
        // SetActive(true) at the end turns it on.
        root.SetActive(false);
        // Evening Sky is only the starting skybox; DayCycleChanger's presets below are Night Sky
        // at index 0 and Day Sky at index 1.
        RenderSettings.skybox = Art<Material>("Evening Sky");

        // Systems
        var pooler = Obj("Pooler", root);
        pooler.AddComponent<ObjectPooler>();
        // Four inactive children of the pooler, each tagged "Sounds" and carrying an AudioSource.
        for (int i = 0; i < 4; i++) Obj("Sound " + i, pooler, active: false, tag: "Sounds").AddComponent<AudioSource>();
        var soundsManager = Add<SoundsManager>(Obj("Sounds Manager", root));
        var volume = Obj("Volume", root).AddComponent<Slider>();
        // The slider gets 1 before ChangeVolume is added, so this assignment calls no listener.
        volume.value = 1f;
        volume.onValueChanged.AddListener(soundsManager.ChangeVolume);
        // Set writes the same slider into SoundsManager's volumeSlider field.
        Set(soundsManager, "volumeSlider", volume);
        Obj("Settings Manager", root).AddComponent<SettingsManager>();
        var settings = Obj("Settings", root);
        // The three controls are children of Settings, named Resolution, Quality and Fullscreen,
        // the names Program's set command uses for them.
        Add<GraphicsSettingsUI>(settings, ("resolutionDropdown", Obj("Resolution", settings).AddComponent<TMP_Dropdown>()),
            ("qualityDropdown", Obj("Quality", settings).AddComponent<TMP_Dropdown>()), ("fullscreenToggle", Obj("Fullscreen", settings).AddComponent<Toggle>()));
        Obj("Cursor", root).AddComponent<CursorToggle>();
        Add<DayCycleChanger>(Obj("Day Cycle", root), ("skyboxes", new[] { Art<Material>("Night Sky"), Art<Material>("Day Sky") }));
        var postVolume = Obj("Post Processing", root).AddComponent<Volume>();
        postVolume.profile = Art<VolumeProfile>("Standard");
        // Standard is both the volume's starting profile and standardProfile; nightmareProfile is
        // the other profile the changer can switch to.
        var postProcessing = Add<PostProcessingProfilesChanger>(postVolume.gameObject,
            ("standardProfile", postVolume.profile), ("nightmareProfile", Art<VolumeProfile>("Nightmare")), ("postProcessingVolume", postVolume));
        Obj("Lighting", root).AddComponent<QuickFixLighting>();
        Obj("Debug", root).AddComponent<SimpleGlobalDebug>();
        var timeScale = Obj("Time Scale", root);
        timeScale.AddComponent<TextMeshProUGUI>().text = "Time Scale : 1";
        timeScale.AddComponent<AdjustTimeScale>();
        var director = Obj("Cutscene", root).AddComponent<PlayableDirector>();
        // A 60 s cutscene, started with Play while the root is still inactive; SkipCutscene gets
        // the same director.
        director.duration = 60;
        Add<SkipCutscene>(director.gameObject, ("playableDirector", director));
        director.Play();

        // Player: walks on the floors, looks along +z at start.
        var player = Obj("Player", root, new Vector3(0, 1, 2));
        var body = player.AddComponent<CharacterController>();
        body.size = new Vector3(1, 2, 1);
        // The camera sits 0.6 above the player, at world (0, 1.6, 2), the same height as the door,
        // the range and the birds.
        var camera = Obj("Camera", player, new Vector3(0, 0.6f, 0)).transform;
        var items = Obj("Items", camera.gameObject);
        Obj("Flashlight", items, active: false);
        // Flashlight and Gun start inactive under Items, which follows the camera; allItems lists
        // them in that order, so index 1 is "Gun".
        var gunAnimator = Obj("Gun", items, active: false).AddComponent<Animator>();
        var controller = Add<PlayerController>(player, ("characterController", body), ("cameraTransform", camera));
        player.AddComponent<InputManager>();
        Add<PlayerStepsManager>(player, ("playerController", controller), ("grassStepSound", Art<AudioClip>("Grass Step")),
            ("stoneStepSound", Art<AudioClip>("Stone Step")), ("woodStepSound", Art<AudioClip>("Wood Step")));
        Add<PlayerStunManager>(player, ("controller", controller));
        // The interaction indicator is an inactive image directly under the root.
        Add<PlayerInteraction>(player, ("Camera", camera), ("InteractDistance", 2f), ("Indicator", Image("Indicator", root, false).gameObject));
        var gun = Add<PlayerGunController>(player, ("cameraPoint", camera), ("gunAnimator", gunAnimator), ("shootSound", Art<AudioClip>("Shot")), ("scoreAddValue", 1));
        Add<PlayerItemsManager>(player, ("allItems", new[] { "Flashlight", "Gun" }), ("itemsParent", items.transform));
        var stamina = Add<StaminaSystem>(player, ("breathingSound", Art<AudioClip>("Breathing")), ("staminaBar", Image("Stamina Bar", root)));
        var look = Add<CameraLookRequestHandler>(player, ("cameraTransform", camera));

        // World: grass, stone and wood floors one after another along +z, the scare on the stone.
        Add<Floor>(Box("Grass Floor", root, new Vector3(0, -0.5f, 5), new Vector3(10, 1, 10)), ("myFloorType", FloorType.grass));
        Add<Floor>(Box("Stone Floor", root, new Vector3(0, -0.5f, 15), new Vector3(10, 1, 10)), ("myFloorType", FloorType.stone));
        Add<Floor>(Box("Wood Floor", root, new Vector3(0, -0.5f, 25), new Vector3(10, 1, 10)), ("myFloorType", FloorType.wood));
        // The scare box spans x −2 to 2, y 0 to 2 and z 11.5 to 12.5; walking along +z from the
        // start, the player's box (z ± 0.5) first overlaps it once the player's z passes 11.
        var scare = Box("Scare", root, new Vector3(0, 1, 12), new Vector3(4, 2, 1));
        // As a trigger it gets OnTriggerEnter when the player overlaps it; its bottom only touches
        // the stone floor's top at y 0, which does not count as an overlap.
        scare.GetComponent<BoxCollider>().isTrigger = true;
        Add<Screamer>(scare, ("sound", Art<AudioClip>("Scream")), ("screamerSprite", Art<Sprite>("Scary Face")), ("destroy", true), ("destroyDelay", 2f));
        var screamerImage = Image("Screamer Image", root, false);
        var background = Obj("Screamer Background", root, active: false);
        // The screamer image and its background start inactive, each with its own Animator handed
        // to ScreamersImageHandler.
        Add<ScreamersImageHandler>(Obj("Screamers", root), ("screamerImage", screamerImage), ("background", background),
            ("screamerAnimator", screamerImage.gameObject.AddComponent<Animator>()), ("backgroundAnimator", background.AddComponent<Animator>()));
        // The night lights and day sun are passed to quest 1 as objectsToActivate and
        // objectsToDeactivate.
        var nightLights = Obj("Night Lights", root, active: false);
        var daySun = Obj("Day Sun", root);

        // UI: conversation, quest text, diary, titles.
        var conversationPanel = Obj("Conversation Panel", root, active: false);
        // The typewriter and its text sit on the inactive panel, which ConversationPanel shows
        // only while lines play.
        var typewriter = conversationPanel.AddComponent<TypewriterEffect>();
        typewriter.TextComponent = conversationPanel.AddComponent<TextMeshProUGUI>();
        Add<ConversationPanel>(Obj("Conversation", root), ("panel", conversationPanel), ("typewriter", typewriter));
        var questText = Obj("Quest Text", root);
        Add<QuestNotification>(questText, ("uiText", questText.AddComponent<TextMeshProUGUI>()));
        var diaryObject = Obj("Diary", root);
        var pages = new GameObject[2];
        // Records are added in order, so child index r of page p is "Record p-r"; Diary.OpenRecord
        // picks a record by that child index.
        for (int page = 0; page < 2; page++)
        {
            pages[page] = Obj("Double Page " + page, diaryObject, active: false);
            for (int record = 0; record < 2; record++) Text($"Record {page}-{record}", pages[page], $"Diary record {page}-{record}", false);
        }
        var diary = Add<Diary>(diaryObject, ("doublePages", pages));
        var ambient = Obj("Ambient", root).AddComponent<AudioSource>();
        ambient.clip = Art<AudioClip>("Ambient Music");
        var historyPanel = Obj("History Panel", root);
        Text("History", historyPanel, "You wake up in a strange house...");
        var titles = Add<StartGameTitles>(Obj("Titles", root), ("historyPanel", historyPanel), ("playerController", controller), ("diary", diary), ("ambientMusic", ambient));

        // Quest 1 comes through a conversation at the titles' end; its target is the door to the right
        // of the start.
        var door = Add<QuestInteractable>(Box("Door", root, new Vector3(2, 1.6f, 2), new Vector3(1, 2, 1)));
        // The teleport point (0, 1, 25) is on the wood floor; a rotation of 90° about y faces +x,
        // where the range box, x 1 to 2, stands 1 unit ahead of the eye at (0, 1.6, 25).
        // openDiaryRecord (1, 0) is double page 1, record 0.
        var quest1 = Add<Quest>(Obj("Quest 1", root), ("player", player.transform), ("targetObject", door), ("toggleDayTime", true),
            ("teleportPlayer", true), ("giveItem", true), ("itemGiveIndex", 1), ("playerTeleportPoint", new Vector3(0, 1, 25)),
            ("cameraLookRotation", Quaternion.Euler(0, 90, 0)), ("transitionDuration", QuestTransitionDuration.Middle),
            ("transitionAnimator", Obj("Transition", root).AddComponent<Animator>()), ("objectsToActivate", new[] { nightLights }),
            ("objectsToDeactivate", new[] { daySun }), ("cameraLookRequestHandler", look), ("diary", diary), ("openDiaryRecord", new Vector2Int(1, 0)));
        quest1.QuestionText = "Check the door";
        // The ID is non-empty, which per ConversationInstance marks a real conversation.
        quest1.MyConversation = new ConversationInstance { ID = "intro", Lines = new[] { "Where am I?", "Somebody knocks at the door." } };
        // The door's MyQuest points back to quest 1, closing the loop with targetObject.
        Set(door, "MyQuest", quest1);
        // Quest 1 is requested when the titles end their start panel.
        titles.OnEndStartPanel += quest1.RequestToGiveQuest;

        // Quest 2 is given when quest 1 completes; its target is the shooting range in front of the
        // teleport point, with birds to the left and behind.
        var scoreText = Text("Score", Obj("Minigame Texts", root, active: false), "0");
        var range = Add<ShootingQuest>(Box("Shooting Range", root, new Vector3(1.5f, 1.6f, 25), Vector3.one),
            ("texts", scoreText.transform.parent.gameObject), ("scoreText", scoreText), ("crosshair", Image("Crosshair", root, false).gameObject), ("scoreClearValue", 2));
        Box("Bird 1", root, new Vector3(0, 1.6f, 35), Vector3.one).tag = "Bird";
        Box("Bird 2", root, new Vector3(0, 1.6f, 15), Vector3.one).tag = "Bird";
        var quest2 = Add<Quest>(Obj("Quest 2", root), ("player", player.transform), ("targetObject", range), ("removeItems", true));
        quest2.QuestionText = "Shoot the birds";
        // Listeners are added in this order: interacting starts the minigame UI, then lets the gun
        // shoot; clearing the score ends the UI, stops shooting and resets adrenaline.
        range.OnInteract.AddListener(range.StartMinigameForUI);
        range.OnInteract.AddListener(gun.EnableShootingFlag);
        range.OnScoreCleared.AddListener(range.EndMinigameForUI);
        range.OnScoreCleared.AddListener(gun.DisableShootingFlag);
        range.OnScoreCleared.AddListener(stamina.ResetAdrenaline);
        // On quest 1's completion the post-processing profile changes, adrenaline starts and quest
        // 2 is requested, in that order.
        quest1._OnQuestCompleted.AddListener(postProcessing.ChangePostProcessProfile);
        quest1._OnQuestCompleted.AddListener(stamina.StartAdrenaline);
        quest1._OnQuestCompleted.AddListener(quest2.RequestToGiveQuest);

        // The dropdown sample.
        var sample = Obj("Dropdown Sample", root);
        var plain = Dropdown("Dropdown", sample, 0);
        // This dropdown starts at -1, no option; the plain one starts at 0, which is Red.
        var withPlaceholder = Dropdown("Dropdown With Placeholder", sample, -1);
        var dropdownSample = Add<DropdownSample>(sample, ("text", Text("Selection", sample, "")),
            ("dropdownWithoutPlaceholder", plain), ("dropdownWithPlaceholder", withPlaceholder));
        Obj("Show Selection", sample).AddComponent<Button>().onClick.AddListener(dropdownSample.OnButtonClick);

        root.SetActive(true);
        return root;
    }

    /// <summary>The active component of that type on the object of that name.</summary>
    public static T Find<T>(string name) => EngineHost.Live<T>().FirstOrDefault(c => (c as Component).name == name);

    /// <summary>
    /// Every object is made here: named, tagged, parented, placed at a position local to the parent
    /// (zero by default) and set active or not, in that order.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent, Vector3 position = default, bool active = true, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.SetParent(parent.transform);
        obj.transform.localPosition = position;
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// The collider is centred on the object with the given size, so its faces lie at position ±
    /// size / 2.
    /// </summary>
    private static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        var obj = Obj(name, parent, position);
        obj.AddComponent<BoxCollider>().size = size;
        return obj;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, string text, bool active = true)
    {
        var component = Obj(name, parent, active: active).AddComponent<TextMeshProUGUI>();
        component.text = text;
        return component;
    }

    private static Image Image(string name, GameObject parent, bool active = true) => Obj(name, parent, active: active).AddComponent<Image>();

    private static TMP_Dropdown Dropdown(string name, GameObject parent, int value)
    {
        var dropdown = Obj(name, parent).AddComponent<TMP_Dropdown>();
        dropdown.AddOptions(new() { "Red", "Green", "Blue" });
        dropdown.value = value;
        return dropdown;
    }

    /// <summary>
    /// Makes a blank asset that carries only its name, which is what Show and the sound lines
    /// print.
    /// </summary>
    private static T Art<T>(string name) where T : Object, new() => new T { name = name };

    /// <summary>
    /// Fields are written in the order given, after AddComponent and while the root is still
    /// inactive.
    /// </summary>
    private static T Add<T>(GameObject obj, params (string field, object value)[] fields) where T : Component, new()
    {
        var component = obj.AddComponent<T>();
        foreach (var (field, value) in fields) Set(component, field, value);
        return component;
    }

    /// <summary>
    /// GetField does not return private fields declared on a base type, so the loop walks up from
    /// the runtime type until some type declares the field; a name no type declares runs past
    /// object and ends in a NullReferenceException.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        FieldInfo info = null;
        for (var type = target.GetType(); info == null; type = type.BaseType)
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        info.SetValue(target, value);
    }
}
