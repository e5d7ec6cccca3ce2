// Stand-in for the NGUI plug-in: widgets as plain data, buttons and toggles, and the alpha and scale
// tweens. There is no screen: ToString gives what a widget would show.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Color gradientTop = Color.white, gradientBottom = Color.white, effectColor = Color.white;
	public Effect effectStyle;

	public override string ToString() { return text.Replace("\n", "\\n"); }
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1;

	public override string ToString()
	{
		return string.Format("sprite {0} {1}, height {2}, fill {3:F2}, at {4}", spriteName, color, height, fillAmount, transform.localPosition);
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButton : UIWidgetContainer
{
	public bool isEnabled = true;
	public override string ToString() { return isEnabled ? "enabled" : "disabled"; }
}

public class UIToggle : UIWidgetContainer
{
	public bool value;
	public override string ToString() { return value ? "on" : "off"; }
}

public class UICamera : MonoBehaviour
{
	/// <summary>The NGUI widget under the mouse: there is none over the board here.</summary>
	public static GameObject hoveredObject;
}

/// <summary>Moves a value from where it is to the target over the duration, each frame.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration;
	float elapsed;

	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	protected void Play()
	{
		Capture();
		if (duration <= 0)
			Finish();
	}

	protected abstract void Capture();
	protected abstract void Apply(float factor);

	void Finish()
	{
		Apply(1);
		enabled = false;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
			Finish();
		else
			Apply(elapsed / duration);
	}
}

/// <summary>Fades the object's widget.</summary>
public class TweenAlpha : UITweener
{
	public float from, to = 1;
	public float value { get; private set; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Prepare<TweenAlpha>(go, duration);
		tween.to = alpha;
		tween.Play();
		return tween;
	}

	protected override void Capture()
	{
		UIWidget w = GetComponent<UIWidget>();
		from = w != null ? w.alpha : value;
	}

	protected override void Apply(float factor)
	{
		value = from + (to - from) * factor;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.alpha = value;
	}
}

/// <summary>Scales the object.</summary>
public class TweenScale : UITweener
{
	public Vector3 from, to = Vector3.one;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Prepare<TweenScale>(go, duration);
		tween.to = scale;
		tween.Play();
		return tween;
	}

	protected override void Capture() { from = transform.localScale; }
	protected override void Apply(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
