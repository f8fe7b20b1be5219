// シーンとプレハブ: Unity プロジェクトが持っていたオブジェクトを、絵のないプレースホルダで組み立てる
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab by hand from empty GameObjects, so that the game scripts find the
/// objects, names and components they look up.
/// </summary>
public static class Scenes
{
    // 敵プレハブ (Define.PREFAB_ENEMY*)
    static readonly string[] EnemyPaths = {
        Define.PREFAB_ENEMY0000, Define.PREFAB_ENEMY0001, Define.PREFAB_ENEMY0100, Define.PREFAB_ENEMY0101,
        Define.PREFAB_ENEMY0200, Define.PREFAB_ENEMY0201, Define.PREFAB_ENEMY0300, Define.PREFAB_ENEMY0301,
        Define.PREFAB_ENEMY0400, Define.PREFAB_ENEMY0401, Define.PREFAB_ENEMY1000, Define.PREFAB_ENEMY1100,
        Define.PREFAB_ENEMY1200, Define.PREFAB_ENEMY1300, Define.PREFAB_ENEMY1400, Define.PREFAB_ENEMY1500,
        Define.PREFAB_ENEMY1600, Define.PREFAB_ENEMY1700, Define.PREFAB_ENEMY1800, Define.PREFAB_ENEMY1900,
    };

    // エフェクトプレハブ (Define.EFT_*, EffectWall は別)
    static readonly string[] EffectPaths = {
        Define.EFT_REFLECTION, Define.EFT_REFLECTION_JUST, Define.EFT_ATTACK, Define.EFT_CRASH_BOSS,
        Define.EFT_CRASH_ENEMY, Define.EFT_DEAD, Define.EFT_BOOST_FIRST, Define.EFT_BOOST_SECOND,
        Define.EFT_POWERUP0, Define.EFT_POWERUP1, Define.EFT_POWERUP2, Define.EFT_POWERUP3, Define.EFT_POWERUP4,
        Define.EFT_POWERUP5, Define.EFT_POWERUP6, Define.EFT_POWERUP7, Define.EFT_POWERUP8, Define.EFT_POWERUP9,
        Define.EFT_TAP, Define.EFT_TAP2,
    };

    public static void Register()
    {
        // Program starts a scene by these names, and GameManager.ResetGame reloads "game".
        Host.RegisterScene("title", BuildTitle);
        Host.RegisterScene("game", BuildGame);
        Host.RegisterScene("test", BuildTest);

        foreach (var path in EnemyPaths)
        {
            // All twenty enemy paths share one builder: an Enemy0000, a circle collider, and an
            // Animator entering "Idle". Enemy types differ only in the data given later.
            Host.RegisterPrefab(path, go => {
                go.AddComponent<Enemy0000>();
                go.AddComponent<CircleCollider2D>();
                Anim(go, "Idle");
            });
        }
        foreach (var path in EffectPaths)
        {
            // Every listed effect gets an EffectAutoDelete with KillSec set to 1 second.
            Host.RegisterPrefab(path, go => go.AddComponent<EffectAutoDelete>().KillSec = 1f);
        }
        // 壁ヒット: 子のアニメーション "Effect" が終わると消える
        Host.RegisterPrefab(Define.EFT_HIT_WALL, go => {
            go.AddComponent<EffectWall>();
            Anim(Obj("Anim", go), "Effect");
        });
        // Builds one ball prefab and one child-unit prefab for each version 1..Length of
        // BallVersionUpLevel, which is the range GameManager.Start can choose from.
        for (int i = 1; i <= Define.BallVersionUpLevel.Length; i++)
        {
            Host.RegisterPrefab(string.Format(Define.PREFAB_BALL, i), go => BuildBall(go, false));
            Host.RegisterPrefab(string.Format(Define.PREFAB_CHILD_UNIT, i), go => BuildBall(go, true));
        }
        Host.RegisterResource(Define.SOUND_BREAK_ENEMY, new AudioClip("break_enemy"));
    }

    //---------------------------------------------------------------------------
    // シーン
    //---------------------------------------------------------------------------

