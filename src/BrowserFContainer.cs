using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays a BrowserDocument out inside its size, centred on its own origin: words flow into lines
/// within the content width, lines and blocks (images, pagelets) fill pages within the content
/// height. Only the current page is visible; with more than one page the Style's previous/next
/// buttons and page indicators are shown in the bottom margin.
/// </summary>
public class BrowserFContainer : FContainer, Browser, Stylable
{
	protected Style _style;

	protected string _defaultFontName;
	protected float _defaultTextScale = 1f;
	protected Color _defaultTextColor = Color.white;

	protected BrowserDocument _document;

	protected float _width;
	protected float _height;
	protected float _leftMarginFraction;
	protected float _topMarginFraction;
	protected float _rightMarginFraction;
	protected float _bottomMarginFraction;

	protected List<FContainer> _pages = new List<FContainer>();
	protected List<Pagelet> _pagelets = new List<Pagelet>();
	protected List<FSprite> _pageIndicatorSprites = new List<FSprite>();
	protected Button _previousPageButton;
	protected Button _nextPageButton;
	protected int _currentPageIndex;

	// Layout state, used while UpdateLayout runs.
	protected FContainer _page;
	protected bool _pageIsEmpty;
	protected float _contentLeft;
	protected float _contentRight;
	protected float _contentTop;
	protected float _contentBottom;
	protected float _cursorY;
	protected List<string> _lineTexts = new List<string>();
	protected List<string> _lineFontNames = new List<string>();
	protected List<float> _lineScales = new List<float>();
	protected float _lineWidth;

	public BrowserFContainer()
	{
	}

	public void SetStyle(Style style)
	{
		_style = style;
	}

	public void SetDefaultFont(string defaultFontName)
	{
		_defaultFontName = defaultFontName;
	}

	public void SetDefaultFont(string defaultFontName, float defaultTextScale, Color defaultTextColor)
	{
		_defaultFontName = defaultFontName;
		_defaultTextScale = defaultTextScale;
		_defaultTextColor = defaultTextColor;
	}

	public void SetContent(string markupContent, bool updateLayout = false)
	{
		SetContent(Parser.ParseElements(markupContent, _defaultFontName), updateLayout);
	}

	public void SetContent(BrowserDocument document, bool updateLayout = false)
	{
		_document = document;

		if (updateLayout)
		{
			UpdateLayout();
		}
	}

