/*
 * Names three thumbnail kinds, valued 0, 1 and 2 in declared order.
 */
namespace Mothership.Garage.Thumbnail
{
	public enum ThumbnailType
	{
		Garage,
		Shop,
		Other
	}
}
