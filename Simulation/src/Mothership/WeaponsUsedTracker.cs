/*
 * Sends one analytics count per active weapon category while a world switch is pending. After
 * injection, one enumerator from HandleOnWorldIsSwitching is handed to the world switch
 * dispatcher, which drives it. Each category is reported by its name, together with the selection
 * read from UsageLog.
 */
namespace Mothership
{
    #region Using Directives

    using Svelto.DataStructures;
    using Svelto.IoC;
    using System.Collections;

    #endregion

    #region

    public sealed class WeaponsUsedTracker : IDependencyAware
    {
        #region IDependencyAware methods

        void IDependencyAware.OnDependenciesInjected()
        {
            WorldSwitchDispatcher.OnWorldIsSwitching.Add(HandleOnWorldIsSwitching());
        }

        #endregion

        #region Event handling

        /// <summary>
        /// The iterator body only runs when the enumerator is first advanced, so IsPendingSwitch is
        /// checked at switch time, not at injection. With no pending switch or no categories it
        /// ends without tracking anything.
        /// </summary>
        private IEnumerator HandleOnWorldIsSwitching()
        {
            if (WorldSwitcher.IsPendingSwitch())
            {
                var categories = WeaponService.GetActiveWeaponCategories();
                for (int index = 0; index < categories.Count; index++)
                {
                    WeaponCategory category = categories[index];
                    AnalyticsTracker.TrackNamedCount(category.ToString(), UsageLog.GetSelection());
                    // Yields after each category, so the reports are spread out one per step.
                    yield return null;
                }
            }
        }

        #endregion

        #region Dependency Injection

        [Inject]
        internal IDispatchWorldSwitching WorldSwitchDispatcher { private get; set; }

        [Inject]
        internal WeaponCountTracker WeaponService { private get; set; }

        [Inject]
        internal ISelectionSource UsageLog { private get; set; }
        #endregion

    }
    #endregion
}
