/*
 * Fills and lays out the error dialogue from GenericErrorData. The constructor records the OK
 * button's world position, highlight anchor and collider size as the two-button layout. Open
 * either keeps that layout or, when there is no cancel text, centres the OK button and widens its
 * hit area. Close hides the dialogue and restores the collider size.
 */
using UnityEngine;

public sealed class GenericErrorDialogueController
{
    public bool isOpen
    {
        get
        {
            return _isOpen;
        }
    }

    public GenericErrorDialogueController(GenericErrorDialogue errorDialogue)
	{
		dialogue = errorDialogue;
        originalButtonPosition = dialogue.okButton.transform.position;
        originalButtonHighlightRightAnchorAbsolute = dialogue.okButtonHighlight.rightAnchor.absolute;
        
        boxCollider = dialogue.okButton.GetComponent<BoxCollider>();
        originalBoxColliderSize = boxCollider.size;
        originalBoxColliderCenter = boxCollider.center;
    }

    private void SetIsOpen(bool state)
    {
        _isOpen = state;
    }

    public void Open(GenericErrorData errorData)
    {
        dialogue.graphicHolder.SetActive(true);
        SetIsOpen( true );

        // The NGUI colour tag renders the title in red.
        dialogue.title.text = "[FF0000]" + errorData.header;
        dialogue.bodyText.text = errorData.body;
        dialogue.okButtonText.text = errorData.okButtonText;

        newButtonPosition = originalButtonPosition;
        newButtonPosition.x = 0.0f;

        bool hasCancelButton = true;

        // Null and empty cancel text are treated alike, giving a single-button dialogue.
        if (errorData.cancelButtonText == null
            || errorData.cancelButtonText.CompareTo(string.Empty) == 0)
        {
            // Scaling the recorded size rather than the current one keeps repeated opens from
            // compounding: a 100x40x1 collider always opens at 200x80x2.
            boxCollider.size = originalBoxColliderSize * 2.0f;
            dialogue.okButton.transform.position = newButtonPosition;
            boxCollider.center = originalBoxColliderCenter;
            dialogue.okButtonHighlight.rightAnchor.Set(1.0f, 0.0f);
            hasCancelButton = false;
        }
        else
        {
            dialogue.okButton.transform.position = originalButtonPosition;
            dialogue.cancelButtonText.text = errorData.cancelButtonText;
            dialogue.okButtonHighlight.rightAnchor.Set(1.0f, originalButtonHighlightRightAnchorAbsolute);
        }

        dialogue.cancelButton.enabled = hasCancelButton;
        dialogue.cancelButton.gameObject.SetActive(hasCancelButton);

        // Callbacks are reassigned on every open, so earlier handlers never carry over.
        dialogue.okButton.onClicked = errorData.onOkClicked;
        dialogue.cancelButton.onClicked = errorData.onCancelClicked;
    }

    public void Close()
    {
        dialogue.graphicHolder.SetActive(false);
        boxCollider.size = originalBoxColliderSize;
        SetIsOpen( false );
    }

    Vector3 originalButtonPosition;
    Vector3 newButtonPosition;
    Vector3 originalBoxColliderSize;
    Vector3 originalBoxColliderCenter;
    float originalButtonHighlightRightAnchorAbsolute;
    GenericErrorDialogue dialogue;
    BoxCollider boxCollider;
    bool _isOpen;
}
