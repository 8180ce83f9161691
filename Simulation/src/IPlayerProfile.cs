/// <summary>
/// Holds a player's state behind paired getters and setters: rank, score, lives, position,
/// velocity, rotation, speed, stamina, armor, shield and energy, plus alive, grounded, crouching,
/// jumping and sprinting flags. Health can only be read. Position listeners receive three ints
/// rather than a vector, and Reset and Spawn take no arguments.
/// </summary>
internal interface IPlayerProfile
{
	void AddPositionListener(System.Action<int, int, int> listener);
	void RemovePositionListener(System.Action<int, int, int> listener);
	int GetRank();
	int GetScore();
	void SetRank(int rank);
	void SetScore(int score);
	void SetLives(int lives);
	int GetLives();
	void SetPosition(UnityEngine.Vector3 position);
	UnityEngine.Vector3 GetPosition();
	void SetVelocity(UnityEngine.Vector3 velocity);
	UnityEngine.Vector3 GetVelocity();
	void SetRotation(UnityEngine.Quaternion rotation);
	UnityEngine.Quaternion GetRotation();
	void Reset();
	void Spawn();
	float GetHealth();
	void SetAlive(bool alive);
	bool IsAlive();
	void SetGrounded(bool grounded);
	bool IsGrounded();
	bool IsCrouching();
	void SetCrouching(bool crouching);
	bool IsJumping();
	void SetJumping(bool jumping);
	float GetSpeed();
	void SetSpeed(float speed);
	bool IsSprinting();
	void SetSprinting(bool sprinting);
	float GetStamina();
	void SetStamina(float stamina);
	float GetArmor();
	void SetArmor(float armor);
	void SetShield(float shield);
	float GetShield();
	void SetEnergy(float energy);
	float GetEnergy();
}
