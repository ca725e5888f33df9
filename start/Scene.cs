// Builds scene "赛车" in code: just the objects that the scripts reference, wired as the inspector
// would wire them. Lanes are x = -2, 0, 2 at y = -2; the screen shows |x| <= 5 and |y| <= 10.
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Every sprite here, and the sliced sound icon, uses this one collection.
    /// </summary>
    static tk2dSpriteCollectionData sprites = new tk2dSpriteCollectionData
    {
        spriteNames = new[] { "car", "mow", "tough", "gold", "star", "road", "bom", "无敌1", "无敌2", "无敌3",
            "声音", "静音", "title", "StartBG", "helpBG", "rightsea", "leftsea", "button", "panel", "jCar",
            "rightgrass", "leftgrass" }
    };
    // Clips are assets: the same ones in every load of the scene.
    static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Runs inside Engine.Load while Engine.loading is set, so AddComponent wakes nothing here.
    /// Load sends Awake and OnEnable to the new active objects only after this returns, which is
    /// why the fields wired below are already set when the scripts first run.
    /// </summary>
    public static void Build()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // An empty object that both ButtonControll and CarControll receive below.
        GameObject nullgameobject = new GameObject("nullgameobject");

        // The road carries BackGround, which scrolls it down by BackGround.Speed and lifts it back
        // 20 units once it reaches y = -20.
        GameObject road = Sprite("road", 0, 0, 1, "road", null).gameObject;
        road.AddComponent<BackGround>();
        tk2dSprite leftgrass = Sprite("leftgrass", -4, 0, 0, "leftgrass", null);
        tk2dSprite rightgrass = Sprite("rightgrass", 4, 0, 0, "rightgrass", null);
        // The tags differ from the object names: the grass objects are the ones tagged leftsea and
        // rightsea.
        leftgrass.gameObject.tag = "leftsea";
        rightgrass.gameObject.tag = "rightsea";
        // Each grass box is 2 wide and 20 high and centred at x = ±4, so it spans x 3 to 5 over
        // the whole screen height. The car's box is 1 by 1, so the engine sees them overlap when
        // |dx| * 2 < 1 + 2. That happens once the car's x passes 2.5, so the outer lanes at ±2
        // stay clear.
        leftgrass.gameObject.AddComponent<Collider2D>().size = new Vector3(2, 20, 0);
        rightgrass.gameObject.AddComponent<Collider2D>().size = new Vector3(2, 20, 0);

        tk2dSprite car = Sprite("Car", 0, -2, -2, "car", null);
        // Only one box of a pair needs isTrigger for the engine to report it, and no other
        // Collider2D here sets it. Every overlap the engine reports therefore involves the car.
        car.gameObject.AddComponent<PolygonCollider2D>().isTrigger = true;
        CarControll carControll = car.gameObject.AddComponent<CarControll>();
        // Children of the car at local (0, 0). Position adds the parent's, so they follow the car
        // wherever it moves.
        tk2dSprite bom = Sprite("bom", 0, 0, -1, "bom", car.transform);
        bom.gameObject.AddComponent<tk2dSpriteAnimator>();
        tk2dSprite unmatched = Sprite("unmatched", 0, 0, -1, "无敌1", car.transform);

        // Title UI
        tk2dSlicedSprite icon = Make("Sound", -3, 8, -1, null).AddComponent<tk2dSlicedSprite>();
        icon.Collection = sprites;
        icon.SetSprite("声音");
        tk2dUIItem sound = icon.gameObject.AddComponent<tk2dUIItem>();
        tk2dUIItem share = Button("Share", 3, 8, null);
        tk2dUIItem help = Button("help", 0, -6, null);
        // A BoxCollider is not a Collider2D, so the engine's overlap test never sees it.
        help.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        tk2dUIItem startButton = Button("StartButton", 0, -4, null);
        tk2dSprite startBG = Sprite("StartBG", 0, 0, -3, "StartBG", null);
        tk2dSprite title = Sprite("title", 0, 5, -4, "title", null);
        tk2dSprite jCar = Sprite("jCar", 0, 1, -4, "jCar", null);
        // The help panel starts at y = 19, outside the |y| <= 10 that the start treats as on
        // screen. HelpBG is not listed by show until something moves it.
        tk2dSprite helpBG = Sprite("HelpBG", 0, 19, -8, "helpBG", null);
        tk2dUIItem helpButton = Button("HelpButton", 0, 0, null);

        // Play UI
        tk2dUIItem left = Button("left", -4, -8, null);
        tk2dUIItem right = Button("right", 4, -8, null);
        tk2dUIItem jump = Button("jump", 0, -8, null);
        jump.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        tk2dUIItem pause = Button("Pause", 4, 9, null);
        tk2dSprite pauseBG = Sprite("PauseBG", 0, 0, -5, "panel", null);
        tk2dUIItem backGame = Button("BackGame", 0, 1, pauseBG.transform);
        tk2dUIItem pauseBackTitle = Button("PauseBackTitle", 0, -1, pauseBG.transform);
        tk2dSprite fuhuoBG = Sprite("fuhuoBG", 0, 0, -5, "panel", null);
        tk2dUIItem yes = Button("yes", -1.5f, -2, fuhuoBG.transform);
        tk2dUIItem no = Button("no", 1.5f, -2, fuhuoBG.transform);
        // The result panel starts at y = 20, and its buttons and texts are its children. Again
        // sits at (-2, 14) and cannot be clicked until the panel is brought down.
        tk2dSprite resultBG = Sprite("resultBG", 0, 20, -6, "panel", null);
        tk2dUIItem again = Button("Again", -2, -6, resultBG.transform);
        tk2dUIItem backTitle = Button("BackTitle", 2, -6, resultBG.transform);
        tk2dUIItem resultShare = Button("share", 0, -8, resultBG.transform);

        GameObject controller = new GameObject("GameController");
        GameControll game = controller.AddComponent<GameControll>();
        ButtonControll buttons = controller.AddComponent<ButtonControll>();
        controller.AddComponent<sharecontroll>();
        game.Sound = sound; game.Share = share; game.help = help; game.StartButton = startButton;
        game.HelpButton = helpButton; game.Again = again; game.BackTitle = backTitle; game.share = resultShare;
        game.StartBG = startBG; game.title = title; game.jCar = jCar; game.HelpBG = helpBG;
        // Clip returns one shared AudioClip per name, so game.ResultMusic and
        // carControll.ResultMusic below are the same object.
        game.InGameMusic = Clip("InGameMusic"); game.TitleMusic = Clip("TitleMusic");
        game.ResultMusic = Clip("ResultMusic"); game.EnterMusic = Clip("EnterMusic");
        buttons.left = left; buttons.right = right; buttons.jump = jump; buttons.Pause = pause;
        buttons.BackGame = backGame; buttons.BackTitle = pauseBackTitle; buttons.Car = car;
        buttons.leftgrass = leftgrass; buttons.rightgrass = rightgrass; buttons.PauseBG = pauseBG;
        buttons.MoveMusic = Clip("MoveMusic"); buttons.nullgameobject = nullgameobject;

        carControll.picturebom = bom; carControll.unmatched = unmatched;
        carControll.leftgrass = leftgrass; carControll.rightgrass = rightgrass;
        carControll.resultBG = resultBG; carControll.fuhuoBG = fuhuoBG; carControll.yes = yes; carControll.no = no;
        carControll.nullgameobject = nullgameobject; carControll.ResultMusic = Clip("ResultMusic");
        carControll.CoinMusic = Clip("CoinMusic"); carControll.StarMusic = Clip("StarMusic");
        carControll.HitMusic = Clip("HitMusic"); carControll.fallMusic = Clip("fallMusic");

        TextControll texts = new GameObject("TextController").AddComponent<TextControll>();
        texts.NumGold = Text("coins", -3, 9, null);
        texts.grade = Text("distance", 0, 9, null);
        texts.top1 = Text("top1", 0, 4, resultBG.transform);
        texts.top2 = Text("top2", 0, 3, resultBG.transform);
        texts.top3 = Text("top3", 0, 2, resultBG.transform);
        texts.resuleGrade = Text("resultDistance", 0, 6, resultBG.transform);
        texts.resultNumGold = Text("resultCoins", 0, 0, resultBG.transform);

        ObstructionManager obstructions = new GameObject("ObstructionManager").AddComponent<ObstructionManager>();
        // The last argument is the collider width: tough is 2 wide, while mow, gold and star are
        // 1.
        obstructions.mowPretab = Prefab<mowControll>("mow", 1);
        obstructions.toughPretab = Prefab<toughControll>("tough", 2);
        new GameObject("Goldmanager").AddComponent<Goldmanager>().goldPretab = Prefab<GoldControll>("gold", 1);
        new GameObject("StarManager").AddComponent<StarManager>().StarPretab = Prefab<StarControll>("star", 1);
    }

    static GameObject Make(string name, float x, float y, float z, Transform parent)
    {
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are relative to the parent. With a
        // null parent they are world coordinates.
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static tk2dSprite Sprite(string name, float x, float y, float z, string sprite, Transform parent)
    {
        tk2dSprite s = Make(name, x, y, z, parent).AddComponent<tk2dSprite>();
        s.Collection = sprites;
        s.SetSprite(sprite);
        return s;
    }

    static tk2dUIItem Button(string name, float x, float y, Transform parent)
    {
        return Sprite(name, x, y, -1, "button", parent).gameObject.AddComponent<tk2dUIItem>();
    }

    static tk2dTextMesh Text(string name, float x, float y, Transform parent)
    {
        return Make(name, x, y, -1, parent).AddComponent<tk2dTextMesh>();
    }

    /// <summary>An inactive prefab, tagged with its name, that scrolls with the road.</summary>
    static T Prefab<T>(string name, float width) where T : MonoBehaviour, new()
    {
        // Prefabs wait at y = 30, off screen, tagged with their own name. A gold clone carries the
        // tag gold, since Instantiate copies the tag.
        tk2dSprite s = Sprite(name, 0, 30, -1, name, null);
        s.gameObject.tag = name;
        s.gameObject.AddComponent<Collider2D>().size = new Vector3(width, 1, 0);
        // Deactivated while Engine.loading is set, so no OnDisable is sent and Load skips waking
        // it. The component added next is not woken either, because its object is inactive. Clones
        // copy this inactive state until ObjectPool.Spawn activates them.
        s.gameObject.SetActive(false);
        return s.gameObject.AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        // The first request for a name makes the clip, and each later request returns that same
        // instance.
        if (!clips.ContainsKey(name)) clips[name] = new AudioClip { name = name };
        return clips[name];
    }
}
