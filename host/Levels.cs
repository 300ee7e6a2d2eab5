using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using UnityEngine.Events;

/// <summary>The three map levels with minigames: the station, the football camp and the winter garden.</summary>
public static partial class Scenes
{
    static BGCcCursorChangeLinear Path(string name, GameObject moved, float speed, params Vector3[] points)
    {
        GameObject path = Obj(name);
        path.AddComponent<BGCurve>().points = points;
        BGCcCursorChangeLinear cursor = path.AddComponent<BGCcCursorChangeLinear>();
        cursor.Speed = speed;
        cursor.OverflowControl = BGCcCursorChangeLinear.OverflowControlEnum.PingPong;
        cursor.target = moved.transform;
        return cursor;
    }

    /// <summary>Rubbish or a packet: won in the tagged trigger, then gone after its interval.</summary>
    static void DragTo(GameObject go, string correctTag, UnityAction onWin)
    {
        DragDrop drag = go.AddComponent<DragDrop>();
        Set(drag, "correctTag", correctTag);
        Set(drag, "destroyAfterInterval", true);
        drag._eventAfterWin.AddListener(onWin);
    }

    static void Station()
    {
        MainCamera();
        TrainStationManager station = Obj("TrainStationManager").AddComponent<TrainStationManager>();
        station.exit = Thing("Exit", -8, -6, 1, 1, "Exit").GetComponent<BoxCollider2D>();
        station.exit.enabled = false;
        Renderer(Obj("Background"), "background");
        Renderer(Obj("BG_train-station-front"), "trainStationFront");

        GameObject train = Obj("Train", 8, 4.5f);
        Renderer(train, "train");
        BGCcCursorChangeLinear cursor = Path("TrainPath", train, 0, new Vector3(-8, 4.5f), new Vector3(8, 4.5f));
        // The train stands at the end of its path.
        cursor.Distance = 16;

        GameObject bandeObject = Obj("MiniGameBandeManager");
        Audio(bandeObject, "bandage");
        MiniGameBandeManager bande = bandeObject.AddComponent<MiniGameBandeManager>();
        bande.dragHereObject = Thing("DragHere", -6, 3, 1.5f, 1.5f, trigger: true);
        bande.cursor = cursor;
        bande._eventAfterWin.AddListener(station.EventCompleted);
        GameObject bands = Obj("Bands");
        bande.bandsContainer = bands.transform;
        for (int i = 1; i <= 3; i++)
        {
            GameObject wound = Thing("Wound" + i, 2 * i - 4, -1, 1, 1, trigger: true);
            GameObject band = Thing("Band" + i, 2 * i - 4, 3, 1, 1, dragged: true, parent: bands);
            DragDropBandage bandage = band.AddComponent<DragDropBandage>();
            bandage.manager = bande;
            Set(bandage, "correctPositionObj", wound);
            bandage._eventAfterWin.AddListener(() => bande.bandaCompleta(band));
        }
        for (int i = 1; i <= 3; i++)
        {
            DragDropCross cross = Thing("Cross" + i, 1.5f * i - 8.5f, -4, 0.8f, 0.8f, dragged: true).AddComponent<DragDropCross>();
            cross.manager = bande;
            Set(cross, "correctPositionObj", bande.dragHereObject);
            cross._eventAfterWin.AddListener(cross.AssignCrossToBand);
            if (i == 1)
                cross._eventAfterWin.AddListener(bande.ActivateGameBande);
        }

        DragDrop suitcase = Thing("Suitcase", 5, -3, 1, 1, dragged: true).AddComponent<DragDrop>();
        Set(suitcase, "correctTag", "Rack");
        suitcase._eventAfterWin.AddListener(station.EventCompleted);
        Thing("Rack", 7, 3, 1.5f, 1.5f, "Rack", trigger: true);
        Set(Thing("Cans", 4, -3, 1, 1).AddComponent<StartingCansInteractable>(), "trainStationManagerReference", station);
        station.transitionPanel = TransitionPanel();
    }

    static PanAndZoom PanningCamera()
    {
        GameObject camera = MainCamera().gameObject;
        camera.AddComponent<Pan>();
        return camera.AddComponent<PanAndZoom>();
    }

