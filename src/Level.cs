/// <summary>
/// Savable level definition that gives its board, starting cash, creep wave sequence, tower limits
/// by name and par time; Start begins the level and Update advances it by a number of seconds and
/// returns a board step result.
/// </summary>
public interface Level : Serializable {
	string 			GetName();

	Board 			GetBoard();

	void 			Start();

	BoardStepResult	Update( float seconds );

	int 			GetStartingCash();

	CreepWaveSequence
					GetCreepWaveSequence();

	int 			GetAvailableTowerCount( string towerName );

	float			GetParTime();
	string			GetParTimeString();

	LevelProgressTracker
					GetLevelProgressTracker();

	bool			IsFinished();
	bool			IsInfinite();
}