	public void SetContentFromTextAsset(string textAssetResourceId, bool updateLayout = false)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(textAssetResourceId);
		SetContent(textAsset.text, updateLayout);
	}

	public void SetSize(float width, float height)
	{
		SetSize(width, height, 0f);
	}

	public void SetSize(float width, float height, float marginFraction)
	{
		SetSize(width, height, marginFraction, marginFraction, marginFraction, marginFraction);
	}

	public void SetSize(float width, float height, float leftMarginFraction, float topMarginFraction, float rightMarginFraction, float bottomMarginFraction)
	{
		_width = width;
		_height = height;
		_leftMarginFraction = leftMarginFraction;
		_topMarginFraction = topMarginFraction;
		_rightMarginFraction = rightMarginFraction;
		_bottomMarginFraction = bottomMarginFraction;
	}

	public void SuspendPagelets()
	{
		foreach (Pagelet pagelet in _pagelets)
		{
			pagelet.Suspend();
		}
	}

	public void ResumePagelets()
	{
		foreach (Pagelet pagelet in _pagelets)
		{
			pagelet.Resume();
		}
	}

	public void UpdateLayout()
	{
		foreach (Pagelet pagelet in _pagelets)
		{
			pagelet.Stop();
		}
		_pagelets.Clear();
		_pages.Clear();
		_pageIndicatorSprites.Clear();
		_previousPageButton = null;
		_nextPageButton = null;
		RemoveAllChildren();

		if (_document == null)
		{
			return;
		}

		_contentLeft = -_width * 0.5f + _width * _leftMarginFraction;
		_contentRight = _width * 0.5f - _width * _rightMarginFraction;
		_contentTop = _height * 0.5f - _height * _topMarginFraction;
		_contentBottom = -_height * 0.5f + _height * _bottomMarginFraction;

		// Backgrounds sit at the browser's side edges, scaled to its height.
		AddBackground(_document.leftBackground, 0f);
		AddBackground(_document.rightBackground, 1f);

		StartNewPage();

		foreach (BrowserElement element in _document.elementList)
		{
			if (element is TextElement)
			{
				LayoutWords((element as TextElement).wordList);
				// Half a line between a paragraph or heading and what follows.
				AddSpace(GetDefaultLineHeight() * 0.5f);
			}
			else if (element is Br)
			{
				AddSpace(GetDefaultLineHeight());
			}
			else if (element is Cr)
			{
				AddSpace(GetDefaultLineHeight() * 0.5f);
			}
			else if (element is Pbr)
			{
				if (!_pageIsEmpty)
				{
					StartNewPage();
				}
			}
			else if (element is Image)
			{
				LayoutImage(element as Image);
			}
			else if (element is PageletElement)
			{
				LayoutPagelet(element as PageletElement);
			}
		}

		// A trailing page break or gap can leave an empty last page; it is dropped.
		if (_pageIsEmpty && _pages.Count > 1)
		{
			_page.RemoveFromContainer();
			_pages.Remove(_page);
		}

		if (_pages.Count > 1)
		{
			CreatePageControls();
		}

		ShowPage(0);
	}

	/// <summary>
	/// anchorX 0 puts the background on the left edge, 1 on the right.
	/// </summary>
	protected void AddBackground(string elementName, float anchorX)
	{
		if (elementName == null)
		{
			return;
		}
		FSprite sprite = new FSprite(elementName);
		sprite.anchorX = anchorX;
		sprite.x = (anchorX - 0.5f) * _width;
		sprite.scale = _height / sprite.element.sourceSize.y;
		AddChild(sprite);
	}

	protected void ShowPage(int pageIndex)
	{
		_currentPageIndex = pageIndex;

		for (int i = 0; i < _pages.Count; i++)
		{
			_pages[i].isVisible = (i == pageIndex);
		}

		for (int i = 0; i < _pageIndicatorSprites.Count; i++)
		{
			if (i == pageIndex)
			{
				_pageIndicatorSprites[i].SetElementByName(_style.browserPageIndicatorCurrentElementName);
			}
			else
			{
				_pageIndicatorSprites[i].SetElementByName(_style.browserPageIndicatorElementName);
			}
		}

		if (_previousPageButton != null)
		{
			_previousPageButton.isVisible = (pageIndex > 0);
			_nextPageButton.isVisible = (pageIndex < _pages.Count - 1);
		}
	}

	protected void StartNewPage()
	{
		_page = new FContainer();
		_pages.Add(_page);
		AddChild(_page);
		_pageIsEmpty = true;
		_cursorY = _contentTop;
	}

	/// <summary>
	/// Vertical space is skipped at the top of a page.
	/// </summary>
	protected void AddSpace(float height)
	{
		if (!_pageIsEmpty)
		{
			_cursorY -= height;
		}
	}

	/// <summary>
	/// Space words are not drawn on their own: a space goes with the word after it, at that word's
	/// scale, and is dropped when that word starts a new line.
	/// </summary>
	protected void LayoutWords(List<Word> wordList)
	{
		float contentWidth = _contentRight - _contentLeft;
		bool spacePending = false;

		foreach (Word word in wordList)
		{
			if (word.text == " ")
			{
				spacePending = true;
				continue;
			}

			float scale = _defaultTextScale * word.scalingFactor;
			float wordWidth = MeasureText(word.fontName, word.text, scale).x;
			float spaceWidth = 0f;
			if (spacePending && _lineTexts.Count > 0)
			{
				spaceWidth = MeasureText(word.fontName, " ", scale).x;
			}

			if (_lineTexts.Count > 0 && _lineWidth + spaceWidth + wordWidth > contentWidth)
			{
				FinishLine();
				spaceWidth = 0f;
			}

			_lineTexts.Add(spaceWidth > 0f ? " " + word.text : word.text);
			_lineFontNames.Add(word.fontName);
			_lineScales.Add(scale);
			_lineWidth += spaceWidth + wordWidth;
			spacePending = false;
		}

		FinishLine();
	}

	/// <summary>
	/// Draws the collected words as one label per run of the same font and scale, bottoms on a
	/// common line, moving to a new page first when the line does not fit.
	/// </summary>
	protected void FinishLine()
	{
		if (_lineTexts.Count == 0)
		{
			return;
		}

		float lineHeight = 0f;
		for (int i = 0; i < _lineTexts.Count; i++)
		{
			lineHeight = Mathf.Max(lineHeight, MeasureText(_lineFontNames[i], _lineTexts[i], _lineScales[i]).y);
		}

		PlaceBlock(lineHeight);

		float x = _contentLeft;
		float y = _cursorY - lineHeight;
		int runStart = 0;
		for (int i = 1; i <= _lineTexts.Count; i++)
		{
			if (i == _lineTexts.Count || _lineFontNames[i] != _lineFontNames[runStart] || _lineScales[i] != _lineScales[runStart])
			{
				string runText = string.Join("", _lineTexts.GetRange(runStart, i - runStart));
				FLabel label = new FLabel(_lineFontNames[runStart], runText);
				label.anchorX = 0f;
				label.anchorY = 0f;
				label.scale = _lineScales[runStart];
				label.color = _defaultTextColor;
				label.x = x;
				label.y = y;
				_page.AddChild(label);
				x += label.textRect.width * label.scale;
				runStart = i;
			}
		}

		_cursorY = y;
		_pageIsEmpty = false;

		_lineTexts.Clear();
		_lineFontNames.Clear();
		_lineScales.Clear();
		_lineWidth = 0f;
	}

	protected void LayoutImage(Image image)
	{
		FSprite sprite = new FSprite(image.src);
		float width = GetBlockWidth(image.width, image.widthPercent);
		sprite.scale = width / sprite.element.sourceSize.x;
		float height = sprite.element.sourceSize.y * sprite.scale;

		PlaceBlock(height);

		sprite.x = GetBlockCentreX(image.style, width);
		sprite.y = _cursorY - height * 0.5f;
		_page.AddChild(sprite);

		_cursorY -= height;
		_pageIsEmpty = false;
	}

	/// <summary>
	/// The pagelet gets every attribute of its tag as a config parameter, is scaled to the
	/// element's width and started.
	/// </summary>
	protected void LayoutPagelet(PageletElement element)
	{
		Pagelet pagelet = (Pagelet)Activator.CreateInstance(Type.GetType(element.classname));
		pagelet.SetName(element.name);
		for (int i = 0; i < element.configParameterNames.Count; i++)
		{
			pagelet.SetConfigParameter(element.configParameterNames[i], element.configParameterValues[i]);
		}
		pagelet.SetBrowser(this);

		float width = GetBlockWidth(element.width, element.widthPercent);
		float height = width / pagelet.GetAspectRatio();
		pagelet.SetScale(width / pagelet.GetWidth());

		PlaceBlock(height);

		pagelet.SetPosition(GetBlockCentreX(element.style, width), _cursorY - height * 0.5f);
		_page.AddChild((FNode)pagelet);
		pagelet.Start();
		_pagelets.Add(pagelet);

		_cursorY -= height;
		_pageIsEmpty = false;
	}

	protected float GetBlockWidth(int width, bool widthPercent)
	{
		if (widthPercent)
		{
			return (_contentRight - _contentLeft) * width / 100f;
		}
		return width;
	}

	protected float GetBlockCentreX(ElementStyle style, float width)
	{
		if (style == ElementStyle.TOP_LEFT)
		{
			return _contentLeft + width * 0.5f;
		}
		else if (style == ElementStyle.TOP_RIGHT)
		{
			return _contentRight - width * 0.5f;
		}
		return (_contentLeft + _contentRight) * 0.5f;
	}

	protected void PlaceBlock(float height)
	{
		if (!_pageIsEmpty && _cursorY - height < _contentBottom)
		{
			StartNewPage();
		}
	}

	protected void CreatePageControls()
	{
		float controlsY = -_height * 0.5f + _height * _bottomMarginFraction * 0.5f;

		_previousPageButton = CreatePageButton(_style.browserPreviousPageElementName, _style.browserPreviousPagePressedElementName);
		_previousPageButton.x = _contentLeft + _previousPageButton.backgroundSprite.element.sourceSize.x * 0.5f;
		_previousPageButton.y = controlsY;
		_previousPageButton.SignalRelease += HandlePreviousPageButtonSignalRelease;
		AddChild(_previousPageButton);

		_nextPageButton = CreatePageButton(_style.browserNextPageElementName, _style.browserNextPagePressedElementName);
		_nextPageButton.x = _contentRight - _nextPageButton.backgroundSprite.element.sourceSize.x * 0.5f;
		_nextPageButton.y = controlsY;
		_nextPageButton.SignalRelease += HandleNextPageButtonSignalRelease;
		AddChild(_nextPageButton);

		// Indicators are spaced one and a half widths apart, centred.
		float indicatorSpacing = Futile.atlasManager.GetElementWithName(_style.browserPageIndicatorElementName).sourceSize.x * 1.5f;
		for (int i = 0; i < _pages.Count; i++)
		{
			FSprite indicatorSprite = new FSprite(_style.browserPageIndicatorElementName);
			indicatorSprite.x = (i - (_pages.Count - 1) * 0.5f) * indicatorSpacing;
			indicatorSprite.y = controlsY;
			AddChild(indicatorSprite);
			_pageIndicatorSprites.Add(indicatorSprite);
		}
	}

	/// <summary>
	/// A null pressed element name means the button keeps its element when pressed.
	/// </summary>
	protected Button CreatePageButton(string elementName, string pressedElementName)
	{
		if (pressedElementName == null)
		{
			pressedElementName = elementName;
		}
		return new ChangeElementButton(elementName, pressedElementName);
	}

	protected void HandlePreviousPageButtonSignalRelease(Button button)
	{
		if (_currentPageIndex > 0)
		{
			ShowPage(_currentPageIndex - 1);
		}
	}

	protected void HandleNextPageButtonSignalRelease(Button button)
	{
		if (_currentPageIndex < _pages.Count - 1)
		{
			ShowPage(_currentPageIndex + 1);
		}
	}

	protected float GetDefaultLineHeight()
	{
		return MeasureText(_defaultFontName, " ", _defaultTextScale).y;
	}

	/// <summary>
	/// The size a label of this text takes at this scale.
	/// </summary>
	protected Vector2 MeasureText(string fontName, string text, float scale)
	{
		Rect textRect = new FLabel(fontName, text).textRect;
		return new Vector2(textRect.width * scale, textRect.height * scale);
	}
}
