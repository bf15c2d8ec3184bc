// The start: this program does the host's part that the Unity engine plays for the game's scripts.
// It registers a builder for each level, which makes the objects that the scene would hold and sets
// their fields (art and sound are blank placeholders), makes the prefabs, loads level 0, then runs the
// commands typed on standard input, one a line:
//   press NAME          clicks a button: calls public method NAME on the active script that has it
//   press OBJECT NAME   the same, on the object of that name (press char5 Select)
//   tap                 taps the screen
//   wait SECONDS        runs the frames of that many seconds
// After each command it prints what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// STAIR_LAYER is both the layer of every stair body and the one bit of the ball's layerMask (1
    /// &lt;&lt; 8 = 256), so the two change together; RUBY_LAYER marks the ruby triggers, each
    /// stair box holds STAIRS_IN_A_BOX stairs, and the shop offers CHARACTERS characters, char1 to
    /// char28.
    /// </summary>
    const int STAIR_LAYER = 8, RUBY_LAYER = 9, STAIRS_IN_A_BOX = 5, CHARACTERS = 28;

    // From one stair to the next inside a box, and from a stair up to the ball's place on it.
    static readonly Vector3 STEP = new Vector3(1f, -0.5f, 0f), ON_STAIR = new Vector3(0f, 0.35f, 0f);

    /// <summary>
    /// Made once per Start and read again by every later load of a level.
    /// </summary>
    static GameObject stairBoxPrefab, rubyEffectPrefab;
    static GameObject[] characterPrefabs;

    /// <summary>
    /// Prints the loaded level, then echoes, runs and prints each non-blank input line until
    /// standard input ends.
    /// </summary>
    public static void Main()
    {
        Start();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank line is neither echoed nor followed by a print.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Execute(line);
            Print();
        }
    }

    /// <summary>
    /// A fresh world: prefabs, levels, then level 0 is loaded and its first frames run.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        // This has to come before the levels are loaded, because the level builders read
        // stairBoxPrefab and characterPrefabs.
        MakePrefabs();
        Engine.RegisterLevel("GamePlay", BuildGamePlay);
        Engine.RegisterLevel("Purchase", BuildPurchase);
        Engine.RegisterLevel("Stat", BuildStat);
        // Language and More are the same kind of page, a title and a Back button, differing only
        // in the title text.
        Engine.RegisterLevel("Language", () => BuildPage("English"));
        Engine.RegisterLevel("More", () => BuildPage("More games are coming soon"));
        Application.LoadLevel("GamePlay");
        // Runs the first frames of level 0 so its scripts have started before the first Print;
        // with a frame time of 0.02 s, for example, this is Math.Round(5) = 5 frames.
        Run(0.1f);
    }

    public static void Execute(string command)
    {
        // RemoveEmptyEntries lets words be parted by several spaces; words are matched
        // case-sensitively, so "Press" falls through to the help line.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // With two words every active script is searched; with three, only scripts on the object
        // named by the middle word.
        if (words.Length == 2 && words[0] == "press") Press(null, words[1]);
        else if (words.Length == 3 && words[0] == "press") Press(words[1], words[2]);
        else if (words.Length == 1 && words[0] == "tap") Engine.Tap();
        else if (words.Length == 2 && words[0] == "wait")
        {
            // InvariantCulture makes the dot the decimal separator on any machine, as in wait 1.5.
            Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            // wait runs its own frames and skips the one extra frame at the end.
            return;
        }
        else
        {
            // An unknown or malformed command runs no frame.
            Console.WriteLine("Commands: press NAME, press OBJECT NAME, tap, wait SECONDS");
            return;
        }
        // One frame after a press or tap lets the scripts act on it before Main prints the state.
        Engine.Step();
    }

    public static void Run(float seconds)
    {
        // The frame count is seconds / FrameTime rounded to a whole number: with FrameTime 0.02,
        // wait 1 runs 50 frames, while zero, negative or less than half a frame runs none.
        for (int frame = 0; frame < Math.Round(seconds / Engine.FrameTime); frame++) Engine.Step();
    }

    // As a button's OnClick: a public method of the game's scripts, without arguments; the engine
    // prints what it throws and goes on.
    static void Press(string objectName, string method)
    {
        // The first matching script wins, in the order FindObjectsOfType gives them, so the
        // three-word form is how to pick one of several objects that share a method.
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
        {
            // With Type.EmptyTypes, GetMethod finds only a public method of exactly that name
            // taking no arguments; overloads with parameters are not matched.
            MethodInfo click = script.GetType().GetMethod(method, Type.EmptyTypes);
            // Static methods and methods declared outside the assembly that holds Manage cannot be
            // pressed.
            if (click == null || click.IsStatic || click.DeclaringType.Assembly != typeof(Manage).Assembly) continue;
            if (objectName != null && script.gameObject.name != objectName) continue;
            // Only the first match is invoked; the return ends the search and skips the message
            // below.
            Engine.Call(script, method, () => { click.Invoke(script, null); return true; });
            return;
        }
        // Reached when no script has the method, or none on the named object.
        Console.WriteLine("There is no " + method + " to press here.");
    }

    /// <summary>
    /// The level, every visible text, and what else a player sees: the moving stair, the ball's
    /// character and the sound, or the shop's characters.
    /// </summary>
    public static void Print()
    {
        Console.WriteLine("[" + Application.loadedLevelName + "]");
        // Empty labels are left out, so a label made without text appears only once a script sets
        // it; each Label in this file is made under a parent, which the parent/name prefix relies
        // on.
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (text.text.Length > 0) Console.WriteLine("  " + text.transform.parent.gameObject.name + "/" + text.gameObject.name + ": " + text.text);
        // Level 0 is GamePlay, the only level built with a StairManager and a Ball.
        if (Application.loadedLevel == 0)
        {
            Stair moving = StairManager.Instance.lastActiveStair;
            // The body slides along its local z, so its z is the offset from the stair's centre;
            // the format always gives a sign, e.g. 0.5 prints +0.50, -0.25 prints -0.25 and 0
            // prints +0.00, and a moveDirection of 0 or below prints -.
            if (GlobalData.isInGamePlay && moving.isToMove)
                Console.WriteLine("  Moving stair: " + moving.Body.transform.localPosition.z.ToString("+0.00;-0.00", CultureInfo.InvariantCulture) + " from the centre, going " + (moving.moveDirection > 0 ? "+" : "-"));
            // Each character's material carries the character's name (see Character), so this
            // names the worn character.
            Material wears = Ball.Instance.meshRenderer.material;
            Console.WriteLine("  Ball wears " + (wears == null ? "nothing" : wears.name) + "; sound " + (SoundManager.isSound ? "on" : "off"));
        }
        // An active locker marks a character as not owned, and a bg sprite that is the very object
        // selectedSprite marks the chosen one.
        if (Application.loadedLevelName == "Purchase")
        {
            List<string> characters = new List<string>();
            foreach (PlayerInfo info in Object.FindObjectsOfType<PlayerInfo>())
                characters.Add(info.name + (info.locker.activeSelf ? " locked" : " owned") + (info.bg.sprite == PurchaseManager.Instance.selectedSprite ? " (selected)" : ""));
            Console.WriteLine("  Characters: " + string.Join(", ", characters));
        }
    }

    /// <summary>
    /// Parents first, then sets the local position and resets rotation, so localPosition is
    /// relative to the parent; with no parent it is the world position.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 localPosition = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    /// <summary>
    /// Starts inactive, for parts a script turns on later.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Text defaults to empty, which keeps the label out of Print until it is set.
    /// </summary>
    static Text Label(GameObject parent, string name, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(GameObject parent, string name)
    {
        Image picture = Make(name, parent).AddComponent<Image>();
        picture.sprite = Blank(name);
        return picture;
    }

    /// <summary>
    /// Each call makes a new Sprite, so two blanks with the same name are still different objects;
    /// sprite checks such as Print's selectedSprite test compare objects, not names.
    /// </summary>
    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// An AudioSource with no clip.
    /// </summary>
    static AudioSource Sound(GameObject parent, string name) { return Make(name, parent).AddComponent<AudioSource>(); }

    static void MakePrefabs()
    {
        // One mesh of eight vertices, all at the origin, shared by every stair through sharedMesh.
        Mesh stairMesh = new Mesh { name = "Stair", vertices = new Vector3[8] };
        stairBoxPrefab = Engine.Prefab(() => StairBox(stairMesh));
        rubyEffectPrefab = Engine.Prefab(() => Effect("RubyEffect"));
        characterPrefabs = new GameObject[CHARACTERS];
        // name is declared inside the loop so each lambda captures its own copy; the for loop's i
        // is one variable for all iterations, so a lambda run after the loop would see 28. For i =
        // 0 the names are char1 and char1Effect.
        for (int i = 0; i < CHARACTERS; i++)
        {
            string name = "char" + (i + 1);
            // The effect prefab is made first so the character prefab can point to it.
            GameObject ballEffect = Engine.Prefab(() => Effect(name + "Effect"));
            characterPrefabs[i] = Engine.Prefab(() => Character(name, ballEffect));
        }
    }

    static GameObject Effect(string name)
    {
        GameObject effect = new GameObject(name);
        effect.AddComponent<ParticleSystem>();
        return effect;
    }

    // A box of stairs going down along its x; each stair's body slides along its z.
    static GameObject StairBox(Mesh mesh)
    {
        GameObject root = new GameObject("StairBox");
        StairBox box = root.AddComponent<StairBox>();
        box.stairs = new GameObject[STAIRS_IN_A_BOX];
        for (int i = 0; i < STAIRS_IN_A_BOX; i++)
        {
            // Stair i sits at STEP * (i + 1): stair 0 at (1, -0.5, 0), stair 4 at (5, -2.5, 0).
            GameObject stairObject = Make("Stair" + i, root, STEP * (i + 1));
            Stair stair = stairObject.AddComponent<Stair>();
            // Only the first stair of a box is its root.
            stair.isRoot = i == 0;
            stair.stairBox = box;
            stair.Body = Make("Body", stairObject);
            stair.Body.layer = STAIR_LAYER;
            // Kinematic, so physics never pushes the body; it moves only when a script sets it.
            stair.rb = stair.Body.AddComponent<Rigidbody>();
            stair.rb.isKinematic = true;
            stair.boxCollider = stair.Body.AddComponent<BoxCollider>();
            stair.boxCollider.size = new Vector3(1f, 0.2f, 0.5f);
            StairCollider stairCollider = stair.Body.AddComponent<StairCollider>();
            stairCollider.stair = stair;
            stairCollider.stairBox = box;
            GameObject meshObject = Make("Mesh", stair.Body);
            stair.meshFilter = meshObject.AddComponent<MeshFilter>();
            stair.meshFilter.sharedMesh = mesh;
            stair.meshRenderer = meshObject.AddComponent<MeshRenderer>();
            // The ruby is a child of the body, so it slides with it, and it starts hidden.
            GameObject ruby = Make("Ruby", stair.Body, ON_STAIR);
            ruby.SetActive(false);
            stair.ruby = ruby.AddComponent<Ruby>();
            GameObject rubyCollider = Make("RubyCollider", ruby);
            // The trigger sits on its own child and layer, apart from the stair's collider on
            // STAIR_LAYER.
            rubyCollider.layer = RUBY_LAYER;
            rubyCollider.AddComponent<RubyCollider>();
            BoxCollider trigger = rubyCollider.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = Vector3.one * 0.3f;
            // The node hangs from the stair object, not the body, so it stays at the stair's
            // centre while the body slides.
            stair.node = Make("Node", stairObject, ON_STAIR).AddComponent<Node>();
            stair.node.stair = stair;
            // The box lists stair objects, not Stair scripts; BuildGamePlay gets the Stair from
            // stairs[0].
            box.stairs[i] = stairObject;
        }
        return root;
    }

    static GameObject Character(string name, GameObject ballEffect)
    {
        GameObject item = new GameObject(name);
        PlayerInfo info = item.AddComponent<PlayerInfo>();
        // bg is the item's own Image, the one Print compares with selectedSprite.
        info.bg = item.AddComponent<Image>();
        info.characterImage = Picture(item, "Character");
        info.bodyMaterial = new Material { name = name };
        info.ballEffect = ballEffect;
        info.price = Picture(item, "Price").gameObject;
        // An active locker is what Print reads as locked.
        info.locker = Picture(item, "Locker").gameObject;
        return item;
    }

    // The services that live across levels; a copy made by a reload destroys itself.
    static void BuildServices()
    {
        // Every service sits on one object, and each sound is its own child AudioSource.
        GameObject services = Make("GameServices", null);
        services.AddComponent<GameServices>();
        services.AddComponent<Localize>();
        services.AddComponent<Navigation>();
        services.AddComponent<IStoreEvents>();
        services.AddComponent<AdService>();
        services.AddComponent<AdScheme>();
        services.AddComponent<SocialService>();
        SoundManager sound = services.AddComponent<SoundManager>();
        sound.bgSound = Sound(services, "Music");
        sound.button = Sound(services, "Button");
        sound.ruby = Sound(services, "Ruby");
        sound.gameOver = Sound(services, "GameOver");
        sound.freeze = Sound(services, "Freeze");
        sound.bounce = Sound(services, "Bounce");
        sound.celebrate = Sound(services, "Celebrate");
        sound.notEnoughRuby = Sound(services, "NotEnoughRuby");
        sound.soundOnSprite = Blank("SoundOn");
        sound.soundOffSprite = Blank("SoundOff");

        // PurchaseManager is a separate root object; its itemPrefabs are only filled if
        // MakePrefabs has run.
        PurchaseManager purchases = Make("PurchaseManager", null).AddComponent<PurchaseManager>();
        purchases.selectedSprite = Blank("Selected");
        purchases.deselectedSprite = Blank("Deselected");
        purchases.itemPrefabs = characterPrefabs;
    }

    static void BuildPopup()
    {
        GameObject holder = Make("Notification", null);
        Notification notification = holder.AddComponent<Notification>();
        // The whole popup canvas starts hidden, as does each image inside it.
        GameObject canvas = Hidden("NotificationCanvas", holder);
        notification.canvas = canvas;
        notification.NotificationPanel = Picture(canvas, "Panel");
        GameObject popup = Make("Popup", canvas);
        notification.UIParentPopUp = popup;
        notification.UIPopUpTitle = Label(popup, "Title");
        notification.UIPopUpDescription = Label(popup, "Description");
        notification.UIRateImage = Hidden("RateImage", popup);
        notification.UIRevivalImage = Hidden("RevivalImage", popup);
        // Revival's full is the countdown picture inside the revival image.
        notification.UIRevivalImage.AddComponent<Revival>().full = Picture(notification.UIRevivalImage, "Countdown");
        notification.UISuccessImage = Hidden("SuccessImage", popup);
        notification.UIErrorImage = Hidden("ErrorImage", popup);
        notification.UIPAUSEImage = Hidden("PauseImage", popup);
        notification.buttons = new GameObject[3];
        notification.buttonTexts = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            notification.buttons[i] = Hidden("Button" + i, popup);
            notification.buttonTexts[i] = Label(notification.buttons[i], "Label");
        }
        notification.UIParentProgressBar = Hidden("ProgressBar", canvas);
        notification.UIProgressBarLoading = Picture(notification.UIParentProgressBar, "Loading").gameObject;
        Label(notification.UIProgressBarLoading, "Label", "Please wait...");
        notification.UIProgressBarPanel = Picture(notification.UIParentProgressBar, "Panel");
        // Each of the five levels ends up with exactly one Buttons object, from here or from
        // BuildPage.
        Make("Buttons", null).AddComponent<Buttons>();
    }

    // Level 0: the menu and the game.
    static void BuildGamePlay()
    {
        // Only level 0 builds the services; the other levels use the copies that live on.
        BuildServices();
        BuildPopup();

        GameObject stairs = Make("Stairs", null);
        StairManager stairManager = stairs.AddComponent<StairManager>();
        stairManager.stairPrefabs = new GameObject[] { stairBoxPrefab };
        // The first box is copied at once and kept inactive in the preload list; its first stair
        // is both the last active stair and GamePlay's first node, so StairManager, the ball and
        // GamePlay start on the same stair.
        GameObject firstBox = Object.Instantiate(stairBoxPrefab, stairs.transform);
        firstBox.SetActive(false);
        stairManager.preloadStairs.Add(firstBox);
        Stair firstStair = firstBox.GetComponent<StairBox>().stairs[0].GetComponent<Stair>();
        stairManager.lastActiveStair = firstStair;

        // With Stairs and the box at the origin, the ball starts at stair 0's node: (1, -0.5, 0) +
        // (0, 0.35, 0) = (1, -0.15, 0).
        GameObject ballObject = Make("Ball", null, firstStair.node.transform.position);
        Ball ball = ballObject.AddComponent<Ball>();
        ball.rb = ballObject.AddComponent<Rigidbody>();
        ball.rb.useGravity = false;
        ball.boxCollider = ballObject.AddComponent<BoxCollider>();
        ball.boxCollider.size = Vector3.one * 0.4f;
        ball.ballMeshParent = Make("BallMesh", ballObject);
        ball.meshRenderer = ball.ballMeshParent.AddComponent<MeshRenderer>();
        // Only layer 8, value 256: the stair bodies.
        ball.layerMask = 1 << STAIR_LAYER;

        GameObject rig = Make("CameraRig", null, firstStair.transform.position);
        CameraFollow follow = rig.AddComponent<CameraFollow>();
        follow.target = firstStair.transform;
        GameObject cameraObject = Make("Main Camera", rig, new Vector3(0f, -2f, -10f));
        // The MainCamera tag is what Camera.main looks for.
        cameraObject.tag = "MainCamera";
        follow.mainCam = cameraObject.AddComponent<Camera>();

        GameObject game = Make("Game", null);
        game.AddComponent<GamePlay>().currentNode = firstStair.node;
        game.AddComponent<Difficulty>();
        game.AddComponent<Stat>();
        Manage manage = game.AddComponent<Manage>();
        manage.rubyEffectsParent = Make("RubyEffects", null);
        manage.rubyEffectParticle = rubyEffectPrefab;
        ColorBank colorBank = game.AddComponent<ColorBank>();
        colorBank.stairFixedColor = new Color[100];
        for (int i = 0; i < colorBank.stairFixedColor.Length; i++)
            colorBank.stairFixedColor[i] = new Color(i / 100f, 1f - i / 100f, 0.5f);
        colorBank.stairMovementColor = new Color(1f, 1f, 1f);
        colorBank.glowColor = new Color(1f, 1f, 0.8f);

        GameObject canvas = Make("Canvas", null);
        Canvas uiCanvas = canvas.AddComponent<Canvas>();
        Background background = Make("Background", canvas).AddComponent<Background>();
        background.canvas = uiCanvas;
        background.backgrounds = new Sprite[5];
        for (int i = 0; i < 5; i++) background.backgrounds[i] = Blank("Background" + i);
        background.UIBackground1 = Picture(background.gameObject, "Background1");
        background.UIBackground2 = Picture(background.gameObject, "Background2");
        background.changingDuration = 1f;
        background.minTimeToChange = 10f;

        GameObject hud = Make("Hud", canvas);
        ScoreManager scores = hud.AddComponent<ScoreManager>();
        scores.UIGamePlayScore = Label(hud, "Score", "0");

        ContextMenu menu = Make("ContextMenu", canvas).AddComponent<ContextMenu>();
        menu.UICanvas = uiCanvas;
        menu.menu = Make("Menu", canvas);
        menu.logoP1 = Picture(menu.menu, "Logo1").gameObject;
        menu.logoP2 = Picture(menu.menu, "Logo2").gameObject;
        menu.play = Picture(Make("PlayHolder", menu.menu), "Play").gameObject;
        menu.gameOverScore = Make("GameOver", menu.menu);
        // The game-over labels start empty and are not printed until a script sets them.
        scores.UIGameOverScore = Label(menu.gameOverScore, "Score");
        scores.UIGameOverHighScore = Label(menu.gameOverScore, "Best");
        menu.hsHolder = Hidden("NewBest", menu.menu);
        Label(menu.hsHolder, "Label", "New best score!");
        menu.hsIcon = Picture(menu.hsHolder, "Icon").gameObject;
        menu.hsParticle = Hidden("BestParticles", menu.menu).AddComponent<CelebrationParticleSystem>();
        menu.UIRuby = Picture(menu.menu, "Ruby");
        menu.UIRubyBalance = Label(menu.menu, "Rubies");
        menu.UISound = Picture(menu.menu, "Sound");
        Label(Make("RemoveAd", menu.menu), "Label", "Remove ads");
        menu.tutorial = Hidden("Tutorial", canvas);
        Label(menu.tutorial, "Label", "Tap when the stair is under the ball");
        menu.tutorialHand = Hidden("Hand", menu.tutorial);
        Label(menu.tutorialHand, "Label", "Tap now!");

        // IncentiveService.Start shows unlockCharacter only when the balance is at least its
        // CHARACTER_PRICE of 100 rubies, the price this label names, and a character is still
        // available.
        IncentiveService incentives = Make("Incentives", canvas).AddComponent<IncentiveService>();
        incentives.fbOption = Hidden("FacebookOptions", incentives.gameObject);
        Label(incentives.fbOption, "Label", "Like, Share or Invite");
        incentives.unlockCharacter = Hidden("UnlockCharacter", incentives.gameObject);
        Label(incentives.unlockCharacter, "Label", "Unlock a character for 100 rubies");
    }

    static void BuildPurchase()
    {
        // Only the popup: the services come from level 0, which is loaded first.
        BuildPopup();
        GameObject canvas = Make("Canvas", null);
        GameObject star = Make("StarInfo", canvas);
        // These objects are reached only through their tags; no field here points to them.
        star.tag = "StarInfo";
        Make("Holder", star).AddComponent<Animator>();
        Label(star, "Balance").gameObject.tag = "Balance";
        Make("Items", canvas).tag = "UICharacterItemHolder";
        Label(Make("RemoveAd", canvas), "Label", "Remove ads");
        Label(Make("RestorePurchase", canvas), "Label", "Restore purchases");
    }

    static void BuildStat()
    {
        // Back button and title first, then the stat labels, empty until a script sets them.
        BuildPage("Stats");
        GameObject page = Make("Stat", null);
        StatPage stat = page.AddComponent<StatPage>();
        stat.UIBestScore = Label(page, "Best");
        stat.UIGamePlayed = Label(page, "GamesPlayed");
        stat.UITotalScore = Label(page, "TotalScore");
        stat.UIAvg = Label(page, "Average");
        stat.UITimeSpent = Label(page, "TimeSpent");
    }

    // A page with a title and its Back button.
    static void BuildPage(string title)
    {
        Make("Buttons", null).AddComponent<Buttons>();
        // Printed as Page/Title.
        Label(Make("Page", null), "Title", title);
    }
}
