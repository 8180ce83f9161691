/*
 * Maintains one radar-type weapon stats component. A ping from the injected notifier records the
 * current time against the pinged object. Each tick, the spread angle decays toward zero, and both
 * target dictionaries are pruned of entries older than the reload time, with their objects
 * destroyed.
 */
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class RadarSensorComponentEngine : IDependencyAware, IEngine, ITickable, ITickableBase
{
  private IWeaponStats _radarSensor;
  /// <summary>
  /// A reused buffer, so expired keys can be collected during enumeration and removed afterward.
  /// </summary>
  private List<GameObject> _toDestroy = new List<GameObject>();

  void IDependencyAware.OnDependenciesInjected()
  {
    // Each ping stores Time.time as that object's cooldown stamp, which clean later compares with
    // the reload time.
    PingDetector.AddListener((Action<GameObject>) (ping => _radarSensor.SetCooldown(ping, Time.time)));
  }

  [Inject]
  private GameObjectPool GameObjectPool { get; set; }

  [Inject]
  private ProgressNotifier ProgressNotifier { get; set; }

  [Inject]
  private GameObjectNotifier PingDetector { get; set; }

  public Type[] AcceptedComponents()
  {
    return new Type[] { typeof (IWeaponStats) };
  }

  /// <summary>
  /// Only one component is held, so a later IWeaponStats replaces an earlier one.
  /// </summary>
  public void Add(IComponent component)
  {
    if (component is IWeaponStats)
      _radarSensor = component as IWeaponStats;
  }

  public void Remove(IComponent component)
  {
    // Any IWeaponStats removal clears the reference, which stops Tick.
    if (component is IWeaponStats)
      _radarSensor = null;
  }

  public void Tick(float deltaTime)
  {
    if (_radarSensor == null)
      return;
    // The angle drops by deltaTime per tick while it is positive, so it can finish slightly below
    // zero.
    if ((double) _radarSensor.GetSpreadAngle() > 0.0)
      _radarSensor.SetSpreadAngle(_radarSensor.GetSpreadAngle() - deltaTime);
    HandleGridBlips();
    HandleOtherBlips();
  }

  private void HandleOtherBlips()
  {
    Dictionary<GameObject, float> dictionary = _radarSensor.GetSpreadByTarget();
    clean(dictionary);
  }

  private void HandleGridBlips()
  {
    Dictionary<GameObject, float> gridRecordedBlips = _radarSensor.GetCooldownByTarget();
    clean(gridRecordedBlips);
  }

  private void clean(Dictionary<GameObject, float> blips)
  {
    if (blips.Count <= 0)
      return;
    float time = Time.time;
    using (Dictionary<GameObject, float>.Enumerator enumerator = blips.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        KeyValuePair<GameObject, float> current = enumerator.Current;
        // An entry expires when its age reaches the reload time. With a stamp of 10.0, a reload
        // time of 3 and a current time of 13.0, the entry is removed. Keys that are already null
        // or destroyed are skipped.
        if (current.Key != null && (double) time - (double) current.Value >= (double) _radarSensor.GetReloadTime())
          _toDestroy.Add(current.Key);
      }
    }
    if (_toDestroy.Count <= 0)
      return;
    // Removal waits until enumeration ends, because changing a Dictionary while enumerating it
    // throws InvalidOperationException.
    for (int index = 0; index < _toDestroy.Count; ++index)
    {
      GameObject gameObject = _toDestroy[index];
      blips.Remove(gameObject);
      UnityEngine.Object.Destroy((UnityEngine.Object) gameObject);
    }
    _toDestroy.Clear();
  }
}
