// Stand-in for Futile's scene graph nodes (FNode, FContainer, FStage): position, scale, rotation,
// alpha and visibility, stage coordinates, per-frame update listeners and touch registration. Nothing
// is drawn; Player's `screen` command lists what would be.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FNode
{
	protected float _x, _y, _scaleX = 1f, _scaleY = 1f, _rotation, _alpha = 1f;
	protected bool _isVisible = true;
	internal FContainer _container;
	internal Action _updateHandler;

	public float x { get { return _x; } set { _x = value; } }
	public float y { get { return _y; } set { _y = value; } }
	public float scaleX { get { return _scaleX; } set { _scaleX = value; } }
	public float scaleY { get { return _scaleY; } set { _scaleY = value; } }
	public float scale { get { return _scaleX; } set { _scaleX = value; _scaleY = value; } }
	/// <summary>Clockwise, in degrees.</summary>
	public float rotation { get { return _rotation; } set { _rotation = value; } }
	public float alpha { get { return _alpha; } set { _alpha = value; } }
	public virtual bool isVisible { get { return _isVisible; } set { _isVisible = value; } }

	public FContainer container { get { return _container; } }

	internal bool isOnStage
	{
		get
		{
			FNode node = this;
			while (node._container != null)
			{
				node = node._container;
			}
			return node is FStage;
		}
	}

	/// <summary>A point of this node's space into its container's space.</summary>
	internal Vector2 LocalToParent(Vector2 p)
	{
		float radians = _rotation * Mathf.PI / 180f;
		float sx = p.x * _scaleX, sy = p.y * _scaleY;
		float c = Mathf.Cos(radians), s = Mathf.Sin(radians);
		return new Vector2(_x + sx * c + sy * s, _y - sx * s + sy * c);
	}

	internal Vector2 ParentToLocal(Vector2 p)
	{
		float radians = _rotation * Mathf.PI / 180f;
		float dx = p.x - _x, dy = p.y - _y;
		float c = Mathf.Cos(radians), s = Mathf.Sin(radians);
		return new Vector2((dx * c - dy * s) / _scaleX, (dx * s + dy * c) / _scaleY);
	}

	public Vector2 LocalToGlobal(Vector2 localPoint)
	{
		Vector2 p = localPoint;
		for (FNode node = this; node != null && !(node is FStage); node = node._container)
		{
			p = node.LocalToParent(p);
		}
		return p;
	}

	public Vector2 GlobalToLocal(Vector2 globalPoint)
	{
		List<FNode> chain = new List<FNode>();
		for (FNode node = this; node != null && !(node is FStage); node = node._container)
		{
			chain.Add(node);
		}
		Vector2 p = globalPoint;
		for (int i = chain.Count - 1; i >= 0; i--)
		{
			p = chain[i].ParentToLocal(p);
		}
		return p;
	}

	public void RemoveFromContainer()
	{
		if (_container != null)
		{
			_container.RemoveChild(this);
		}
	}

	protected virtual void HandleAddedToStage() { }

	protected virtual void HandleRemovedFromStage() { }

	internal virtual void NotifyStage(bool added)
	{
		if (added) HandleAddedToStage(); else HandleRemovedFromStage();
	}

	/// <summary>The handler runs once a frame while this node is on stage.</summary>
	public void ListenForUpdate(Action handler)
	{
		_updateHandler = handler;
		if (!Futile.updateNodes.Contains(this)) Futile.updateNodes.Add(this);
	}

	public void RemoveListenForUpdate()
	{
		Futile.updateNodes.Remove(this);
	}

	public void EnableSingleTouch()
	{
		if (!Futile.touchManager.singleTargets.Contains(this)) Futile.touchManager.singleTargets.Add(this);
	}

	public void DisableSingleTouch()
	{
		Futile.touchManager.singleTargets.Remove(this);
	}

	public void EnableMultiTouch()
	{
		if (!Futile.touchManager.multiTargets.Contains(this)) Futile.touchManager.multiTargets.Add(this);
	}

	public void DisableMultiTouch()
	{
		Futile.touchManager.multiTargets.Remove(this);
	}
}

public class FContainer : FNode
{
	protected List<FNode> _childNodes = new List<FNode>();

	internal List<FNode> children { get { return _childNodes; } }

	/// <summary>Appends on top of the other children; a node with another parent moves here.</summary>
	public void AddChild(FNode node)
	{
		if (node._container == this)
		{
			_childNodes.Remove(node);
			_childNodes.Add(node);
			return;
		}
		node.RemoveFromContainer();
		_childNodes.Add(node);
		node._container = this;
		if (isOnStage) node.NotifyStage(true);
	}

	internal void RemoveChild(FNode node)
	{
		if (node._container != this) return;
		bool wasOnStage = isOnStage;
		_childNodes.Remove(node);
		node._container = null;
		if (wasOnStage) node.NotifyStage(false);
	}

	public void RemoveAllChildren()
	{
		while (_childNodes.Count > 0)
		{
			RemoveChild(_childNodes[_childNodes.Count - 1]);
		}
	}

	public int GetChildCount() { return _childNodes.Count; }

	public FNode GetChildAt(int index) { return _childNodes[index]; }

	internal override void NotifyStage(bool added)
	{
		base.NotifyStage(added);
		foreach (FNode child in _childNodes.ToArray())
		{
			child.NotifyStage(added);
		}
	}
}

public class FStage : FContainer
{
	/// <summary>Every node under the stage, in draw order (bottom first).</summary>
	internal List<FNode> NodesInDrawOrder()
	{
		List<FNode> result = new List<FNode>();
		Collect(this, result);
		return result;
	}

	private static void Collect(FContainer container, List<FNode> result)
	{
		foreach (FNode child in container.children)
		{
			result.Add(child);
			if (child is FContainer) Collect((FContainer)child, result);
		}
	}
}
