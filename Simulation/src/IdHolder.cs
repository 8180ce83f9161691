/// <summary>
/// Mutable wrapper around a single unsigned id, set at construction.
/// </summary>
internal sealed class IdHolder
{
  private uint id;

  public IdHolder (uint id)
  {
    this.SetId(id);
  }

  public uint GetId ()
  {
    return this.id;
  }

  public void SetId (uint id)
  {
    this.id = id;
  }
}
