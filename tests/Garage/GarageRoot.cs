using System.Reflection;
using UnityEngine;

namespace Tests.Garage
{
    // The running garage as a job test sees it: the objects its root built (the screens' state that no view
    // shows), and the player's keys, each pressed for a frame and let go.
    static class GarageRoot
    {
        /// <summary>
        /// The views the garage's opening of a slot reaches: the thumbnail camera and the robot-upload trigger.
        /// </summary>
        public static readonly System.Type[] OpeningViews = { typeof(Mothership.Garage.Thumbnail.ThumbnailCreator), typeof(Mothership.TriggerUploadView) };

        public static System.Type[] With(params System.Type[] views)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(OpeningViews, views));
        }

        public static T Get<T>()
        {
            EditorContext context = Object.FindObjectOfType<EditorContext>();
            MainLevel root = (MainLevel)typeof(UnityContext<MainLevel>).GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
            return root.container.Build<T>();
        }

        /// <summary>
        /// The garage opens the player's slot: it loads the slot's robot and lets the keys in. Nothing in the
        /// garage's start does this yet (the garage part's open request), so a test that needs it opens the
        /// slot as the garage's other openers do.
        /// </summary>
        public static void Open()
        {
            GarageController garage = Get<GarageController>();
            bool opened = false;
            garage.RunWhenReady(() => { garage.SyncSlotToServer(); opened = true; });
            Xunit.Assert.True(Frames.RunUntil(() => opened && !garage.HasOpenRequests(), 20), "the garage never opened its slot");
        }

        public static void Press(int action)
        {
            string name = ResourceStrings.Lookup(action);
            EngineHost.SetAxis(name, 1f);
            EngineHost.RunFrames(1);
            EngineHost.SetAxis(name, 0f);
            EngineHost.RunFrames(1);
        }
    }
}
