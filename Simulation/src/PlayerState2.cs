/// <summary>
/// Holds per-player state as plain fields behind getter and setter pairs: a ClauseKind value, an
/// int machine index and five uint values. Setters overwrite without any validation and getters
/// return the stored value, so numbers that were never set read as zero. The class keeps no rules
/// linking the fields to each other and does no synchronisation, so callers decide what each value
/// means.
/// </summary>
internal sealed class PlayerState2
{
  ClauseKind _machineData;
  int _machineIndex;
  uint _firstValue;
  uint _secondValue;
  uint _thirdValue;
  uint _fourthValue;
  uint _fifthValue;

  public ClauseKind GetMachineData()
  {
    return _machineData;
  }

  public void SetMachineData(ClauseKind machineData)
  {
    _machineData = machineData;
  }

  public int GetMachineIndex()
  {
    return _machineIndex;
  }

  public void SetMachineIndex(int machineIndex)
  {
    _machineIndex = machineIndex;
  }

  public uint GetFirstValue()
  {
    return _firstValue;
  }

  public void SetFirstValue(uint value)
  {
    _firstValue = value;
  }

  public uint GetSecondValue()
  {
    return _secondValue;
  }

  public void SetSecondValue(uint value)
  {
    _secondValue = value;
  }

  public uint GetThirdValue()
  {
    return _thirdValue;
  }

  public void SetThirdValue(uint value)
  {
    _thirdValue = value;
  }

  public uint GetFourthValue()
  {
    return _fourthValue;
  }

  public void SetFourthValue(uint value)
  {
    _fourthValue = value;
  }

  public uint GetFifthValue()
  {
    return _fifthValue;
  }

  public void SetFifthValue(uint value)
  {
    _fifthValue = value;
  }
}
