/*
 * Node grouping a weapon's owner, crosshair type, subcategory and zoom components, with its Unity
 * node holder.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class ZoomNode : NodeWithID
    {
        public IWeaponOwnerComponent        ownerComponent;
        public IWeaponCrosshairTypeComponent crosshairComponent;
        public IWeaponSubCategoryComponent  subcategoryComponent;
        public IZoomComponent               zoomComponent;
    }

    public sealed class ZoomNodeHolder : UnityNodeHolder<ZoomNode>
    {

    }
}
