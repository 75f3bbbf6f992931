using UnityEngine;

/// <summary>
/// Base of the particle managers: an FContainer that the screens re-parent, whose particles are
/// updated once a frame while it is on stage and held while a dialog is open, as the game is.
/// </summary>
public abstract class ParticleManager : FContainer {
	protected override void HandleAddedToStage() {
		base.HandleAddedToStage();
		ListenForUpdate(HandleUpdate);
	}

	protected override void HandleRemovedFromStage() {
		RemoveListenForUpdate();
		base.HandleRemovedFromStage();
	}

	protected virtual void HandleUpdate() {
		if (CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen())
			return;
		Update(Time.deltaTime);
	}

	public abstract void Update(float seconds);
}