    // タイトル: SDK 初期化, セーブ, サウンド, 2 秒後に game へ
    static void BuildTitle()
    {
        // The title scene builds no Manager object; it has only the SDK, save and sound objects, a
        // camera and a logo.
        Obj("Init").AddComponent<Init>();
        BuildSaveManager();
        BuildSoundManager();
        Obj("GoogleAnalyticsV4").AddComponent<GoogleAnalyticsV4>();
        Obj("ParsePushReceiver").AddComponent<ParsePushReceiver>();
        BuildCamera();
        Img(Obj("Canvas"), "Logo", "logo");
    }

    // ゲーム本編
    static void BuildGame()
    {
        BuildSaveManager();
        BuildSoundManager();
        BuildCamera();
        BuildStage();
        Obj("StageUpper");
        Obj("EnemyPool");
        Obj("Effect");

        // All game managers sit together on one "Manager" object.
        var manager = Obj("Manager");
        manager.AddComponent<ParameterManager>();
        manager.AddComponent<UIManager>();
        manager.AddComponent<GameManager>();
        manager.AddComponent<StageManager>();
        manager.AddComponent<EffectManager>();
        var tutorial = manager.AddComponent<TutorialManager>();
        var fade = manager.AddComponent<FadeManager>();
        var canvas = Obj("Canvas");

        // HUD
        var hud = Obj("Hud", canvas).AddComponent<Hud>();
        hud.TextEnergy = Label(hud.gameObject, "Energy", "0");
        hud.TextScore = Label(hud.gameObject, "Score", "0");
        hud.TextBound = Label(hud.gameObject, "Bound", "0");
        hud.TextTime = Label(hud.gameObject, "Time", "15.00");
        // The script keeps the TapToStart object rather than its Text, so it can show or hide the
        // whole label.
        hud.TextTapToStart = Label(hud.gameObject, "TapToStart", "TAP TO START").gameObject;

        // 発射ボタン
        var shot = Obj("Shot", canvas).AddComponent<Shot>();
        shot.ButtonShot = Btn(shot.gameObject, "ButtonShot", shot.OnTapShot);

        // ポーズ (Pause と Resume は同じオブジェクト)
        var pauseObj = Obj("Pause", canvas);
        // Pause and Resume share one object, so ButtonPause, PopupBg, Menu and Count are all its
        // children in that order.
        var pause = pauseObj.AddComponent<Pause>();
        var resume = pauseObj.AddComponent<Resume>();
        pause.ButtonPause = Btn(pauseObj, "ButtonPause", pause.OnOpen);

        // ポップアップ背景: HUD, 発射とポーズのボタンより上、その上に開くもの (ポーズメニュー以降) より下
        var popupBg = Img(pauseObj, "PopupBg", "popup_bg").gameObject;
        popupBg.SetActive(false);
        // The same background is given to a second PopupUI on Canvas further down, so either one
        // found by FindObjectOfType gives the same answer.
        pauseObj.AddComponent<PopupUI>().PopupBg = popupBg;
        // The pause menu starts hidden and holds only a Resume button.
        pause.UI = Obj("Menu", pauseObj, false);
        Btn(pause.UI, "Resume", pause.OnResume);
        resume.UI = Label(pauseObj, "Count", "3").gameObject;
        resume.UI.SetActive(false);

        // サウンド ON/OFF
        var sound = Ui("Sound", canvas).AddComponent<SoundSetting>();
        sound.BgmOn = new Sprite("sound_on");
        sound.BgmOff = new Sprite("sound_off");
        sound.ImageMusic = sound.gameObject.AddComponent<Image>();
        sound.ImageMusic.sprite = sound.BgmOn;
        sound.gameObject.AddComponent<Button>().onClick.AddListener(sound.OnClick);

        // 失敗
        var failure = canvas.AddComponent<Failure>();
        failure.UI = Obj("Failure", canvas, false);
        Label(failure.UI, "Message", "FAILURE / TAP");

        // 結果ポップアップ: UI の Text は PlayNum, Energy, Broke, Point, TotalPoint, Rank の順
        var popup = canvas.AddComponent<ResultPopup>();
        popup.UI = Obj("ResultPopup", canvas, false);
        var anim = Anim(popup.UI, "In");
        anim.runtimeAnimatorController.AddTransition("IsLoop", 1, "Loop");
        foreach (var name in new[] { "PlayNum", "Energy", "Broke", "Point", "TotalPoint", "Rank" })
        {
            Label(popup.UI, name, "");
        }
        // The ad-close button is created hidden.
        popup.AdClose = Btn(popup.UI, "AdClose", popup.OnTapAdClose).gameObject;
        popup.AdClose.SetActive(false);

        // 結果画面
        var result = canvas.AddComponent<Result>();
        result.ResultPanel = Obj("Result", canvas, false);
        result.TextPoint = Label(result.ResultPanel, "Point", "0");
        result.DefaultResult = Obj("Default", result.ResultPanel);
        var def = result.DefaultResult;
        // The Retry button is made without a listener, because the Retry component it calls has to
        // be added to the button's object first.
        var retryButton = Btn(def, "Retry", null);
        var retry = retryButton.gameObject.AddComponent<Retry>();
        retry.ButtonRetry = retryButton;
        retryButton.onClick.AddListener(retry.OnTap);
        // Mark gives the button a hidden "Highlight" image child with the sprite "highlight".
        Mark(retryButton.gameObject, "Highlight");
        Mark(Btn(def, "Shop", result.OnShowShop).gameObject, "Highlight");
        Btn(def, "Ranking", result.OnTapRanking);
        // The ranking shows its sign-in variant first; RankingOn starts hidden.
        result.RankingOn = Obj("RankingOn", def, false);
        result.TextRanking = Label(result.RankingOn, "Rank", "");
        result.RankingOff = Obj("RankingOff", def);
        Btn(result.RankingOff, "SignIn", result.OnTapRankingSignIn);
        result.IconPresent = Btn(def, "Present", result.OnTapPresent).gameObject;
        result.IconPresent.SetActive(false);
        var shareButton = Btn(def, "Share", null);
        // The Share component lives on its own button, and the click goes to its Twitter method.
        shareButton.onClick.AddListener(shareButton.gameObject.AddComponent<Share>().Twitter);

        // ショップ: TextList は (Level, Price) × Size, Power, Num, Speed, Growth。親がボタン
        var shop = canvas.AddComponent<GameShop>();
        shop.ShopResult = Obj("Shop", result.ResultPanel, false);
        shop.TextPointShop = Label(shop.ShopResult, "Point", "0");
        string[] items = { "Size", "Power", "Num", "Speed", "Growth" };
        for (int i = 0; i < items.Length; i++)
        {
            // The copy gives each lambda its own index. The for variable is shared across
            // iterations, so capturing i directly would make every button send 5.
            int type = i;
            var b = Btn(shop.ShopResult, items[i], () => shop.OnTapPurchase(type)).gameObject;
            // Level and Price are added in pairs, so item i owns entries 2i and 2i+1: Size uses 0
            // and 1, Growth uses 8 and 9.
            shop.TextList.Add(Label(b, "Level", ""));
            shop.TextList.Add(Label(b, "Price", ""));
            Mark(b, "Tutorial");
        }
        // Runs six times, one more than there are items. BuySize through BuyGrowth send 5 to 9,
        // and BuyAll sends 10.
        for (int i = 0; i <= items.Length; i++)
        {
            int type = items.Length + i;
            Btn(shop.ShopResult, "Buy" + (i < items.Length ? items[i] : "All"), () => shop.OnTapPurchase(type));
        }
        Mark(Btn(shop.ShopResult, "Back", shop.OnHide).gameObject, "Highlight");
        // Second PopupUI, on Canvas, sharing the background from the pause object.
        canvas.AddComponent<PopupUI>().PopupBg = popupBg;

        // チュートリアル (字幕はスプラッシュの上)
        tutorial.Splash = Img(canvas, "Splash", "splash").gameObject;
        tutorial.Splash.SetActive(false);
        var text = Obj("Tutorial", canvas, false).AddComponent<TutorialText>();
        // Both the tutorial panel and its Root start inactive.
        text.Root = Obj("Root", text.gameObject, false);
        text.Text = Label(text.Root, "Text", "");
        text.Arrow = Img(text.Root, "Arrow", "arrow").gameObject;
        tutorial.TextPanel = text;

        // フェード (最前面)
        fade.Fade = Img(canvas, "Fade", "fade");
        fade.Fade.color = new Color(0f, 0f, 0f, 0f);
    }

