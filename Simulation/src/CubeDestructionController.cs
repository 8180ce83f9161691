/*
 * Animates debris when a cube breaks. DestroyThisComponent starts a coroutine that waits until the
 * first piece's parent object is active and one fixed update has passed. It then detaches that
 * piece, loads the destruction effect prefab and starts one DetonateComponent task per piece
 * record before removing this component. Each task attaches an effect to its piece, detaches the
 * piece, and over a random duration pushes, spins and finally shrinks it. The task ends once the
 * duration has passed or the original object is no longer active in the hierarchy.
 */
using System.Collections;
using UnityEngine;
using Svelto.Tasks;

public class CubeDestructionController : MonoBehaviour
{
    private float               blastStrength = 0.4f;
    private float               spinRate = 89;
    private float               upwardForce = 0.3f;
    private float               blastDuration = 1.0f;

    [Range(0, 1)]
    private Vector2             angleOffset = new Vector2(30, 145);

    [Range(0, 1)]
    private float               scaleInitiation = 0.8f;

	public void DestroyThisComponent(Transform piece, CubeDestructionData[] piecesData, Vector3 pos)
    {
        StartCoroutine(StartEffect(piece, piecesData, pos));
    }

    /// <summary>
    /// The tasks run on TaskRunner instead of this component's coroutines, so they keep going after
    /// Destroy(this) removes this component.
    /// </summary>
    private IEnumerator StartEffect(Transform piece, CubeDestructionData[] piecesData, Vector3 pos)
    {
        var gameObject = piece.parent.gameObject;
        
        while (!gameObject.activeSelf)
            yield return null;
        
        // Waits until next fixed update
        yield return new WaitForFixedUpdate();

        piece.parent = null;

        GameObject Prefab = Resources.Load("Prefabs/CubesPrefabs/CubeDestructionFX") as GameObject;

        for (int i = 0; i < piecesData.Length; i++)
        {
            TaskRunner.Instance.Run(DetonateComponent(piecesData[i].piece, gameObject, pos, Prefab), true);
        }

        Destroy(this);
    }

    // Sends the parts flying backwards, rotating as well as moving down over the time indicated.
    private IEnumerator DetonateComponent(Transform piece, GameObject gameObject, Vector3 position, GameObject Prefab)
    {
        // The effect is made a child of the piece at local zero, so it follows the piece as it
        // flies.
        var effect = Instantiate(Prefab, transform.position, Quaternion.identity) as GameObject;
        effect.transform.parent = piece;
        effect.transform.localPosition = Vector3.zero;
        effect.SetActive(true);

        // Detaching makes the piece move in world space, and it makes localRotation below equal
        // its world rotation.
        piece.parent = null;
        
        float time = 0;
        float timePercent = 0;

        Vector3 direction = position - piece.position;

        direction.Normalize();

        Vector3 moveAmount = Vector3.zero;
        Vector3 upForce = (Vector3.up * upwardForce) * (Random.Range(0.5f, 1.0f));

        float angle = Random.Range(angleOffset.x, angleOffset.y);
        // Random.Range(0, 2) on ints returns 0 or 1, so the angle gets a random sign.
        angle *= Random.Range(0, 2) != 0 ? 1 : -1;

        Vector3 rotDirection = (Vector3.Normalize((position) - Quaternion.AngleAxis(angle, direction).eulerAngles));

        Quaternion startRotation = piece.localRotation;
        float x = Random.Range(-spinRate, spinRate);
        float y = Random.Range(-spinRate, spinRate);
        float z = Random.Range(-spinRate, spinRate);
        Quaternion finalRotation = startRotation * Quaternion.Euler(x, y, z);

        Vector3 scaleStart = piece.localScale;
        float diff = 1 / (1 - scaleInitiation);
        // A random duration between 75% and 100% of blastDuration, 0.75 to 1.0 s with the
        // defaults.
        float duration = Random.Range(blastDuration * 0.75f, blastDuration);

        while (true)
        {
            time += Time.deltaTime;
            timePercent = time / duration;

            float moveMod = Mathf.Lerp(blastStrength, 0, timePercent);
            moveAmount = Vector3.Lerp(upForce, Vector3.zero, timePercent);
            // Follows a sine arc that peaks halfway through the duration and is back to 0 at the
            // end.
            float upAmount = Mathf.Sin(Mathf.Lerp(0, Mathf.PI, timePercent));

            piece.rotation = Quaternion.Lerp(startRotation, finalRotation, timePercent);

            // Shrinking starts only after 80% of the duration; diff is 1 / (1 - 0.8) = 5, so at
            // 90% the piece is at half scale and at 100% it reaches zero.
            if (timePercent > scaleInitiation)
            {
                float diffTimer = (timePercent - scaleInitiation) * diff;
                piece.localScale = Vector3.Lerp(scaleStart, Vector3.zero, diffTimer);
            }

            // Each frame the piece moves against rotDirection by a push that fades out, down along
            // the sine arc, and up by the upward force, which also fades out.
            piece.position -= rotDirection * moveMod + (Vector3.up * upAmount * 0.5f) - moveAmount;

            yield return null;

            // Checked after the frame's move, so the last move made at or past the full duration
            // is still applied; the effect is destroyed and the piece stays where it ended.
            if (time >= duration || !gameObject.activeInHierarchy)
            {
                Destroy(effect);
                yield break;
            }
        }
    }
}
