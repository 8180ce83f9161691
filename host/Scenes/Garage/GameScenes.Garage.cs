using System;
using Mothership;
using UnityEngine;

public static partial class GameScenes
{
    // The garage scene's objects that its start needs: the garage view, the paint tool, the robot shop's views,
    // the league screen, the platoon and friend layouts, the props, the character motor, the thumbnail camera,
    // the camera preview limits and the upload trigger; and the garage's base: the build grid, build mode's cube
    // selector, the display cube painter, the paint fill's progress, the loadout screen, the pause menu, the info
    // dialog and a one-time first-screen panel, each with its buttons (the battle-mode picker, the screen that
    // leaving build mode opens, is the shops' part). The screens start hidden (each view hides itself at its start).
    static partial void BuildGarage(GameObject root)
    {
        foreach (Type view in new[] { typeof(GarageView), typeof(PaintToolView), typeof(RobotShopMainView), typeof(LeagueScreen), typeof(RobotShopCommunityListView), typeof(PlatoonLayout), typeof(MothershipPropActivator), typeof(FriendLayout), typeof(Mothership.Garage.Thumbnail.ThumbnailCreator), typeof(CameraPreviewView), typeof(TriggerUploadView), typeof(GridSizeData), typeof(DisplayCubePainter), typeof(PaintFillProgressView) })
        {
            EngineHost.AddSceneObject(root, view);
        }
        // the crosshair's raycast; the main camera is the eyes of the player's character, which stands 3 units from
        // the bay's middle at the garage screen's orbit angle and looks at it (its look angles the orbit's pitch and
        // its yaw turned back), so that the view in build mode falls on the middle cell's top (the floor it stood on
        // is art, so its body takes no gravity); its input wrapper takes the character input, which its FPS input
        // controller hands to its motor
        GameObject character = new GameObject(nameof(CharacterMotorEx));
        character.transform.SetParent(root.transform, false);
        character.transform.position = new Vector3(6.74f, 1.7f, 6.74f);
        character.AddComponent<CharacterInputWrapper>();
        CharacterMotorEx motor = character.AddComponent<CharacterMotorEx>();
        motor.GetComponent<Rigidbody>().useGravity = false;
        motor.LookEulerian = new Vector3(30f, 225f, 0f);
        character.AddComponent<FPSInputControllerEx>();
        Camera.main.transform.SetParent(character.transform, false);
        EngineHost.AddSceneObject(root, typeof(CubeRaycaster));
        GarageView garage = root.GetComponentInChildren<GarageView>(true);
        // the bay button template tells the garage view its bay; the add-bay button and the dialog's confirm and cancel
        garage.garageSlotObject.AddComponent<GarageSlot>().buttonBroadcaster.listener = garage.transform;
        GarageButton(garage.addNewGarageSlotObject, garage.transform, ButtonType.Purchase);
        GarageButton(garage.confirmDialog.gameObject, garage.transform, ButtonType.Confirm);
        GarageButton(garage.confirmDialog.gameObject, garage.transform, ButtonType.Cancel);

        // build mode's cube selector, whose layout's button template makes a button for each owned cube of the category
        CubeSelector selector = (CubeSelector)EngineHost.AddSceneObject(root, typeof(CubeSelector));
        CubeSelectorLayout layout = (CubeSelectorLayout)EngineHost.AddSceneObject(selector.gameObject, typeof(CubeSelectorLayout));
        layout.cubeWidget.AddComponent<SelectorCubeButton>();

        // the loadout screen: a slot for each weapon category a robot may carry, its move and confirm buttons
        WeaponReorderView loadout = (WeaponReorderView)EngineHost.AddSceneObject(root, typeof(WeaponReorderView));
        loadout.buttons = new WeaponReorderButton[WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE];
        for (int i = 0; i < loadout.buttons.Length; i++)
        {
            loadout.buttons[i] = (WeaponReorderButton)EngineHost.AddSceneObject(loadout.gameObject, typeof(WeaponReorderButton));
        }
        foreach (ButtonType type in new[] { ButtonType.WeaponReorderMoveLeft, ButtonType.WeaponReorderMoveRight, ButtonType.Confirm })
        {
            GarageButton(loadout.gameObject, loadout.transform, type);
        }

        // the pause menu (the escape key at the garage's root screen): its panel per menu type, the quit button on
        // the panel it shows, and the quit confirmation with its confirm and cancel buttons
        PauseMenuWidgetSimulation pause = (PauseMenuWidgetSimulation)EngineHost.AddSceneObject(root, typeof(PauseMenuWidgetSimulation));
        pause.menuTypePanels = new GameObject[Enum.GetValues(typeof(PauseMenuWidgetSimulation.MenuType)).Length];
        for (int i = 0; i < pause.menuTypePanels.Length; i++)
        {
            pause.menuTypePanels[i] = new GameObject(((PauseMenuWidgetSimulation.MenuType)i).ToString());
            pause.menuTypePanels[i].transform.parent = pause.transform;
        }
        GarageButton(pause.menuTypePanels[(int)PauseMenuWidgetSimulation.MenuType.BattleMode], pause.transform, ButtonType.QuitGame);
        GarageButton(pause.confirmQuitDialog, pause.transform, ButtonType.Confirm);
        GarageButton(pause.confirmQuitDialog, pause.transform, ButtonType.Cancel);

        // the info dialog, its panel (with its OK and cancel buttons) hidden until a screen opens it
        GenericInfoDialogue info = (GenericInfoDialogue)EngineHost.AddSceneObject(root, typeof(GenericInfoDialogue));
        info.name = "infoDialog";
        info.okButton.transform.parent = info.graphicHolder.transform;
        info.cancelButton.transform.parent = info.graphicHolder.transform;
        info.graphicHolder.SetActive(false);

        // the first-screen panel, which its button hides for good
        UIFirstScreenViewWidget panel = (UIFirstScreenViewWidget)EngineHost.AddSceneObject(root, typeof(UIFirstScreenViewWidget));
        panel.saveCode = "GarageFirstScreen";
        GarageButton(panel.gameObject, panel.transform, ButtonType.HideAPanel);
    }

    // a button under the given object that tells the listener its type, named after it
    static void GarageButton(GameObject parent, Transform listener, ButtonType type)
    {
        UIGenericButtonBroadcaster button = (UIGenericButtonBroadcaster)EngineHost.AddSceneObject(parent, typeof(UIGenericButtonBroadcaster));
        button.name = type.ToString();
        button.listener = listener;
        button.buttonType = type;
    }
}
