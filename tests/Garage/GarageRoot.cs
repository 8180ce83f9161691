using System.Reflection;
using UnityEngine;

namespace Tests.Garage
{
    // The running garage as a test sees it: the objects its root built (the screens' state that no view
    // shows), and the player's keys and mouse buttons, each pressed for a frame and let go.
    static class GarageRoot
    {
        public static T Get<T>()
        {
            EditorContext context = Object.FindObjectOfType<EditorContext>();
            MainLevel root = (MainLevel)typeof(UnityContext<MainLevel>).GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
            return root.container.Build<T>();
        }

        /// <summary>
        /// Waits until the garage has opened the player's slot at its start: the slot's robot loaded and the
        /// keys let in.
        /// </summary>
        public static void WaitUntilOpen()
        {
            GarageController garage = Get<GarageController>();
            bool ready = false;
            garage.RunWhenReady(() => ready = true);
            Xunit.Assert.True(Frames.RunUntil(() => ready && !garage.HasOpenRequests(), 20), "the garage never opened its slot");
        }

        public static void Press(int action)
        {
            string name = ResourceStrings.Lookup(action);
            EngineHost.SetAxis(name, 1f);
            EngineHost.RunFrames(1);
            EngineHost.SetAxis(name, 0f);
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// A key or axis held at the value for the seconds given (a frame each deltaTime), let go and 0.1 s waited
        /// (the input reaches a move a frame or two later), as the player's hold, wait, release and wait lines.
        /// </summary>
        public static void Hold(int action, float value, float seconds)
        {
            string name = ResourceStrings.Lookup(action);
            EngineHost.SetAxis(name, value);
            EngineHost.RunFrames((int)System.Math.Round(seconds / Time.deltaTime));
            EngineHost.SetAxis(name, 0f);
            EngineHost.RunFrames((int)System.Math.Round(0.1f / Time.deltaTime));
        }

        /// <summary>
        /// In build mode: the cube selector's button of a cube the player owns (named as the stand-in's cube list names
        /// it) picked, the centre key bringing the robot under the crosshair (and the player's aim given, a nudge or a
        /// turn of the view another face) and the left button placing the cube on the face there.
        /// </summary>
        public static void PlaceOnTop(string cube, System.Action aim = null)
        {
            Select(cube);
            Press(-700111318);
            aim?.Invoke();
            Click(0);
        }

        /// <summary>
        /// In build mode: the cube selector's button of a cube the player owns (named as the stand-in's cube list names
        /// it) picked as the cube to place.
        /// </summary>
        public static void Select(string cube)
        {
            Press(-700118679);
            GameObject button = null;
            Xunit.Assert.True(Frames.RunUntil(() => (button = GameObject.Find(cube + "/buttonRoot")) != null, 5), "no button of the " + cube);
            UIStandIn.Click(button);
        }

        public static void Click(int button)
        {
            EngineHost.SetMouseButton(button, true);
            EngineHost.RunFrames(1);
            EngineHost.SetMouseButton(button, false);
            EngineHost.RunFrames(1);
        }
    }
}
