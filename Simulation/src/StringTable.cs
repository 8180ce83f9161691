/// <summary>
/// Concrete string table type with no members of its own; other code reaches it through
/// StringTableBase&lt;StringTable&gt;.Instance.
/// </summary>
public class StringTable : StringTableBase<StringTable>
{
}
