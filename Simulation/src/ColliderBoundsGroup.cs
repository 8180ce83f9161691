#pragma warning disable 109
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
		 
/// <summary>
/// A standalone root node that wraps the combined bounds of several models; it has no parent and
/// cannot attach or detach children.
/// </summary>
internal sealed class ColliderBoundsGroup : global::IHierarchyNode
{
    private UnityEngine.Bounds bounds;
    private bool hasBounds;
    private bool active;
    private global::System.Collections.Generic.List<global::PriorityEntry> children;
    private bool ready;
    private bool enabled;
    private float distance;
    private global::BoundsNode stateMachine;

    public ColliderBoundsGroup( global::ModelBoundsInfo[] infos )
    {
        SetReady( true );
		this.active = false;
		this.enabled = false;
		this.SetChildren( new global::System.Collections.Generic.List<global::PriorityEntry>() );
		for ( global::System.Int32 i = 0; i < infos.Length; i = i + 1 )
		{
		    global::ModelBoundsInfo info = infos[i];
		    // One active info is enough to enable the whole group.
		    if ( info.isActive )
		    {
		        this.enabled = true;
		    }

		    // Only infos that are not visible, not locked and not selected add to the bounds.
		    if (!info.isVisible && !info.isLocked && !info.isSelected )
		    {
		        // The first qualifying box seeds the bounds, because encapsulating into the
		        // default zero-size box at the origin would stretch it to include the origin.
		        if (!this.hasBounds )
		        {
		            this.hasBounds = true;
		            this.bounds = new UnityEngine.Bounds( info.bounds.center, info.bounds.size );
		        }
		        else
		        {
		            this.bounds.Encapsulate( info.bounds );
		        }

		    }

		}

		// With nothing qualifying, the group is always enabled and its bounds stay empty at the
		// origin.
		if (!this.hasBounds )
		{
		    this.enabled = true;
		}

		UnityEngine.Vector3 size = this.bounds.size;
		// The stored distance is really the box volume, for example 2×3×4 gives 24, and an empty
		// group gives 0.
		this.SetDistance( size.x * size.y * size.z );
    }

    public void SetActive( global::System.Boolean value )
    {
        this.active = value;
    }

    public global::System.Boolean IsActive()
    {
        return this.active;
    }

    public global::UnityEngine.Bounds GetBounds()
    {
        return this.bounds;
    }

    public global::System.Collections.Generic.List<global::PriorityEntry> GetChildren()
    {
        return this.children;
    }

    private void SetChildren( global::System.Collections.Generic.List<global::PriorityEntry> value )
    {

		this.children = value;
    }

    public global::System.Double GetWeight()
    {
        return 1.0d;
    }

    public void SetReady( global::System.Boolean value )
    {
		this.ready = value;
    }

    public global::System.Boolean IsReady()
    {
        return this.ready;
    }

    public global::System.Boolean IsDirty()
    {
        return true;
    }

    private void SetEnabled( global::System.Boolean value )
    {
		this.enabled = value;
    }

    public global::System.Boolean IsEnabled()
    {
        return this.enabled;
    }

    public global::IHierarchyNode GetParent()
    {
        return null;
    }

    public global::System.Single GetDistance()
    {
        return this.distance;
    }

    private void SetDistance( global::System.Single value )
    {
		this.distance = value;
    }

    public global::BoundsNode GetStateMachine()
    {
        return this.stateMachine;
    }

    public void SetStateMachine( global::BoundsNode value )
    {
		this.stateMachine = value;
    }

    public global::IHierarchyNode GetRoot()
    {
        return null;
    }

    public void Refresh()
    {
        // After Refresh the child list is null, so AddItem throws until a new list is set.
        this.SetChildren( null );
    }

    public void Finish()
    {
    }

    public global::BoundsNode Attach( global::IHierarchyNode node )
    {
        throw new Exception(global::ResourceStrings.Lookup(-700158890));
    }

    public void Detach( global::IHierarchyNode node )
    {
        throw new Exception(global::ResourceStrings.Lookup(-700158890));
    }

    public void AddItem( global::PriorityEntry entry )
    {
        this.GetChildren().Add( entry );
    }
}