    // デバッグ: TestUI で大きな値を左から右へ移す
    static void BuildTest()
    {
        BuildCamera();
        var canvas = Obj("Canvas");
        Obj("Manager").AddComponent<UIManager>();
        var test = Obj("TestUI", canvas).AddComponent<TestUI>();
        // A 30-digit value, far beyond what a 64-bit integer can hold.
        test.StartValue = "123456789012345678901234567890";
        test.EndValue = "0";
        test.TextStart = Label(test.gameObject, "Start", "");
        test.TextEnd = Label(test.gameObject, "End", "");
        // Set and Move call OnTapSet and OnTapStart.
        Btn(test.gameObject, "Set", test.OnTapSet);
        Btn(test.gameObject, "Move", test.OnTapStart);
    }

    //---------------------------------------------------------------------------
    // 部品
    //---------------------------------------------------------------------------

    static void BuildSaveManager()
    {
        Obj("SaveManager").AddComponent<SaveManager>();
    }

    // bgm は Bgm 順, se は Se 順の AudioSource
    static void BuildSoundManager()
    {
        var go = Obj("SoundManager");
        var sm = go.AddComponent<SoundManager>();
        // A straight 0-to-1 curve over one second.
        sm.BgmCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        var bgm = Obj("bgm", go);
        // The single bgm source carries the Game track and loops.
        var source = Speaker(bgm, SoundManager.Bgm.Game.ToString());
        source.loop = true;
        var se = Obj("se", go);
        // Adds one source per Se value, in enum order, each with a clip named after its value.
        foreach (SoundManager.Se s in Enum.GetValues(typeof(SoundManager.Se)))
        {
            Speaker(se, s.ToString());
        }
    }

