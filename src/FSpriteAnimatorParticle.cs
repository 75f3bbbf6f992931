/// <summary>
/// A particle whose sprite is driven by an animator, which the constructor retargets to this
/// sprite, Start rewinds and Update advances, and the particle dies once the animator finishes.
/// </summary>
public class FSpriteAnimatorParticle : FSpriteParticle {

    protected FSpriteAnimator _animator;
    public FSpriteAnimatorParticle(FSpriteAnimator animator) : base(animator.GetCurrentFrame()){
        _animator = animator;
        _animator.target = _sprite;
    }

    public override void Start() {
        base.Start();

        _animator.Rewind();
    }
    public override void Update(float seconds) {
        base.Update(seconds);

        if (maxAge == 0){
            _animator.Update(seconds);
        }
        else {
            // Stretches playback to last maxAge; with maxAge 2 and totalDuration 1, each step
            // advances seconds/2.
            _animator.Update(seconds / (maxAge/_animator.animation.totalDuration));
        }

    }

    public FSpriteAnimator animator {
        get {return _animator;}
    }

    public override float GetAgeFraction(){
        // Endless looping or zero duration returns 0, which also avoids dividing by zero.
        if (_animator.maxLoops == -1 || _animator.animation.totalDuration == 0){
            return 0f;
        }

        return _animator.currentTime / _animator.animation.totalDuration;
    }

    public override bool IsAlive () {
        if (_animator.IsFinished()) { return false; }
        return true;
    }
}
