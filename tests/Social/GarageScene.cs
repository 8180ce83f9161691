using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    // The garage scene as a log-in reaches it: the player logs in on the log-in scene, which loads the garage with
    // the objects the scene holds (Tests.Garage.GarageScene), whose context builds the garage root (MainLevel); the
    // social tests act through the scene's objects and that root's container. The game's service connections are
    // made once a program, under the name of the player then logged in: they are dropped first, so that the game
    // makes them again under this player's name, and so are the caller's roles the game keeps.
    static class GarageScene
    {
        public static MainLevel Enter(string user)
        {
            Tests.Garage.GarageLogIn.Start();
            CachedGameData.lastState = null;
            Tests.Garage.GarageLogIn.LogIn(user);
            return Root();
        }

        /// <summary>
        /// The root of the garage scene's context.
        /// </summary>
        public static MainLevel Root()
        {
            EditorContext context = UnityEngine.Object.FindObjectOfType<EditorContext>();
            return (MainLevel)typeof(UnityContext<MainLevel>).GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        }

        /// <summary>
        /// The scene's object of the type, shown or hidden.
        /// </summary>
        public static T Find<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentsInChildren<T>(true)[0];
        }

        /// <summary>
        /// The panel's button that sends the signal up the panel's chain when clicked, as the scene wires it.
        /// </summary>
        public static GameObject Button(Component panel, GameObject button, ButtonType signal)
        {
            UIGenericButtonBroadcaster broadcaster = button.AddComponent<UIGenericButtonBroadcaster>();
            broadcaster.listener = panel.transform;
            broadcaster.buttonType = signal;
            return button;
        }
    }
}
