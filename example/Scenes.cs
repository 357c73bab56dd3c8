// The host's scenes and level prefabs, built in code as Unity would load them: every object and
// field that the scripts use, each button wired to its public handler. Art is a blank placeholder.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using ZenFulcrum.Track;

public static partial class Host
{
    /// <summary>
    /// if (parent) uses Unity's object truth test, so a null parent leaves the object at the
    /// scene's root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// A named object holding one new component of type T, returned so the caller can set its
    /// fields.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// The handler is added as a listener, so the onClick.Invoke in Host.Click calls it directly.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction click)
    {
        Button b = Add<Button>(name, parent);
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// A sprite with only a name, which is what Host.Show prints for an image.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    /// <summary>
    /// Each scene gets its own root object named Loader to hand to its script's loader field.
    /// </summary>
    static bl_SceneLoader Loader() => Add<bl_SceneLoader>("Loader");

    static void SplashScene()
    {
        Add<Image>("SplashArt").sprite = Art("splash");
        // The Splash script gets the loader; the splash art is only there to be shown.
        Add<Splash>("Splash").loader = Loader();
    }

    static void MainMenuScene()
    {
        GameObject menu = Obj("Menu");
        // The clip is named only so that Show can print which music the menu has.
        menu.AddComponent<AudioSource>().clip = new AudioClip { name = "menu music" };
        MainMenuBttn_Click m = menu.AddComponent<MainMenuBttn_Click>();
        m.loader = Loader();
        // Order matters: element 0 is the sound-on art, element 1 the sound-off art.
        m.soundBttnTexture = new[] { Art("sound on"), Art("sound off") };
        Btn("Play", menu, m.play);
        // The Sound button's own Image is handed to the script as soudnBttn, so a sprite set on it
        // shows on that button.
        m.soudnBttn = Btn("Sound", menu, m.soundOnOff).gameObject.AddComponent<Image>();
        Btn("Reset", menu, m.resetGame);
        Btn("MoreGames", menu, m.Moregames);
        m.warning_panel = Obj("ExitPanel", menu);
        Label("Question", m.warning_panel, "Quit the game?");
        Btn("Cancel", m.warning_panel, m.warning_cancel);
        Btn("Quit", m.warning_panel, m.Quit_app);
        // Hidden after building, so Show leaves out the exit panel and its buttons until something
        // activates it.
        m.warning_panel.SetActive(false);
    }

    static void VehicleselectScene()
    {
        GameObject room = Obj("Showroom");
        CarSelection c = room.AddComponent<CarSelection>();
        c.loader = Loader();
        c.TotalCoin = Label("Coins", room, "");
        c.Bow_Image = Add<Image>("Car", room);
        // Four car sprites, one per model; a single lock icon; and four spec bars in the order
        // speed, acceleration, handling, brakes.
        c.bow = new[] { Art("car 1"), Art("car 2"), Art("car 3"), Art("car 4") };
        c.lockIcon = new[] { Add<Image>("Lock", room) };
        c.lockIcon[0].sprite = Art("lock");
        c.specs = new[] { Add<Image>("SpeedBar", room), Add<Image>("AccelerationBar", room), Add<Image>("HandlingBar", room), Add<Image>("BrakesBar", room) };
        // CostText holds the Cost label's object, which sits inside Price, not the Price object
        // itself.
        c.CostText = new[] { Label("Cost", Obj("Price", room), "").gameObject };
        c.buy = Btn("Buy", room, c.Buy_bttn);
        // BuyText is the label that is a child of the Buy button.
        c.BuyText = new[] { Label("BuyText", c.buy.gameObject, "BUY").gameObject };
        c.equibttn = Btn("Equip", room, c.Equip);
        Label("EquipText", c.equibttn.gameObject, "EQUIP");
        Btn("Prev", room, c.left_bttn);
        Btn("Next", room, c.right_bttn);
        Btn("Drive", room, c.Drive_bttn);
        Btn("Back", room, c.Back_bttn);
        Btn("Store", room, c.storeBttn);
        c.storePanel = Obj("StorePanel", room);
        Label("StoreText", c.storePanel, "Coin packs");
        // The store panel likewise starts hidden.
        c.storePanel.SetActive(false);
    }

    static void LevelSelectionScene()
    {
        GameObject grid = Obj("LevelGrid");
        grid.AddComponent<AudioSource>().clip = new AudioClip { name = "grid music" };
        LevelSelection l = grid.AddComponent<LevelSelection>();
        l.loader = Loader();
        l.click = Add<AudioSource>("Click", grid);
        l.btnContainer = Add<Image>("Levels", grid);
        // Twenty level buttons, 1_Level to 20_Level, each with an empty Number label as its child.
        for (int i = 1; i <= 20; i++)
        {
            Button b = null;
            // b is declared inside the loop before the lambda, so each lambda sees its own button,
            // assigned by the time it is clicked, and passes that button as selectedObject as an
            // event trigger would.
            b = Btn(i + "_Level", l.btnContainer.gameObject, () => l.bttnDown(new BaseEventData { selectedObject = b.gameObject }));
            Add<Text>("Number", b.gameObject);
        }
        l.bttn = new[] { Btn("PrevPage", grid, l.left_bttn), Btn("NextPage", grid, l.right_bttn) };
        // PrevPage starts not interactable; NextPage starts interactable.
        l.bttn[0].interactable = false;
        Btn("Back", grid, l.LevelSelection_Back);
    }

    static void LevelScene()
    {
        // The manager's object also carries AD, the level's AudioSource and soundControll, which
        // finds that AudioSource on its own object.
        GameObject manager = Obj("GameManager");
        manager.AddComponent<AD>();
        manager.AddComponent<AudioSource>().clip = new AudioClip { name = "level sound" };
        manager.AddComponent<soundControll>();
        GameManager m = manager.AddComponent<GameManager>();
        m.loader = Loader();
        m.PosOfTrack = Obj("TrackPosition").transform;
        // Range(1, 20) gives levels 1 to 20, so level n's prefab is load[n - 1].
        m.load = Enumerable.Range(1, 20).Select(LevelPrefab).ToArray();
        GameObject hud = Obj("Hud"), controls = Obj("Controls"), failed = Obj("Failed"), timeUp = Obj("TimeUp"), complete = Obj("Complete"), paused = Obj("Paused");
        // Panel indices: 0 Hud, 1 Controls, 2 Failed, 3 TimeUp, 4 Complete, 5 Empty, 6 Paused;
        // Empty has no children.
        m.UI = new[] { hud, controls, failed, timeUp, complete, Obj("Empty"), paused };
        m.SpeedText = Label("Speed", hud, "");
        m.WarningText = Label("Warning", hud, "");
        m.ChangeTrackNotification = Label("Notice", hud, "");
        Btn("Pause", hud, m.Pause);
        m.speedbycontrol = Add<Slider>("Throttle", controls);
        // The throttle runs from 0 to 10, and Drive copies its value to every car's velocity.
        m.speedbycontrol.maxValue = 10;
        Slider change = Add<Slider>("TrackChangeSlider", controls);
        // The track-change slider runs from -1 to the Slider's default maximum of 1.
        change.minValue = -1;
        // On release it switches track first, then resets the slider.
        change.gameObject.AddComponent<PointerUp>().action = () => { m.SwitchTrack(); m.wipeSlider(); };
        GameObject box = Obj("Box", failed);
        Label("Title", box, "LEVEL FAILED");
        Label("Message", Obj("MessageBox", box), "");
        Label("Title", timeUp, "TIME UP");
        Label("Score", complete, "");
        Label("TimeScore", complete, "");
        Label("TotalCoins", complete, "");
        Btn("Next", complete, m.Next);
        Btn("Resume", paused, m.Resume);
        // Each end panel gets Retry, Menu and MoreGames; the failed panel's go inside its Box.
        // Retry loads Level again and Menu loads MainMenu.
        foreach (GameObject panel in new[] { box, timeUp, complete, paused })
        {
            Btn("Retry", panel, () => m.LoadScene("Level"));
            Btn("Menu", panel, () => m.LoadScene("MainMenu"));
            Btn("MoreGames", panel, m.MoreGames);
        }
        GameObject cam = Obj("Camera");
        cam.AddComponent<AutoCam>();
        // The LookatTarget starts disabled beside the AutoCam.
        cam.AddComponent<LookatTarget>().enabled = false;
        m.Tutorial = Add<Tutorial>("Tutorial");
        m.Tutorial.SpeedUp = Label("SpeedUpHint", m.Tutorial.gameObject, "Slide the throttle up to drive").gameObject;
        m.Tutorial.SlowDown = Label("SlowDownHint", m.Tutorial.gameObject, "A stop ahead: slow down and halt in it").gameObject;
        m.Tutorial.SpeedUp.SetActive(false);
        m.Tutorial.SlowDown.SetActive(false);
        // A root Text carrying the timer script, which writes the whole seconds left into it.
        Add<Text>("Timer").gameObject.AddComponent<timer>();
        Add<Drive>("Physics").throttle = m.speedbycontrol;
    }

    // Sections by name, side offset and minimum and maximum speed (0: none); BranchA and BranchB
    // run side by side from the Fork and meet again at FirstStop.
    static readonly (string name, float x, float min, float max)[] Sections =
    {
        ("Start", 0, 0, 0), ("Limit60", 0, 0, 60), ("Above20", 0, 20, 0), ("Between30And70", 0, 30, 70), ("Fork", 0, 0, 0),
        ("BranchA", -3, 0, 0), ("BranchB", 3, 0, 0), ("FirstStop", 0, 0, 0), ("Limit80", 0, 0, 80), ("End", 0, 0, 0),
    };
    /// <summary>
    /// Next[i] is the index of the section after section i: Fork (4) goes to BranchA (5), both
    /// branches go to FirstStop (7), and End (9) has no entry, so it gets no next section.
    /// </summary>
    static readonly int[] Next = { 1, 2, 3, 4, 5, 7, 7, 8, 9 };

    // A level prefab: children 0 Player, 1 Track, 2 ParkingAreas and 3 Station, as GameManager
    // takes them. Level 1 has one stop, at FirstStop; the others have a second at End.
    static GameObject LevelPrefab(int level)
    {
        GameObject root = Obj("Level" + level);
        // Taken out of the scene's roots at once, so the prefab itself is never run or found, only
        // copied.
        Engine.Asset(root);
        GameObject player = Obj("Player", root), track = Obj("Track", root), areas = Obj("ParkingAreas", root), station = Obj("Station", root);
        var s = new Track[Sections.Length];
        float z = 0;
        for (int i = 0; i < s.Length; i++)
        {
            s[i] = Add<Track>(Sections[i].name, track);
            // Every section is 20 + level long and the next starts where it ends along z; BranchA
            // does not advance z, so BranchB starts beside it. In level 1 (length 21) the Fork is
            // at z 84, both branches at 105 (x -3 and 3), FirstStop at 126 and End at 168.
            s[i].length = 20 + level;
            s[i].transform.position = new Vector3(Sections[i].x, 0, z);
            if (s[i].name != "BranchA") z += s[i].length;
            SpeedTracker limit = s[i].gameObject.AddComponent<SpeedTracker>();
            limit.Min_Cart_Speed = Sections[i].min;
            limit.Max_Cart_Speed = Sections[i].max;
            // Each section gets a SpeedTracker with its limits, 0 meaning none, switched off until
            // something enables it.
            limit.enabled = false;
        }
        for (int i = 0; i < Next.Length; i++)
        {
            s[i].NextTrack = s[Next[i]];
            // ??= keeps the first predecessor, so FirstStop's PrevTrack is BranchA (i = 5 comes
            // before i = 6), and the Fork's NextTrack starts as BranchA.
            s[Next[i]].PrevTrack ??= s[i];
        }
        // The switcher lists BranchA then BranchB, so TouchSwitch._Switch(0) sends the train onto
        // the branch at x -3 and _Switch(1) onto the one at x 3.
        s[4].gameObject.AddComponent<TrackSwitcher>().branches = new[] { s[5], s[6] };

        GameObject cart = Obj("Cart", player);
        // The Cart is child 0 of Player, tagged Player, with the collider that Host.Enter touches
        // triggers with and the TouchSwitch.
        cart.tag = "Player";
        cart.AddComponent<BoxCollider>();
        cart.AddComponent<TouchSwitch>();
        GameObject[] cars = { cart, Obj("Coach1", player), Obj("Coach2", player), Obj("Coach3", player) };
        foreach (GameObject car in cars)
        {
            car.AddComponent<Rigidbody>();
            // Each of the four cars gets a Rigidbody, which Drive sets moving, and a TrackCart
            // placed on Start.
            car.AddComponent<TrackCart>().CurrentTrack = s[0];
        }
        On_Vehicle models = Add<On_Vehicle>("On_Vehicle", player);
        // For each part, four objects, one per car model, named like Car2Coach1.
        GameObject[] Models(string part) => Enumerable.Range(1, 4).Select(n => Obj("Car" + n + part, models.gameObject)).ToArray();
        models.Engine = Models("Engine");
        models.Coach1 = Models("Coach1");
        models.Coach2 = Models("Coach2");
        models.Coach3 = Models("Coach3");

        // The passengers' exits are placed by the last stop: FirstStop in level 1, End in the
        // others.
        Track last = s[level == 1 ? 7 : 9];
        for (int n = 1; n <= (level == 1 ? 1 : 2); n++)
        {
            ParkingTrigger stop = Add<ParkingTrigger>("Stop" + n, areas);
            // Stop1 sits on FirstStop and Stop2 on End; each has a BoxCollider, a renderer and a
            // barrier whose Animator starts disabled.
            stop.transform.position = s[n == 1 ? 7 : 9].transform.position;
            stop.gameObject.AddComponent<BoxCollider>();
            stop.gameObject.AddComponent<MeshRenderer>();
            stop.barrier = Obj("Barrier", stop.gameObject);
            stop.barrier.AddComponent<Animator>().enabled = false;
        }

        PassengerAi ai = station.AddComponent<PassengerAi>();
        ai.people = new[] { new AudioClip { name = "cheer" }, new AudioClip { name = "shout" } };
        ai.virtualcam = Obj("PlatformView", station).transform;
        // Belts on the Cart and on Coach1, the two cars the passengers sit in.
        ai.cartbelt = new[] { Add<Animator>("Belt", cart), Add<Animator>("Belt", cars[1]) };
        ai.Human = new GameObject[4];
        ai.posIn = new GameObject[4];
        ai.posOut = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Two board at the start (station 0), two at the first stop (station 1).
            AIBehave p = Add<AIBehave>("Passenger" + (i + 1), station);
            p.stationnumber = i / 2;
            // Passengers stand 2 to the side of their station's section, at 0 or 1 along z:
            // Passenger3 (i = 2) is at FirstStop plus (2, 0, 0).
            p.transform.position = s[i < 2 ? 0 : 7].transform.position + new Vector3(2, 0, i % 2);
            p.gameObject.AddComponent<Animation>();
            p.gameObject.AddComponent<AudioSource>();
            ai.Human[i] = p.gameObject;
            // Passengers 1 and 2 sit in the Cart, 3 and 4 in Coach1, at x -0.5 or 0.5 and 0.5 up
            // from the car.
            ai.posIn[i] = Obj("Seat" + (i + 1), cars[i / 2]);
            ai.posIn[i].transform.position = cars[i / 2].transform.position + new Vector3(i % 2 - 0.5f, 0.5f, 0);
            ai.posIn[i].AddComponent<AudioSource>();
            ai.posOut[i] = Obj("Exit" + (i + 1), station);
            // Exit i + 1 sits 3 to the side of the last stop and i along z.
            ai.posOut[i].transform.position = last.transform.position + new Vector3(3, 0, i);
        }
        // A Marker under Station carrying ParkingActiveFirst and a BoxCollider.
        Add<ParkingActiveFirst>("Marker", station).gameObject.AddComponent<BoxCollider>();
        return root;
    }
}
