/*
 * Contract for a body with position, mass, velocity and force; AddForce and ApplyImpulse change
 * its state, and ApplyLawsOfMotion advances it by an elapsed time.
 */
using UnityEngine;

public interface DynamicObject {
	Vector2	GetPosition();
	void	SetPosition( Vector2 position );
	void	SetPosition( float x, float y );

	float	GetMass();
	void	SetMass( float mass );

	Vector2	GetVelocity();
	void	SetVelocity( Vector2 velocity );
	void	SetVelocity( float vx, float vy );

	Vector2	GetForce();
	void	SetForce( Vector2 force );
	void	SetForce( float fx, float fy );

	void	AddForce( Vector2 force );

	void	ApplyImpulse( Vector2 impulse );

	void	ApplyLawsOfMotion( float elapsedTime );
}
