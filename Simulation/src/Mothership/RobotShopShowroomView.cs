/*
 * Shows or hides the showroom by toggling its GameObject's active state.
 */
namespace Mothership
{
	using Svelto.IoC;

	public class RobotShopShowroomView : UnityEngine.MonoBehaviour
	{
		public void Show()
		{
			this.gameObject.SetActive(true);
		}

		public void Hide()
		{
			this.gameObject.SetActive(false);
		}
	}
}