    static AudioSource Speaker(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        // Sources stay silent until played.
        source.playOnAwake = false;
        return source;
    }

    static void BuildCamera()
    {
        var cam = Obj("Main Camera");
        // The MainCamera tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // The camera is centred on the 20-wide stage at x = 10. Its y of 17.8 is half the 35.6
        // background height.
        cam.transform.position = new Vector3(10f, 17.8f, -10f);
    }

    // ステージ: 幅 20 の箱。下の反射板 "lower" はタップ時だけ出る
    static void BuildStage()
    {
        var root = Obj("Stage");
        var reflection = root.AddComponent<Reflection>();
        for (int n = 1; n <= Define.MAX_STAGE; n++)
        {
            var stage = Obj(string.Format(Define.PATH_STAGE_NO, n), root);
            var wall = Obj("Wall", stage);
            // The side walls are 1 thick, just outside 0..20: left spans -1..0, right spans
            // 20..21. Both run from y = -1 to 33. The top, 22 wide at y 32..33, joins them.
            Box(wall, "left", -0.5f, 16f, 1f, 34f).AddComponent<ReflectionWall>();
            Box(wall, "right", 20.5f, 16f, 1f, 34f).AddComponent<ReflectionWall>();
            Box(wall, "top", 10f, 32.5f, 22f, 1f).AddComponent<ReflectionWall>();
            // The reflector spans x 0..20 and y 2..3. It starts inactive.
            var lower = Box(wall, "lower", 10f, 2.5f, 20f, 1f);
            lower.AddComponent<ReflectionSelf>();
            lower.SetActive(false);
            if (n == 1)
            {
                // Reflection only ever uses stage 1's reflector. The reflectors of stages 2 and
                // above are built but never assigned.
                reflection.ReflectionObject = lower;
            }

            // 背景: 発射中にスクロール
            var bg = Obj("Bg", stage);
            // The background sits behind the play plane at z = 10. Scaled 35.6 high and centred at
            // 17.8, it spans y 0..35.6.
            bg.transform.position = new Vector3(10f, 17.8f, 10f);
            bg.transform.localScale = new Vector3(1f, 35.6f, 1f);
            bg.AddComponent<MeshRenderer>();
            bg.AddComponent<TextureScroll>().Speed = new Vector2(0f, 0.05f);
            bg.AddComponent<StageScroll>();

            // 床: 親の大きさだけ模様を繰り返す
            var floor = Obj("Floor", stage);
            floor.transform.localScale = new Vector3(20f, 2f, 1f);
            var tile = Obj("Tile", floor);
            tile.AddComponent<MeshFilter>();
            tile.AddComponent<MeshRenderer>();
            tile.AddComponent<TextureRepeat>();

            // レーザー
            var laser = Obj("Laser", stage);
            laser.transform.position = new Vector3(10f, 30f, 0f);
            Anim(laser, "Idle");
            // Each laser is given its stage number as Type.
            laser.AddComponent<LaserAnimation>().Type = n;

            // 発射時に砕ける装置の破片
            var device = Obj("Device", stage);
            for (int i = 0; i < 4; i++)
            {
                var piece = Obj("Piece" + i, device);
                // The four pieces sit at x 2.5, 7.5, 12.5 and 17.5, the centres of four 5-wide
                // slices of the stage.
                piece.transform.position = new Vector3(2.5f + i * 5f, 0.5f, 0f);
                piece.AddComponent<StageExplosion>();
            }
        }
    }

