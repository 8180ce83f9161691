/*
 * Relays input components to a fixed set of input plugins and drives them each tick. Components of
 * type IInputComponent are registered with, or unregistered from, every plugin in constructor
 * order, and other components are ignored. Tick calls each plugin's Execute only while the
 * DriveOptions report IsEnabled, but registration goes on regardless.
 */
using System;
using System.Collections.Generic;

internal sealed class InputEngine : Svelto.ES.Legacy.IEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase {
    private readonly DriveOptions options;
    private List<IInputPlugin> plugins;

    public InputEngine(DriveOptions driveOptions, params IInputPlugin[] inputPlugins) {
        options = driveOptions;
        // The params array is copied into a list, so later changes to the caller's array don't
        // reach the engine.
        plugins = new List<IInputPlugin>(inputPlugins);
    }

    public Type[] AcceptedComponents() {
        return new Type[]
        {
            typeof(IInputComponent)
        };
    }

    public void Add(Svelto.ES.Legacy.IComponent component) {
        if (component is IInputComponent) {
            for (int i = 0; i < plugins.Count; i++) {
                IInputPlugin plugin = plugins[i];
                plugin.RegisterComponent(component as IInputComponent);
            }
        }
    }

    public void Remove(Svelto.ES.Legacy.IComponent component) {
        if (component is IInputComponent) {
            for (int i = 0; i < plugins.Count; i++) {
                IInputPlugin plugin = plugins[i];
                plugin.UnregisterComponent(component as IInputComponent);
            }
        }
    }

    public void Tick(float deltaTime) {
        if (options.IsEnabled) {
            for (int i = 0; i < plugins.Count; i++) {
                IInputPlugin plugin = plugins[i];
                plugin.Execute();
            }
        }
    }
}
