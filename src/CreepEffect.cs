/// <summary>
/// Timed, savable modifier attached to a creep; each stat getter takes the creep's current value
/// and returns the value to use in its place.
/// </summary>
public interface CreepEffect : Serializable {
	void	SetParent( Creep parent );
	void	Update( float seconds );

	float	GetMaxAge();
	void	SetMaxAge( float maxAge );

	float	GetAge();
	void	SetAge( float age );

	float	GetAgeFraction();

	bool	IsAlive();
	void	SetAlive( bool alive );

	float	GetMaxSpeed( float currentMaxSpeed );
	float	GetArmour( float currentArmour );
	float	GetHealRate( float currentHealRate );
}