    static void FootballCamp()
    {
        PanAndZoom panAndZoom = PanningCamera();

        GameObject managerObject = Obj("FootballManager");
        Audio(managerObject, "footballMusic", 60);
        Audio(managerObject, null, volume: 0);
        Audio(managerObject, "tap", volume: 0);
        FootballManager manager = managerObject.AddComponent<FootballManager>();
        OptionsUI(manager);
        manager.cameraFinalPosition = Point("CameraFinalPosition", 0, 0);
        manager.cat = Obj("Cat", 5, 3, active: false);
        Renderer(manager.cat, "cat");
        manager.phoneCabin = Thing("PhoneCabin", 7, -3, 1.5f, 3, "Phone");
        Audio(manager.phoneCabin, "phoneCabin");
        manager.phoneCabinOpenSprite = Sprite("phoneCabinOpen");
        manager.ballPosition_0 = Point("BallPosition0", -3, -3, 0);
        manager.ballPosition_1 = Point("BallPosition1", 0, -3, 0);
        manager.exit = Thing("Exit", -8, -4, 1, 1, "Exit").GetComponent<BoxCollider2D>();
        manager.exit.enabled = false;

        for (int i = 1; i <= 3; i++)
            DragTo(Thing("Rubbish" + i, 1.5f * i - 9, -1, 0.8f, 0.8f, dragged: true), "Bin", manager.RubbishAdded);
        Thing("Bin", -7, 3.5f, 2, 1.5f, "Bin", trigger: true);

        Thing("Ground", 0, -3.5f, 10, 0.5f);
        Thing("Goal", 0, 2, 18, 2, "Goal", trigger: true);
        GameObject goalkeeper = Thing("Goalkeeper", -1.5f, 0, 1, 1, "Goalkeeper");
        goalkeeper.AddComponent<Animator>();
        Box(Obj("DiveCollider", -1.5f, 0, goalkeeper, "Goalkeeper"), 3.4f, 1);
        GoalkeeperPath goalkeeperPath = Path("GoalkeeperPath", goalkeeper, 2, new Vector3(-1.5f, 0), new Vector3(1.5f, 0))
            .gameObject.AddComponent<GoalkeeperPath>();
        goalkeeperPath.goalkeeper = goalkeeper;
        // Ticked in the scene: nothing in code sets it.
        goalkeeperPath.isMinigameStarted = true;

        GameObject tutorial = Obj("BallTutorial");
        manager.ballTutorial = tutorial.AddComponent<BallTutorial>();
        manager.ballTutorial.goalkeeperPath = goalkeeperPath;
        manager.ballTutorial.hint = Hint("SwipeHint");
        manager.ballTutorial.enabled = false;

        // Placed so that the ball's local (0, -0.67), where it respawns, is the kick spot.
        GameObject ball = Obj("Ball", 0, -3, Obj("BallSpot", 0, -2.33f));
        ball.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        Renderer(ball, "ball");
        ball.AddComponent<CircleCollider2D>().enabled = false;
        ball.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BallSwipe swipe = ball.AddComponent<BallSwipe>();
        swipe.sounds = new[] { Audio(ball, "respawn"), Audio(ball, "kick"), Audio(ball, "goal", 2), Audio(ball, "hit", 0.5f) };
        swipe._minLength = 0.1f;
        swipe._maxDetectionTime = 1;
        swipe.goalkeeperPath = goalkeeperPath;
        swipe.goalkeeper = goalkeeper;
        swipe.panAndZoom = panAndZoom;
        swipe.fences = Renderer(Obj("Fences", 0, 3.5f), "fences", 0);
        swipe.interactionEvent.AddListener(manager.GoalDone);
        manager.ball = ball;

        manager.transitionPanel = TransitionPanel();
    }

    static void WinterGarden()
    {
        PanAndZoom panAndZoom = PanningCamera();

        GameObject managerObject = Obj("WinterGardenGameManager");
        Audio(managerObject, "winterGardenMusic", 60);
        Audio(managerObject, null, volume: 0);
        WinterGardenGameManager manager = managerObject.AddComponent<WinterGardenGameManager>();
        OptionsUI(manager);
        manager.cameraPainterPosition = Point("CameraPainterPosition", -5, 2);
        manager.cameraDefaultPosition = Point("CameraDefaultPosition", 0, 0);
        manager.cameraTransitionPosition = Point("CameraTransitionPosition", 3, 0);
        manager.cameraFinalPosition = Point("CameraFinalPosition", 6, 2);
        GameObject painter = Thing("Painter", -5, -1, 1, 2, "Painter");
        manager.painterAnimator = painter.AddComponent<Animator>();
        GameObject oldMan = Obj("OldMan", -3, -1);
        Renderer(oldMan, "oldMan");
        manager.oldManAnimator = oldMan.AddComponent<Animator>();
        manager.elevator = Thing("Elevator", 6, 2, 2, 3, "Elevator");
        manager.elevator.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        Audio(manager.elevator, "elevator", 3);
        manager.cat = Obj("Cat", 6, 0.5f, active: false);
        Renderer(manager.cat, "cat");
        manager.scratchManager = Thing("PaintingCover", -5, 3, 3, 2).AddComponent<ScratchManager>();
        manager.scratchManager.enabled = false;

        for (int i = 1; i <= 5; i++)
            DragTo(Thing("Packet" + i, 1.5f * i - 2.5f, -4, 0.8f, 0.8f, dragged: true), "Cart", manager.PacketAddedToCart);
        Thing("Cart", 7, -4, 2, 1.5f, "Cart", trigger: true);
        Thing("Exit", 8.5f, -1.5f, 1, 1, "Exit");

        GameObject corkBoard = Obj("CorkBoard", 0, 3);
        for (int i = 1; i <= 2; i++)
        {
            DragDropWinterGarden flier = Thing("Flier" + i, 2 * i - 3, 3.5f, 0.8f, 0.8f, dragged: true, parent: corkBoard).AddComponent<DragDropWinterGarden>();
            Set(flier, "correctTag", "FlierSpot");
            flier._eventAfterWin.AddListener(flier.Place);
            Thing("FlierSpot" + i, 2 * i - 3, 1.5f, 1, 1, "FlierSpot", trigger: true, parent: corkBoard);
        }
        corkBoard.AddComponent<returnCameraToNormal>()._eventAfterWin.AddListener(panAndZoom.BackToNormal);

        manager.transitionPanel = TransitionPanel();
    }
}
