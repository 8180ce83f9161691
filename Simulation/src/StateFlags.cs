internal struct StateFlags
{
    public bool Enabled;
    public int  Index;
    public bool Visible;

    public StateFlags(bool enabled, int index, bool visible)
    {
        this.Enabled = enabled;
        this.Index   = index;
        this.Visible = visible;
    }
}
