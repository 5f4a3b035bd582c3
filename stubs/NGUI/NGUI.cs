/*
 * Stand-in for the NGUI user-interface plugin, plain: widgets keep their text, colour and sprite
 * and nothing is drawn. Buttons call their EventDelegates when the host clicks them, and sliders
 * whenever their value changes; a disabled button ignores clicks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIRoot : MonoBehaviour
{
}

/// <summary>
/// A target behaviour and the name of its method, called without arguments.
/// </summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		Player.Call(target, methodName, null, true);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate eventDelegate in list.ToArray())
		{
			eventDelegate.Execute();
		}
	}
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private Sprite normalSprite;

	/// <summary>
	/// Also shows the sprite on the button's UI2DSprite.
	/// </summary>
	public Sprite normalSprite2D
	{
		get { return normalSprite; }
		set
		{
			normalSprite = value;
			UI2DSprite sprite = GetComponent<UI2DSprite>();
			if (sprite != null)
			{
				sprite.sprite2D = value;
			}
		}
	}
}

/// <summary>
/// The value runs from 0 to 1; onChange is called whenever it changes, by the player or by code.
/// </summary>
public class UISlider : MonoBehaviour
{
	private float current = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return current; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (clamped != current)
			{
				current = clamped;
				EventDelegate.Execute(onChange);
			}
		}
	}
}

public static class NGUIMath
{
	/// <summary>
	/// The stand-in's UIRoot is in screen pixels, so the value stays as it is.
	/// </summary>
	public static float AdjustByDPI(float height)
	{
		return height;
	}
}
