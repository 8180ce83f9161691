internal struct LabeledStrings
{
    public readonly string label;
    public readonly string[] values;

    public LabeledStrings(string label, string[] values)
    {
        this.label = label;
        this.values = values;
    }
}
