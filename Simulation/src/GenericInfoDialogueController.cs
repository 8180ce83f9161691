/*
 * Counterpart of the error dialogue controller for the info dialogue, taking the same
 * GenericErrorData. It records the OK button's local position and highlight anchor at
 * construction. Open shows the title, body and button texts and either restores that two-button
 * layout or centres the OK button when there is no cancel text. Close only hides the dialogue.
 */
using UnityEngine;

public sealed class GenericInfoDialogueController
{
    public bool isOpen
    {
        get
        {
            return _isOpen;
        }
    }

    public GenericInfoDialogueController(GenericInfoDialogue errorDialogue)
	{
		dialogue = errorDialogue;
        originalButtonPosition = dialogue.okButton.transform.localPosition;
        originalButtonHighlightRightAnchorAbsolute = dialogue.okButtonHighlight.rightAnchor.absolute;
    }

    private void SetIsOpen(bool state)
    {
        _isOpen = state;
    }

    public void Open(GenericErrorData errorData)
    {
        dialogue.graphicHolder.SetActive(true);
        SetIsOpen( true );

        dialogue.title.text = "[FF0000]" + errorData.header;
        dialogue.bodyText.text = errorData.body;
        dialogue.okButtonText.text = errorData.okButtonText;

        newButtonPosition = originalButtonPosition;
        // Only x is zeroed, so a centred OK button keeps its recorded height and depth.
        newButtonPosition.x = 0.0f;

        bool hasCancelButton = true;

        if (errorData.cancelButtonText == null
            || errorData.cancelButtonText.CompareTo(string.Empty) == 0)
        {
            dialogue.okButton.transform.localPosition = newButtonPosition;
            // An absolute offset of 0 ties the highlight's right edge exactly to the right edge of
            // its anchor target.
            dialogue.okButtonHighlight.rightAnchor.Set(1.0f, 0.0f);
            hasCancelButton = false;
        }
        else
        {
            dialogue.okButton.transform.localPosition = originalButtonPosition;
            dialogue.cancelButtonText.text = errorData.cancelButtonText;
            dialogue.okButtonHighlight.rightAnchor.Set(1.0f, originalButtonHighlightRightAnchorAbsolute);
        }

        // Both the component and its object are switched, so a hidden cancel button cannot take
        // clicks.
        dialogue.cancelButton.enabled = hasCancelButton;
        dialogue.cancelButton.gameObject.SetActive(hasCancelButton);

        dialogue.okButton.onClicked = errorData.onOkClicked;
        dialogue.cancelButton.onClicked = errorData.onCancelClicked;
    }

    public void Close()
    {
        dialogue.graphicHolder.SetActive(false);
        SetIsOpen( false );
    }

    Vector3 originalButtonPosition;
    Vector3 newButtonPosition;
    float originalButtonHighlightRightAnchorAbsolute;
    GenericInfoDialogue dialogue;
    bool _isOpen;
}
