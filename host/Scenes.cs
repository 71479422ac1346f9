// The build's scenes for the stand-in engine. Each holds only the objects that the scripts find by name or
// hold in fields, wired as the inspector would; prefabs are made outside every scene. No art: sprites and
// clips are blank placeholders named after what they show.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Build indexes: 0 is shouye, 1 to 16 are level1 to level16, then SampleScene at 17 up to wjms
    /// at 22; Make turns levelN into N through this index.
    /// </summary>
    public static readonly string[] Build = new[] { "shouye" }
        .Concat(Enumerable.Range(1, 16).Select(i => "level" + i))
        .Concat(new[] { "SampleScene", "gqxz", "tousd", "pfsd", "wjjz", "wjms" }).ToArray();

    /// <summary>The root objects of a scene of the build.</summary>
    public static IEnumerable<GameObject> Make(string scene) => scene switch
    {
        "shouye" => Menu(),
        "SampleScene" or "wjjz" => Player(),
        "gqxz" => LevelSelect(),
        "tousd" => Shop(ItemShop.EquipmentSlot.头),
        "pfsd" => Shop(ItemShop.EquipmentSlot.身体),
        "wjms" => Endless(),
        _ => Level(System.Array.IndexOf(Build, scene)),
    };

    /// <summary>
    /// The parent is set while the object is at the origin, then localPosition, so x and y are
    /// relative to the parent, or world coordinates without one.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    /// <summary>
    /// Copies are named name0, name1 and so on, with no parent and never returned as roots, so the
    /// engine adds none of them to a scene.
    /// </summary>
    static GameObject[] Prefabs(string name, int count) => Enumerable.Range(0, count).Select(i => Obj(name + i)).ToArray();

    /// <summary>A scene's GameManager and "Main Camera" with the ad script.</summary>
    static List<GameObject> Manager(GameObject headSlot = null, GameObject bodySlot = null, GameObject panel = null)
    {
        GameManager manager = Obj("GameManager").AddComponent<GameManager>();
        manager.HeadPrefabs = Prefabs("maozi", 4);
        manager.BodyPrefabs = Prefabs("yifu", 4);
        manager.OwnedHeads = new int[4];
        manager.OwnedBodies = new int[4];
        manager.swtu = Obj("swtu");
        manager.HeadSlotRoot = headSlot;
        manager.BodySlotRoot = bodySlot;
        manager.RewardPanel = panel;
        GameObject camera = Obj("Main Camera");
        camera.AddComponent<Example>();
        // Order matters: Player takes element 1 as the camera for CameraFollow.
        return new List<GameObject> { manager.gameObject, camera };
    }

    static IEnumerable<GameObject> Menu()
    {
        GameObject logger = Obj("tiantitji");
        logger.AddComponent<tiantitji>();
        GameObject title = Obj("biaoti", 0, 600);
        title.AddComponent<pptanli>();
        GameObject buttons = new GameObject("anniu");
        // The RectTransform replaces the plain Transform, so anchoredPosition puts the object at
        // (0, -600).
        buttons.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, -600);
        buttons.AddComponent<ScreenUiAdapter>();
        return Manager().Concat(new[] { logger, title, buttons });
    }

    static IEnumerable<GameObject> LevelSelect()
    {
        fanye pages = Obj("fanye").AddComponent<fanye>();
        pages.yemian = Obj("yemian");
        // Sixteen buttons in rows of four at x -450, -150, 150 and 450, each row PageOffset lower:
        // guanqia6 (i 5) is at (-150, -PageOffset). As yemian's children they move with it and
        // enter the scene through it.
        pages.LevelButtons = Enumerable.Range(0, 16)
            .Select(i => Obj("guanqia" + (i + 1), i % 4 * 300 - 450, -pages.PageOffset * (i / 4), pages.yemian).AddComponent<Button>()).ToArray();
        return Manager().Concat(new[] { pages.gameObject, pages.yemian });
    }

    static IEnumerable<GameObject> Shop(ItemShop.EquipmentSlot slot)
    {
        ItemShop shop = Obj("shangdian").AddComponent<ItemShop>();
        shop.Slot = slot;
        // Prices by item index; each button's jg label is filled from the same array.
        shop.jiage = new[] { 0, 100, 200, 300 };
        shop.ItemSprites = new[] { "not-owned", "owned", "equipped" }.Select(n => new Sprite { name = n }).ToArray();
        shop.ItemButtons = Enumerable.Range(0, 4).Select(i =>
        {
            // Items stand 250 apart, x 0 to 750, as children of the shop, which brings them into
            // the scene.
            GameObject button = Obj("item" + i, i * 250, 0, shop.gameObject);
            button.AddComponent<Image>();
            Obj("jg", 0, -100, button).AddComponent<Text>().text = shop.jiage[i].ToString();
            return button;
        }).ToArray();
        shop.CoinText = Obj("jinbi", 0, 800).AddComponent<Text>();
        return Manager().Concat(new[] { shop.gameObject, shop.CoinText.gameObject });
    }

    /// <summary>SampleScene and "wjjz": the player, its UI and the result panel, without level content.</summary>
    static IEnumerable<GameObject> Player()
    {
        GameObject mao = Obj("mao", 0, -3);
        mao.AddComponent<AudioSource>();
        yidon player = mao.AddComponent<yidon>();
        player.jssy = new[] { new AudioClip { name = "shibai" }, new AudioClip { name = "chenggong" } };
        player.tou = Obj("tou", 0, 0, mao);
        player.tou.AddComponent<Rigidbody2D>();
        Obj("xingxiang", 0, 0, player.tou).AddComponent<Animator>();
        // shenti is tagged st and starts inactive; Engine.Wake skips inactive objects, so its
        // StackPiece gets no Awake until SetActive(true), and Find misses it and its pifu child.
        player.shenti = Obj("shenti", 0, 0, mao, "st");
        player.shenti.SetActive(false);
        GameObject root = Obj("StackRoot");
        ParticleSystem particles = Obj("lizi").AddComponent<ParticleSystem>();
        // Not returned as a root, so it stays outside the scene like a prefab.
        GameObject failEffect = Obj("shibaitx");
        foreach (GameObject piece in new[] { player.tou, player.shenti })
        {
            StackPiece stack = piece.AddComponent<StackPiece>();
            stack.StackRoot = root;
            stack.FailEffectPrefab = failEffect;
            stack.ParticleEffect = particles.gameObject;
        }
        daodinjianche ceiling = Obj("daodin").AddComponent<daodinjianche>();
        ceiling.tou = player.tou;

        GameObject canvas = Obj("Canvas");
        ProgressTracker tracker = Obj("jdt", 0, 900, canvas).AddComponent<ProgressTracker>();
        tracker.wanjia = mao;
        tracker.ProgressSlider = tracker.gameObject.AddComponent<Slider>();
        ResultPanel result = Obj("jiesuan", 0, 0, canvas).AddComponent<ResultPanel>();
        result.SuccessButton = Obj("xiayiguan", 0, -400, result.gameObject);
        result.FailButton = Obj("chongwan", 0, -400, result.gameObject);
        result.jbtext = Obj("jbtext", 0, 0, result.gameObject).AddComponent<Text>();
        result.ResultImage = Obj("lihui", 0, 300, result.gameObject).AddComponent<Image>();
        result.jgsprite = new[] { new Sprite { name = "shibai" }, new Sprite { name = "chenggong" } };
        // Hidden from the start: the panel's scripts get no Awake, Start or Update and Find misses
        // them until it is shown; GameManager reaches it through RewardPanel.
        result.gameObject.SetActive(false);

        BackgroundLooper looper = Obj("beijing").AddComponent<BackgroundLooper>();
        looper.FirstTile = Obj("beijing1");
        looper.SecondTile = Obj("beijing2", 120.4f);
        GameObject saves = Obj("SaveManager");
        saves.AddComponent<SaveManager>();

        // The head slot sits under tou and the body slot under shenti, so each moves with its
        // piece.
        List<GameObject> scene = Manager(Obj("toushi", 0, 0, player.tou), Obj("pifu", 0, 0, player.shenti), result.gameObject);
        CameraFollow follow = scene[1].AddComponent<CameraFollow>();
        follow.Target = mao;
        follow.pianyi = new Vector3(0, 0, -10);
        // Only roots are listed; tou, shenti, the canvas children and the slots enter through
        // Engine.Add's walk of each root's children.
        scene.AddRange(new[] { mao, root, particles.gameObject, ceiling.gameObject, Obj("swjl"), Obj("qsd"), canvas,
            looper.gameObject, looper.FirstTile, looper.SecondTile, saves });
        return scene;
    }

    /// <summary>A level scene, added to SampleScene; it hands its start and finish to the progress bar.</summary>
    static IEnumerable<GameObject> Level(int level)
    {
        // The start is the player's starting position in Player.
        GameObject start = Obj("qidian", 0, -3);
        // The finish moves 10 further per level: level 1 at x 100, level 16 at x 250.
        GameObject finish = Obj("zhondian", 90 + 10 * level, 0, null, "zhondian");
        GameObject hint = Obj("tishi", 10, 0);
        hint.AddComponent<ProximityToggle>().xs = false;
        PatrolMover mover = Obj("ydpzt", 60, 4, null, "pzt").AddComponent<PatrolMover>();
        // Read after Obj placed it, so StartPosition is (60, 4) and the mover heads down to (60,
        // 0).
        mover.StartPosition = mover.transform.position;
        mover.TargetPosition = new Vector3(60, 0);
        // Make runs during the load, so an additive load onto SampleScene finds its jdt; loaded
        // alone, the old scene is cleared first, jdt is not found and no progress bar is wired.
        ProgressTracker tracker = GameObject.Find("jdt")?.GetComponent<ProgressTracker>();
        if (tracker != null)
        {
            tracker.qidian = start;
            tracker.zhondian = finish;
        }
        return new[] { start, finish, hint, mover.gameObject, Obj("pzt", 30, -3, null, "pzt"), Obj("jinbi", 20, 0, null, "jinbi"),
            Obj("dici", 40, -3, null, "dici"), Obj("chujie", 50, -8, null, "chujie") };
    }

    /// <summary>"wjms", added to "wjjz": the spawner with its six obstacle prefabs.</summary>
    static IEnumerable<GameObject> Endless()
    {
        EnemySpawner spawner = Obj("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.SpawnCooldown = 5;
        spawner.EnemyPrefabs = Prefabs("zhangai", 6);
        // Each prefab is tagged pzt with a disabled PatrolMover; Instantiate copies component
        // fields, so spawned copies start with the mover off and the engine skips it.
        foreach (GameObject prefab in spawner.EnemyPrefabs)
        {
            prefab.tag = "pzt";
            prefab.AddComponent<PatrolMover>().enabled = false;
        }
        spawner.ScoreText = Obj("defen", 0, 800).AddComponent<Text>();
        spawner.ScoreText.text = "0";
        return new[] { spawner.gameObject, Obj("pzt"), spawner.ScoreText.gameObject };
    }
}
