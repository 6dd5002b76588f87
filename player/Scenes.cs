// The scenes, built in code as Unity's loader would build them from the scene files: the three
// that the scripts name, then three that only a tester opens with `load`.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    internal static void AddAll()
    {
        // Order counts: Program starts in the first scene name, so TitleScene stays first.
        Engine.AddScene("TitleScene", Title);
        Engine.AddScene("MainScene", MainScene);
        Engine.AddScene("New_Mode", NewMode);
        // One builder serves both stages; only the flag differs.
        Engine.AddScene("EasyStage", () => Stand_alone(false));
        Engine.AddScene("HardStage", () => Stand_alone(true));
        Engine.AddScene("Sandbox", Sandbox);
    }

    static void Title()
    {
        var camera = MainCamera(new Vector3(0, 1, -10));
        camera.gameObject.Add<title_ray>();
        // Five bricks in a row at height 3, x from -4 to 4, two units apart.
        for (int i = 0; i < 5; i++)
        {
            var brick = Solid("Brick" + i, new Vector3(-4 + 2 * i, 3, 0), new Vector3(1.8f, 0.8f, 0.8f));
            brick.layer = 10;
            brick.Add<Animator>();
        }
        Obj("EventSystemChecker").Add<EventSystemChecker>();
        Ornaments(camera);

        // The licence prompt, over everything.
        var licence = Layer("LicenceCanvas", 100, true);
        // The prompt's canvas is at order 100, above the title canvas (0) and the option and
        // credit panels (10).
        Tmp("LicenceText", licence.transform, "Do you accept the licence? (Y/N)", 640, 480);
        var manager = Obj("LicenceManager").Add<LicenceAcseptManager>();
        Set(manager, "LicenceCanvas", licence.GetComponent<Canvas>());
        Set(manager, "Y_Btn", Btn("Y_Btn", licence.transform, "Y", 540, 240));
        Set(manager, "N_Btn", Btn("N_Btn", licence.transform, "N", 740, 240));
        Set(manager, "selectSE", Sound(manager.gameObject, Clip("Select_SE")));

        var title = Layer("TitleCanvas", 0).transform;
        var titleManager = Obj("TitleManager").Add<TitleManager>();
        Sound(titleManager.gameObject, Clip("Select_SE"));
        // Easy, Normal and Hard from top to bottom, and button_SceneMove gets them in that order.
        var stages = new[] { Btn("Stage_Easy", title, "Easy", 640, 520), Btn("Stage_Normal", title, "Normal", 640, 460), Btn("Stage_Hard", title, "Hard", 640, 400) };
        Set(titleManager, "button_SceneMove", stages);
        var newMode = Btn("NewMode", title, "New Mode", 640, 340, titleManager.NewMode);
        var option = Btn("Option", title, "Option", 640, 280);
        var dwell = option.gameObject.Add<DwellButton>();
        Set(dwell, "slider", Ui("Option_Dwell", option.transform, 640, 260, 160, 8).Add<Slider>());
        var credit = Btn("Credit", title, "Credit", 640, 220);
        var exit = Btn("Exit", title, "Exit", 640, 160);
        var exitScript = exit.gameObject.Add<Button_exit>();
        exitScript.SE = Sound(exit.gameObject, Clip("Select_SE"));
        exit.onClick.AddPersistentListener(exitScript.Button_hard);
        var gaze = Btn("GazeButton", title, "Gaze input", 1180, 60);
        // Every scene's GazeButton carries the exe_awake tag.
        gaze.tag = "exe_awake";
        var eyeExit = Ui("EyeExit", title, 1180, 680, 120, 60);
        eyeExit.Add<Image>();
        Sound(eyeExit);
        eyeExit.Add<eye_button_exit>().se = Clip("Exit_SE");

        // The option panel: gaze marker settings, BGM choice and their texts.
        var options = Layer("OptionCanvas", 10, true);
        var optionManager = options.Add<OptionManager>();
        Set(optionManager, "button_SE", Sound(options, Clip("Select_SE")));
        Set(optionManager, "Btn_Option", option);
        var optionReturn = Btn("OptionReturn", options.transform, "Return", 640, 80);
        Set(optionManager, "Btn_Return", optionReturn);
        var settingTexts = new[]
        {
            Tmp("Setting_GazeMarker", options.transform, "Gaze marker", 400, 600),
            Tmp("Setting_MarkerShape", options.transform, "Marker shape", 400, 520),
            Tmp("Setting_BGM", options.transform, "BGM", 400, 440),
            Tmp("Setting_Language", options.transform, "Language", 400, 160),
            optionReturn.GetComponentInChildren<TextMeshProUGUI>(),
        };
        var propaty = Obj("GazeViewSettings", options.transform).Add<GazeViewPropaty>();
        Set(propaty, "IconButton", new[] { Btn("Icon0", options.transform, "o", 600, 520), Btn("Icon1", options.transform, "O", 700, 520) });
        propaty.Enable_Swich = Ui("GazeViewSwitch", options.transform, 650, 600, 80, 30).Add<Slider>();
        Set(propaty, "enable_Text", Label("GazeViewState", options.transform, "OFF", 760, 600));
        var background = Ui("GazeViewBackground", options.transform, 760, 600, 80, 30).Add<Image>();
        // Takes no raycasts, so it catches no pointer events meant for the objects under it.
        background.raycastTarget = false;
        Set(propaty, "backGround", background);
        var bgmList = Ui("BGMList", options.transform, 640, 400, 600, 200);

        var credits = Layer("CreditCanvas", 10, true);
        Tmp("CreditText", credits.transform, "Credits", 640, 500);
        var creditController = credits.Add<CreditController>();
        Set(creditController, "credit_Button", credit);
        Set(creditController, "return_Button", Btn("CreditReturn", credits.transform, "Return", 640, 80));
        Set(creditController, "SE_Audio", Sound(credits, Clip("Select_SE")));

        var language = Obj("LangageFile").Add<Load_LangageFile>();
        Set(language, "Japanese_Font", Font());
        // Eight texts in the buttons' order: the three stages, then New Mode, Option, Credit, Exit
        // and Gaze input.
        Set(language, "Texts_TitleScene", new[] { stages[0], stages[1], stages[2], newMode, option, credit, exit, gaze }
            .Select(b => b.GetComponentInChildren<TextMeshProUGUI>()).ToArray());
        Set(language, "Texts_Setting", settingTexts);
        Set(language, "dropdown", Dropdown("LanguageDropdown", title, 1100, 680));
        Btn("SwitchLanguage", title, "A/あ", 980, 680, language.Swith_Langage);

        Mute(title, 1180, 140);

        // One dropdown per scene entry; SetBGM reads entries 1 to 3 for stages 0 to 2.
        var bgm = Obj("BGMManager");
        // A template entry with no parent, made a prefab: its label sits at x -150 and its
        // dropdown at x 150.
        var entry = Ui("BGMEntry", null, 0, 0, 600, 40);
        Tmp("BGMEntry_Label", entry.transform, "", -150, 0);
        Dropdown("BGMDropdown", entry.transform, 150, 0);
        Engine.MakePrefab(entry);
        var selected = bgm.AddComponent<Selected_BGM>();
        // Index-aligned with bgmDefaltClip: entry i pairs with clip i, so "Easy" goes with
        // Easy_BGM.
        Set(selected, "sceneBGMEntry", new[] { "TitleScene", "Easy", "Normal", "Hard" });
        Set(selected, "bgmDefaltClip", new[] { Clip("Title_BGM"), Clip("Easy_BGM"), Clip("Normal_BGM"), Clip("Hard_BGM") });
        Set(selected, "bgmDropdownObj", entry);
        Set(selected, "bgmDropdownObj_Parent", bgmList.transform);
        Set(selected, "defaltbgm_audiosource", Sound(Obj("DefaultBGM"), Clip("Default_BGM")));
        Set(selected, "titlebgm_audiosource", Sound(Obj("TitleBGM")));

        Obj("SettingRepository").Add<SettingRepository>();
        GazeMarker();
        Obj("ExeAwake").Add<Exe_Awake>().CursorImage = new Texture2D(128, 128) { name = "GazeCursor" };
        Capture();
        Manager();
    }

    static void Ornaments(Camera camera)
    {
        var setup = Obj("Setup");
        Set(setup.Add<CursorImage_DomainService>(), "Cursor_Image", new Texture2D(128, 128) { name = "CursorImage" });
        setup.Add<full_screen_change>();
        Obj("Clouds").Add<CloudRotation>().transform.position = new Vector3(0, 8, 10);
        var centre = Obj("OrbitCentre").transform;
        centre.position = new Vector3(0, 1, 5);
        var up = Obj("Target").Add<target_rotate>();
        up.transform.position = new Vector3(3, 1, 5);
        up.target = centre;
        var down = Obj("TargetDown").Add<target_rotatedown>();
        down.transform.position = new Vector3(-3, 1, 5);
        down.target = centre;
        var rotors = Obj("Rotors").Add<X_rot>();
        Set(rotors, "gameObject", Obj("Rotor1"));
        rotors.gameObject2 = Obj("Rotor2");
        var text = Obj("FontText3D");
        text.transform.position = new Vector3(0, -2, 0);
        text.Add<TextMeshProUGUI>().text = "Look!";
        text.Add<Font_rotate>().target = camera.gameObject;
        // Below the camera's view, so the pointer's rays meet only the bricks.
        Solid("TitleGround", new Vector3(0, -30, 5), new Vector3(40, 1, 20));
        var ball1 = Solid("Ball1", new Vector3(6, -26, 8), Vector3.one, ball: true);
        Body(ball1, true, false);
        ball1.Add<ball_F>().ball = ball1;
        var ball2 = Solid("Ball2", new Vector3(-6, -26, 8), Vector3.one, ball: true);
        Body(ball2, true, false);
        ball2.Add<Ball_f2>().ball = ball2;
    }

    static TMP_Dropdown Dropdown(string name, Transform parent, float x, float y)
    {
        var go = Ui(name, parent, x, y);
        go.Add<Image>();
        var dropdown = go.Add<TMP_Dropdown>();
        dropdown.captionText = Tmp(name + "_Caption", go.transform, "", x, y);
        return dropdown;
    }

    // Kept across scenes by their own scripts.
    static void GazeMarker()
    {
        // Order 200 puts the marker above every other canvas built here, the licence prompt at 100
        // included.
        var marker = Layer("GazeMarkerCanvas", 200);
        var display = marker.Add<Gaze_Display>();
        Set(display, "circle_Icon", new[] { Picture("Circle"), Picture("Ring") });
        // Centred at (640, 360) and 50 units square; it takes no raycasts, so it catches no
        // pointer events.
        var icon = Ui("GazeMarkerIcon", marker.transform, 640, 360, 50, 50).Add<Image>();
        icon.raycastTarget = false;
        Set(display, "move_Icon", icon.gameObject);
        Set(display, "canvas", marker.GetComponent<Canvas>());
    }

    static void Capture()
    {
        // Order 150, above the licence prompt (100) and below the gaze marker (200).
        var canvas = Layer("CaptureCanvas", 150);
        var capture = canvas.Add<Capture>();
        Sound(canvas);
        Set(capture, "Camera_Sound", Clip("Camera_SE"));
        // Centred and 1280 by 720, the same extent as the layout, so when enabled it fills the
        // screen; it starts hidden and takes no raycasts.
        var shutter = Ui("Shutter", canvas.transform, 640, 360, 1280, 720).Add<Image>();
        shutter.enabled = false;
        shutter.raycastTarget = false;
        Set(capture, "shutter_Image", shutter);
    }

    static Manager Manager()
    {
        var manager = Obj("Manager").Add<Manager>();
        // The audio source sits on the manager's object; SE holds only the clip.
        Sound(manager.gameObject);
        manager.SE = Clip("Select_SE");
        return manager;
    }

    /// <summary>
    /// Each scene that calls this gets its own MuteManager, with the button at the given place.
    /// </summary>
    static void Mute(Transform canvas, float x, float y)
    {
        var mute = Obj("MuteManager").Add<BGM_SE_MuteManagement>();
        Set(mute, "selectSE", Sound(mute.gameObject, Clip("Select_SE")));
        Set(mute, "muteState_Button", Btn("MuteButton", canvas, "", x, y));
        Set(mute, "muteState_Sprite", new[] { Picture("Sound_On"), Picture("Sound_Off") });
    }

    /// <summary>
    /// Starts inactive. Each text's name is also its first content, and all of them sit at (640,
    /// 680); MainScene finds the texts by these names.
    /// </summary>
    static GameObject HeatMapCanvas(string name, int order, params string[] texts)
    {
        var canvas = Layer(name, order, true);
        foreach (var text in texts) Tmp(text, canvas.transform, text, 640, 680);
        canvas.SetActive(false);
        return canvas;
    }

    static GazeView GazeView(GameObject heatMap, GameObject line)
    {
        var gazeView = Obj("GazeView").Add<GazeView>();
        Set(gazeView, "hm_canvas", heatMap);
        Set(gazeView, "line_canvas", line);
        return gazeView;
    }

    // A block prefab: hinged ones carry the joint; every block counts its hover steps.
    static GameObject Block(string name, Vector3 scale, bool hinged)
    {
        // Built at the origin; each size and kind becomes its own prefab.
        var block = Solid(name, Vector3.zero, scale, "Cube");
        Body(block, false, true);
        var se = block.Add<Cube_SE>();
        se.SE = Clip("Cube_SE");
        se.floor_SE = Clip("Floor_SE");
        Sound(block);
        block.Add<Cubes_manager>();
        // The joint is the only difference between the plain and the cylin blocks.
        if (hinged) block.Add<HingeJoint>();
        return Engine.MakePrefab(block);
    }

    static GameObject[] Walls()
    {
        // Wall1 is the top, 22 wide about x 19.2, so it spans 8.2 to 30.2. Wall2 and Wall3 stand
        // at x 8 and 30.5, each 12 high about y -2.8, so they span -8.8 to 3.2. Both stage cameras
        // look at x 19.2, y -2.8.
        var walls = new[]
        {
            Solid("Wall1", new Vector3(19.2f, 4, 1), new Vector3(22, 1, 1)),
            Solid("Wall2", new Vector3(8, -2.8f, 1), new Vector3(1, 12, 1)),
            Solid("Wall3", new Vector3(30.5f, -2.8f, 1), new Vector3(1, 12, 1)),
        };
        foreach (var wall in walls) Body(wall, false, true);
        return walls;
    }

    static GameObject Follower()
    {
        var gobj = Obj("Gobj");
        // Starts far outside the stage, at (100, 100, 100).
        gobj.transform.position = new Vector3(100, 100, 100);
        Body(gobj, false, true);
        return gobj;
    }

    static void MainScene()
    {
        MainCamera(new Vector3(19.2f, -2.8f, -25));
        Obj("EventSystemChecker").Add<EventSystemChecker>();
        var picture = Obj("Picture");
        picture.transform.position = new Vector3(19.2f, -2.8f, 1);
        picture.Add<MeshRenderer>().material = new Material { name = "Picture" };
        Solid("Floor", new Vector3(19.2f, -13, 0), new Vector3(100, 1, 100), "floor");
        var walls = Walls();
        var play = Layer("PlayCanvas", 0).transform;

        var hit = Obj("MouseHit").Add<MouseHit>();
        Sound(hit.gameObject);
        hit.Gobj = Follower();
        // In both arrays index 0 to 2 is easy, normal, hard, and the sizes match those Stand_alone
        // uses.
        hit.original = new[] { Block("Cube_easy", new Vector3(2, 1.7f, 0.5f), false), Block("Cube", new Vector3(1, 1.1f, 0.5f), false), Block("Cube_hard", new Vector3(0.75f, 0.55f, 0.5f), false) };
        hit.original_cyl = new[] { Block("Cube_cylin_easy", new Vector3(2, 1.7f, 0.5f), true), Block("Cube_cylin", new Vector3(1, 1.1f, 0.5f), true), Block("Cube_cylin_hard", new Vector3(0.75f, 0.55f, 0.5f), true) };
        hit.SE = Clip("Hit_SE");
        hit.wall1 = walls[0];
        hit.wall2 = walls[1];
        hit.wall3 = walls[2];
        var outline = Obj("Cube_point");
        outline.Add<MeshRenderer>().material = new Material { name = "Outline" };
        hit.Cube_point = Engine.MakePrefab(outline);
        hit.picture = picture;
        hit.brick5 = new Material { name = "brick5" };
        Set(hit, "fontAsset", Font());
        Set(hit, "stagename_tmp", Tmp("StageName", play, "", 160, 690));
        Set(hit, "stagescore_tmp", Tmp("StageScore", play, "", 160, 650));
        Set(hit, "key_tmp", Tmp("KeyText", play, "", 160, 610));
        Set(hit, "time_tmp", Tmp("TimeText", play, "", 160, 570));
        Set(hit, "lasttime_tmp", Tmp("LastTime", play, "", 640, 400));

        var manager = Manager();
        var escape = Btn("EscapeButton", play, "Title", 1180, 680, manager.EscapeButton);
        var restart = Btn("RestartButton", play, "Restart", 1180, 630, manager.RestartButton);
        var quit = Btn("QuitButton", play, "Exit", 1180, 580, manager.QuitButton);
        var heatMap = HeatMapCanvas("HeatMapCanvas", 20, "HeatMapTitle", "SavedNote");
        var line = HeatMapCanvas("LineCanvas", 30, "GazePathTitle");
        var texts = Obj("LangageText").Add<Set_LangageText>();
        var modeName = Tmp("ModeName", play, "", 640, 690);
        Set(texts, "Text_Modename", modeName);
        Set(texts, "texts_PlayScene", new[] { escape, restart, quit }.Select(b => b.GetComponentInChildren<TextMeshProUGUI>())
            .Concat(new[] { Tmp("ShortcutTitle", play, "", 160, 480) }).ToArray());
        var shortcuts = new[] { Tmp("ShortcutLeft", play, "", 100, 300), Tmp("ShortcutRight", play, "", 260, 300) };
        Set(texts, "texts_Shortcut", shortcuts);
        // Found by name across both canvases, in this order rather than the canvases' order. First
        // throws if HeatMapCanvas is given a different text name.
        Set(texts, "texts_Heatmap", new[] { "HeatMapTitle", "GazePathTitle", "SavedNote" }
            .Select(n => Engine.Hierarchy(heatMap).Concat(Engine.Hierarchy(line)).First(g => g.name == n).GetComponent<TextMeshProUGUI>()).ToArray());
        Set(texts, "fontAsset", Font());
        // The texts that Set_LangageText fills but gives no font.
        var fonts = Obj("LangageFont").Add<Set_Langage>();
        Set(fonts, "text_Mode", modeName);
        Set(fonts, "Texts", new[] { modeName }.Concat(shortcuts).ToArray());
        Set(fonts, "fontAsset", Font());
        GazeView(heatMap, line);

        var bgm = Obj("BGM");
        var bgmSource = Sound(bgm);
        bgm.Add<SetBGM>();
        var clear = Layer("ClearCanvas", 40).transform;
        var toTitle = Btn("Btn_Title", clear, "Title", 440, 200);
        var titleScript = toTitle.gameObject.Add<Button_title_return>();
        titleScript.SE = Sound(toTitle.gameObject, Clip("Select_SE"));
        toTitle.onClick.AddPersistentListener(titleScript.title_return);
        var again = Btn("Btn_Restart", clear, "Restart", 640, 200);
        var againScript = again.gameObject.Add<Restart_button>();
        Sound(again.gameObject);
        againScript.SE = Clip("Select_SE");
        again.onClick.AddPersistentListener(againScript.Restart);
        var exit = Btn("Btn_Exit", clear, "Exit", 840, 200);
        var exitScript = exit.gameObject.Add<Button_exit>();
        exitScript.SE = Sound(exit.gameObject, Clip("Select_SE"));
        exit.onClick.AddPersistentListener(exitScript.Button_hard);

        var wall = Obj("Wall");
        wall.transform.position = new Vector3(19.2f, -2.8f, 3);
        wall.transform.rotation = Quaternion.Euler(335, 0, 0);
        var complete = wall.Add<Complete_script>();
        complete.BGM = bgmSource;
        complete.BGM_clear = Clip("Clear_BGM");
        var fireworks = new GameObject[6];
        // Six fireworks along x from 10 to 27.5, 3.5 apart, each inactive at the start.
        for (int i = 0; i < 6; i++)
        {
            fireworks[i] = Obj("Firework" + (i + 1));
            fireworks[i].transform.position = new Vector3(10 + 3.5f * i, -8, -2);
            fireworks[i].Add<ParticleSystem>();
            Body(fireworks[i], false, false);
            fireworks[i].Add<flower_fire>();
            fireworks[i].SetActive(false);
        }
        complete.fireworks1 = fireworks[0];
        complete.fireworks2 = fireworks[1];
        complete.fireworks3 = fireworks[2];
        complete.fireworks4 = fireworks[3];
        complete.fireworks5 = fireworks[4];
        complete.fireworks6 = fireworks[5];
        complete.screen = Obj("Screen");
        Body(complete.screen, false, true);
        complete.screen2 = Obj("Screen2");
        Body(complete.screen2, false, true);
        complete.Btn_Title = toTitle.gameObject;
        complete.Btn_Restart = again.gameObject;
        complete.Btn_Exit = exit.gameObject;
        // The clear buttons start hidden.
        foreach (var b in new[] { toTitle, again, exit }) b.gameObject.SetActive(false);

        // Order 50, the highest in this scene, above the clear buttons (40), the line canvas (30)
        // and the heat map (20).
        var pause = Layer("PauseCanvas", 50, true);
        Tmp("PauseText", pause.transform, "Pause", 640, 400);
        var pauseMenu = Obj("PauseMenu").Add<Pause_Menu>();
        pauseMenu.PauseUI = pause.GetComponent<Canvas>();
        pauseMenu.Decision_SE = Sound(pauseMenu.gameObject, Clip("Decision_SE"));
        var close = Btn("PauseClose", pause.transform, "Close", 640, 300);
        var closeScript = close.gameObject.Add<Close_Btn>();
        closeScript.PauseUI = pause;
        closeScript.Decision_SE = Sound(close.gameObject, Clip("Decision_SE"));
        close.onClick.AddPersistentListener(closeScript.Pause_Close);

        Obj("Countup").Add<countup>().last_text = Label("LastText", play, "", 640, 360).gameObject;
        Label("countup", play, "", 1000, 690);
        var vibeman = Obj("Vibeman").Add<VibemanState>();
        // Only a non-empty VIBRATION_PORT replaces portName; otherwise the field keeps the value
        // the script gives it.
        var port = Environment.GetEnvironmentVariable("VIBRATION_PORT");
        if (!string.IsNullOrEmpty(port)) Set(vibeman, "portName", port);
        Obj("UnderCube").Add<UnderCube_move>();
        Mute(play, 1180, 140);
        Btn("GazeButton", play, "Gaze input", 1180, 60).tag = "exe_awake";
        Ui("ResetButton", play, 1180, 500, 120, 40).Add<ForcedReset>().gameObject.Add<Image>();
        var eyeTitle = Ui("EyeTitle", play, 100, 60, 120, 60);
        eyeTitle.Add<Image>();
        Sound(eyeTitle);
        eyeTitle.Add<eye_button_title>().se = Clip("Title_SE");
    }

    static void NewMode()
    {
        MainCamera(new Vector3(0, 4, -22));
        Obj("EventSystemChecker").Add<EventSystemChecker>();
        var canvas = Layer("NewModeCanvas", 40).transform;
        var floor = Solid("Floor", new Vector3(0, -6, 0), new Vector3(40, 1, 10)).Add<NewMode_Floor>();
        floor.SE = Sound(floor.gameObject);
        floor.boundSound = Clip("Bound_SE");
        Solid("Needle", new Vector3(-17, 3, 0), new Vector3(1, 18, 6), "Needle");
        Solid("Needle", new Vector3(17, 3, 0), new Vector3(1, 18, 6), "Needle");
        Solid("Needle", new Vector3(0, 13, 0), new Vector3(36, 1, 6), "Needle");

        // One small-ball prefab, handed to all three spheres.
        var piece = Solid("SmallBall", Vector3.zero, Vector3.one * 0.3f, ball: true);
        Body(piece, true, false);
        Engine.MakePrefab(piece);
        var game = Obj("GameManager").Add<GameManeger>();
        game.SE = Sound(game.gameObject);
        game.floatSE = Clip("Float_SE");
        game.clear = Clip("Clear_SE");
        game.fanfare = Clip("Fanfare");
        var names = new[] { "Blue", "Red", "Green" };
        var effects = new[] { "Fountain", "Flame", "Vortex" };
        var balls = new SphereContoroller[3];
        for (int i = 0; i < 3; i++)
        {
            var effect = Obj(effects[i]);
            effect.Add<ParticleSystem>();
            effect.SetActive(false);
            // The field is named after the effect in lower case: Fountain goes to "fountain".
            Set(game, effects[i].ToLower(), new[] { effect });
            // Blue, Red and Green stand at x -8, 0 and 8, each with bounciness 0.8.
            var ball = Solid(names[i], new Vector3(-8 + 8 * i, 0, 0), Vector3.one, "Sphere", true);
            ball.GetComponent<Collider>().material = new PhysicMaterial { bounciness = 0.8f };
            Body(ball, true, false);
            balls[i] = ball.Add<SphereContoroller>();
            Set(balls[i], "sphere", ball);
            Set(balls[i], "effect", new[] { effect });
            Set(balls[i], "smallBall", piece);
            var cursor = Ui(names[i] + "Cursor", canvas, 0, 0, 60, 60);
            cursor.Add<Image>().raycastTarget = false;
            Set(balls[i], "cursorObject", cursor);
            Set(balls[i], "cursor", cursor.transform);
            // All three spheres play through the GameManager's one audio source.
            balls[i].SE = game.SE;
            balls[i].burst = Clip("Burst_SE");
        }
        Set(game, "ball", balls.Select(b => b.gameObject).ToArray());

        var ui = Obj("NewModeUI").Add<NewMode_UI>();
        ui.SE = Sound(ui.gameObject);
        ui.click = Clip("Click_SE");
        Set(ui, "sphereContoroller", balls);
        Set(ui, "timeText", Tmp("TimeText", canvas, "", 160, 690));
        Set(ui, "scoreText", Tmp("ScoreText", canvas, "", 160, 650));
        Set(ui, "stageText", Tmp("StageText", canvas, "", 160, 610));
        Set(ui, "clearText", Tmp("ClearText", canvas, "", 640, 500));
        Set(ui, "clearTimeText", Tmp("ClearTimeText", canvas, "", 640, 450));
        Set(ui, "TotalTimeText", Tmp("TotalTimeText", canvas, "", 640, 400));
        var results = new[]
        {
            Btn("Restart", canvas, "Restart", 440, 250, ui.RestartButton), Btn("Back", canvas, "Back", 640, 250, ui.BackButton),
            Btn("End", canvas, "End", 840, 250, ui.EndButton), Btn("Next", canvas, "Next", 640, 320, ui.NextButton),
        }.Select(b => b.gameObject).ToArray();
        // The result buttons start hidden.
        foreach (var b in results) b.SetActive(false);
        Set(ui, "resultBtm", results);
        Btn("UpScale", canvas, "Scale +", 1180, 400, balls[0].UpScale);
        Btn("DownScale", canvas, "Scale -", 1180, 350, balls[0].DownScale);
        Btn("UpPower", canvas, "Power +", 1180, 300, balls.Select(b => (UnityEngine.Events.UnityAction)b.UpPower).ToArray());
        Btn("DownPower", canvas, "Power -", 1180, 250, balls.Select(b => (UnityEngine.Events.UnityAction)b.DownPower).ToArray());

        GazeView(HeatMapCanvas("HeatMapCanvas", 20), HeatMapCanvas("LineCanvas", 30));
        var localize = Obj("Localize").Add<Localize>();
        Set(localize, "font_Asset", Font());
        Set(localize, "dropdown", Dropdown("LanguageDropdown", canvas, 1100, 680));
        // Each key is also the label's first text and its Translation key. Time, Score and Stage
        // stack at x 40 (y 690, 650 and 610), and Language sits at (960, 680) beside the dropdown.
        foreach (var key in new[] { "Time", "Score", "Stage", "Language" })
            Set(Tmp(key + "Label", canvas, key, key == "Language" ? 960 : 40, key == "Time" ? 690 : key == "Score" ? 650 : key == "Stage" ? 610 : 680).gameObject.Add<Translation>(), "key", key);
        Btn("GazeButton", canvas, "Gaze input", 1180, 60).tag = "exe_awake";
        var toTitle = Ui("TitleClick", canvas, 100, 60, 120, 60);
        toTitle.Add<Image>();
        Sound(toTitle);
        toTitle.Add<Title_Click>().se = Clip("Title_SE");
    }

    // The stand-alone easy and hard stages, each with its own counter.
    static void Stand_alone(bool hard)
    {
        MainCamera(new Vector3(19.2f, -2.8f, -25));
        var picture = Obj("Picture");
        picture.transform.position = new Vector3(19.2f, -2.8f, 1);
        Solid("Floor", new Vector3(19.2f, -13, 0), new Vector3(100, 1, 100), "floor");
        var walls = Walls();
        var outline = Engine.MakePrefab(Obj("Cube_point"));
        var counter = Label("ClearNum", Layer("StageCanvas", 0).transform, "", 160, 690).gameObject;
        // The two scripts take the same serialized fields.
        var hit = hard ? (MonoBehaviour)Obj("MouseHit_Hard").Add<MouseHit_Hard>() : Obj("MouseHit_easy").Add<MouseHit_easy>();
        Sound(hit.gameObject);
        var scale = hard ? new Vector3(0.75f, 0.55f, 0.5f) : new Vector3(2, 1.7f, 0.5f);
        // Set by field name, because hit is typed only as MonoBehaviour. Each field takes one
        // prefab of the stage's size, not MainScene's three-size arrays.
        Set(hit, "original", Block(hard ? "Cube_hard" : "Cube_easy", scale, false));
        Set(hit, "original_cyl", Block(hard ? "Cube_cylin_hard" : "Cube_cylin_easy", scale, true));
        Set(hit, "SE", Clip("Hit_SE"));
        Set(hit, "wall1", walls[0]);
        Set(hit, "wall2", walls[1]);
        Set(hit, "wall3", walls[2]);
        Set(hit, "Cube_point", outline);
        Set(hit, "picture", picture);
        Set(hit, "Gobj", Follower());
        // The hard counter sits on its own object and points at the label; the easy one sits on
        // the label itself.
        if (hard) Obj("Counter").Add<Clear_num_hard>().obj = counter;
        else
        {
            counter.Add<Clear_num_easy>();
            // The two signs tagged "Cube" that MouseHit_easy's count takes off.
            Obj("CubeSign1", null, "Cube");
            Obj("CubeSign2", null, "Cube");
        }
    }

    // Components that would disturb play elsewhere: GameStart's click and the debug camera's keys.
    static void Sandbox()
    {
        var rig = Obj("Rig");
        // The camera is made under the rig, so it moves with the rig.
        rig.Add<ArmouryController>().MainCamera = MainCamera(new Vector3(0, 1, -10), rig.transform);
        Obj("EventSystemChecker").Add<EventSystemChecker>();
        Obj("Profiler").Add<Profiler>();
        Ui("Sample", Layer("SandboxCanvas", 0).transform, 640, 360, 20, 20).Add<Sample>();
        Obj("GameStart").Add<GameStart>();
        Obj("Font3D").Add<font_3d>();
        Obj("TextSwitch").Add<Text_Switching_Class>();
        Obj("RestartHard").Add<Restart_Hard>();
        Obj("RestartNormal").Add<Restart_Normal>();
    }
}
