/*
 * Engine that sorts IRunOnWorldSwitching components into a fade-out list or a fade-in list by
 * their FadeIn flag, and runs a list in ascending priority. All callbacks at one priority execute
 * together, then the routine waits for the longest Duration among them before the next level. The
 * fade-out routine is created once, at construction, and added to OnWorldIsSwitching. A fresh
 * fade-in routine is started on the task runner each time OnWorldJustSwitched fires.
 */
using Svelto.ES.Legacy;
using Svelto.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal sealed class WorldSwitchRunner : IEngine
{
    readonly List<IRunOnWorldSwitching> fadeOutRunners;
    readonly List<IRunOnWorldSwitching> fadeInRunners;

    public WorldSwitchRunner(IDispatchWorldSwitching dispatchWorldSwitching)
    {
        fadeOutRunners = new List<IRunOnWorldSwitching>();
        fadeInRunners = new List<IRunOnWorldSwitching>();

        // The fadeIn argument, WorldSwitcher.IsWorldActive, is read here at construction. The list
        // itself is only read when the routine is iterated, so components added later are still
        // run.
        dispatchWorldSwitching.OnWorldIsSwitching.Add(Run(fadeOutRunners, WorldSwitcher.IsWorldActive));
        dispatchWorldSwitching.OnWorldJustSwitched += (b) => TaskRunner.Instance.Run(Run(fadeInRunners, b), true);
    }

    public System.Type[] AcceptedComponents()
    {
        return new[] { typeof(IRunOnWorldSwitching) };
    }

    public void Add(IComponent obj)
    {
        // The FadeIn flag at the time of Add decides the list. Remove checks the flag again, so it
        // must not change in between.
        if (!(obj as IRunOnWorldSwitching).FadeIn)
            fadeOutRunners.Add(obj as IRunOnWorldSwitching);
        else
            fadeInRunners.Add(obj as IRunOnWorldSwitching);
    }

    public void Remove(IComponent obj)
    {
        if (!(obj as IRunOnWorldSwitching).FadeIn)
            fadeOutRunners.Remove(obj as IRunOnWorldSwitching);
        else
            fadeInRunners.Remove(obj as IRunOnWorldSwitching);
    }

    IEnumerator Run(List<IRunOnWorldSwitching> list, bool fadeIn)
    {
        // With an empty list, both bounds stay 0, so one pass over priority 0 runs nothing and
        // does not wait.
        int minPriority = 0, maxPriority = 0;
        if (list.Count > 0)
            minPriority = maxPriority = list[0].Priority;

        foreach (var callback in list)
        {
            minPriority = Mathf.Min(callback.Priority, minPriority);
            maxPriority = Mathf.Max(callback.Priority, maxPriority);
        }


        int iteratePriority = minPriority;

        // Every integer between the lowest and highest priority is visited, gaps included. With
        // priorities 1 and 3, level 2 runs nothing and adds no wait.
        while (iteratePriority <= maxPriority)
        {
            float waitMaxDuration = 0f;
            foreach (var callback in list)
            {
                if (callback.Priority != iteratePriority) continue;

                waitMaxDuration = Mathf.Max(callback.Duration, waitMaxDuration);
                callback.Execute(fadeIn);
            }
            // For example, durations 0.5 and 1.2 at one level give a 1.2 second wait. A level
            // where every duration is 0 continues at once.
            if (waitMaxDuration > 0)
                yield return new WaitForSeconds(waitMaxDuration);

            iteratePriority++;
        }
    }
}
