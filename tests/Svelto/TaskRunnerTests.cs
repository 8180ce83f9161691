using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

namespace Tests.Svelto
{
    /// <summary>
    /// The task runner on the engine's frames, through game tasks: a world switch waits for the
    /// tasks registered on it before it loads the level, and a game routine runs each frame until
    /// it is stopped.
    /// </summary>
    public class TaskRunnerTests
    {
        public TaskRunnerTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void AWorldSwitchRunsTheTasksRegisteredOnItBeforeTheLevelLoads()
        {
            var sender = new Sender();
            var container = new ContextContainer(new ContainerTests.Notifier());
            container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(new GameObjectFactory(new ContainerTests.Hierarchy()));
            container.Bind<NetworkSender>().AsSingle<NetworkSender>(sender);
            container.BindSelf<DriveOptions>();
            container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
            container.BindSelf<WorldSwitcher>();
            var order = new List<string>();
            var switcher = container.Build<WorldSwitcher>();
            sender.sent += e => order.Add(e + " in " + EngineHost.CurrentScene);
            switcher.OnWorldIsSwitching.onComplete += () => order.Add("switch tasks done");

            // The listener adds its unregister task to the world switch once injected.
            container.Inject(new WorldSwitchListener());
            switcher.StartSwitch(true);
            EngineHost.RunFrames(3);
            order.Add("now in " + EngineHost.CurrentScene);

            string garage = ResourceStrings.Lookup(-700061715);
            Assert.Equal(new[] { "ClientUnregistered in ", "switch tasks done", "now in " + garage }, order);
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
