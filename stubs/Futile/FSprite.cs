// Stand-in for Futile's drawables (FSprite, FLabel, FShader, FLetterQuad): they keep their element or
// text, anchors, colour and size for hit tests and layout; nothing is drawn.
using System;
using UnityEngine;

public class FShader
{
	public static readonly FShader AdditiveColor = new FShader();
}

/// <summary>One letter's quad in a laid-out line; only named by FLetterQuadLine.</summary>
public struct FLetterQuad
{
}

public class FSprite : FNode
{
	protected FAtlasElement _element;
	public float anchorX = 0.5f;
	public float anchorY = 0.5f;
	public Color color = Color.white;
	public FShader shader;

	public FSprite(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName)) { }

	public FSprite(FAtlasElement element)
	{
		_element = element;
	}

	public FAtlasElement element { get { return _element; } set { _element = value; } }

	public void SetElementByName(string elementName)
	{
		_element = Futile.atlasManager.GetElementWithName(elementName);
	}

	/// <summary>The element's source size around the anchor, in local coordinates.</summary>
	public Rect textureRect
	{
		get
		{
			float w = _element.sourceSize.x, h = _element.sourceSize.y;
			return new Rect(-anchorX * w, -anchorY * h, w, h);
		}
	}
}

public class FLabel : FNode
{
	protected string _fontName;
	protected string _text;
	public float anchorX = 0.5f;
	public float anchorY = 0.5f;
	public Color color = Color.white;

	public FLabel(string fontName, string text)
	{
		_fontName = fontName;
		_text = text;
	}

	public string text { get { return _text; } set { _text = value; } }

	/// <summary>The text's size from the font's advances and line height, around the anchor.</summary>
	public Rect textRect
	{
		get
		{
			FFont font = Futile.atlasManager.GetFontWithName(_fontName);
			string[] lines = (_text ?? "").Split('\n');
			float w = 0;
			foreach (string line in lines)
			{
				w = Math.Max(w, font.GetWidth(line));
			}
			float h = lines.Length * font.lineHeight;
			return new Rect(-anchorX * w, -anchorY * h, w, h);
		}
	}
}
