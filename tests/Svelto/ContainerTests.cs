using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using UnityEngine;
using Xunit;

namespace Tests.Svelto
{
    /// <summary>
    /// The container's rules, through game classes: [Inject] properties of the runtime type,
    /// OnDependenciesInjected after them, one instance per implementation, new injected commands,
    /// and the objects it builds told of the framework's end.
    /// </summary>
    public class ContainerTests
    {
        public ContainerTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void InjectFillsTheGameObjectsPropertiesAndThenTellsItsDependenciesAreIn()
        {
            var container = new ContextContainer(new Notifier());
            var factory = new GameObjectFactory(new Hierarchy());
            container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(factory);

            var screen = new GameObject("MultiplayerLoadingScreen");
            new GameObject("Slider").transform.parent = screen.transform;
            var selector = new GameObject("Selector").AddComponent<LoadingScreenSelector>();
            selector.loadingScreens = new[] { screen };

            // Injected as a MonoBehaviour, as the composition roots do with scene objects.
            container.Inject<MonoBehaviour>(selector);

            // OnDependenciesInjected used the injected factory to register the screen, so building
            // it by name clones it instead of loading a blank resource.
            GameObject built = factory.Build("MultiplayerLoadingScreen");
            Assert.NotSame(screen, built);
            Assert.Equal(1, built.transform.childCount);
        }

        [Fact]
        public void AnImplementationIsBuiltOnceForAllItsContracts()
        {
            var container = new ContextContainer(new Notifier());
            container.Bind<IWaitForFrameworkDestruction>().AsSingle<CountdownTimer2>();
            container.BindSelf<CountdownTimer2>();
            // A second binding of the same type does not fail.
            container.BindSelf<CountdownTimer2>();

            var timer = container.Build<CountdownTimer2>();

            Assert.Same(timer, container.Build<IWaitForFrameworkDestruction>());
            Assert.Same(timer, container.Build<CountdownTimer2>());
        }

        [Fact]
        public void BuildingAnUnboundTypeFails()
        {
            var container = new ContextContainer(new Notifier());

            Assert.Throws<Exception>(() => container.Build<CountdownTimer2>());
        }

        [Fact]
        public void TheCommandFactoryBuildsANewInjectedCommandEachTime()
        {
            var container = new ContextContainer(new Notifier());
            container.BindSelf<GameEventHub>();
            container.Bind<CommandFactory2>().AsSingle<CommandFactory>();
            int raised = 0;
            container.Build<GameEventHub>().AddSimpleListener(() => raised++);

            var commands = container.Build<CommandFactory2>();
            var first = commands.Build<PersistCommand>();
            var second = commands.Build<PersistCommand>();
            first.Execute();
            second.Execute();

            Assert.NotSame(first, second);
            Assert.Equal(2, raised);
        }

        [Fact]
        public void WhatTheContainerBuildsIsToldOfTheFrameworksEnd()
        {
            var notifier = new Notifier();
            var container = new ContextContainer(notifier);
            container.BindSelf<CountdownTimer2>();
            var ticks = new List<int>();
            var timer = container.Build<CountdownTimer2>();
            timer.AddTickListener(ticks.Add);
            timer.StartCountdown(100);

            notifier.NotifyFrameworkDeinitialized();

            // The timer's OnFrameworkDestroyed stops the countdown, which reports 0.
            Assert.Equal(0, ticks[ticks.Count - 1]);
        }

        internal sealed class Hierarchy : IUnityContextHierarchyChangedListener
        {
            public void OnMonobehaviourAdded(MonoBehaviour obj) { }
            public void OnMonobehaviourRemoved(MonoBehaviour obj) { }
        }

        internal sealed class Notifier : IContextNotifer
        {
            readonly List<IWaitForFrameworkInitialization> _initialization = new List<IWaitForFrameworkInitialization>();
            readonly List<IWaitForFrameworkDestruction> _destruction = new List<IWaitForFrameworkDestruction>();

            public void NotifyFrameworkInitialized() { foreach (var l in _initialization.ToArray()) l.OnFrameworkInitialized(); }
            public void NotifyFrameworkDeinitialized() { foreach (var l in _destruction.ToArray()) l.OnFrameworkDestroyed(); }
            public void AddFrameworkInitializationListener(IWaitForFrameworkInitialization item) { _initialization.Add(item); }
            public void AddFrameworkDestructionListener(IWaitForFrameworkDestruction item) { _destruction.Add(item); }
        }
    }
}
