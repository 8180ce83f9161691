/*
 * Flashes a hit marker on the crosshair each time the injected controller reports a hit. The
 * object is activated and the shield or default sprite set is chosen by the immune flag. The panel
 * alpha then rises to 1 over 0.06 s and falls to 0 over 0.3 s, after which the object deactivates
 * again.
 */
using UnityEngine;
using Svelto.IoC;
using Holoville.HOTween;

public class HUDCrosshairCubeHit : MonoBehaviour
{
	public UIPanel _damagePanel;
	public GameObject defaultHitCrosshairSpritesParent;
	public GameObject shieldsHitCrosshairSpritesParent;
		
	private Sequence activeTween = null;
		
	[Inject]
	internal CrosshairController2 controller {
		private get;
		set;
	}
		
	private void Start ()
	{
		this.controller.AddAimChangedListener(HandleOnCubeHit);	
		this.gameObject.SetActive(false);
	}
		
	private void HandleOnCubeHit (bool hitImmuneCube)
	{		
		// While a flash runs, a new hit restarts the same sequence instead of building a second
		// one, and the sprite set chosen by the first hit stays until it ends.
		if ( this.activeTween == null)
		{		
			gameObject.SetActive (true);		
				
			if (hitImmuneCube)
			{				
				shieldsHitCrosshairSpritesParent.SetActive(true);
				defaultHitCrosshairSpritesParent.SetActive(false);
			}
			else
			{			
				shieldsHitCrosshairSpritesParent.SetActive(false);
				defaultHitCrosshairSpritesParent.SetActive(true);	
			}
						
			// Clearing activeTween on completion lets the next hit build a fresh sequence with a
			// fresh sprite choice.
			this.activeTween = new Sequence(new SequenceParms().OnComplete(delegate {
					gameObject.SetActive(false);
					activeTween = null;
				}));					
				
			float value = 1f;
			this.activeTween.Append(HOTween.To(this._damagePanel, 0.06f, new TweenParms().Prop("alpha", value).Ease(EaseType.EaseInSine)));
			value = 0f;
			this.activeTween.Append(HOTween.To(this._damagePanel, 0.3f, new TweenParms().Prop("alpha", value).Ease(EaseType.EaseOutSine)));
			this.activeTween.Play();
		}
		else
		{
			this.activeTween.Restart();
		}
	}

	private void OnDestroy()
	{
		// Unhooks the listener and kills any running sequence when the object goes away.
		this.controller.RemoveAimChangedListener(HandleOnCubeHit);
		if (this.activeTween != null)
		{
			this.activeTween.Kill();
		}
	}
}
