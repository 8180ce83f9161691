/// <summary>
/// Names the situations a hint can be tied to, across walking, building, combat and shop screens.
/// Always is value zero and therefore the default. Members are numbered by position, so adding one
/// mid-list renumbers every hint after it.
/// </summary>
public enum HintType
{
	Always,
	CharacterMove,
	CharacterJump,
	CharacterCrouch,
	MoveMouseToLook,
	EnterSimulation,
	ReturnToWorkshop,
	MachineMove,
	DriverSeatIsPlaced,
	DriverSeatIsDeleted,
	OpenCubeSelector,
	PlaceAnyCube,
	DeleteAnyCube,
	RotateCube,
	SelectRotateableCube,
	SelectNonRotateableCube,
	AttemptPlaceCube_NoneLeft,
	ShootWeapon,
	CauseDamage,
	MotherShipAfterEarnRPInSim,
	PlayerIsShot,
	OpenDepot,
	OpenTechTree,
	OwnLevelPoint,
	SelfShown,
	RepairRobot,
	Not_Used,
	OpenGarage,
	OpenGalaxyShop,
	PurchaseCube,
	REDUNDANT_ActivateWithNoPilotSeat,
	OpenTopBar,
	CloseTopBar,
	SelectACube,
	AttemptPlaceCube_MultipleGunTypes,
	DisconnectedFunctionalCubes,
	AttemptEditDamagedMachine,
	ShowCursorInBuildMode,
	EnterBuildMode,
	Not_Used2,
	AttemptPlaceCube_MaxWeaponCategories
}
