/*
 * Returns its projectile to the pool whenever the object is disabled. It uses the numeric id if
 * one was set, and the pool name otherwise.
 */
#region

using Simulation;
using UnityEngine;

#endregion

public class NanoProjectileAutoRecycleBehaviour : MonoBehaviour
{
	private NanoProjectileObjectPool          _pool;
	private int                               _id = -1;
	private string                            _poolName;
	private NanoProjectileMonoBehaviour       _projectileMonoBehaviour;
	
	public void SetPool( NanoProjectileObjectPool p )
	{
		SetPool( p, -1 );
	}
	
	public void SetPool( NanoProjectileObjectPool p, int i )
	{
		_pool = p;
		_id = i;
	}
	
	/// <summary>
	/// Leaves _id as it is, so a numeric id set earlier still takes precedence over this name.
	/// SetPool(p) resets the id to -1 so the name is used.
	/// </summary>
	public void SetPool( NanoProjectileObjectPool p, string s )
	{
		_pool = p;
		_poolName = s;
	}
	
	public void SetScript( NanoProjectileMonoBehaviour proj )
	{
		_projectileMonoBehaviour = proj;
	}
	
	private void OnDisable()
	{
		if ( _id != -1 )
		{
			_pool.Recycle( _projectileMonoBehaviour, _id );
		}
		else
		{
			_pool.Recycle( _projectileMonoBehaviour, _poolName );
		}
	}
}
