using Mothership;
using UnityEngine;

public static partial class GameScenes
{
    // The garage's friends and squad panels (their layouts stand under the root, BuildGarage) and the squad
    // invite pop-up: each panel's tab shows and hides it (the panels start hidden; the squad panel hides
    // itself once injected), the buttons under a panel send their signal to it.
    static partial void BuildGarageSocial(GameObject root)
    {
        FriendLayout friends = root.GetComponentInChildren<FriendLayout>(true);
        SocialTab(root, friends.friendButton, friends.gameObject);
        friends.gameObject.SetActive(false);
        SocialButton(friends, friends._platoonOwnerSearchButton.gameObject, ButtonType.InviteUser);

        PlatoonLayout squad = root.GetComponentInChildren<PlatoonLayout>(true);
        SocialTab(root, squad.platoonButton, squad.gameObject);
        SocialButton(squad, squad._platoonOwnerSearchButton.gameObject, ButtonType.InviteUser);
        SocialButton(squad, squad._platoonMemberLeaveButton.gameObject, ButtonType.LeavePlatoon);

        Component popup = EngineHost.AddSceneObject(root, typeof(PlatoonInvitePopup));
        GameObject accept = new GameObject("Accept");
        accept.transform.parent = popup.transform;
        SocialButton(popup, accept, ButtonType.AcceptPlatoonInvite);
    }

    // A panel's tab stands beside the panel: turned on, it shows the panel, turned off, it hides it.
    static void SocialTab(GameObject root, UIToggle tab, GameObject panel)
    {
        tab.transform.parent = root.transform;
        EventDelegate.Add(tab.onChange, () => panel.SetActive(UIToggle.current.value));
    }

    // A button that sends the signal to the panel when clicked.
    static void SocialButton(Component panel, GameObject button, ButtonType signal)
    {
        UIGenericButtonBroadcaster broadcaster = button.AddComponent<UIGenericButtonBroadcaster>();
        broadcaster.listener = panel.transform;
        broadcaster.buttonType = signal;
    }
}
