/*
 * Contract for a savable tower on a board, with a grid position, a level and a state. Range,
 * damage and rate of fire can be read for the current level or for a given one. It has purchase,
 * upgrade and sell values, picks a target from a list of creeps, draws into three layers, and
 * tests touches against itself.
 */
using System.Collections.Generic;

public interface Tower : Serializable {
	void	SetParent( Board parent );

	string	GetName();

	int		GetState();
	void	SetState( int state );
	float	GetCurrentStateProportion();

	void	SetPosition( int x, int y );
	Point	position			{get;}

	int		level				{get;set;}

	float	GetRange();
	float	GetRange( int level );

	float	GetDamage();
	float	GetDamage( int level );
	float	GetRateOfFire();
	float	GetRateOfFire( int level );

	int		GetPurchaseCost();
	int		GetUpgradeCost();

	string	GetDescription();

	int		GetSellValue();

	bool	Upgrade();

	int		GetKills();

	void	Update( float seconds );

	Creep	selectedTarget			{get;set;}
	Creep	SelectTarget( List<Creep> creepList );

    Tower   Duplicate();

    bool    IsPlayerSellable();
    bool    IsDetonatingType();

	void	SetBaseLayer( FContainer layer );
	void	SetTurretLayer( FContainer layer );
	void	SetFiringEffectsLayer( FContainer layer );
	
	void	Show();
	void	Hide();
	
	bool	Contains( FTouch touch );
}
