sealed class ModelBoundsInfo
{
    public bool               isVisible;
    public bool               isActive;
    public bool               isLocked;
    public bool               isSelected;
    public IViewPositions     target;
    public UnityEngine.Bounds bounds;
}
