/*
 * Orbits Camera.main around a target point using yaw, pitch and distance, and points it at that
 * point. After injection it subscribes to screen-close, position, placement and slot-change
 * events, and it drops the same handlers on framework destruction. While the Garage or RobotShop
 * screen is active, a repeating task turns the yaw every frame, and bounds events push the
 * distance out until a box fits the viewport. Every path ends in RefreshView, which clamps the
 * distance using raycasts and capsule limits before placing the camera. SetPreview must be called
 * before any path that reads preview.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.Tasks;

internal sealed class CameraOrbitController : IDependencyAware, IWaitForFrameworkDestruction
{
	/// <exclude/>
	public CameraPreviewView preview;
	
	/// <summary>
	/// Orbit radius from actualTarget. RefreshView clamps it to the closest and farthest values it
	/// computes from raycasts each time it runs.
	/// </summary>
	private float _distance = 8f;
	
	
	/// <summary>
	/// Degrees around world up, wrapped into the range 0 to 360 wherever it changes.
	/// </summary>
	private float _yaw = 45.0f;
	/// <summary>
	/// Degrees above the horizontal. RefreshView rotates by the negated pitch, so a positive value
	/// places the camera above the target.
	/// </summary>
	private float _pitch = 30.0f;
	
	private Vector3[] points;
	
	/// <summary>
	/// Point the camera orbits and looks at. setTarget treats a zero vector as not yet set.
	/// </summary>
	private Vector3 actualTarget = Vector3.zero;
	
	/// <summary>
	/// Last value given to setTarget. It becomes actualTarget when a bounds event reports two zero
	/// corners.
	/// </summary>
	Vector3 requestedTarget;
	ITaskRoutine mRepeatInterDraw;
	/// <summary>
	/// True only while Garage or RobotShop is active. Bounds events are ignored when it is false.
	/// </summary>
	private bool _shouldRepeat;
	
	[Svelto.IoC.Inject]
	internal GuiScreenManager GuiModel { private get; set; }
	[Svelto.IoC.Inject]
	internal CubeLoader BoundsProvider { private get; set; }
	[Svelto.IoC.Inject]
	internal ControllerBase ViewportEventSource { private get; set; }
	[Svelto.IoC.Inject]
	internal GarageController PlayerEventSource { private get; set; }
	[Svelto.IoC.Inject]
	internal IWorldGrid Input { private get; set; }
	
	void IDependencyAware.OnDependenciesInjected()
	{
		GuiModel.AddCloseListener(HandleOnScreenChanged);
		BoundsProvider.AddPositionListener(PinOnTartgetBounds);
		ViewportEventSource.AddPlacementListener(PinOnTartgetBounds);
		PlayerEventSource.AddSlotChangedListener(HandleOnLockChanged);
	}
	
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		GuiModel.RemoveCloseListener(HandleOnScreenChanged);
		BoundsProvider.RemovePositionListener(PinOnTartgetBounds);
		ViewportEventSource.RemovePlacementListener(PinOnTartgetBounds);
		PlayerEventSource.RemoveSlotChangedListener(HandleOnLockChanged);
	}
	
	private void HandleOnLockChanged(uint id)
	{
		// Resumes auto-rotation whatever screen is active.
		if(mRepeatInterDraw != null) mRepeatInterDraw.Resume();
		RefreshView();
	}
	
	private void HandleOnScreenChanged ()
	{
		// The task is created once, on the first entry into Garage or RobotShop. Later screen
		// changes only pause or resume it.
		if(mRepeatInterDraw != null)
		{
			if(GuiModel.GetActiveScreen() == GuiScreens.Garage || GuiModel.GetActiveScreen() == GuiScreens.RobotShop)
			{
				_shouldRepeat = true;
				mRepeatInterDraw.Resume();
			}
			else
			{
				_shouldRepeat = false;
				mRepeatInterDraw.Pause();
				Camera.main.transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			if(GuiModel.GetActiveScreen() == GuiScreens.Garage || GuiModel.GetActiveScreen() == GuiScreens.RobotShop)
			{
				_shouldRepeat = true;
				mRepeatInterDraw = TaskRunner.Instance.AllocateNewTask()
					.SetEnumeratorProvider(InterpRepeatDraw)
						;
				mRepeatInterDraw.Start (true);
			}
		}
	}
	
	void PinOnTartgetBounds (Vector3 bounds0, Vector3 bounds1)
	{
		if(_shouldRepeat)
		{
			// Two zero corners mean there is no box to fit, so the target returns to the requested
			// one without a refresh.
			if(bounds0 == Vector3.zero && bounds1 == Vector3.zero)
			{
				actualTarget = requestedTarget;
				return;
			}
			
			int i;
			// Eight corners of the axis-aligned box whose opposite corners are bounds0 and
			// bounds1.
			Vector3[] p = new Vector3[8];
			p[0] = bounds0;
			p[1] = bounds1;
			p[2] = new Vector3(p[0].x, p[0].y, p[1].z);
			p[3] = new Vector3(p[0].x, p[1].y, p[0].z);
			p[4] = new Vector3(p[1].x, p[0].y, p[0].z);
			p[5] = new Vector3(p[0].x, p[1].y, p[1].z);
			p[6] = new Vector3(p[1].x, p[0].y, p[1].z);
			p[7] = new Vector3(p[1].x, p[1].y, p[0].z);
			
			points = (Vector3[])p.Clone();
			
			Vector3[] projectedPoints = new Vector3[8];
			for(i = 0; i < projectedPoints.Length; i++)
			{
				projectedPoints[i] = Camera.main.WorldToViewportPoint(points[i]);
			}
			
			// As written, max gathers the smallest viewport value on each axis. min starts at zero
			// and gathers the largest, so it never drops below zero.
			Vector3 max = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 min = Vector3.zero;
			
			for(i = 0; i < projectedPoints.Length; i++)
			{
				if(projectedPoints[i].x < max.x) max.x =  projectedPoints[i].x;
				if(projectedPoints[i].y < max.y) max.y =  projectedPoints[i].y;
				if(projectedPoints[i].z < max.z) max.z =  projectedPoints[i].z;
				if(projectedPoints[i].x > min.x) min.x =  projectedPoints[i].x;
				if(projectedPoints[i].y > min.y) min.y =  projectedPoints[i].y;
				if(projectedPoints[i].z > min.z) min.z =  projectedPoints[i].z;
			}
			
			float res = getActualMinY();
			
			float result0 = 1f;
			float result1 = 1f;
			
			// When a coordinate lies outside 0 to 1, its overshoot becomes a scale factor. For
			// example, max.x -0.2 and max.y 0.3 give overshoots 0.2 and -0.7, centred values 0.7
			// and -0.2, and factors 1.4 and -0.4, so result0 is 1.4.
			if(max.x < 0f || max.x > 1f || max.y < 0f || max.y > 1f)
			{
				float xSign = 0f;
				float ySign = 0f;
				
				if(max.x < 0f) xSign = Mathf.Abs(max.x); else xSign = (max.x - 1f);
				if(max.y < 0f) ySign = Mathf.Abs(max.y); else ySign = (max.y - 1f);
				
				
				float xCentered = xSign + 0.5f;
				float yCentered = ySign + 0.5f;
				
				
				float xSignCorrected = xCentered/0.5f;
				float ySignCorrected = yCentered/0.5f;
				result0 = Mathf.Max(xSignCorrected, ySignCorrected);
			}
			
			if(min.x < 0f || min.x > 1f || min.y < 0f || min.y > 1f)
			{
				float xSign = 0f;
				float ySign = 0f;
				
				if(min.x < 0f) xSign = Mathf.Abs(min.x); else xSign = (min.x - 1f);
				if(min.y < 0f) ySign = Mathf.Abs(min.y); else ySign = (min.y - 1f);
				
				
				float xCentered = xSign + 0.5f;
				float yCentered = ySign + 0.5f;
				
				
				float xSignCorrected = xCentered/0.5f;
				float ySignCorrected = yCentered/0.5f;
				result1 = Mathf.Max(xSignCorrected, ySignCorrected);
			}
			
			
			
			
			
			// The larger factor wins, and the distance grows by depth times (factor - 1). With
			// result0 1.4 and max.z 5, the distance grows by 2. If no coordinate left the range,
			// both factors are 1 and nothing changes.
			if(result1 > result0)
			{
				float zMax = min.z;
				float normalZVal = min.z * result1;
				float difference =  normalZVal - zMax;
				
				_distance += difference;
			}
			else
			{
				float zMax = max.z;
				float normalZVal = max.z * result0;
				float difference =  normalZVal - zMax;
				
				_distance += difference;
			}
			
			// The distance cannot exceed the capsule-derived maximum from getActualMinY.
			if(_distance > res)
			{
				_distance = res;
			}
			
			RefreshView();
		}
	}
	
	public void setTarget (Vector3 target)
	{
		requestedTarget = target;
		// Only the first call with an unset target moves the camera target. Later calls just store
		// requestedTarget.
		if(actualTarget == Vector3.zero)
		{
			actualTarget = requestedTarget;
		}
		this.EnsureDistanceIsValid();
		RefreshView();
	}
	
	public void SetPreview (CameraPreviewView view)
	{
		preview = view;
		this.EnsureDistanceIsValid();
		RefreshView();
	}
	
	private void EnsureDistanceIsValid ()
	{
		if(_distance < preview.distanceMin)
		{
			// The distance is lifted a quarter of the way from distanceMin to the capsule radius.
			// For example, a minimum of 2 and a radius of 10 give 4.
			_distance = preview.distanceMin + (preview.GetCapsuleRadius() - preview.distanceMin)*0.25f;
		}
	}
	
	public void setDynamicAngles(Vector2 rotVector)
	{
		// Negative input moves pitch toward pitchMax and positive input toward pitchMin. The step
		// scales with the input size and MoveTowards never overshoots the limit.
		_pitch = Mathf.MoveTowards(_pitch, rotVector.y < 0f ? preview.pitchMax : preview.pitchMin, Mathf.Abs(rotVector.y) * Time.deltaTime * preview.rotationSpeed );
		
		_yaw += rotVector.x * Time.deltaTime * preview.rotationSpeed;
		while ( 360.0f < _yaw )
			_yaw -= 360.0f;
		while ( _yaw < 0.0f )
			_yaw += 360.0f;
		
		// Manual rotation stops auto-rotation until something resumes it.
		if(mRepeatInterDraw != null) mRepeatInterDraw.Pause();
		RefreshView();
	}
	
	public void setDynamicDistance(float rotVector)
	{
		float farthest = getActualMinY();
		
		if(mRepeatInterDraw != null) mRepeatInterDraw.Pause();
		// Negative input zooms out toward the capsule maximum, and any other input zooms in toward
		// the minimum distance.
		_distance = Mathf.MoveTowards(_distance, rotVector < 0f ? farthest : preview.GetDistanceMin(), Time.deltaTime * preview.zoomSpeed);
		
		
		
		RefreshView();
	}
	
	public void UpdateView()
	{
		RefreshView();
	}
	
	public void PauseAutoRotation()
	{
		if(mRepeatInterDraw != null) mRepeatInterDraw.Pause();
	}
	
	public void ResumeAutoRotation()
	{
		if(mRepeatInterDraw != null) mRepeatInterDraw.Resume();
	}
	
	private void RefreshView()
	{
		// Unit direction from the target toward the camera, built from pitch and then yaw.
		Vector3 from = Vector3.forward;
		
		from = Quaternion.AngleAxis(-_pitch, Vector3.right) * from;
		from = Quaternion.AngleAxis(_yaw, Vector3.up) * from;
		from.Normalize ();
		
		
		
		
		
		
		
		
		
		Debug.DrawLine(Camera.main.transform.position, Camera.main.transform.position + from * 10f, Color.green);
		
		RaycastHit hit;
		float farthest = getActualMinY();
		// A hit on layer 29 pulls the far limit in to the obstacle.
		if(Physics.Raycast(actualTarget, from, out hit, farthest, (1 << 29)))
			farthest = Mathf.Min(farthest, hit.distance);
		
		float closest = preview.GetDistanceMin();
		// The ray is cast back from the far point toward the target against layer 10. With
		// farthest 10 and a hit at 7, the surface is 3 from the target, so closest becomes at
		// least 3.5.
		if(Physics.Raycast(actualTarget+farthest*from, -from, out hit, farthest, (1 << 10)))
			closest = Mathf.Max(closest, 0.5f + farthest - hit.distance);
		
		
		
		
		_distance = Mathf.Max(closest, _distance);
		// The far limit is applied last, so it wins when closest exceeds farthest.
		_distance = Mathf.Min(farthest, _distance);
		
		Vector3 pos = _distance * from;
		
		
		
		
		Camera.main.transform.position = pos + actualTarget;
		Camera.main.transform.LookAt (actualTarget);
		
		
	}
	
	
	
	public void setActualTarget (Vector3 actual)
	{
		// Takes only x and z and keeps the current height. It does not refresh the view.
		actualTarget = new Vector3(actual.x, actualTarget.y, actual.z);
	}
	
	
	/// <summary>
	/// Endless loop that adds rotationSpeed degrees per second to yaw, refreshes, and yields once
	/// per step.
	/// </summary>
	IEnumerator InterpRepeatDraw()
	{
		while(true)
		{
			_yaw += Time.deltaTime * preview.rotationSpeed;
			while ( 360.0f < _yaw )
				_yaw -= 360.0f;
			while ( _yaw < 0.0f )
				_yaw += 360.0f;
			RefreshView();
			yield return null;
		}
	}
	
	
	
	/// <summary>
	/// Maximum orbit distance. The capsule height is first shortened by an upward hit on layer 0.
	/// When height is at least the radius, the result is radius divided by the cosine of pitch,
	/// capped at height; radius 6 at pitch 60 gives 12 before the cap. Otherwise the result falls
	/// linearly from the radius at pitchMin to the height at pitchMax.
	/// </summary>
	float getActualMinY()
	{
		float radius = preview.GetCapsuleRadius();
		
		float height = preview.GetCapsuleHeight();
		
		RaycastHit hit;
		if(Physics.Raycast(actualTarget, Vector3.up, out hit, height, (1 << 0)))
			height = Mathf.Min(height, hit.distance);
		
		float t;
		if(height >= radius)
			t = Mathf.Min(radius/Mathf.Cos(_pitch * Mathf.Deg2Rad), height);
		else
		{
			float topCircleRadius = radius - height;
			float m = topCircleRadius/(preview.pitchMax - preview.pitchMin);
			t = radius - (_pitch - preview.pitchMin) * m;
		}
		
		
		
		return t;
	}
}
