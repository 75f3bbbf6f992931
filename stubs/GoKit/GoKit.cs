// Stand-in for GoKit's tweens (Go, GoTween, GoTweenChain, GoTweenConfig, AbstractGoTween, GoEaseType):
// named float properties of the target are moved each frame by a MonoBehaviour of Go's.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, QuadIn, QuadOut, BounceOut }

public class GoTweenConfig
{
	internal class FloatProperty
	{
		public string name;
		public float value;
		public bool isRelative;
	}

	internal List<FloatProperty> properties = new List<FloatProperty>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal float delay;
	internal int iterations = 1;
	internal GoLoopType loopType = GoLoopType.RestartFromBeginning;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		properties.Add(new FloatProperty { name = propertyName, value = endValue, isRelative = isRelative });
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }

	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }

	/// <summary>-1 repeats for ever.</summary>
	public GoTweenConfig setIterations(int iterations, GoLoopType loopType)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; return this; }
}

public abstract class AbstractGoTween
{
	public GoTweenState state = GoTweenState.Paused;
	/// <summary>
	/// This is ignored in this stub, where Go.Update removes every completed tween, whereas GoKit
	/// keeps a completed tween in its list when this is false.
	/// </summary>
	public bool autoRemoveOnComplete;
	internal Action<AbstractGoTween> onCompleteHandler;

	/// <summary>Advances by dt seconds; returns the time left over once the tween is complete, else -1.</summary>
	internal abstract float Advance(float dt);

	public void play()
	{
		state = GoTweenState.Running;
		Go.Add(this);
	}

	public void destroy()
	{
		state = GoTweenState.Destroyed;
		Go.tweens.Remove(this);
	}

	internal void Complete()
	{
		state = GoTweenState.Complete;
		if (onCompleteHandler != null) onCompleteHandler(this);
	}
}

public class GoTween : AbstractGoTween
{
	private object _target;
	private float _duration;
	private GoTweenConfig _config;
	private float _elapsed;
	private float[] _start;
	private PropertyInfo[] _props;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		_target = target;
		_duration = duration;
		_config = config;
		onCompleteHandler = config.onCompleteHandler;
	}

	internal object target { get { return _target; } }

	internal override float Advance(float dt)
	{
		_elapsed += dt;
		float t = _elapsed - _config.delay;
		if (t < 0) return -1;
		if (_start == null)
		{
			_props = new PropertyInfo[_config.properties.Count];
			_start = new float[_props.Length];
			for (int i = 0; i < _props.Length; i++)
			{
				_props[i] = _target.GetType().GetProperty(_config.properties[i].name);
				_start[i] = (float)_props[i].GetValue(_target);
			}
		}
		bool finished = _config.iterations >= 0 && t >= _duration * _config.iterations;
		float iterationTime = finished ? _duration * _config.iterations : t;
		int iteration = _duration > 0 ? (int)(iterationTime / _duration) : 0;
		float fraction = _duration > 0 ? (iterationTime - iteration * _duration) / _duration : 1;
		if (finished || (fraction == 0 && iteration > 0))
		{
			// the end of an iteration: iteration counts those completed
			iteration -= 1;
			fraction = 1;
		}
		if (_config.loopType == GoLoopType.PingPong && iteration % 2 == 1)
		{
			fraction = 1 - fraction;
		}
		float eased = Ease(_config.easeType, fraction);
		for (int i = 0; i < _props.Length; i++)
		{
			GoTweenConfig.FloatProperty p = _config.properties[i];
			float end = p.isRelative ? _start[i] + p.value : p.value;
			_props[i].SetValue(_target, _start[i] + (end - _start[i]) * eased);
		}
		return finished ? t - _duration * _config.iterations : -1;
	}

	private static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.QuadIn:
				return t * t;
			case GoEaseType.QuadOut:
				return -t * (t - 2);
			case GoEaseType.BounceOut:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}
}

/// <summary>Tweens and delays run one after another.</summary>
public class GoTweenChain : AbstractGoTween
{
	private class Delay : AbstractGoTween
	{
		private float _left;
		public Delay(float seconds) { _left = seconds; }
		internal override float Advance(float dt) { _left -= dt; return _left <= 0 ? -_left : -1; }
	}

	private List<AbstractGoTween> _items = new List<AbstractGoTween>();
	private int _current;

	public GoTweenChain append(AbstractGoTween tween) { _items.Add(tween); return this; }

	public GoTweenChain appendDelay(float seconds) { _items.Add(new Delay(seconds)); return this; }

	internal override float Advance(float dt)
	{
		while (_current < _items.Count)
		{
			float left = _items[_current].Advance(dt);
			if (left < 0) return -1;
			_items[_current].Complete();
			_current++;
			dt = left;
		}
		return dt;
	}
}

/// <summary>Keeps the running tweens and advances them once a frame.</summary>
public class Go : MonoBehaviour
{
	private static Go _instance;
	internal static List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	internal static void Reset()
	{
		_instance = null;
		tweens = new List<AbstractGoTween>();
	}

	internal static void Add(AbstractGoTween tween)
	{
		if (_instance == null) _instance = new Go();
		if (!tweens.Contains(tween)) tweens.Add(tween);
	}

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		tween.play();
		return tween;
	}

	/// <summary>Destroys the tweens of the target's properties, leaving them where they are.</summary>
	public static void killAllTweensWithTarget(object target)
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
		{
			if (tween is GoTween && ((GoTween)tween).target == target) tween.destroy();
		}
	}

	private void Update()
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
		{
			if (tween.state == GoTweenState.Running && tween.Advance(Time.deltaTime) >= 0)
			{
				tweens.Remove(tween);
				tween.Complete();
			}
		}
	}
}
