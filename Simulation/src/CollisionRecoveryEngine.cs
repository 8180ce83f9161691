/*
 * Tracks which ships overlap each other and checks, a short delay after a ship is queued, whether
 * it has cleared every overlap. UpdateCollisionPair records pairs in both directions, and chunk
 * unloads erase a ship's entries. PhysicsTick takes queued ships one at a time. A ship that still
 * overlaps is hidden, an error is logged and shown, and one of its dirty cubes is removed. A ship
 * with no overlaps is moved to the verified collision layer and erased from the table.
 */
using System;
using System.Collections.Generic;
using Mothership;
using UnityEngine;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class CollisionRecoveryEngine : IDependencyAware, IPhysicallyTickable, ITickableBase
{
    /// <summary>
    /// The listener is registered here because ObjectRegistry exists only once injection is done.
    /// The target of any unloaded chunk loses all its collision entries, both as a key and as a
    /// partner.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        ObjectRegistry.AddChunkUnloadedListener(delegate (Byte3 b3, PlacementInfo placement)
        {
            RemoveCollisions(placement.GetTarget());
        });
    }

    #region Inject stuff

    [Inject]
    internal IWorldGrid ObjectRegistry { private get; set; }

    [Inject]
    internal ICubeWorldInteractions CubeRemover { private get; set; }

    [Inject]
    internal NodeShiftController Services { private get; set; }

    [Inject]
    internal CubeVisibilityService ObjectFreezer { private get; set; }

    #endregion

    /// <summary>
    /// Records playerTwo as a partner of playerOne only, creating the set on first use. The HashSet
    /// ignores a repeated pair, so registering the same collision twice leaves one entry.
    /// </summary>
    private void AddCollisions(GameObject playerOne, GameObject playerTwo)
    {
        int instanceID = playerOne.GetInstanceID();
        int instanceID2 = playerTwo.GetInstanceID();
        if (this.collidingShipsCollection.ContainsKey(instanceID))
        {
            this.collidingShipsCollection[instanceID].Add(instanceID2);
        }
        else
        {
            HashSet<int> value = new HashSet<int>
            {
                instanceID2
            };
            this.collidingShipsCollection[instanceID] = value;
        }
    }

    /// <summary>
    /// Deletes the ship's own entry, then strips its ID from every other ship's set. Sets emptied
    /// this way stay in the dictionary as empty entries, which HasShipCollisions treats as no
    /// collision because it tests the count.
    /// </summary>
    private void RemoveCollisions(GameObject ship)
    {
        int instanceID = ship.GetInstanceID();
        if (this.collidingShipsCollection.ContainsKey(instanceID))
        {
            this.collidingShipsCollection.Remove(instanceID);
        }
        foreach (KeyValuePair<int, HashSet<int>> keyValuePair in this.collidingShipsCollection)
        {
            if (keyValuePair.Value != null && keyValuePair.Value.Contains(instanceID))
            {
                keyValuePair.Value.Remove(instanceID);
            }
        }
    }

    /// <summary>
    /// Drops only one partner, and removes the victim's key once its set becomes empty. An unknown
    /// victim is ignored.
    /// </summary>
    private void RemoveCollisionVictimFromColliderDictionary(GameObject vitimShip, GameObject gameObjectToRemove)
    {
        int instanceID = vitimShip.GetInstanceID();
        int instanceID2 = gameObjectToRemove.GetInstanceID();
        if (this.collidingShipsCollection.ContainsKey(instanceID))
        {
            HashSet<int> hashSet = this.collidingShipsCollection[instanceID];
            hashSet.Remove(instanceID2);
            if (hashSet.Count == 0)
            {
                this.collidingShipsCollection.Remove(vitimShip.GetInstanceID());
            }
            else
            {
                this.collidingShipsCollection[instanceID] = hashSet;
            }
        }
    }

    /// <summary>
    /// Returns true while any partner is recorded, and hides the ship as a side effect. Otherwise a
    /// ship carrying a CubeCollisionCheckerComponent is moved to the verified layer and its entries
    /// are cleared. Unity's bool test fails for a missing or destroyed component, and such a ship
    /// just returns false.
    /// </summary>
    private bool HasShipCollisions(GameObject victimShip)
    {
        int instanceID = victimShip.GetInstanceID();
        if (this.collidingShipsCollection.ContainsKey(instanceID))
        {
            int count = this.collidingShipsCollection[instanceID].Count;
            if (count > 0)
            {
                this.ObjectFreezer.SetVisible(victimShip, false);
                return true;
            }
        }
        CubeCollisionCheckerComponent component = victimShip.GetComponent<CubeCollisionCheckerComponent>();
        if (component)
        {
            component.MoveToVerifiedCollisionLayer();
            this.RemoveCollisions(victimShip);
        }
        return false;
    }

    /// <summary>
    /// With register true the pair is added in both directions; with false each ship is removed
    /// from the other's set.
    /// </summary>
    public void UpdateCollisionPair(GameObject player1Ship, GameObject player2Ship, bool register)
    {
        if (register)
        {
            this.AddCollisions(player1Ship, player2Ship);
            this.AddCollisions(player2Ship, player1Ship);
            return;
        }
        this.RemoveCollisionVictimFromColliderDictionary(player1Ship, player2Ship);
        this.RemoveCollisionVictimFromColliderDictionary(player2Ship, player1Ship);
    }

    public void EnqueueObject(GameObject newPlayerGO)
    {
        this._playerCollisionCheckQueue.Enqueue(newPlayerGO);
    }

    /// <summary>
    /// A ship is dequeued only when none is under check and the counter is zero. Dequeuing a
    /// non-null ship sets the counter to 2 and returns. The next tick only zeroes the counter, and
    /// the tick after that runs the check. A null ship leaves the counter at zero, so the next tick
    /// dequeues again.
    /// </summary>
    public void PhysicsTick(float deltaTime)
    {
        int count = this._playerCollisionCheckQueue.Count;
        if (count > 0 && this._currentCheckPlayer == null && this._framesToSkip == 0)
        {
            this._currentCheckPlayer = this._playerCollisionCheckQueue.Dequeue();
            if (this._currentCheckPlayer != null)
            {
                this._framesToSkip = 2;
            }
            return;
        }
        else if (this._framesToSkip == 0 && this._currentCheckPlayer != null)
        {
			bool hasCollisions = HasShipCollisions(_currentCheckPlayer);
			if (hasCollisions)
			{
				RemoteLogger.LogError(ResourceStrings.Lookup(-700071743), ResourceStrings.Lookup(-700071895) + this._currentCheckPlayer.GetType().ToString(), null, null);
				Debug.Log(ResourceStrings.Lookup(-700071840) + this._currentCheckPlayer.GetType().ToString());
				ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700071869)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700071508))), null, true);
				// Only the first dirty cube whose chunk object is this ship is removed; then the
				// loop stops.
				HashSet<Cube> dirtyEntities = this.ObjectRegistry.GetDirtyEntities();
				foreach (Cube cube in dirtyEntities)
				{
					GameObject constructGameObject = ObjectRegistry.GetChunkObject(cube.gridPosition);
					if (constructGameObject == this._currentCheckPlayer)
					{
						this.CubeRemover.RemoveCube(cube);
						break;
					}
				}
			}
			// Cleared whether or not collisions remained, so a later tick can take the next queued
			// ship.
			this._currentCheckPlayer = null;
        }
        if (this._framesToSkip > 0)
        {
            this._framesToSkip = 0;
        }
    }

    private GameObject _currentCheckPlayer;

    private int _framesToSkip;

    /// <summary>
    /// Keyed by Unity instance ID; each value holds the instance IDs of the ships that the key ship
    /// overlaps.
    /// </summary>
    private readonly Dictionary<int, HashSet<int>> collidingShipsCollection = new Dictionary<int, HashSet<int>>();

    private readonly Queue<GameObject> _playerCollisionCheckQueue = new Queue<GameObject>();
}
