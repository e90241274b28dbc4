// Stands in for the NGUI widget plug-in: the widgets, panels, buttons and tweens the scripts use.
// Nothing is drawn; NGUI's input (sending OnClick, OnPress and OnHover to the touched object and
// calling a button's handler by name) is left to the host.
using UnityEngine;

/// <summary>
/// A drawn rectangle with a size in pixels and a tint.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	[SerializeField]
	protected int _width = 100;
	[SerializeField]
	protected int _height = 100;

	public int width
	{
		get { return _width; }
		set { _width = value; }
	}

	public int height
	{
		get { return _height; }
		set { _height = value; }
	}

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

/// <summary>
/// A text widget. With a character width set it resizes to its text, as a freely resizing NGUI
/// label does; the stand-in font is monospaced.
/// </summary>
public class UILabel : UIWidget
{
	public float characterWidth;

	[SerializeField]
	private string _text = string.Empty;

	public string text
	{
		get { return _text; }
		set
		{
			_text = value ?? string.Empty;
			if (characterWidth > 0f)
				_width = Mathf.CeilToInt(_text.Length * characterWidth);
		}
	}
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>
/// Holds widgets; its alpha fades all of them.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

/// <summary>
/// A button's tints for its normal, hovered and pressed states.
/// </summary>
public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
}

/// <summary>
/// Plays a clip on an NGUI event; subclasses handle the events they receive.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
}

public static class NGUITools
{
	/// <summary>
	/// Activates or deactivates the object with its children.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}
}

/// <summary>
/// Moves a value from where it was to its target over the duration on the engine clock, then
/// disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	private float _duration;
	private float _elapsed;
	private float _from;
	private float _to;

	protected abstract float value { get; set; }

	protected static T Begin<T>(GameObject go, float duration, float to) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		tween._from = tween.value;
		tween._to = to;
		tween._duration = duration;
		tween._elapsed = 0f;
		tween.enabled = true;
		if (duration <= 0f)
			tween.Sample();
		return tween;
	}

	private void Update()
	{
		_elapsed += Time.deltaTime;
		Sample();
	}

	private void Sample()
	{
		float factor = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
		value = _from + (_to - _from) * factor;
		if (factor >= 1f)
			enabled = false;
	}
}

public class TweenWidth : UITweener
{
	protected override float value
	{
		get { return GetComponent<UIWidget>().width; }
		set { GetComponent<UIWidget>().width = Mathf.FloorToInt(value + 0.5f); }
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		return Begin<TweenWidth>(widget.gameObject, duration, width);
	}
}

public class TweenHeight : UITweener
{
	protected override float value
	{
		get { return GetComponent<UIWidget>().height; }
		set { GetComponent<UIWidget>().height = Mathf.FloorToInt(value + 0.5f); }
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		return Begin<TweenHeight>(widget.gameObject, duration, height);
	}
}

/// <summary>
/// Fades the object's widget, or its panel when it has no widget.
/// </summary>
public class TweenAlpha : UITweener
{
	protected override float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.alpha : GetComponent<UIPanel>().alpha;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.alpha = value;
			else
				GetComponent<UIPanel>().alpha = value;
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		return Begin<TweenAlpha>(go, duration, alpha);
	}
}
