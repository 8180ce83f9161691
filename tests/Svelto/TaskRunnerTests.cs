using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC.Extensions.Context;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

namespace Tests.Svelto
{
    /// <summary>
    /// The task runner on the engine's frames, through game tasks: a world switch waits for the
    /// tasks registered on it, and a game routine runs each frame until it is stopped.
    /// </summary>
    public class TaskRunnerTests
    {
        public TaskRunnerTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void AWorldSwitchRunsItsRegisteredTasksBeforeGoingOn()
        {
            var switching = new Switching();
            var sender = new Sender();
            var container = new ContextContainer(new ContainerTests.Notifier());
            container.Bind<IDispatchWorldSwitching>().AsSingle<IDispatchWorldSwitching>(switching);
            container.Bind<NetworkSender>().AsSingle<NetworkSender>(sender);
            var order = new List<string>();
            sender.sent += e => order.Add(e.ToString());
            switching.OnWorldIsSwitching.onComplete += () => order.Add("switch tasks done");

            // The listener adds its unregister task to the world switch once injected.
            container.Inject(new WorldSwitchListener());
            Assert.Empty(order);

            TaskRunner.Instance.Run(Switch(switching, order), false);
            EngineHost.RunFrames(3);

            Assert.Equal(new[] { "ClientUnregistered", "switch tasks done", "level loads" }, order);
        }

        [Fact]
        public void AGameRoutineRunsEachFrameUntilItIsStopped()
        {
            var timer = new CountdownTimer2();
            var ticks = new List<int>();
            timer.AddTickListener(ticks.Add);

            // The routine's first step runs as it starts, the next ones on the frames.
            timer.StartCountdown(100);
            Assert.InRange(ticks[0], 99, 100);
            EngineHost.RunFrames(2);

            timer.StopCountdown();
            int count = ticks.Count;
            Assert.Equal(0, ticks[count - 1]);
            EngineHost.RunFrames(2);
            Assert.Equal(count, ticks.Count);

            timer.StartCountdown(50);
            Assert.InRange(ticks[count], 49, 50);
        }

        static IEnumerator Switch(IDispatchWorldSwitching switching, List<string> order)
        {
            yield return new WaitForSeconds(0.05f);
            yield return switching.OnWorldIsSwitching;
            order.Add("level loads");
        }

        sealed class Switching : IDispatchWorldSwitching
        {
            readonly ParallelTaskCollection _tasks = new ParallelTaskCollection();
            public event Action<bool> OnWorldJustSwitched { add { } remove { } }
            public ParallelTaskCollection OnWorldIsSwitching { get { return _tasks; } }
        }

        sealed class Sender : NetworkSender
        {
            public event Action<NetworkEvents.NetworkEvent> sent = delegate { };
            public void RegisterCommand(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1) { }
            public void RegisterCommand<T>(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1) where T : BinaryPayload2 { }
            public void SendEvent(NetworkEvents.NetworkEvent p0, BinaryPayload2 p1) { sent(p0); }
            public void SendData<T>(NetworkEvents.NetworkEvent p0, T p1, byte[] p2) { }
        }
    }
}
