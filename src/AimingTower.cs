/*
 * Gives towers an aim step that turns the turret sprite toward the selected target and keeps that
 * angle for subclasses, such as for drawing a beam.
 */
using UnityEngine;

public abstract class AimingTower : BaseTower {

    protected float aimingAngleDegrees;

    public AimingTower() {
        aimingAngleDegrees = 0;
    }
    
    protected void Aim() {
        if(_selectedTarget != null) {
            Vector2 toTarget = Vector2Utils.VectorBetweenPoints(_centrePoint, _selectedTarget.centrePoint);
            aimingAngleDegrees = Vector2Utils.AngleFromUp(toTarget);
            turretSprite.rotation = aimingAngleDegrees;
        }
    }
}
