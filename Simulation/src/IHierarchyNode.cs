/// <summary>
/// A node in a bounds hierarchy giving its bounds, weight, distance, PriorityEntry children, parent
/// and root, holding a BoundsNode state machine and ready, dirty and enabled flags.
/// </summary>
internal interface IHierarchyNode
{
	UnityEngine.Bounds GetBounds();
	System.Collections.Generic.List<PriorityEntry> GetChildren();
	double GetWeight();
	bool IsReady();
	void SetReady(bool ready);
	bool IsDirty();
	bool IsEnabled();
	IHierarchyNode GetParent();
	float GetDistance();
	BoundsNode GetStateMachine();
	void SetStateMachine(BoundsNode stateMachine);
	IHierarchyNode GetRoot();
	void Refresh();
}
/// <summary>
/// Input component that adds and removes InputCharacterData listeners.
/// </summary>
internal interface IInputCharacterRelay : InputComponentBase, IInputComponent, Svelto.ES.Legacy.IComponent
{
	void AddCharacterInputListener(System.Action<InputCharacterData> listener);
	void RemoveCharacterInputListener(System.Action<InputCharacterData> listener);
}
