/*
 * Turns a cube's disabling into a destruction effect and undoes it when the cube is re-enabled.
 * Unless the application is quitting, OnDisable spawns a flash. If there are pieces, it records
 * their local poses and hands the first piece, the records and the parent Rigidbody's world centre
 * of mass to a CubeDestructionController it adds to the parent. It then marks itself destroyed. On
 * the next OnEnable it reparents the first piece under itself and restores every recorded piece's
 * parent, local pose and active state.
 */
using UnityEngine;

public class CubeDestructionFX : MonoBehaviour {
    public Transform[] destroyablePieces;
    /// <summary>
    /// Starts empty, so the first disable takes the capture branch in OnDisable.
    /// </summary>
    private CubeDestructionData[] piecesData = new CubeDestructionData[0];
    private bool isDestroyed, isApplicationQuitting;
    private Rigidbody rb;

    void OnEnable()
    {
        // Restores only after a destruction has happened, so the first enable leaves the pieces
        // alone.
        if (isDestroyed && destroyablePieces.Length > 0)
        {
            isDestroyed = false;
            // The controller detaches the first piece from its parent, so it is reattached here
            // before the other pieces are restored.
            destroyablePieces[0].transform.parent = transform;
            RestorePieces();
        }
    }

    private void RestorePieces()
    {
        for (int i = 0; i < piecesData.Length; i++)
        {
            piecesData[i].piece.parent = piecesData[i].parent;
            piecesData[i].piece.localPosition = piecesData[i].piecePosition;
            piecesData[i].piece.localRotation = Quaternion.Euler(piecesData[i].pieceRotation);
            piecesData[i].piece.localScale = piecesData[i].pieceScale;
            piecesData[i].piece.gameObject.SetActive(true);
        }
    }

    void OnApplicationQuit()
    {
        // OnDisable also runs during shutdown; this flag makes it skip spawning the flash and
        // debris then.
        isApplicationQuitting = true;
    }

    void OnDisable()
    {
        if (isApplicationQuitting)
        {
            return;
        }

        var Prefab = Resources.Load("Prefabs/CubesPrefabs/Base Flash") as GameObject;

        var gameObject = Instantiate(Prefab, transform.position, Quaternion.identity) as GameObject;
        gameObject.SetActive(true);

        if (destroyablePieces.Length > 0)
        {
            if (rb == null)
            {
                // The Rigidbody is looked up once on the parent and cached; its world centre of
                // mass becomes the blast origin.
                rb = transform.parent.GetComponent<Rigidbody>();
            }

            Vector3 pos = rb.worldCenterOfMass;

            if (piecesData.Length == 0)
            {
                SetPieceData();
            }
            else
            {
                // Later disables reuse the existing records and refresh the stored poses from the
                // pieces' current local transforms.
                UpdatePieceData();
            }

            var chunkMover = transform.parent.gameObject.AddComponent<CubeDestructionController>();
            chunkMover.DestroyThisComponent(destroyablePieces[0], piecesData, pos);

            isDestroyed = true;
        }
    }

    private void SetPieceData()
    {
        int count = destroyablePieces.Length;
        piecesData = new CubeDestructionData[count];

        for (int i = 0; i < count; i++)
        {
            piecesData[i] = new CubeDestructionData(destroyablePieces[i], destroyablePieces[i].parent, destroyablePieces[i].localPosition, destroyablePieces[i].localRotation.eulerAngles, destroyablePieces[i].localScale);
        }
    }

    private void UpdatePieceData()
    {
        int i = 0;
        int count = piecesData.Length;

        for (; i < count; i++)
        {
            piecesData[i].piecePosition = piecesData[i].piece.localPosition;
            piecesData[i].pieceRotation = piecesData[i].piece.localRotation.eulerAngles;
            piecesData[i].pieceScale = piecesData[i].piece.localScale;
        }
    }
}
