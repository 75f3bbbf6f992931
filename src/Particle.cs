/// <summary>
/// An aging particle that is started, updated by seconds and asked whether it is alive.
/// </summary>
public interface Particle {
	void	Start();
	void	Update( float seconds );

	float	GetMaxAge();
	void	SetMaxAge( float maxAge );

	float	GetAge();
	void	SetAge( float age );

	float	GetAgeFraction();

	bool	IsAlive();
}
