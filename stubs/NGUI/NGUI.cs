// Stand-in for the NGUI widgets that src/ uses: they keep their state and draw nothing.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
	public bool isSelected;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	public Color defaultColor, hover, pressed;
	/// <summary>The handlers that the scene wired to the button.</summary>
	public Action onClick;

	void OnClick() { if (onClick != null) onClick(); }
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 50f;

	/// <summary>Lays the children out in a column.</summary>
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

/// <summary>A tween that shows its object (forward) or hides it (reverse, or reset).</summary>
public class UITweener : MonoBehaviour
{
	public float duration = 0.3f;
	public bool shown;

	public void PlayForward() { enabled = true; shown = true; }
	public void PlayReverse() { shown = false; }
	public void ResetToBeginning() { shown = false; }
}

public class TweenAlpha : UITweener { }
public class TweenScale : UITweener { }
public class TweenPosition : UITweener { }

public static class NGUITools
{
	/// <summary>A random whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
}
