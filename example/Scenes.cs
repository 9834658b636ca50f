// The example's scenes, built as the engine's scene files would build them (each object named after the
// field that points at it), and the host's physics of the Game scene.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders looked up by name when a scene loads, and the stepping that stands in for
/// collisions between the ball and the tower's rings.
/// </summary>
static class Scenes
{
    public static void Register()
    {
        // The splash scene is only an anquan component on an object of that name.
        Engine.Scene("anquan", () => Obj("anquan").AddComponent<anquan>());
        Engine.Scene("Begin", Begin);
        Engine.Scene("Game", Game);
    }

    /// <summary>
    /// Objects created inactive write a "hidden" line, which Engine.Load drops with all other lines
    /// written while building. Their children stay out of GameObject.Find until they are shown.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    static void Begin()
    {
        var begin = Add<Begin>("Begin");
        begin.TotalCoinstext = Add<Text>("TotalCoinstext");
        begin.FirstPage = Obj("FirstPage", null, false);
        begin.NextPageButtonOne = Add<Button>("NextPageButtonOne", begin.FirstPage);
        begin.SecondPage = Obj("SecondPage", null, false);
        begin.NextPageButtonTwo = Add<Button>("NextPageButtonTwo", begin.SecondPage);
        begin.ThirdPage = Obj("ThirdPage", null, false);
        begin.NextPageButtonThree = Add<Button>("NextPageButtonThree", begin.ThirdPage);
        begin.Image_gift_buy = Obj("Image_gift_buy", null, false);
        // buy and lingqu start inactive inside the gift box, so showing the box does not show
        // them.
        begin.buy = Add<Button>("buy", begin.Image_gift_buy, false);
        begin.lingqu = Add<Button>("lingqu", begin.Image_gift_buy, false);
        begin.gift_close = Add<Button>("gift_close", begin.Image_gift_buy);
        begin.tishi1 = Obj("tishi1", begin.Image_gift_buy, false);
        begin.SangeAnniu_obj = Obj("SangeAnniu_obj", null, false);
        begin.qiuxuanze_btn = Add<Button>("qiuxuanze_btn", begin.SangeAnniu_obj);
        begin.buyzuanshi = Add<Button>("buyzuanshi", begin.SangeAnniu_obj);
        begin.start_btn = Add<Button>("start_btn", begin.SangeAnniu_obj);

        // The object is named QiuPanel, the name Find and the tests use, though the field holding
        // it is QiuXuan_btn. Item and Close are given the same panel.
        var panel = begin.QiuXuan_btn = Obj("QiuPanel", null, false);
        var item = panel.AddComponent<Item>();
        var close = panel.AddComponent<Close>();
        item.QiuPanel = close.QiuPanel = panel;
        item.AllCount = 8;
        item.grid = Add<GridLayoutGroup>("grid", panel);
        // The prefab is kept out of the scene. Its copies carry an Image and a Button, so once
        // shown they can be clicked by name.
        item.itemPrefab = Engine.Prefab("item");
        item.itemPrefab.AddComponent<Image>();
        item.itemPrefab.AddComponent<Button>();
        item.ItemSprites = new Sprite[8];
        close.btn = Add<Button>("btn", panel);
        close.qiubtn = Add<Button>("qiubtn", panel);
        // One object is held by both Item.asdasd and Close.jiesuoBtn.
        item.asdasd = close.jiesuoBtn = Obj("jiesuoBtn", panel, false);
        close.jiesuo_btn = Add<Button>("jiesuo_btn", close.jiesuoBtn);
        item.shiyong_obj = Obj("shiyong_obj", panel, false);
        item.shiyong_btn = Add<Button>("shiyong_btn", item.shiyong_obj);
        Add<TouchZoomRotate>("ball", panel);
    }

    /// <summary>
    /// Stepping state shared by Step calls; Game resets it each time the scene is built.
    /// </summary>
    static Player player;
    /// <summary>
    /// inside is the gap segment the ball was in on the last step, so Stay can be told from Enter.
    /// onTop is the solid segment it rests on.
    /// </summary>
    static Collider inside, onTop;
    /// <summary>
    /// The ball's height after the last step, used to see it cross a ring's top.
    /// </summary>
    static float lastY;

