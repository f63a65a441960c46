using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes that the scripts run in. Art is blank placeholder sprites.
/// Objects are built so that every Awake finds what it reads: UI first, LevelBegin last.
/// </summary>
public static class Levels {
    public static void Register() {
        Engine.levels["Concept"] = Concept;
        Engine.levels["Level"] = Level;
        Engine.levels["GameOver"] = GameOver;
    }

    static void Concept() {
        UI(0, "PRESS ATTACK");
        TransitionOnButton transition = new GameObject("Transition").AddComponent<TransitionOnButton>();
        Engine.Set(transition, "sceneName", "Level");
        Engine.Set(transition, "buttonName", "Attack");
        new GameObject("Debug").AddComponent<DebugSystem>();
    }

    static void GameOver() {
        UI(0, "GAME OVER").AddComponent<LevelEnd>();
    }

    static void Level() {
        GameObject ui = UI(1, "READY");
        Add("Coins", Vector2.zero, ui).AddComponent<UICoinCounter>();
        Add("Clock", Vector2.zero, ui).AddComponent<UIClock>();

        int platform = LayerMask.NameToLayer("Platform");
        Box("Ground", new Vector2(9, -0.5f), new Vector2(22, 1)).gameObject.layer = platform;
        Box("Ground 2", new Vector2(26, -0.5f), new Vector2(8, 1)).gameObject.layer = platform;
        Box("Wall", new Vector2(-2.5f, 1.5f), new Vector2(1, 3)).gameObject.layer = platform;

        // Prefabs, inactive until copied
        GameObject turnip = new GameObject("Turnip");
        turnip.AddComponent<Animator>().runtimeAnimatorController =
                new RuntimeAnimatorController { layers = new[] { "Base Layer", "Turnip" } };
        turnip.AddComponent<TurnipActor>();
        turnip.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "Turnip" };
        turnip.SetActive(false);

        GameObject thrownCoin = new GameObject("Thrown Coin");
        thrownCoin.AddComponent<Rigidbody2D>();
        BoxCollider2D coinBox = thrownCoin.AddComponent<BoxCollider2D>();
        coinBox.size = new Vector2(0.5f, 0.5f);
        coinBox.isTrigger = true;
        thrownCoin.AddComponent<SpriteRenderer>().sprite = new Sprite(0.5f, 0.5f) { name = "Coin" };
        thrownCoin.AddComponent<ProjectileActor>();
        thrownCoin.SetActive(false);

        GameObject fran = Add("Fran", new Vector2(0, 0.5f));
        fran.AddComponent<Animator>();
        FranActor franActor = fran.AddComponent<FranActor>();
        fran.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "Fran" };
        Engine.Set(franActor, "walkSpeed", 3f);
        Engine.Set(franActor, "jumpHeight", 1.5f);
        Engine.Set(franActor, "throwSpeed", 8f);
        Engine.Set(franActor, "throwFrequency", 2f);
        Engine.Set(franActor, "projectileType", thrownCoin);
        Engine.Set(franActor, "victoryAnimator", Victory());

        for (int x = 3; x <= 5; x++) {
            BoxCollider2D coin = Box("Coin", new Vector2(x, 0.5f), new Vector2(1, 1));
            coin.isTrigger = true;
            coin.gameObject.tag = "Coin";
        }

        GameObject spawner = Add("Spawner", new Vector2(14, 1));
        spawner.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Spawner" };
        Engine.Set(spawner.AddComponent<SpawnerActor>(), "spawnType", turnip);

        BoxCollider2D exit = Box("Exit", new Vector2(28, 1), new Vector2(1, 2));
        exit.isTrigger = true;
        exit.gameObject.tag = "Exit";

        foreach (float x in new[] { 2f, 24f }) {
            GameObject scenery = Add("Scenery", new Vector2(x, 3));
            scenery.AddComponent<SceneryBehavior>().GetComponent<SpriteRenderer>().sprite = new Sprite { name = "Cloud" };
            scenery.AddComponent<PixelPerfectMover>();
        }

        GameObject mainCamera = Add("Main Camera", new Vector3(3, 3.5f, -10));
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>().orthographicSize = 4.5f;
        CameraActor cameraActor = mainCamera.AddComponent<CameraActor>();
        cameraActor.minBounds = new Vector2(3, 3.5f);
        cameraActor.maxBounds = new Vector2(25, 3.5f);
        cameraActor.scrollBorder = new Vector2(3, 2);
        cameraActor.scanBorder = new Vector2(1, 1);
        mainCamera.AddComponent<CameraSizeAdjuster>();

        new GameObject("Level Begin").AddComponent<LevelBegin>();
    }

    // Fran's pose, then her climb out of the level.
    static RuntimeAnimatorController Victory() {
        RuntimeAnimatorController victory = new RuntimeAnimatorController { name = "Fran Victory" };
        RuntimeAnimatorController.State pose = new RuntimeAnimatorController.State { name = "Pose", length = 1, trigger = "Follow" };
        pose.behaviours.Add(new FranPoseAnimation());
        RuntimeAnimatorController.State climb = new RuntimeAnimatorController.State { name = "Climb", length = 1 };
        FranClimbToEnd climbToEnd = new FranClimbToEnd();
        Engine.Set(climbToEnd, "climbSpeed", 2f);
        climb.behaviours.Add(climbToEnd);
        victory.states.Add(pose);
        victory.states.Add(climb);
        return victory;
    }

    // "UI" with the fade (five sprites) and the center text.
    static GameObject UI(float alpha, string centerText) {
        GameObject ui = new GameObject("UI");
        PixelGradient fade = Add("Fade", Vector2.zero, ui).AddComponent<PixelGradient>();
        Sprite[] sprites = new Sprite[5];
        for (int i = 0; i < sprites.Length; i++)
            sprites[i] = new Sprite { name = "Fade " + i };
        Engine.Set(fade, "alphaValues", sprites);
        Engine.Set(fade, "alpha", alpha);
        Add("CenterText", Vector2.zero, ui).AddComponent<Text>().text = centerText;
        return ui;
    }

    static GameObject Add(string name, Vector3 position, GameObject parent = null) {
        GameObject obj = new GameObject(name);
        obj.transform.position = position;
        if (parent) obj.transform.SetParent(parent.transform);
        return obj;
    }

    static BoxCollider2D Box(string name, Vector2 position, Vector2 size) {
        BoxCollider2D box = Add(name, position).AddComponent<BoxCollider2D>();
        box.size = size;
        return box;
    }
}
