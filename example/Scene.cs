// The host's scene: builds in code the objects that the game's scene holds, and what Unity, Rewired and
// I2 would hand the game (the display, the players' default input maps, the languages). Tests use it too.
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Make overwrites an entry when a name repeats. "Background", "Outline", "Sprite" and
    /// "Padlock" are made once per cell, so those names find the last cell's children, which belong
    /// to Cell3.
    /// </summary>
    public static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// The parent of every object made without a parent; Build sets it before the first Make.
    /// </summary>
    static GameObject root;

    /// <summary>
    /// Looks only on the named object itself, not on its children.
    /// </summary>
    public static T Get<T>(string name) => objects[name].GetComponent<T>();

    static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        var gameObject = new GameObject(name);
        // UI objects get their RectTransform before they are parented.
        if (ui)
        {
            gameObject.AddComponent<RectTransform>();
        }
        // worldPositionStays is false, so the object keeps its local position, rotation and scale
        // under the parent.
        gameObject.transform.SetParent(parent ?? root.transform, false);
        objects[name] = gameObject;
        return gameObject;
    }

    static T Add<T>(string name, Transform parent = null, bool ui = false) where T : Component => Make(name, parent, ui).AddComponent<T>();

    // Keyboard map with left, right, down, up, dash, swipe, throw, back, submit and cancel; the UI map has the last two.
    static ControllerMap KeyboardMap(int categoryId, params KeyCode[] keys)
    {
        // The two-key UI map uses the last two action ids of the ten-key list.
        int[] actions = keys.Length == 2 ? new[] { 18, 19 } : new[] { 0, 0, 1, 1, 2, 3, 4, 5, 18, 19 };
        // Maps of category 7 start disabled; every other category starts enabled.
        var map = new ControllerMap { controllerType = ControllerType.Keyboard, categoryId = categoryId, enabled = categoryId != 7 };
        for (int i = 0; i < keys.Length; i++)
        {
            // Keys 0 and 2 (A and S for player 0) push negative and the other keys push positive,
            // so each pair of move keys pulls in opposite directions.
            map.AllMaps.Add(new ActionElementMap { actionId = actions[i], keyCode = keys[i], axisContribution = i < 4 && i % 2 == 0 ? Pole.Negative : Pole.Positive });
        }
        return map;
    }

    static ParticleSystem Effect(string name, bool loop, float duration, Vector3 scale)
    {
        // The prefab stays inactive with one child system made under it.
        ParticleSystem prefab = Add<ParticleSystem>(name);
        prefab.gameObject.SetActive(false);
        prefab.transform.localScale = scale;
        Add<ParticleSystem>(name + "Child", prefab.transform);
        foreach (ParticleSystem system in prefab.GetComponentsInChildren<ParticleSystem>())
        {
            var main = system.main;
            main.loop = loop;
            main.duration = duration;
        }
        return prefab;
    }

    static Image Button(string name, Transform parent)
    {
        Image image = Add<Image>(name, parent, true);
        // UIButtonStyle colours a button through selectable.image, so this links the Image to the
        // Selectable.
        image.gameObject.AddComponent<Selectable>().image = image;
        return image;
    }

    public static void Build()
    {
        // Clearing the host scene and the name map lets Build run again, as tests do, without
        // objects left from an earlier build.
        Host.ClearScene();
        objects.Clear();
        // Three resolutions are offered, and the middle one is set, full-screen windowed.
        Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 } };
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        ReInput.configuration.useXInput = true;
        // Player 0 uses WASD and J, K, L; player 1 uses the arrows and the keypad. Both get the
        // same Return/Escape UI map in category 7.
        ReInput.players.Players = new List<Player>
        {
            new Player(0, KeyboardMap(2, KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.W, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.Escape, KeyCode.Space, KeyCode.Backspace), KeyboardMap(7, KeyCode.Return, KeyCode.Escape)),
            new Player(1, KeyboardMap(4, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad0, KeyCode.Return, KeyCode.Backspace), KeyboardMap(7, KeyCode.Return, KeyCode.Escape)),
        };
        // The Localized object made further down gets one child per language named here; English
        // is set as the current one.
        I2.Loc.LocalizationManager.languages = new List<string> { "English", "Japanese", "ChineseSimplified", "Korean", "German", "French", "Italian", "Spanish", "Portuguese", "Turkish", "Polish", "Dutch" };
        I2.Loc.LocalizationManager.CurrentLanguage = "English";
        // The FMOD record of sounds played is emptied, so each build starts with none.
        FMODUnity.RuntimeManager.played.Clear();

        // The root is built inactive, so, as in Unity, each component's Awake waits until it is
        // activated near the end. By then every field below is set; for example, Camera3D.Awake
        // needs gameCamera to be set.
        root = new GameObject("Scene");
        root.SetActive(false);
        // Character types 0 to 2 are unlocked out of the four defined below, so type 3 stays
        // locked.
        Add<GameManager>("Game").unlockedCharacterTypes = new List<int> { 0, 1, 2 };
        Add<SettingsManager>("Settings");
        Add<DataManager>("Data");
        Add<AudioManager>("Audio");
        Add<TimeKeeper>("TimeKeeper");
        ColorManager colors = Add<ColorManager>("Colors");
        colors.buttonNormalSelectedColor = new Color(0.2f, 0.3f, 0.8f);
        colors.buttonDarkSelectedTextColor = new Color(0.1f, 0.1f, 0.2f);
        colors.teamColors = new[] { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.9f) };
        Level level = Add<Level>("Level");
        level.waterColor = new Color(0.1f, 0.4f, 0.9f);
        level.dustColor = new Color(0.6f, 0.5f, 0.3f);
        // With LevelManager on the Level object, ColorManager's dust colour is this level's
        // dustColor.
        level.gameObject.AddComponent<LevelManager>().level = level;

        ParticleManager particles = Add<ParticleManager>("Particles");
        // Each of the four PFXType values has one entry; only Smoke's prefab loops.
        particles.particleEffectList = new[]
        {
            new ParticleManager.ParticleEffect { type = PFXType.Hit, prefab = Effect("HitPrefab", false, 0.5f, new Vector3(2, 2, 2)), quantity = 2, offset = new Vector3(0, 1, 0), audioEvent = "event:/SFX/Hit" },
            new ParticleManager.ParticleEffect { type = PFXType.Dust, prefab = Effect("DustPrefab", false, 1f, Vector3.one), quantity = 3, pfxColor = PFXColor.Dust },
            new ParticleManager.ParticleEffect { type = PFXType.Splash, prefab = Effect("SplashPrefab", false, 1f, Vector3.one), quantity = 1, pfxColor = PFXColor.Water, recolorChildren = false },
            new ParticleManager.ParticleEffect { type = PFXType.Smoke, prefab = Effect("SmokePrefab", true, 2f, Vector3.one), quantity = 1 },
        };

        Camera3D camera3D = Make("Camera3D").AddComponent<Camera3D>();
        camera3D.gameCamera = Add<Camera>("GameCamera", camera3D.transform);
        // This field of view becomes Camera3D's default when Awake runs.
        camera3D.gameCamera.fieldOfView = 20f;
        camera3D.gameCamera.transform.position = new Vector3(0, 0, -10);

        UIManager ui = Add<UIManager>("UI", null, true);
        UIMenuLobby lobby = Add<UIMenuLobby>("Lobby", ui.transform, true);
        UICharacterGridPlayerIcon icon = Add<UICharacterGridPlayerIcon>("PlayerIconPrefab", lobby.transform, true);
        icon.gameObject.AddComponent<Image>();
        icon.gameObject.SetActive(false);
        lobby.characterGridPlayerIconPrefab = icon;
        Color[] characterColors = { new Color(0.95f, 0.1f, 0.1f), new Color(0.8f, 0.8f, 0.75f), new Color(0.1f, 0.6f, 0.2f), new Color(0.9f, 0.8f, 0.1f) };
        // Each character's type is its index; its sprites are named Idle0 to Idle3 and Happy0 to
        // Happy3.
        lobby.characters = characterColors.Select((color, i) => new Character { characterType = i, Color = color, lobbySpriteIdle = new Sprite { name = "Idle" + i }, lobbySpriteHappy = new Sprite { name = "Happy" + i } }).ToArray();
        // One grid cell per character, with the same index.
        lobby.gridCells = lobby.characters.Select((character, i) =>
        {
            UICharacterGridCell cell = Add<UICharacterGridCell>("Cell" + i, lobby.transform, true);
            cell.index = i;
            cell.background = Add<Image>("Background", cell.transform, true);
            cell.outline = Add<Image>("Outline", cell.transform, true);
            cell.sprite = Add<Image>("Sprite", cell.transform, true);
            cell.padlock = Make("Padlock", cell.transform, true);
            return cell;
        }).ToArray();
        // Lobby player i is on team i and starts with character i.
        for (int i = 0; i < 2; i++)
        {
            UILobbyPlayer lobbyPlayer = Add<UILobbyPlayer>("LobbyPlayer" + i, lobby.transform);
            lobbyPlayer.playerID = i;
            lobbyPlayer.team = i;
            lobbyPlayer.character = lobby.characters[i];
        }
        CanvasGroup pauseGroup = Add<CanvasGroup>("PauseMenu", ui.transform, true);
        pauseGroup.gameObject.AddComponent<UIMenuPause>().menuType = UIMenuBase.MenuType.Pause;
        pauseGroup.gameObject.SetActive(false);
        ui.menus = new UIMenuBase[] { lobby, pauseGroup.GetComponent<UIMenuPause>() };

        ScrollRect scrollRect = Add<ScrollRect>("Credits", ui.transform, true);
        scrollRect.viewport = Make("CreditsViewport", scrollRect.transform, true).GetComponent<RectTransform>();
        // The content is 2000 tall inside a 500-tall viewport, so there are 1500 units to scroll.
        scrollRect.viewport.rect = new Rect { width = 800, height = 500 };
        scrollRect.content = Make("CreditsContent", scrollRect.viewport, true).GetComponent<RectTransform>();
        scrollRect.content.rect = new Rect { width = 800, height = 2000 };
        scrollRect.gameObject.AddComponent<UICreditsScroller>().softEdgeBottom = Add<CanvasGroup>("SoftEdge", scrollRect.transform, true);
        scrollRect.gameObject.SetActive(false);

        UICircleWipe wipe = Add<UICircleWipe>("Wipe", ui.transform, true);
        wipe.hole = Make("Hole", wipe.transform, true).GetComponent<RectTransform>();
        wipe.wipeFocusOffset = new Vector3(0, 1, 0);
        // The wipe tester's target is placed at (2, 0, 0).
        wipe.gameObject.AddComponent<UICircleWipeTester>().target = Make("WipeTarget").transform;
        wipe.GetComponent<UICircleWipeTester>().target.position = new Vector3(2, 0, 0);

        Image bindingButton = Button("BindingButton", ui.transform);
        bindingButton.gameObject.AddComponent<UIButtonBinding>();
        bindingButton.gameObject.AddComponent<UIButtonStyleBinding>().text = Add<Text>("BindingText", bindingButton.transform, true);
        Image storeButton = Button("StoreButton", ui.transform);
        UIButtonStyleSteam storeStyle = storeButton.gameObject.AddComponent<UIButtonStyleSteam>();
        storeStyle.text = Add<Text>("StoreText", storeButton.transform, true);
        storeStyle.logo = Add<Image>("StoreLogo", storeButton.transform, true);

        GameObject localized = Make("Localized", ui.transform, true);
        localized.AddComponent<GameObjectLocalization>();
        // One child per language; GameObjectLocalization then shows only the one whose name
        // matches the current language.
        I2.Loc.LocalizationManager.languages.ForEach(language => Make(language, localized.transform, true));

        VFXBeam beamPrefab = Add<LineRenderer>("BeamPrefab").gameObject.AddComponent<VFXBeam>();
        beamPrefab.gameObject.SetActive(false);
        // Activating the root runs the Awake methods only now, once every field has been set.
        root.SetActive(true);
        // The pool for beamPrefab is empty, so Spawn makes an active copy. It did not come from
        // Make, so it is renamed and registered under "Beam" by hand.
        GameObject beam = beamPrefab.Spawn(Vector3.zero, new Quaternion()).gameObject;
        beam.name = "Beam";
        objects["Beam"] = beam;
    }
}
