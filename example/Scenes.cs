/*
 * Builds each scene of the game in code and registers it under the name src/ loads it by. Setup
 * makes a root named Resources that is kept across loads and whose children act as the prefabs
 * Resources.Load finds. It then registers one builder for each scene name. Setup has to run before
 * any LoadScene, because LoadScene refuses names that are not registered. When a load is due,
 * Engine.Step destroys the roots that are not kept, runs the builder, and then wakes and starts
 * what it made. So a builder only creates objects and sets fields, and nothing runs until the
 * builder returns.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds in code what the engine would load from the project: the Resources prefabs and the
/// scenes that src/ loads by name, from the real components with their fields set as a scene sets
/// them. Art is left out: cars, ramps and panels are plain GameObjects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The spec entries and GamePlay's drivable cars are made CarCount times and match the three
    /// prices given to Showcase in MainMenu, since GameManager picks its car by the index chosen in
    /// that menu; the level locks and level objectives are made LevelCount times.
    /// </summary>
    public const int CarCount = 3, LevelCount = 2;

    public static void Setup()
    {
        // The root is inactive, so the components on its children are never woken in place; they
        // run only in copies made from them, which keep each child's own active flag and have no
        // parent.
        GameObject resources = Go("Resources", null, false);
        // Marks the root as kept, so the roots that Engine.Step destroys on a scene load leave it
        // and its children in place.
        Object.DontDestroyOnLoad(resources);
        Add<AdLoadWarning>("AdLoading", resources.transform);
        SoundsManager sounds = Add<SoundsManager>("SoundsManager", resources.transform);
        // There are two AudioSources on one object, so each field is set here:
        // GetComponent<AudioSource> would give the first source for both.
        sounds.SourceAudio_sounds = sounds.gameObject.AddComponent<AudioSource>();
        sounds.SourceAudio_music = sounds.gameObject.AddComponent<AudioSource>();
        sounds.ButtonClip = new AudioClip { name = "ButtonClip" };
        sounds.NITRO = new AudioClip { name = "NITRO" };
        sounds.MainMenuBGs = new[] { new AudioClip { name = "MenuMusic" } };
        sounds.InGameBGs = new[] { new AudioClip { name = "GamePlayMusic" } };

        // Register keys a dictionary, so a second builder under the same name replaces the first.
        SceneManager.Register(SceneManagerClass.sceneNameMainMenu, () => Add<testmenu>("TitleScreen").playbtn = Go("PlayButton"));
        SceneManager.Register("Main Menu", MainMenu);
        SceneManager.Register("GamePlay", GamePlay);
        SceneManager.Register("Dynamic Ramp", DynamicRamp);
        // An empty builder: loading this scene still destroys the previous scene's roots and
        // leaves only the kept Resources root.
        SceneManager.Register("FirstFinalTrack_RGK", () => { });
    }

    static void MainMenu()
    {
        Transform prefabs = Go("Prefabs", null, false).transform;
        Transform ui = Go("Canvas").transform;
        // Only MainPanel, at index 0, starts active; the indices are used below: 1 for settings, 3
        // for cars, 4 for levels and 5 for characters.
        GameObject[] menus = new[] { "MainPanel", "SettingsPanel", "ModePanel", "CarSelectionPanel", "LevelPanel", "CharacterPanel" }
            .Select((name, i) => Go(name, ui, i == 0)).ToArray();
        MainMenuHandler menu = Add<MainMenuHandler>("MainMenuHandler");
        // Prices 0, 200 and 800 give the showcases Car0 to Car2 under the inactive Prefabs root;
        // only Car2 is then marked unlocked.
        PlayerCars cars = Showcase(prefabs, "Car", 0, 200, 800);
        cars.cars[2].unlocked = true;
        // Cars and Characters are private fields, so Set writes them by reflection; a name with no
        // such field makes GetField return null and the call throw.
        Set(menu, "Cars", cars);
        Set(menu, "Characters", Showcase(prefabs, "Character", 0, 300));
        menu.carSpawnLocation = Go("CarSpawnLocation").transform;
        menu.CharacterSpawnLocation = Go("CharacterSpawnLocation").transform;
        menu.CharacterSpawnLocation.position = new Vector3(5, 0, 0);
        menu.Menus = menus;
        menu.loadingScreen = Go("LoadingScreen", ui, false);
        menu.loadingScreenForQuality = Go("QualityLoadingScreen", ui, false);
        menu.currency = Add<Text>("Currency", ui);
        Transform carPanel = menus[3].transform, characterPanel = menus[5].transform;
        menu.buyCarButton = Button("BuyCarButton", carPanel);
        menu.selectCarButton = Go("SelectCarButton", carPanel);
        menu.unlockCarsBtn = Go("UnlockCarsButton", carPanel);
        menu.BackToLevelBtn = Go("BackToLevelButton", carPanel);
        menu.BackToModeBtn = Go("BackToModeButton", carPanel);
        menu.buyCharacterButton = Button("BuyCharacterButton", characterPanel);
        menu.selectCharacterButton = Go("SelectCharacterButton", characterPanel);
        menu.unlockCharactersBtn = Go("UnlockCharactersButton", characterPanel);
        menu.unlockLevelsBtn = Go("UnlockLevelsButton", menus[4].transform);
        menu.CarLoadingImg = Go("CarLoadingImage", ui, false);
        // The level panel starts inactive, so SliderMenu's Awake runs only once the panel is
        // active at a frame's start. It shows lock i when i is above UnlockedLevels, so with
        // UnlockedLevels at 0 it hides Level0Lock and shows Level1Lock.
        menus[4].AddComponent<SliderMenu>().Locks = Enumerable.Range(0, LevelCount).Select(i => Go("Level" + i + "Lock", menus[4].transform)).ToArray();

        // Settings and its sliders sit under the inactive SettingsPanel, so Settings wakes only
        // when that panel is first active.
        Settings settings = Add<Settings>("Settings", menus[1].transform);
        settings.SoundsSlider = Add<Slider>("SoundsSlider", settings.transform);
        settings.MusicSlider = Add<Slider>("MusicSlider", settings.transform);
        settings.SteerSenstivitySlider = Add<Slider>("SteerSenstivitySlider", settings.transform);
        settings.SteerSenstivityToggle = Add<Toggle>("SteerSenstivityToggle", settings.transform);

        Add<InApp_Manager>("InApp_Manager");
        PlayerCarsSpecUI specs = Add<PlayerCarsSpecUI>("CarSpecs", ui);
        // One inactive spec object for each car, in car order.
        specs.List = Enumerable.Range(0, CarCount).Select(i => Go("Car" + i + "Spec", specs.transform, false)).ToArray();
        SpawnMainMenuItems items = Add<SpawnMainMenuItems>("MainMenuItems");
        items.Ref = Go("GarageSpot").transform;
        items.Ref.position = new Vector3(0, 0, 10);
        items.Garage = Go("Garage", prefabs);
    }

    static void GamePlay()
    {
        // Under the inactive Prefabs root the car templates never run. GameManager.Awake copies
        // the selected one to the spawn point, and the copy is live because it has no parent and
        // keeps its own active flag.
        Transform prefabs = Go("Prefabs", null, false).transform;
        GameObject marker = Go("CarMarker", prefabs);
        GameManager game = Add<GameManager>("GameManager");
        game.Cars = Enumerable.Range(0, CarCount).Select(i =>
        {
            MiniMapItem item = Add<MiniMapItem>("Car" + i, prefabs);
            item.gameObject.AddComponent<RCC_CarControllerV3>();
            item.IsPlayer = item.FollowThisTranform = item.FollowPosition = item.FollowRotation = true;
            // The marker is outside the car's tree, so a copy of the car keeps pointing at this
            // same marker, while references inside the tree are moved to the copy's parts.
            item.RepresentativePrefab = marker;
            return item.gameObject;
        }).ToArray();
        game.SpawnPoint = Go("SpawnPoint").transform;
        game.SuccessPanel = ResultPanel("SuccessPanel");
        game.CompletePanel = ResultPanel("CompletePanel");
        // Replaces GameManager's default reward of 100.
        game.Reward = 250;

        RampObjectiveHandler ramps = Add<RampObjectiveHandler>("RampObjectiveHandler");
        ramps.StartPoint = Go("StartPoint").transform;
        ramps.StartPoint.position = new Vector3(0, 0, 30);
        // Level i gets i + 1 objectives, each an inactive ramp with one inactive props object:
        // Level0 has Level0Ramp0, and Level1 has Level1Ramp0 and Level1Ramp1.
        ramps.AllObjectives = Enumerable.Range(0, LevelCount).Select(i => new Level
        {
            Name = "Level" + i,
            All = Enumerable.Range(0, i + 1).Select(j => new Objective
            {
                Ramp = Go("Level" + i + "Ramp" + j, null, false),
                AsociatedObjects = new[] { new AssociatedObject { AObject = Go("Level" + i + "Props" + j, null, false) } }
            }).ToArray()
        }).ToArray();
        // The custom level has one objective with no ramp and an empty props array.
        ramps.CustomLevel = new Level { All = new[] { new Objective { AsociatedObjects = new AssociatedObject[0] } } };

        Add<Camera>("Main Camera").transform.position = new Vector3(0, 5, -10);
        MiniMapBehavior miniMap = Add<MiniMapBehavior>("MiniMapCamera");
        miniMap.gameObject.AddComponent<Camera>();
        miniMap.transform.position = new Vector3(0, 100, 0);
        miniMap.FollowTargetPosition = miniMap.FollowTargetRotation = true;
        GameObject prop = Go("FarProp");
        // At (400, 0, 400) the prop is about 566 units from the origin, well away from both
        // cameras, and carries its own MeshRenderer for MeshDrawDist.
        prop.transform.position = new Vector3(400, 0, 400);
        prop.AddComponent<MeshRenderer>();
        prop.AddComponent<MeshDrawDist>();

        RCC_InfoLabel info = Add<RCC_InfoLabel>("InfoLabel");
        Add<Text>("InfoText", info.transform);
        info.ChangeCarBtn = Go("ChangeCarButton", info.transform, false);
    }

    // The ramp designer is not in src/: its scene holds a designed ramp for the holder to keep.
    static void DynamicRamp()
    {
        Add<CustomizedRampHolder>("CustomizedRampHolder");
        FirstTrack ramp = Add<FirstTrack>("DesignedRamp");
        // Two bases under the ramp, which FirstTrack.RemoveBaseInTracks destroys together with
        // anything under them.
        ramp.BaseInTracks = new[] { Go("RampBase0", ramp.transform), Go("RampBase1", ramp.transform) };
    }

    /// <summary>
    /// One locked entry for each price, named by its index under prefabs: "Character" with 0 and
    /// 300 gives Character0 at 0 and Character1 at 300.
    /// </summary>
    static PlayerCars Showcase(Transform prefabs, string name, params int[] prices)
    {
        return new PlayerCars { cars = prices.Select((price, i) => new PlayerCar { playerCarShowcase = Go(name + i, prefabs), price = price }).ToArray() };
    }

    /// <summary>
    /// The panel starts inactive, and its currency text is a child named after it, such as
    /// SuccessPanelCurrency.
    /// </summary>
    static GameObject ResultPanel(string name)
    {
        GameObject panel = Go(name, null, false);
        panel.AddComponent<SessionCurrencyInfo>().Currency = Add<Text>(name + "Currency", panel.transform);
        return panel;
    }

    static GameObject Button(string name, Transform parent)
    {
        GameObject button = Go(name, parent);
        Add<Text>(name + "Text", button.transform);
        return button;
    }

    /// <summary>
    /// The constructor enters the object in Engine's list, so it can be found by name and is woken
    /// at the next frame start. SetActive on a new object sends nothing, because none of its
    /// scripts has started yet.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// The object is active unless its parent is not, and its component is woken at the next frame
    /// start, not here.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Go(name, parent).AddComponent<T>();

    // Sets a private [SerializeField] as the scene file would.
    static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
