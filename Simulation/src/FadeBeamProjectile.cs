/// <summary>
/// Shows a beam stretched from a start point to an end point, rolled toward the main camera. Over a
/// transition time it drives a TextureScroller from 0 toward 1, then deactivates itself. Fire
/// places, aims and scales the object and restarts its clock. Update keeps it turned toward the
/// camera and advances the scroll.
/// </summary>
public sealed class FadeBeamProjectile : UnityEngine.MonoBehaviour
{
    private float _transitionTime;

    private UnityEngine.Vector3 _endPos;

    private TextureScroller _scroller;

    private UnityEngine.Transform camTransform;

    private float _creationTime;

    public FadeBeamProjectile()
    {
        this._transitionTime = 0.4f;
        return;
    }

    private void Awake()
    {

        this.camTransform = UnityEngine.Camera.main.transform;
        this._scroller = base.GetComponentInChildren<TextureScroller>();
        return;
    }

    private void Start()
    {
        this._creationTime = UnityEngine.Time.timeSinceLevelLoad;
        return;
    }

    public void Fire(UnityEngine.Vector3 startPos, UnityEngine.Vector3 endPos, float transitionTime)
    {

        UnityEngine.Transform transform = base.transform;
        this._endPos = endPos;
        transform.position = startPos;
        // Using the direction to the camera as the up hint rolls the beam around its length, so
        // its face turns toward the viewer.
        UnityEngine.Vector3 worldUp = this.camTransform.position - transform.position;
        transform.LookAt(this._endPos, worldUp);
        float num = UnityEngine.Vector3.Distance(startPos, endPos);
        this._transitionTime = transitionTime;
        // The z scale becomes the start-to-end distance: points 5 units apart give a z scale of 5.
        transform.localScale = new UnityEngine.Vector3(transform.localScale.x, transform.localScale.y, num);
        this._creationTime = UnityEngine.Time.timeSinceLevelLoad;
        // DestroyOurself only deactivates the object, so the same object can be fired again.
        base.gameObject.SetActive(true);
        return;
    }

    private void Update()
    {

        UnityEngine.Transform transform = base.transform;

        if (transform == null)
        {

            this._scroller.scrollAmount = 0f;
            this.DestroyOurself();
            return;
        }

        UnityEngine.Vector3 worldUp = this.camTransform.position - transform.position;
        transform.LookAt(this._endPos, worldUp);
        float num = UnityEngine.Time.timeSinceLevelLoad - this._creationTime;

        // Example: with a 0.4 s transition, scrollAmount is 0.25 at 0.1 s after firing; at 0.4 s
        // or later it is reset to 0 and the object is hidden.
        if (num >= this._transitionTime)
        {

            this._scroller.scrollAmount = 0f;
            this.DestroyOurself();
        }
        else
        {
            this._scroller.scrollAmount = num / this._transitionTime;
        }

        return;
    }

    /// <summary>
    /// Deactivates the game object instead of destroying it.
    /// </summary>
    private void DestroyOurself()
    {
        base.gameObject.SetActive(false);
        return;
    }
}
