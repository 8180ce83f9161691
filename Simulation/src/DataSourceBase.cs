/// <summary>
/// Abstract base whose subclasses each produce a ComponentKind from CreateDataSource.
/// </summary>
internal abstract class DataSourceBase
{
    public abstract ComponentKind CreateDataSource();

    protected DataSourceBase()
    {
    }
}
