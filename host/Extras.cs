using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The finale, the find-the-cat level and the photo exhibition.</summary>
public static partial class Scenes
{
    static void PiazzaToselli()
    {
        MainCamera().gameObject.AddComponent<Pan>();
        Final final = Obj("Final").AddComponent<Final>();
        final.ballPanel = Obj("BallPanel", active: false);
        final.statuePanel = Obj("StatuePanel", active: false);
        final.painterPanel = Obj("PainterPanel", active: false);
        final.catPanel = Obj("CatPanel", active: false);
        // Child order 0 right, 1 left, 2 center.
        final.statue = Obj("Statue", 0, 2.5f);
        foreach (var (name, x, y) in new[] { ("Right", 1f, 2.5f), ("Left", -1f, 2.5f), ("Center", 0f, 3f) })
            Obj(name, x, y, final.statue).AddComponent<SpriteRenderer>();
        Thing("Ball", -5, -2, 1, 1, "Ball");
        Thing("StatueTrigger", 0, 0, 2, 2, "FirstStatueTrigger");
        Thing("Painter", 5, -2, 1, 2, "Painter");
        Thing("Cat", 5, 2, 1.5f, 1, "Cat");
        final.transitionPanel = TransitionPanel();
    }

    static void FindCat()
    {
        Camera camera = MainCamera();
        camera.gameObject.AddComponent<PanAndZoom>();
        CameraShakeScript shake = camera.gameObject.AddComponent<CameraShakeScript>();
        shake.mainCamera = camera;
        shake.shakeTime = 0.5f;

        GameObject levelObject = Obj("LevelManager");
        Audio(levelObject, "findCatMusic", 60);
        LevelManager level = levelObject.AddComponent<LevelManager>();
        level._levelIndex = 0;
        level.amountOfInteractions = 3;
        level.photo = Sprite("FindCatPhoto");
        level.objectsToEnable = new[] { Obj("HiddenCat", -4.74f, 4.23f, active: false) };
        Renderer(level.objectsToEnable[0], "hiddenCat");

        GUIManager gui = Obj("GUIManager").AddComponent<GUIManager>();
        gui.canvas = Obj("Canvas").AddComponent<Canvas>();
        gui.optionsMenu = Obj("OptionsMenu");
        UIButton("CloseOptionsButton", gui.optionsMenu, gui.HideOptionsMenu);
        gui.levelGUI = Obj("LevelGUI");
        gui.backToMapButton = Obj("BackToMapButton", parent: gui.levelGUI);
        gui.levelCompletedGUI = Obj("LevelCompletedGUI");
        gui.levelCompletedGUI.AddComponent<CanvasGroup>();
        gui.photo = Obj("PhotoImage", parent: gui.levelCompletedGUI);
        gui.photo.AddComponent<Image>();
        UIButton("ConfirmButton", gui.levelCompletedGUI, gui.ConfirmLevelCompleted);
        gui.transitionFader = Obj("TransitionFader", active: false);
        gui.transitionFader.AddComponent<CanvasGroup>();
        gui.catAnimation = Obj("CatAnimation");
        UIButton("OptionsButton", null, gui.ShowOptionsMenu);

        for (int i = 1; i <= 3; i++)
        {
            DragDrop bush = Thing("Bush" + i, 4 * i - 8, -2, 1.5f, 1.5f, dragged: true).AddComponent<DragDrop>();
            Set(bush, "canMoveFreely", true);
            bush._eventAfterWin.AddListener(level.IncreaseInteractionCounter);
            if (i == 1)
                bush._eventAfterWin.AddListener(shake.ShakeIt);
        }
    }

    static void PhotoExhibition()
    {
        MainCamera();
        GameObject managerObject = Obj("ChoosePhotoManager");
        Audio(managerObject, "exhibition", 3);
        ChoosePhotoManager manager = managerObject.AddComponent<ChoosePhotoManager>();
        manager.chooseBackgroundPanel = Obj("ChooseBackgroundPanel");
        manager.choosePhotosPanel = Obj("ChoosePhotosPanel");
        manager.finalPanel = Obj("FinalPanel");
        manager.choosePhotosScrollbar = Obj("PhotosScrollbar", parent: manager.choosePhotosPanel).AddComponent<Scrollbar>();

        manager.locationButtons = Obj("LocationButtons", parent: manager.chooseBackgroundPanel).transform;
        for (int i = 0; i < 2; i++)
        {
            ChooseLocationButton location = Obj("Location" + i, parent: manager.locationButtons.gameObject).AddComponent<ChooseLocationButton>();
            location.locationId = i;
            location.choosePhotoManager = manager;
            location.gameObject.AddComponent<Button>().onClick.AddListener(location.ChooseBackground);
        }
        manager.photosButtons = Obj("PhotosButtons", parent: manager.choosePhotosPanel).transform;
        for (int i = 0; i < 6; i++)
        {
            GameObject photo = Obj("Photo" + i, parent: manager.photosButtons.gameObject);
            photo.AddComponent<Image>().sprite = Sprite("Photo" + i);
            ChoosePhotoButton choose = photo.AddComponent<ChoosePhotoButton>();
            choose.photoId = i;
            choose.choosePhotoManager = manager;
            choose.okIcon = Obj("Photo" + i + "OkIcon", parent: photo);
            photo.AddComponent<Button>().onClick.AddListener(choose.TogglePhoto);
        }
        UIButton("ConfirmPhotos", manager.choosePhotosPanel, manager.ConfirmPhotos);

        manager.backgroundsContainer = Obj("Backgrounds").transform;
        for (int i = 0; i < 2; i++)
        {
            GameObject background = Obj("Background" + i, parent: manager.backgroundsContainer.gameObject, active: false);
            GameObject slots = Obj("Slots", parent: background);
            foreach (int slot in Enumerable.Range(1, 3))
                Obj("Background" + i + "Photo" + slot, 2 * slot - 4, 0, Obj("Background" + i + "Slot" + slot, 2 * slot - 4, 0, slots))
                    .AddComponent<SpriteRenderer>();
        }

        UIButton("ShowFinal", null, manager.ShowFinal);
        UIButton("Continue", manager.finalPanel, manager.Continue);
        UIButton("Exit", null, manager.ExitGame);
    }
}
