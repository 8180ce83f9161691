/*
 * Drives the community popup from the pointer every frame. Update raycasts the UI layer. Only when
 * the hovered collider changes does it check for a community item inside communityContainer, fill
 * the item view and set a fade target. While in COMMUNITY, PositionPopup keeps panel and arrow
 * beside the pointer, and UpdateAlphaTarget runs every frame so a fade-out finishes after the
 * state returns to IDLE.
 */
namespace Mothership
{
	public sealed class RobotShopPopUpTrigger : UnityEngine.MonoBehaviour
	{
		public UIPanel communityContentPanel;
		public UIWidget communityContentSize;
		public UIPanel communityArrowPanel;
		public UIWidget communityArrowSize;
		public UISprite communityBody;
		public UISprite communityArrowBody;
		public float panelSideOffset = 50f;
		public RobotShopPopUpCommunityItemView communityItemView;
		public UIPanel communityContainer;

		private enum SelectionState
		{
			IDLE,
			COMMUNITY
		}

		SelectionState _selectionState;
		/// <summary>
		/// Fade goal shared by the content and arrow panels; IsFading stays true until
		/// UpdateAlphaTarget settles on TargetAlpha.
		/// </summary>
		private sealed class PopupTween
		{
			public float TargetAlpha;
			public bool IsFading;

			public void SetTarget(float val)
			{
				TargetAlpha = val;
				IsFading = true;
			}
		}
		PopupTween _communityPopupTween = new PopupTween();
		UnityEngine.Camera _uiCam;
		/// <summary>
		/// Collider hit on the previous frame, or null; the selection logic reruns only when the
		/// current hit differs from it.
		/// </summary>
		UnityEngine.GameObject _prevItem;
		UnityEngine.LayerMask _layerMask;

		void Start()
		{
			_uiCam = UICamera.mainCamera;
			// Both panels stay active from here on at alpha 0, so showing and hiding is done
			// purely through alpha.
			communityContentPanel.alpha = communityArrowPanel.alpha = 0f;
			communityContentPanel.gameObject.SetActive(true);
			communityArrowPanel.gameObject.SetActive(true);
			_layerMask = 1 << UnityEngine.LayerMask.NameToLayer("UI");
		}

		void Update()
		{
			UnityEngine.Vector3 mouseUIPos = _uiCam.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
			UnityEngine.Ray mousePos = _uiCam.ScreenPointToRay(UnityEngine.Input.mousePosition);
			// The origin is pulled 10 units back along z before the 100-unit cast, so colliders
			// just behind the ray's starting point are still hit.
			mousePos.origin += UnityEngine.Vector3.back * 10f;
			UnityEngine.GameObject current = null;
			UnityEngine.RaycastHit hit;
			if(UnityEngine.Physics.Raycast(mousePos, out hit, 100f, _layerMask))
			{
				current = hit.collider.gameObject;
			}
			if(current != _prevItem)
			{
				// Despite its name, this holds the new state: COMMUNITY only for a community item
				// inside communityContainer's visible area.
				SelectionState prevState = SelectionState.IDLE;
				if(current != null)
				{
					var communityItemView = current.GetComponent<RobotShopCommunityItemView>();
					if(communityItemView != null && ValidateVisibility(communityContainer, mouseUIPos))
					{
						prevState = SelectionState.COMMUNITY;
						this.communityItemView.Setup(communityItemView.crfItemData);
					}
				}
				if(prevState != _selectionState)
				{
					// Leaving COMMUNITY fades to 0 and entering fades to 1.
					if(_selectionState == SelectionState.COMMUNITY)
					{
						_communityPopupTween.SetTarget(0f);
					}
					if(prevState == SelectionState.COMMUNITY)
					{
						_communityPopupTween.SetTarget(1f);
					}
					_selectionState = prevState;
				}
				_prevItem = current;
			}

			if(_selectionState == SelectionState.COMMUNITY)
			{
				PositionPopup(communityContentPanel, communityArrowPanel, communityContentSize, communityArrowSize, communityBody, communityArrowBody);
			}
			UpdateAlphaTarget(communityContentPanel, communityArrowPanel, _communityPopupTween);
		}

		bool ValidateVisibility(UIPanel inspectedPanel, UnityEngine.Vector3 mousePos)
		{
			return inspectedPanel.IsVisible(mousePos);
		}

		void UpdateAlphaTarget(UIPanel panel, UIPanel arrow, PopupTween tween)
		{
			if(tween.IsFading)
			{
				var prevValue = panel.alpha;
				// Alpha moves 3 units per second. At 60 fps each step is about 0.05, so a full
				// fade takes 20 frames. The next frame changes nothing, which ends fading and
				// snaps alpha to the target.
				var newValue = UnityEngine.Mathf.MoveTowards(prevValue, tween.TargetAlpha, UnityEngine.Time.deltaTime * 3f);
				panel.alpha = arrow.alpha = newValue;
				tween.IsFading = UnityEngine.Mathf.Abs(newValue - prevValue) > 0.01f;
				if(!tween.IsFading)
				{
					panel.alpha = arrow.alpha = tween.TargetAlpha;
				}
			}
		}

		void PositionPopup(UIPanel panel, UIPanel arrow, UIWidget size, UIWidget arrowSize, UISprite body, UISprite arrowBody)
		{
			// Pointer offset from the screen centre in pixels, keeping the arrow's own z. For
			// example, on a 1920×1080 screen a pointer at (400, 800) gives (-560, 260),
			// upper-left.
			var mousePos = new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x - UnityEngine.Screen.width / 2, UnityEngine.Input.mousePosition.y - UnityEngine.Screen.height / 2, arrow.transform.localPosition.z);
			var xPosIsLeft = UnityEngine.Input.mousePosition.x <= UnityEngine.Screen.width / 2;
			var yPosIsDown = UnityEngine.Input.mousePosition.y <= UnityEngine.Screen.height / 2;

			var arrowPos = mousePos;
			// The arrow moves half its height toward the screen centre: down when the pointer is
			// in the upper half, up when it is in the lower half.
			arrowPos.y += yPosIsDown ? (arrowSize.height * 0.5f) : (-arrowSize.height * 0.5f);
			arrow.transform.localPosition = arrowPos;

			//xPosIsLeft yPosIsDown
			//true = left OR down
			//false right OR up
			if(xPosIsLeft && !yPosIsDown)
			{
				// Upper half: the arrow stays upright and the panel sits one arrow height below
				// the pointer, with x at the pointer minus panelSideOffset on the left.
				arrow.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
				panel.transform.localPosition = mousePos + new UnityEngine.Vector3(-panelSideOffset, -arrowSize.height, 0f);
			}
			if(!xPosIsLeft && !yPosIsDown)
			{
				arrow.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
				// On the right the panel's x is the pointer plus panelSideOffset minus the panel
				// width.
				panel.transform.localPosition = mousePos + new UnityEngine.Vector3(panelSideOffset - size.width, -arrowSize.height, 0f);
			}
			if(xPosIsLeft && yPosIsDown)
			{
				// Lower half: the arrow is turned 180° and the panel is raised by its own height
				// plus the arrow height.
				arrow.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 180f);
				panel.transform.localPosition = mousePos + new UnityEngine.Vector3(-panelSideOffset, size.height + arrowSize.height, 0f);
			}
			if(!xPosIsLeft && yPosIsDown)
			{
				arrow.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 180f);
				panel.transform.localPosition = mousePos + new UnityEngine.Vector3(panelSideOffset - size.width, size.height + arrowSize.height, 0f);
			}
		}
	}
}
