/// <summary>
/// Returns a coroutine enumerator that animates a UILabel on a target object.
/// </summary>
internal interface IUiLabelAnimator
{
	System.Collections.IEnumerator AnimateLabel(UnityEngine.GameObject target, UILabel label);
}
