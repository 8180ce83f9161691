/// <summary>
/// The answers of the cube list and friends requests, each written as one info transaction in
/// the player category: the cube names joined with the list separator, and the friend count.
/// </summary>
internal sealed partial class GameEventsBridge {
    private void OnCubeListLoaded(System.Collections.Generic.IList<string> cubes) {
        string[] names = new string[cubes.Count];
        cubes.CopyTo(names, 0);
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700066274), nameof(OnCubeListLoaded), string.Join(ResourceStrings.Lookup(-700103917), names));
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }

    private void OnFriendsLoaded(System.Collections.Generic.IList<PayloadEnvelope> friends) {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700066274), nameof(OnFriendsLoaded), friends.Count.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
}
