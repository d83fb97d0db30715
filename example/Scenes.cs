// The scenes as the editor would hold them: objects, components, tags and inspector fields, with
// prefabs as blank tagged objects. Fields that a screen only shows are filled by Wire, each with a
// child object named after the field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // one material shared by the upgrade screen and the wheels, as one asset would be
    static readonly PhysicsMaterial2D wheelMaterial = new PhysicsMaterial2D { name = "wheelMaterial" };
    /// <summary>
    /// Each name becomes a ButtonSelectCloth button on the clothes screen.
    /// </summary>
    static readonly string[] clothes = { "Classic", "Racing", "Leather" };

    public static void Register()
    {
        // Both race scenes are built by Race, told apart only by its flag.
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("GameRunning", () => Race(false));
        Host.RegisterScene("SpecialStage", () => Race(true));
    }

    static GameObject Obj(string name, Transform parent = null, string tag = "Untagged")
    {
        // With no parent the object stays at the scene's root.
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        return go;
    }

    static GameObject Ui(string name, Transform parent = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Label(string name, Transform parent)
    {
        Text text = Ui(name, parent).AddComponent<Text>();
        text.gameObject.AddComponent<Shadow>();
        return text;
    }

    // Fills every public field still empty; a GameObject gets a child carrying TPart.
    static void Wire<TPart>(Component script, int arraySize = 11) where TPart : Component, new()
    {
        // Makers are keyed by the exact field type, so fields of other types stay unset; each
        // maker is named from the field, so a Sprite[] field "icons" at the default size gets
        // sprites "icons0" to "icons10". Only null fields are filled, so anything a caller sets
        // before Wire is kept, and an AudioSource goes on the script's own object rather than a
        // child.
        Transform t = script.transform;
        var makers = new Dictionary<Type, Func<string, object>>
        {
            [typeof(GameObject)] = n => Ui(n, t).AddComponent<TPart>().gameObject,
            [typeof(GameObject[])] = n => Enumerable.Range(0, arraySize).Select(i => Ui(n + i, t).AddComponent<TPart>().gameObject).ToArray(),
            [typeof(Text)] = n => Label(n, t),
            [typeof(Image)] = n => Ui(n, t).AddComponent<Image>(),
            [typeof(ScrollRect)] = n => Ui(n, t).AddComponent<ScrollRect>(),
            [typeof(Canvas)] = n => Ui(n, t).AddComponent<Canvas>(),
            [typeof(Sprite)] = n => new Sprite { name = n },
            [typeof(Sprite[])] = n => Enumerable.Range(0, arraySize).Select(i => new Sprite { name = n + i }).ToArray(),
            [typeof(Texture2D)] = n => new Texture2D { name = n },
            [typeof(AudioClip)] = n => new AudioClip { name = n },
            [typeof(AudioSource)] = n => script.gameObject.AddComponent<AudioSource>(),
            [typeof(PhysicsMaterial2D)] = n => wheelMaterial,
        };
        // Public instance fields here include those the script's type inherits.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.GetValue(script) == null && makers.ContainsKey(f.FieldType)) f.SetValue(script, makers[f.FieldType](f.Name));
    }

    /// <summary>
    /// Without a type argument, GameObject fields get a child carrying an Image.
    /// </summary>
    static void Wire(Component script, int arraySize = 11) { Wire<Image>(script, arraySize); }

    static T Screen<T>(string name) where T : MonoBehaviour, new()
    {
        // Each screen starts inactive, so none shows until MenuController.OpenScreen activates
        // one.
        GameObject screen = Ui(name);
        screen.SetActive(false);
        return screen.AddComponent<T>();
    }

    static void Menu()
    {
        SoundMenuManager sound = Obj("SoundMenuManager").AddComponent<SoundMenuManager>();
        Wire(sound);

        StageScreenScript stage = Screen<StageScreenScript>("stageScreen");
        Transform stageButtons = Ui("stages", stage.transform).transform;
        // One stage button per name in PlayerPrefsManager, named after the stage and pointing back
        // to the stage screen's object.
        foreach (string name in PlayerPrefsManager.instance.stageName)
            Ui(name, stageButtons).AddComponent<ButtonSelectStage>().stageScreenScript = stage.gameObject;
        Wire(stage, 10);

        BikeScreenScript bike = Screen<BikeScreenScript>("bikeScreen");
        bike.stageScreen = stage;
        bike.scrollContent = Ui("scrollContent", bike.transform);
        foreach (string name in PlayerPrefsManager.instance.bikeName)
            Ui(name, bike.scrollContent.transform).AddComponent<ButtonSelectBike>().bikeScreenScript = bike.gameObject;
        Wire(bike);

        UpgradeScreenScript upgrade = Screen<UpgradeScreenScript>("upgradeScreen");
        upgrade.stageScreen = stage;
        // Set before Wire, so Wire keeps this window with its GotCoinsText label rather than
        // making a blank Image child.
        upgrade.windowGotCoinBonus = Ui("windowGotCoinBonus", upgrade.transform);
        Label("GotCoinsText", upgrade.windowGotCoinBonus.transform);
        Wire(upgrade, 10);

        TrainingScreenScript training = Screen<TrainingScreenScript>("trainingScreen");
        Wire(training);
        TutorialScreenScript tutorial = Screen<TutorialScreenScript>("tutorialScreen");

        ClothesScreenScript clothesScreen = Screen<ClothesScreenScript>("clothesScreen");
        foreach (string name in clothes)
            Ui(name, clothesScreen.transform).AddComponent<ButtonSelectCloth>().clothesScreenScript = clothesScreen.gameObject;
        Wire(clothesScreen);

        // The controller is built last, once every screen exists; its fields are set directly
        // rather than by Wire, and the load screen starts hidden.
        MenuController controller = Obj("MenuController").AddComponent<MenuController>();
        controller.bikeScreen = bike.gameObject;
        controller.upgradeScreen = upgrade.gameObject;
        controller.stageScreen = stage.gameObject;
        controller.trainingScreen = training.gameObject;
        controller.tutorialScreen = tutorial.gameObject;
        controller.clothesScreen = clothesScreen.gameObject;
        controller.gameLoadScreen = Ui("gameLoadScreen");
        controller.gameLoadScreen.SetActive(false);
    }

    // blank prefabs for every "...Prefab" field, tagged for the pickups that CoinDetector knows
    static void Prefabs(Component script)
    {
        // The field name without "Prefab" gives the prefab name and picks the tag: "coin1Prefab"
        // becomes "coin1" tagged Coin1, while a name missing from this table stays Untagged; names
        // starting with box or triangle also get a DetectCollision.
        var tags = new Dictionary<string, string> { ["startsign"] = "StartSign", ["energy"] = "Energy",
            ["coin1"] = "Coin1", ["coin2"] = "Coin2", ["coinRand"] = "CoinRand", ["gold"] = "Gold" };
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.Name.EndsWith("Prefab")))
        {
            // 6 is the length of "Prefab".
            string name = f.Name.Substring(0, f.Name.Length - 6);
            GameObject prefab = Host.Prefab(name, tags.ContainsKey(name) ? tags[name] : "Untagged");
            prefab.AddComponent<SpriteRenderer>();
            prefab.AddComponent<Collider2D>();
            if (name.StartsWith("box") || name.StartsWith("triangle")) prefab.AddComponent<DetectCollision>();
            f.SetValue(script, prefab);
        }
    }

    static GameObject Part(string name, string tag, float x, float y)
    {
        // Each part gets a Rigidbody2D and a Collider2D and sits at z 0.
        GameObject part = Obj(name, null, tag);
        part.transform.position = new Vector3(x, y, 0);
        part.AddComponent<Rigidbody2D>();
        part.AddComponent<Collider2D>();
        return part;
    }

    // The race; the special stage builds its boxes from data in place of the terrain and scenery.
    static void Race(bool special)
    {
        // The special stage starts the bike at height 205 instead of 4; the wheels sit 1 to each
        // side of the trunk at x 82.6 and 0.5 lower, the body 1 above and the head 2 above.
        float y = special ? 205 : 4;
        WorldController world = Obj("WorldController").AddComponent<WorldController>();

        // The name trunk is what the touch command looks up, and the part tags are what the hit
        // command matches.
        GameObject trunk = Part("trunk", "Untagged", 82.6f, y);
        trunk.AddComponent<WheelJoint2D>();
        trunk.AddComponent<WheelJoint2D>();
        trunk.AddComponent<CoinDetector>();
        Part("rearwheel", "Rearwheel", 81.6f, y - 0.5f).GetComponent<Collider2D>().sharedMaterial = wheelMaterial;
        Part("frontwheel", "Frontwheel", 83.6f, y - 0.5f).GetComponent<Collider2D>().sharedMaterial = wheelMaterial;
        Part("shirtBody", "Player", 82.6f, y + 1).AddComponent<DetectDamage>();
        Part("head", "Head", 82.6f, y + 2).AddComponent<DetectDamage>();
        Obj("Smoke Particle System").AddComponent<ParticleSystem>();

        GameObject canvas = Ui("Canvas");
        canvas.AddComponent<Canvas>();
        BikeControls controls = Ui("BikeControls", canvas.transform).AddComponent<BikeControls>();
        Wire(controls);
        // buttonGas exists only after Wire has filled it, so the size effect must be added after
        // Wire.
        controls.buttonGas.AddComponent<ButtonSizeEffect>();

        GameObject cam = Obj("Main Camera");
        MoveCamera move = cam.AddComponent<MoveCamera>();
        move.worldController = world.gameObject;
        move.backGround = Obj("backGround", cam.transform);
        BackGround backGround = cam.AddComponent<BackGround>();
        backGround.mainCamera = cam.AddComponent<Camera>();
        backGround.ground = Obj("ground");

        Label("distanceText", canvas.transform).gameObject.AddComponent<ChangeTextColor>();
        Label("stageText", canvas.transform).gameObject.AddComponent<BlackText>();
        Energy energy = Ui("Energy", canvas.transform).AddComponent<Energy>();
        energy.worldController = world.gameObject;
        Wire(energy);
        Obj("FPS").AddComponent<FPS>();

        // Four life icons, life1 to life4, each with an Image and a LifeDestroy; the lifeAdd icon
        // starts hidden.
        world.lifeIcons = Enumerable.Range(1, 4).Select(i => Ui("life" + i, canvas.transform)).ToArray();
        foreach (GameObject life in world.lifeIcons)
        {
            life.AddComponent<Image>();
            life.AddComponent<LifeDestroy>();
        }
        world.lifeAdd = Ui("lifeAdd", canvas.transform);
        world.lifeAdd.AddComponent<Image>();
        world.lifeAdd.AddComponent<LifeAdd>();
        world.lifeAdd.SetActive(false);
        world.crashEffect = Ui("crashEffect", canvas.transform);
        world.crashEffect.AddComponent<Image>();
        world.crashEffect.AddComponent<CrashEffect>();
        FinishScreen finish = Screen<FinishScreen>("finishScreen");
        finish.worldControllerObject = world.gameObject;
        Wire(finish);
        world.finishScreen = finish.gameObject;

        Weather weather = Obj("Weather").AddComponent<Weather>();
        // rainPrefab2D is set before Wire so it keeps the rain object; Wire<SpriteRenderer> gives
        // weather's other empty GameObject fields SpriteRenderer children instead of Image ones.
        weather.rainPrefab2D = Obj("rain");
        Wire(weather.rainPrefab2D.AddComponent<RainScript2D>());
        weather.raindWindzone = Obj("windZone");
        weather.raindWindzone.AddComponent<WindZone>();
        Wire<SpriteRenderer>(weather);
        world.weather = weather.gameObject;

        ChangeBGColors colors = Obj("BGColors").AddComponent<ChangeBGColors>();
        colors.worldController = world.gameObject;
        Wire<SpriteRenderer>(colors);
        // GroundSelect's array fields get two entries instead of eleven.
        Wire<SpriteRenderer>(Obj("GroundSelect").AddComponent<GroundSelect>(), 2);
        GameObject mesh = Obj("mesh");
        mesh.AddComponent<MeshFilter>();
        DrawMesh drawMesh = mesh.AddComponent<DrawMesh>();
        drawMesh.width = 40;
        drawMesh.height = 20;
        GameObject meshDev = Obj("meshDev");
        meshDev.AddComponent<MeshFilter>();
        meshDev.AddComponent<DrawMeshDev>();

        // The special stage stops here: no terrain and no decorations, only CreateSpecialStage
        // with its blank prefabs.
        if (special)
        {
            Prefabs(Obj("SpecialStage").AddComponent<CreateSpecialStage>());
            return;
        }
        GameObject terrain = Obj("terrain");
        CreateTerrainCollider terrainCollider = terrain.AddComponent<CreateTerrainCollider>();
        terrainCollider.stageNumber = 1;
        // The terrain gets its own material, separate from wheelMaterial.
        terrainCollider.terrainMaterial = new PhysicsMaterial2D { name = "terrainMaterial" };
        terrain.AddComponent<MeshFilter>();
        terrain.AddComponent<MeshRenderer>();
        TerrainTextures textures = terrain.AddComponent<TerrainTextures>();
        textures.stageNumber = 1;
        Wire(textures);
        // This DetectCollision gives the hit command a ground in normal races.
        terrain.AddComponent<DetectCollision>();

        Decorations decorations = Obj("Decorations").AddComponent<Decorations>();
        decorations.canvasObject = canvas.GetComponent<Canvas>();
        // Prefabs runs before Wire so the GameObject "...Prefab" fields get blank prefabs rather
        // than the Image children Wire would make for them.
        Prefabs(decorations);
        Wire(decorations);
    }
}
