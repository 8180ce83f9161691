/// <summary>
/// Plain mutable holder for an integer level and an active flag, defaulting to zero and false.
/// </summary>
internal sealed class LevelState
{
  private int level;

  private bool active;

  public LevelState ()
  {
  }

  public int GetLevel ()
  {
    return this.level;
  }

  public void SetLevel (int value)
  {
    this.level = value;
  }

  public bool IsActive ()
  {
    return this.active;
  }

  public void SetActive (bool value)
  {
    this.active = value;
  }
}
