/*
 * On Awake, activates the GameObjects of exactly one ToggleInfo entry and deactivates those of
 * every other entry. If the build's A/B test name equals abTestName, the entry whose AbGroup
 * matches the build's group is shown. Otherwise entry 0 is shown. TestInfo is a separate data
 * holder with no logic.
 */
using System.Linq;
using UnityEngine;

namespace ABTesting
{
    public class ABTestGameObjectToggle: MonoBehaviour
    {
        public string abTestName;

        public ToggleInfo[] toggleInfos;

        void Awake()
        {
            // Entry 0 is the default shown when this object is not part of the running test.
            int activeIndex = 0;
            if (BuildInfo.GetAbTestName() == abTestName)
            {
                // Use the current test and group to select the object index to show.
                var activeTestGroup = BuildInfo.GetAbTestGroup();
                // First throws InvalidOperationException when no entry has the build's group, so
                // each group of the matching test needs an entry.
                activeIndex = System.Array.IndexOf(toggleInfos, toggleInfos.First(a => a.AbGroup == activeTestGroup));
            }
            // Hide all the other gameObjects.
            for (var i = 0; i < toggleInfos.Length; i++)
            {
                var active = i == activeIndex;
                foreach (var gameObjectToToggle in toggleInfos[i].TargetGameObjects)
                {
                    gameObjectToToggle.SetActive(active);
                }
            }
        }

        #region Nested type: ToggleInfo

        [System.Serializable]
        public struct ToggleInfo
        {
            public GameObject[] TargetGameObjects;
            public string AbGroup;
        }

        #endregion
    }

    public class TestInfo
    {
        public string ActiveTestName;
        public int TestGroup;
    }
}
