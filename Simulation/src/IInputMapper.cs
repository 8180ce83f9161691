/// <summary>
/// Manages input bindings and applies Rewired element maps per player and controller type.
/// </summary>
internal interface IInputMapper
{
	void ClearBindings();
	void LoadDefaults();
	void SaveBindings();
	void Initialize();
	void ApplyElementMap(int playerId, Rewired.ControllerType controllerType, Rewired.ControllerMap controllerMap, Rewired.ActionElementMap elementMap);
}
