/*
 * The typed commands, each turned into the input of one or more frames at 30 frames a second.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace com.galdeno.santaquest.example
{
	public static class Commands
	{
		/// <summary>
		/// A swipe's length in pixels, over a quarter inch at the screen's 240 dpi.
		/// </summary>
		private const float swipeLength = 200f;

		public static void Execute(string line)
		{
			string[] words = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			string rest = string.Join(" ", words.Skip(1));
			float number;
			switch (words[0].ToLowerInvariant())
			{
				case "run":
					if (words.Length == 2 && TryParse(words[1], out number))
					{
						Frames((int)Math.Round(number / Player.frameTime));
						return;
					}
					break;
				case "tap":
					Tap(words, rest);
					return;
				case "swipe":
					Swipe(rest.ToLowerInvariant());
					return;
				case "key":
					KeyCode key;
					if (Enum.TryParse(rest, true, out key))
					{
						Input.SetKeyUp(key);
						Frames(1);
						return;
					}
					break;
				case "tilt":
					if (words.Length == 2 && TryParse(words[1], out number))
					{
						Vector3 acceleration = Input.acceleration;
						Input.acceleration = new Vector3(number, acceleration.y, acceleration.z);
						return;
					}
					break;
				case "shake":
					Shake();
					return;
				case "blow":
					if (rest == "on" || rest == "off")
					{
						Microphone.level = (rest == "on") ? 0.5f : 0f;
						return;
					}
					break;
				case "click":
					Click(rest);
					return;
				case "slide":
					if (words.Length > 2 && TryParse(words[words.Length - 1], out number))
					{
						Slide(string.Join(" ", words.Skip(1).Take(words.Length - 2)), number);
						return;
					}
					break;
				case "show":
					Show();
					return;
			}
			Error("unknown command: " + line.Trim());
		}

		private static bool TryParse(string text, out float number)
		{
			return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		private static void Error(string message)
		{
			Player.output.WriteLine("error: " + message);
		}

		private static void Frames(int count)
		{
			for (int i = 0; i < count && !Player.quit; i++)
			{
				Player.Step();
			}
		}

		/// <summary>
		/// The first active object whose name starts with the name, and that holds the component.
		/// </summary>
		private static GameObject Find(string name, Type componentType)
		{
			GameObject found = (componentType == null)
				? Player.Find(name).FirstOrDefault()
				: Player.ActiveComponents(componentType).Select(component => component.gameObject).FirstOrDefault(gameObject => gameObject.name.StartsWith(name, StringComparison.Ordinal));
			if (found == null)
			{
				Error("no active " + ((componentType == null) ? "object" : componentType.Name) + " named " + name);
			}
			return found;
		}

		/// <summary>
		/// A touch on a point, or on the screen point of an object, released the next frame.
		/// </summary>
		private static void Tap(string[] words, string name)
		{
			float x;
			float y;
			Vector2 position;
			if (words.Length == 3 && TryParse(words[1], out x) && TryParse(words[2], out y))
			{
				position = new Vector2(x, y);
			}
			else
			{
				GameObject target = Find(name, null);
				if (target == null)
				{
					return;
				}
				if (Camera.main == null)
				{
					Error("no main camera");
					return;
				}
				position = Camera.main.WorldToScreenPoint(target.transform.position);
			}
			Input.SetTouch(position, TouchPhase.Began);
			Frames(1);
			Input.SetTouch(position, TouchPhase.Ended);
			Frames(1);
		}

		private static void Swipe(string direction)
		{
			Vector2 delta;
			switch (direction)
			{
				case "up":
					delta = new Vector2(0f, swipeLength);
					break;
				case "down":
					delta = new Vector2(0f, -swipeLength);
					break;
				case "left":
					delta = new Vector2(-swipeLength, 0f);
					break;
				case "right":
					delta = new Vector2(swipeLength, 0f);
					break;
				default:
					Error("swipe up, down, left or right");
					return;
			}
			Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.SetTouch(start, TouchPhase.Began);
			Frames(1);
			Input.SetTouch(start + delta, TouchPhase.Ended);
			Frames(1);
		}

		/// <summary>
		/// A jolt: the acceleration jumps for one frame and comes back.
		/// </summary>
		private static void Shake()
		{
			Vector3 acceleration = Input.acceleration;
			Input.acceleration = new Vector3(acceleration.x + 2.5f, acceleration.y + 2.5f, acceleration.z);
			Frames(1);
			Input.acceleration = acceleration;
			Frames(1);
		}

		private static void Click(string name)
		{
			GameObject target = Find(name, typeof(UIButton));
			if (target == null)
			{
				return;
			}
			UIButton button = target.GetComponent<UIButton>();
			if (!button.isEnabled)
			{
				Player.output.WriteLine(target.name + " is disabled");
			}
			else
			{
				EventDelegate.Execute(button.onClick);
			}
			Frames(1);
		}

		private static void Slide(string name, float value)
		{
			GameObject target = Find(name, typeof(UISlider));
			if (target == null)
			{
				return;
			}
			target.GetComponent<UISlider>().value = value;
			Frames(1);
		}

		/// <summary>
		/// Every active label and sprite of the UI, then every active object with a collider.
		/// </summary>
		private static void Show()
		{
			foreach (UIWidget widget in Player.ActiveComponents(typeof(UIWidget)).Cast<UIWidget>().Where(widget => widget.enabled))
			{
				UILabel label = widget as UILabel;
				UI2DSprite sprite = widget as UI2DSprite;
				if (label != null)
				{
					Player.output.WriteLine(label.name + ": " + label.text);
				}
				else if (sprite != null && sprite.sprite2D != null)
				{
					Player.output.WriteLine(sprite.name + ": [" + sprite.sprite2D.name + "]" + ((sprite.alpha < 1f) ? string.Format(" alpha {0:0.00}", sprite.alpha) : string.Empty));
				}
			}
			foreach (Collider collider in Player.ActiveComponents(typeof(Collider)).Cast<Collider>())
			{
				SpriteRenderer spriteRenderer = collider.GetComponent<SpriteRenderer>();
				string look = (spriteRenderer == null || !spriteRenderer.enabled || spriteRenderer.sprite == null) ? string.Empty : " [" + spriteRenderer.sprite.name + "]";
				Player.output.WriteLine(collider.name + " at " + collider.transform.position + look);
			}
		}
	}
}
