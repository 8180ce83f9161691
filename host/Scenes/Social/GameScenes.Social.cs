using Mothership;
using UnityEngine;

public static partial class GameScenes
{
    // The garage's social screen (the social key opens it; it hides itself at its start) holds the friends and
    // squad panels (their layouts stand under the root, BuildGarage) and their tabs, one of which is on: a tab
    // shows its panel while on (the squad panel also hides itself once injected). The buttons under a panel send
    // their signal to it; each panel's player list has its row and menu. The squad invite pop-up stands beside
    // the screen.
    static partial void BuildGarageSocial(GameObject root)
    {
        BuildChatWidget(root);

        GameObject social = EngineHost.AddSceneObject(root, typeof(Social)).gameObject;

        FriendLayout friends = root.GetComponentInChildren<FriendLayout>(true);
        SocialTab(social, friends.friendButton, friends.gameObject);
        SocialButton(friends, friends._platoonOwnerSearchButton.gameObject, ButtonType.InviteUser);
        PlayerRows(friends._friendPlayerList);

        PlatoonLayout squad = root.GetComponentInChildren<PlatoonLayout>(true);
        SocialTab(social, squad.platoonButton, squad.gameObject);
        SocialButton(squad, squad._platoonOwnerSearchButton.gameObject, ButtonType.InviteUser);
        SocialButton(squad, squad._platoonMemberLeaveButton.gameObject, ButtonType.LeavePlatoon);
        PlayerRows(squad._platoonPlayerList);
        friends.friendButton.value = true;

        Component popup = EngineHost.AddSceneObject(root, typeof(PlatoonInvitePopup));
        GameObject accept = new GameObject("Accept");
        accept.transform.parent = popup.transform;
        SocialButton(popup, accept, ButtonType.AcceptPlatoonInvite);
    }

    // The chat widget: its input line, the lines it shows (the newest first) and its channel tabs (global, squad
    // and three friends).
    static void BuildChatWidget(GameObject root)
    {
        HUDChatWidget chat = (HUDChatWidget)EngineHost.AddSceneObject(root, typeof(HUDChatWidget));
        chat.serverText = new UILabel[ChatLines];
        for (int i = 0; i < ChatLines; i++)
        {
            chat.serverText[i] = (UILabel)EngineHost.AddSceneObject(chat.gameObject, typeof(UILabel));
        }
        chat.toggles = new System.Collections.Generic.List<UIToggle>();
        foreach (HUDChatWidget.ToggleType tab in System.Enum.GetValues(typeof(HUDChatWidget.ToggleType)))
        {
            chat.toggles.Add((UIToggle)EngineHost.AddSceneObject(chat.gameObject, typeof(UIToggle)));
        }
    }

    const int ChatLines = 10;

    // The social screen's tabs are one radio group.
    const int SocialTabs = 15;

    // A panel and its tab stand on the social screen: the tab shows the panel while on.
    static void SocialTab(GameObject social, UIToggle tab, GameObject panel)
    {
        panel.transform.parent = social.transform;
        tab.transform.parent = social.transform;
        tab.group = SocialTabs;
        panel.SetActive(false);
        EventDelegate.Add(tab.onChange, () => panel.SetActive(UIToggle.current.value));
    }

    // A player list's row and menu, as the list's prefab held them: the row (a button, the player's name on its
    // label) and the menu that a row's click opens, with its item (a button, its text on its label); each hidden.
    static void PlayerRows(PlayerPopupList list)
    {
        list.rowTemplate.gameObject.AddComponent<UILabel>();
        list.rowTemplate.gameObject.SetActive(false);
        list.menuItemTemplate.transform.SetParent(list.menu.transform, false);
        list.menuItemTemplate.gameObject.AddComponent<UILabel>();
        list.menuItemTemplate.gameObject.SetActive(false);
        list.menu.SetActive(false);
    }

    // A button that sends the signal to the panel when clicked.
    static void SocialButton(Component panel, GameObject button, ButtonType signal)
    {
        UIGenericButtonBroadcaster broadcaster = button.AddComponent<UIGenericButtonBroadcaster>();
        broadcaster.listener = panel.transform;
        broadcaster.buttonType = signal;
    }
}
