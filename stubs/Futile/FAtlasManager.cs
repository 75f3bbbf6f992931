// Stand-in for Futile's atlas manager, atlas elements and fonts. Atlases and fonts are plain text
// files under Resources/: an atlas lists `name width height` a line; a font gives `lineHeight N` and
// then `charCode advance` a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FAtlasElement
{
	public string name;
	public Vector2 sourceSize;
}

public class FFont
{
	public float lineHeight;
	internal Dictionary<char, float> advances = new Dictionary<char, float>();

	public void SetWidthOfLetterToMatch(char letter, char letterToMatch)
	{
		advances[letter] = advances[letterToMatch];
	}

	internal float GetWidth(string line)
	{
		float width = 0;
		foreach (char c in line)
		{
			float advance;
			width += advances.TryGetValue(c, out advance) ? advance : 0;
		}
		return width;
	}
}

public class FutileException : Exception
{
	public FutileException(string message) : base(message) { }
}

public class FAtlasManager
{
	private Dictionary<string, FAtlasElement> _elements = new Dictionary<string, FAtlasElement>();
	private Dictionary<string, FFont> _fonts = new Dictionary<string, FFont>();

	private static string[] ReadLines(string path)
	{
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			throw new FutileException("Resources has no file " + path);
		}
		return asset.text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	}

	public void LoadAtlas(string atlasPath)
	{
		foreach (string line in ReadLines(atlasPath))
		{
			string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			FAtlasElement element = new FAtlasElement();
			element.name = parts[0];
			element.sourceSize = new Vector2(float.Parse(parts[1]), float.Parse(parts[2]));
			_elements[element.name] = element;
		}
	}

	/// <summary>
	/// elementName, offsetX and offsetY are ignored in this stub, whereas Futile takes the font's
	/// glyphs from that atlas element and shifts each glyph by the offsets.
	/// </summary>
	public void LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY)
	{
		FFont font = new FFont();
		foreach (string line in ReadLines(configPath))
		{
			string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts[0] == "lineHeight")
			{
				font.lineHeight = float.Parse(parts[1]);
			}
			else
			{
				font.advances[(char)int.Parse(parts[0])] = float.Parse(parts[1]);
			}
		}
		_fonts[name] = font;
	}

	public FAtlasElement GetElementWithName(string elementName)
	{
		FAtlasElement element;
		if (elementName == null || !_elements.TryGetValue(elementName, out element))
		{
			throw new FutileException("No loaded atlas has an element '" + elementName + "'");
		}
		return element;
	}

	public FFont GetFontWithName(string fontName)
	{
		FFont font;
		if (!_fonts.TryGetValue(fontName, out font))
		{
			throw new FutileException("The font '" + fontName + "' was never loaded");
		}
		return font;
	}
}
