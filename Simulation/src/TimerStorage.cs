/*
 * Stores weapon-stat values as plain fields plus four GameObject-keyed dictionaries, read and
 * written through the IWeaponStats getters and setters. The dictionary getters return the live
 * dictionaries, so changes made by callers show up here.
 */
using UnityEngine;
using System.Collections.Generic;
using Svelto.ES.Legacy;

internal sealed class TimerStorage : IWeaponStats, IComponent
{
	public TimerStorage()
	{
    }

    /// <summary>
    /// Before any setter runs, the getters return ammo count 2, max ammo 3, reserve 0, reload time
    /// 10, fire rate 10 and spread angle 0.
    /// </summary>
    public int GetAmmoCount() {
        return _maxShowUp;
    }

    public int GetMaxAmmo() {
        return _preferedNumberOfThreats;
    }

    public int GetReserveAmmo() {
        return _mistakesAllowed;
    }

    public float GetReloadTime() {
        return _prefereDistance;
    }

    public float GetFireRate() {
        return _respawnDistance;
    }

    public float GetSpreadAngle() {
        return _PrefereDistanceToTargetGroup;
    }

    public Dictionary<GameObject, float> GetDamageByTarget() {
        return _distances;
    }

    public Dictionary<GameObject, int> GetShotsByTarget() {
        return _IDs;
    }

    public Dictionary<GameObject, float> GetCooldownByTarget() {
        return _respawn;
    }

    public Dictionary<GameObject, float> GetSpreadByTarget() {
        return _bystanderSincePrefereed;
    }

    public void SetAmmoCount( int value ) {
        _maxShowUp = value;
    }

    public void SetMaxAmmo( int value ) {
        _mistakesAllowed = value;
    }

    public void SetReloadTime( float value ) {
        _prefereDistance = value;
    }

    public void SetFireRate( float value ) {
        _respawnDistance = value;
    }

    public void SetSpreadAngle( float value ) {
        _PrefereDistanceToTargetGroup = value;
    }

    public void AddTarget( GameObject key ) {
        // Removing a key that is not present does nothing. A null key throws
        // ArgumentNullException, as it does in every dictionary call here.
        _distances.Remove(key);
    }

    public void RemoveTarget( GameObject key ) {
        _IDs.Remove(key);
    }

    public void ClearTarget( GameObject key ) {
        _respawn.Remove(key);
    }

    public void ResetTarget( GameObject key ) {
        _bystanderSincePrefereed.Remove(key);
    }

    public void SetDamage( GameObject key, float value ) {
        // Dictionary.Add throws ArgumentException when the key already has a value, so each
        // per-target setter needs the key removed from that dictionary first.
        _distances.Add(key, value);
    }

    public void SetShots( GameObject key, int value ) {
        _IDs.Add(key, value);
    }

    public void SetCooldown( GameObject key, float value ) {
        _respawn.Add(key, value);
    }

    public void SetSpreadForTarget( GameObject key, float value ) {
        _bystanderSincePrefereed.Add(key, value);
    }
    
    private int _mistakesAllowed;
    private int _preferedNumberOfThreats = 3;
    private float _prefereDistance = 10.0f;
	private float _respawnDistance = 10.0f;
	private int _maxShowUp = 2;

    private float _PrefereDistanceToTargetGroup = 0;

    private Dictionary<GameObject, float> _distances = new Dictionary<GameObject, float>();
    private Dictionary<GameObject, int> _IDs = new Dictionary<GameObject, int>();
    private Dictionary<GameObject, float> _respawn = new Dictionary<GameObject, float>();
    private Dictionary<GameObject, float> _bystanderSincePrefereed = new Dictionary<GameObject, float>();
}
