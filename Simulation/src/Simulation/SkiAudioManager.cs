/*
 * Drives a sliding sound for a machine with skis. Each physics step, while any ski is grounded, it
 * averages the machine's forward speed over recent steps and sends that as a pitch parameter. It
 * also plays a sound each time the skis start dragging. Sound events are posted against the
 * rigidbody's game object, and an extra child object is placed at its centre of mass.
 */
using System.Collections;
using System.Collections.Generic;
using Fabric;
using UnityEngine;

namespace Simulation
{
	public class SkiAudioManager
	{
	    private Rigidbody balloonRigidbody;
	    private Transform balloonTransform;
	    private GameObject balloonGameObject;
	    private GameObject skiAudioSourceGameObject;
	    private Queue<float> speedHistory = new Queue<float>(8);
	    private CubeSki[] skiArray;
	    private bool lastHasActiveSki;

	    public SkiAudioManager(Rigidbody balloonRB, CubeSki[] skis)
	    {
	        // With no skis the constructor leaves the rigidbody unset, which makes FixedUpdate
	        // return at once.
	        if (skis.Length == 0)
	            return;
	        
            this.skiArray = skis;
	        this.balloonRigidbody = balloonRB;
	        this.balloonTransform = this.balloonRigidbody.GetComponent<Transform>();
	        this.balloonGameObject = this.balloonRigidbody.gameObject;
	        
	        //create the object to attach to event
	        this.skiAudioSourceGameObject = new GameObject(StringConst.WINGAUDIO_OBJ);
	        Transform childTr = this.skiAudioSourceGameObject.GetComponent<Transform>();
            childTr.parent = this.balloonTransform;
            childTr.localPosition = this.balloonRigidbody.centerOfMass;

            EventManager.Instance.PostEvent(StringConst.WINGAUDIO_EVENT, EventAction.PlaySound, null, this.balloonGameObject);
	    }
        
	    public void FixedUpdate(float dt) 
	    {
            if(this.balloonRigidbody == null)
                return;
            
	        float speed = 0;
	        float smoothedSpeed;
	        bool skiActive, active;
	        
            // update forwards speed
	        skiActive = HasActiveSkiEffect();
	        if(skiActive)
	            speed = Mathf.Abs(Vector3.Dot(this.balloonRigidbody.velocity, balloonTransform.forward));

	        // Steps with no grounded ski add zero, so after the skis touch down the average ramps
	        // up over eight steps.
	        speedHistory.Enqueue(speed);
	        if(speedHistory.Count > 8)
	            speedHistory.Dequeue();

	        smoothedSpeed = 0;
	        if(skiActive)
	        {
	            float speedSum = 0;
                foreach (float f in speedHistory)
                {
                    speedSum += f;
                }
                // Average speed divided by ten and clamped, so an average of 5 gives pitch 0.5 and
                // 10 or more gives 1.
                smoothedSpeed = Mathf.Clamp01(speedSum / (this.speedHistory.Count*10));
            }

            // set the pitch
	        EventManager.Instance.SetParameter(StringConst.WINGAUDIO_EVENT, StringConst.WINGAUDIO_PITCH, smoothedSpeed, this.balloonGameObject);

	        // if there is a direction change, notify, but only if we're dragging
	        if(skiActive)
	        {
	            active = HasSkiActiveForDir();
	            // The last state is kept while no ski is grounded, so touching down while already
	            // dragging plays no new sound.
	            if(active != lastHasActiveSki)
	            {
	                if(active)
	                {
	                    EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155049), EventAction.PlaySound, null, this.balloonGameObject);
	                }

	                lastHasActiveSki = active;
	            }
	        }
	    }

	    private bool HasActiveSkiEffect()
	    {
	        for (int i = 0; i < skiArray.Length; i++)
	        {
	            if(skiArray[i].data.isOnGround)
                    return true;
	        }
	        return false;
	    }

	    private bool HasSkiActiveForDir()
	    {
	        for (int i = 0; i < skiArray.Length; i++)
	        {
	            if(skiArray[i].data.isDragging())
                    return true;
	        }
	        return false;
	    }
    }
}
