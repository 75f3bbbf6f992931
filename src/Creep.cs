/*
 * Contract for an enemy unit on a board that has a visual container, can be saved, and acts as a
 * path-finding Mover. It has life, speed, armour and heal rate, takes hits with armour piercing,
 * follows a path from a given step, carries power and score bounties, and accepts added effects.
 */
using UnityEngine;

public interface Creep : HasFContainerVisual, Serializable, Mover {
 				string GetName();
	Board	parent				{get;set;}
	int 	level				{get;set;}

	void	SetStats();

	int		GetState();
	void	SetState( int state );

	Vector2 position			{get;}
	Vector2 centrePoint			{get;}
	void	SetPosition( float x, float y );

	float	GetMaxLife();
	void	SetMaxLife( float maxLife );
	float	GetCurrentLife();
	float	GetCurrentLifeProportion();

	float	GetMaxSpeed();
	float	GetArmour();
	float	GetHealRate();

	bool	Hit( float damage, float armourPiercingFraction );
	void	Die();

	void	SetPath( PathFinderPath path );
	void	SetPath( PathFinderPath path, int pathStepIndex );

	void	Update( float seconds );

	Creep	Duplicate();

	bool	IsAtDestination();

	int		GetPowerBounty();
	void	SetPowerBounty( int cash );
	int		GetScoreBounty();
	void	SetScoreBounty( int score );

	void	SetOriginatingEntrance( CreepEntrance creepEntrance );
	CreepEntrance GetOriginatingEntrance();

	float	scale				{get;set;}

	void	AddCreepEffect( CreepEffect creepEffect );
	
}