    static GameObject Box(GameObject parent, string name, float x, float y, float w, float h)
    {
        var go = Obj(name, parent);
        // Sets the world position; the collider size is the given width and height.
        go.transform.position = new Vector3(x, y, 0f);
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    // ボール / 子ユニット: 子 0 のアニメーターは Param = 0 で "DeadEnd" へ
    static void BuildBall(GameObject go, bool child)
    {
        // The child-unit prefab gets the same ball tag, collider and body as the main ball.
        go.tag = Define.TAG_NAME_BALL;
        if (child)
        {
            go.AddComponent<ChildUnit>();
        }
        else
        {
            go.AddComponent<Ball>();
        }
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<Shake>().ShakeTime = 0.5f;
        var anim = Anim(Obj("Body", go), "Idle");
        // The body's Animator gets an integer parameter "Param" and a transition to "DeadEnd" when
        // it is 0.
        anim.runtimeAnimatorController.AddParameter("Param", 1).AddTransition("Param", 0, "DeadEnd");
    }

    //---------------------------------------------------------------------------
    // 共通
    //---------------------------------------------------------------------------

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // With false, the child keeps its own local values instead of keeping its world
            // position.
            go.transform.SetParent(parent.transform, false);
        }
        if (!active)
        {
            // Turned off after parenting, so an inactive object still ends up in the hierarchy.
            go.SetActive(false);
        }
        return go;
    }

    // UI 部品は RectTransform を持つ
    static GameObject Ui(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Animator Anim(GameObject go, string entry)
    {
        var anim = go.AddComponent<Animator>();
        anim.runtimeAnimatorController = new AnimatorController(entry);
        return anim;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(GameObject parent, string name, string sprite)
    {
        var image = Ui(name, parent).AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    // チュートリアルの誘導表示 (最初は隠れている)
    static void Mark(GameObject button, string name)
    {
        // The image name keeps its case, but the sprite name is lower-cased: "Highlight" uses
        // "highlight".
        Img(button, name, name.ToLowerInvariant()).gameObject.SetActive(false);
    }

    static Button Btn(GameObject parent, string name, UnityAction onClick)
    {
        var b = Ui(name, parent).AddComponent<Button>();
        // A null action leaves the button without a listener, so the caller can add one later.
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }
}