    /// <summary>
    /// The ball starts at y 2. The camera's MainCamera tag is what Camera.main looks for.
    /// </summary>
    static void Game()
    {
        var ball = Obj("Sphere");
        ball.transform.position = new Vector3(0, 2, 0);
        player = ball.AddComponent<Player>();
        player.Sphere = ball;
        player.playerTransform = ball.transform;
        player.force = 300;
        player._rigidbody = ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        ball.AddComponent<MeshRenderer>();
        player.collisionSound = ball.AddComponent<AudioSource>();

        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 5, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<SphereHeightChecker>();

        player.Cylinder = Obj("Cylinder");
        player.Scale = Engine.Prefab("Scale");
        player.Scale.tag = "Quan";
        // Segment i is centred at 10*i+5 degrees on radius 1.5: i 0 at 5 degrees, i 35 at 355.
        for (int i = 0; i < 36; i++)
        {
            var segment = Obj(i + "", player.Scale);
            float angle = (10 * i + 5) * MathF.PI / 180;
            segment.transform.position = new Vector3(1.5f * MathF.Cos(angle), 0, 1.5f * MathF.Sin(angle));
            segment.AddComponent<MeshCollider>();
            segment.AddComponent<MeshRenderer>();
        }
        // The shift is the zero position minus the prefab's own, so the first ring sits at the
        // origin under Cylinder.
        player.stage = MonoBehaviour.Instantiate(player.Scale, Vector3.zero, Quaternion.identity, player.Cylinder.transform);
        player.stage.name = "stage";
        player.iiimage = Engine.Prefab("iiimage");
        player.TotalScoreText = Add<Text>("TotalScoreText");
        player.tishi2 = Obj("tishi2", null, false);
        player.Panel = Obj("Panel", null, false);
        player.reviveButton = Add<Button>("reviveButton", player.Panel);
        Add<Text>("Text", player.reviveButton.gameObject);
        player.chongshi_Btn = Add<Button>("chongshi_Btn", player.Panel);

        inside = onTop = null;
        lastY = 2;
        // Step runs each frame after gravity has moved the ball and before Update. Loading the
        // next scene clears it.
        Engine.Physics = Step;
    }

    // Segment i of a ring covers 10*i to 10*i+10 degrees; the ball stands at angle 0 of the world.
    static int Under(Transform ring)
    {
        float angle = ring.localEulerAngles.y + player.Cylinder.transform.localEulerAngles.y;
        return (int)((-angle % 360 + 360) % 360 / 10) % 36;
    }

    /// <summary>
    /// The index wraps, so Look can ask for Under(ring) + k up to 70.
    /// </summary>
    static Collider Segment(Transform ring, int index) => ring.GetChild(index % 36).GetComponent<Collider>();

    // A ring lies at its y; the ball, of radius 0.5, touches it while its centre is within 0.5 of it.
    static void Step()
    {
        var ball = player.transform;
        // A ball that is a trigger goes through solid segments as if they were gaps.
        bool passing = ball.GetComponent<Collider>().isTrigger;
        float y = ball.position.y, last = lastY;
        var under = onTop?.transform.parent;
        // The ball leaves its resting segment when it rises more than 0.55 above the ring, or when
        // a turn puts another segment under it. This is checked before the scan, so a new landing
        // can follow in the same step.
        if (onTop != null && (y > under.position.y + 0.55f || Segment(under, Under(under)) != onTop))
        {
            var left = onTop;
            onTop = null;
            ball.gameObject.SendMessage("OnCollisionExit", new Collision(left));
        }
        Collider now = null;
        var tower = player.Cylinder.transform;
        for (int i = 0; i < tower.childCount; i++)
        {
            var ring = tower.GetChild(i);
            float top = ring.position.y + 0.5f;
            var segment = Segment(ring, Under(ring));
            // Only rings the ball is crossing count: now below the top, and last step no more than
            // 1 below it. Hidden rings and disabled segments are skipped.
            if (!ring.gameObject.activeInHierarchy || !segment.enabled || y >= top || last <= top - 1) continue;
            if (segment.isTrigger || passing)
            {
                now = segment;
                ball.gameObject.SendMessage(inside == segment ? "OnTriggerStay" : "OnTriggerEnter", segment);
            }
            else if (last >= top)
            {
                ball.position.y = top;
                player._rigidbody.velocity = Vector3.zero;
                // Gravity pulls a resting ball below the top every frame and it is set back each
                // time, so this keeps OnCollisionEnter to the first step on a segment.
                if (onTop == segment) continue;
                onTop = segment;
                ball.gameObject.SendMessage("OnCollisionEnter", new Collision(segment));
            }
        }
        // A gap the ball left is cleared here, so entering it again sends OnTriggerEnter.
        inside = now;
        lastY = ball.position.y;
    }

    // The ring below the ball, from the ball's place on: '.' gap, 'B' blue, '#' solid.
    public static string Look()
    {
        // Find sees only an active Sphere, so outside the Game scene this answers at once.
        if (GameObject.Find("Sphere") == null) return "no ball here";
        var tower = player.Cylinder.transform;
        for (int i = 0; i < tower.childCount; i++)
        {
            var ring = tower.GetChild(i);
            if (!ring.gameObject.activeInHierarchy || ring.position.y + 0.5f > player.transform.position.y + 0.001f) continue;
            var look = new char[36];
            for (int k = 0; k < 36; k++)
            {
                var segment = Segment(ring, Under(ring) + k);
                look[k] = segment.isTrigger ? '.' : segment.GetComponent<Renderer>().material.color == Color.blue ? 'B' : '#';
            }
            return new string(look);
        }
        return "no ring below";
    }
}
