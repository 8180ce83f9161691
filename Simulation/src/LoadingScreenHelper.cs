using System;
using System.Collections;
using PlayerEvriVex;
using UnityEngine;
using Svelto.Tasks;

internal sealed class LoadingScreenHelper
{
        /// <summary>
        /// Shows a simulated queue before running the action, but only when a server record enables
        /// it. Every path ends in calling the action, including a missing record, a non-positive
        /// wait and a load error.
        /// </summary>
        public static void LoadAndShowScreen(GameConnection connection, GenericLoadingScreen genericLoadingScreen, Action action)
    {
        connection.GetClient().BigDB.Load(ResourceStrings.Lookup(-700056215), ResourceStrings.Lookup(-700056250), delegate (DatabaseObject databaseObject)
        {
            if (databaseObject == null)
            {
                action();
                return;
            }
            // Base wait in seconds. Zero or below skips the queue entirely.
            var num = databaseObject.GetInt(ResourceStrings.Lookup(-700056202), 0);
            // Scales the remaining seconds into the displayed queue size, defaulting to 1.
            var countMultiplier = databaseObject.GetFloat(ResourceStrings.Lookup(-700056195), 1f);
            if (num <= 0)
            {
                action();
                return;
            }
            LoadCooldown(num, countMultiplier, connection, genericLoadingScreen, action);
        }, delegate (PlayerIOError value)
        {
            Debug.LogException(value.GetBaseException());
            action();
        });
    }

        /// <summary>
        /// Loads the per-user record that can exempt this player from the queue for a number of
        /// days.
        /// </summary>
        private static void LoadCooldown(int num, float countMultiplier, GameConnection connection, GenericLoadingScreen genericLoadingScreen, Action action)
    {
        connection.GetClient().BigDB.Load(ResourceStrings.Lookup(-700056242), connection.GetClient().ConnectUserId, delegate (DatabaseObject databaseObject)
        {
            try
            {
                if (databaseObject != null)
                {
                    var num2 = databaseObject.GetInt(ResourceStrings.Lookup(-700056301), 0);
                    var dateTime = databaseObject.GetDateTime(ResourceStrings.Lookup(-700056314), DateTime.UtcNow);
                    // The exemption lasts a whole number of days from the stored time. For
                    // example, 3 days from a stored time of noon ends at noon three days later.
                    var dateTime2 = dateTime + new TimeSpan(num2, 0, 0, 0);
                    // While still inside the exemption window the queue is skipped. Otherwise it
                    // is shown.
                    if (dateTime2 > DateTime.UtcNow)
                    {
                        action();
                    }
                    else
                    {
                        TaskRunner.Instance.Run(ShowQueueCountdown(num, countMultiplier, genericLoadingScreen, action), true);
                    }
                }
                else
                {
                    // No per-user record means no exemption, so the queue is shown.
                    TaskRunner.Instance.Run(ShowQueueCountdown(num, countMultiplier, genericLoadingScreen, action), true);
                }
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                action();
            }
        }, delegate (PlayerIOError value)
        {
            Debug.LogException(value.GetBaseException());
            action();
        });
    }

        /// <summary>
        /// Runs as a coroutine. The wait is randomised by about 20% either way, so a base of 10
        /// seconds becomes somewhere from 8 to 12, rounded up.
        /// </summary>
        private static IEnumerator ShowQueueCountdown(int secondsToWait, float countMultiplier, GenericLoadingScreen genericLoadingScreen, Action action)
    {
        var begin = DateTime.Now;
        try
        {
            genericLoadingScreen.label.gameObject.SetActive(false);
            genericLoadingScreen.queuePanel.gameObject.SetActive(true);
            secondsToWait = Mathf.CeilToInt(secondsToWait * UnityEngine.Random.Range(0.8f, 1.2f));
            begin = DateTime.Now + new TimeSpan(0, 0, secondsToWait);
        }
        catch (Exception exception)
        {
            Debug.LogException(exception);
            action();
        }
        // If setup threw, begin is still now, so the loop is skipped and the action runs a second
        // time at the end.
        var secondsLeftToUpdateCounter = (begin - DateTime.Now).TotalSeconds;
        var timeToEndQueue = 1f;
        while (DateTime.Now < begin)
        {
            try
            {
                secondsLeftToUpdateCounter = (begin - DateTime.Now).TotalSeconds;
                // The displayed count shrinks with the remaining time. For example, 30 seconds
                // left with a multiplier of 2 shows 60.
                var numberOfUsersToFakeInQueue = (float)(secondsLeftToUpdateCounter * countMultiplier);
                // Keeps the display at 1 or more while time remains.
                var numberOfUsersToDisplay = Mathf.Clamp(numberOfUsersToFakeInQueue, 1f, numberOfUsersToFakeInQueue);
                genericLoadingScreen.queueCount.text = Mathf.CeilToInt(numberOfUsersToDisplay).ToString(ResourceStrings.Lookup(-700113730));
                // Updates arrive at random intervals of 0.5 to 2 seconds so the countdown looks
                // irregular.
                timeToEndQueue = UnityEngine.Random.Range(0.5f, 2f);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                action();
            }
            yield return new WaitForSeconds(timeToEndQueue);
        }
        try
        {
            genericLoadingScreen.label.gameObject.SetActive(true);
            genericLoadingScreen.queuePanel.gameObject.SetActive(false);
        }
        catch (Exception exception)
        {
            Debug.LogException(exception);
            action();
        }
        // Reached even after an earlier catch has already called the action, so the action can run
        // more than once.
        action();
    }
}
