/// <summary>
/// Holds twelve unsigned stats that only the constructors can set, since every setter is private. A
/// snapshot can be built from twelve values or copied from another snapshot. Once built, it cannot
/// change through its own members.
/// </summary>
internal sealed class StatsSnapshot
{
    /// <summary>
    /// Each field is assigned in both constructors, so no stat keeps its default zero by accident.
    /// </summary>
    uint stat1, stat2, stat3, stat4, stat5, stat6, stat7, stat8, stat9, stat10, stat11, stat12;

    public StatsSnapshot(uint value1, uint value2, uint value3, uint value4, uint value5, uint value6, uint value7, uint value8, uint value9, uint value10, uint value11, uint value12)
    {
        SetValue1(value1); SetValue2(value2); SetValue3(value3); SetValue4(value4); SetValue5(value5); SetValue6(value6);
        SetValue7(value7); SetValue8(value8); SetValue9(value9); SetValue10(value10); SetValue11(value11); SetValue12(value12);
    }

    /// <summary>
    /// Copies all twelve values through the other snapshot's getters. A null argument throws on the
    /// first getter call. Because the values are uints, the copy does not depend on the source
    /// afterwards.
    /// </summary>
    public StatsSnapshot(StatsSnapshot other)
    {
        SetValue1(other.GetValue1()); SetValue2(other.GetValue2()); SetValue3(other.GetValue3()); SetValue4(other.GetValue4()); SetValue5(other.GetValue5()); SetValue6(other.GetValue6());
        SetValue7(other.GetValue7()); SetValue8(other.GetValue8()); SetValue9(other.GetValue9()); SetValue10(other.GetValue10()); SetValue11(other.GetValue11()); SetValue12(other.GetValue12());
    }

    /// <summary>
    /// GetValueN returns the Nth constructor argument, so new StatsSnapshot(1, 2, 3, …).GetValue3()
    /// returns 3.
    /// </summary>
    public uint GetValue1() { return stat1; }
    private void SetValue1(uint value) { stat1 = value; }
    public uint GetValue2() { return stat2; }
    private void SetValue2(uint value) { stat2 = value; }
    public uint GetValue3() { return stat3; }
    private void SetValue3(uint value) { stat3 = value; }
    public uint GetValue4() { return stat4; }
    private void SetValue4(uint value) { stat4 = value; }
    public uint GetValue5() { return stat5; }
    private void SetValue5(uint value) { stat5 = value; }
    public uint GetValue6() { return stat6; }
    private void SetValue6(uint value) { stat6 = value; }
    public uint GetValue7() { return stat7; }
    private void SetValue7(uint value) { stat7 = value; }
    public uint GetValue8() { return stat8; }
    private void SetValue8(uint value) { stat8 = value; }
    public uint GetValue9() { return stat9; }
    private void SetValue9(uint value) { stat9 = value; }
    public uint GetValue10() { return stat10; }
    private void SetValue10(uint value) { stat10 = value; }
    public uint GetValue11() { return stat11; }
    private void SetValue11(uint value) { stat11 = value; }
    public uint GetValue12() { return stat12; }
    private void SetValue12(uint value) { stat12 = value; }
}
