using System;
using Svelto.Ticker;
using System.Runtime.CompilerServices;

/// <summary>
/// Relays enemy radar events to listeners. Each delegate starts as an empty lambda, so the Raise
/// methods never need a null check, even with no subscribers.
/// </summary>
internal sealed class CubeEnemyRadarNotifier : ITickable, ITickableBase
{
  private Action<int, CubeEnemyRadar> onEnemyAdded;
  private Action<int, bool, CubeEnemyRadar> onEnemyStateChanged;
  private Action<int, CubeEnemyRadar> onEnemyRemoved;
  private Action<int, CubeEnemyRadar> onEnemyUpdated;

  public CubeEnemyRadarNotifier()
  {
    this.onEnemyAdded = (playerId, targetRadar) => { };
    this.onEnemyStateChanged = (Action<int, bool, CubeEnemyRadar>) ((playerId, state, targetRadar) => { });
    this.onEnemyRemoved = (playerId, targetRadar) => { };
    this.onEnemyUpdated = (playerId, targetRadar) => { };
  }

  /// <summary>
  /// Add and remove lock on this instance, but the Raise methods do not lock. They invoke whichever
  /// delegate chain is current when they read it.
  /// </summary>
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddEnemyAddedListener(Action<int, CubeEnemyRadar> a)
  {
    this.onEnemyAdded = this.onEnemyAdded + a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveEnemyAddedListener(Action<int, CubeEnemyRadar> a)
  {
    this.onEnemyAdded = this.onEnemyAdded - a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddEnemyStateListener(Action<int, bool, CubeEnemyRadar> a)
  {
    this.onEnemyStateChanged = this.onEnemyStateChanged + a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveEnemyStateListener(Action<int, bool, CubeEnemyRadar> a)
  {
    this.onEnemyStateChanged = this.onEnemyStateChanged - a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddEnemyRemovedListener(Action<int, CubeEnemyRadar> a)
  {
    this.onEnemyRemoved = this.onEnemyRemoved + a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveEnemyRemovedListener(Action<int, CubeEnemyRadar> a)
  {
    this.onEnemyRemoved = this.onEnemyRemoved - a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddEnemyUpdatedListener(Action<int, CubeEnemyRadar> a)
  {
    this.onEnemyUpdated = this.onEnemyUpdated + a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveEnemyUpdatedListener(Action<int, CubeEnemyRadar> a)
  {
    this.onEnemyUpdated = this.onEnemyUpdated - a;
  }

  /// <summary>
  /// Listeners run synchronously on the caller's thread, in subscription order. An exception from
  /// one listener stops the rest of the chain.
  /// </summary>
  public void RaiseEnemyAdded(int playerId, CubeEnemyRadar targetRadar)
  {
    this.onEnemyAdded(playerId, targetRadar);
  }

  public void RaiseEnemyStateChanged(int playerId, bool state, CubeEnemyRadar targetRadar)
  {
    this.onEnemyStateChanged(playerId, state, targetRadar);
  }

  public void RaiseEnemyRemoved(int playerId, CubeEnemyRadar targetRadar)
  {
    this.onEnemyRemoved(playerId, targetRadar);
  }

  public void RaiseEnemyUpdated(int playerId, CubeEnemyRadar targetRadar)
  {
    this.onEnemyUpdated(playerId, targetRadar);
  }

  /// <summary>
  /// Tick does nothing; events fire only through the Raise methods.
  /// </summary>
  public void Tick(float deltaSec)
  {
  }
}
