/*
 * Carries out one text command against the running scene, or prints what is on screen. Execute
 * splits a line into a verb, the words after it and a numeric last word, then dispatches to Touch
 * and Drag, to Host calls, or to the mute detector. Touch and Drag look up an active object by
 * name and send it NGUI's press, drag and click messages, with Host frames between them. Show
 * walks Host.Objects, keeps the visible ones and prints one line per menu item, button, label,
 * texture or sprite, each named by its path below the UI root.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// The example's commands: touches as NGUI sends them, device events, and "show"
public static class Commands
{
	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(' ');
		string rest = string.Join(" ", words.Skip(1));
		// name drops the verb and the last word, so "hold buttonAbout 3" gives rest "buttonAbout
		// 3", name "buttonAbout" and last 3. Inner spaces in a name survive.
		string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
		float last;
		// The invariant culture reads "1.5" the same on every machine; when the last word is not a
		// number, last stays 0.
		float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out last);
		switch (words[0])
		{
			case "click": Touch(rest, 0f); break;
			case "hold": Touch(name, last); break;
			case "drag": Drag(name, last); break;
			case "wait": Host.Run(last); break;
			case "key": Host.KeyDown(KeyCode.Escape); Host.Frame(); break;
			// "resize 800 600" asks for 800 by 600 full screen: the width comes from the second
			// word and the height from the last.
			case "resize": Screen.SetResolution(int.Parse(words[1]), (int)last, true); Host.Frame(); break;
			case "install": Host.installedPackages.Add(rest); break;
			case "mute": Mute(rest == "on"); break;
			case "login": if (rest == "vk") MyVkontakte.loggedIn = true; else MyFacebook.loggedIn = true; Host.Frame(); break;
			case "show": Console.Write(Show()); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	/// <summary>
	/// GameObject.Find sees only active objects; on a miss this prints a message and returns null,
	/// so every caller checks the result.
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (!go)
		{
			Console.WriteLine("no active object named " + name);
		}
		return go;
	}

	// the iOS mute switch turned on or off
	static void Mute(bool on)
	{
		// A scene without a detector ignores the command; in the scenes built here only the main
		// menu has one.
		MuteSwitchDetector detector = UnityEngine.Object.FindObjectOfType<MuteSwitchDetector>();
		if (detector)
		{
			detector.onMuteSwitchChanged.Invoke(on);
			Host.Frame();
		}
	}

	// press, hold, release and click, as NGUI sends them to the touched object
	public static void Touch(string name, float holdSecs)
	{
		GameObject go = Find(name);
		if (go)
		{
			go.SendMessage("OnPress", true);
			// The press lasts at least one frame time, so a click with 0 seconds still has a frame
			// between press and release.
			Host.Run(Mathf.Max(holdSecs, Host.frameTime));
			go.SendMessage("OnPress", false);
			go.SendMessage("OnClick");
			Host.Frame();
		}
	}

	// press, move by dx pixels over five frames, release
	public static void Drag(string name, float dx)
	{
		GameObject go = Find(name);
		if (go)
		{
			go.SendMessage("OnPress", true);
			for (int i = 0; i < 5; i++)
			{
				go.SendMessage("OnDrag", new Vector2(dx / 5f, 0f));
				Host.Frame();
			}
			go.SendMessage("OnPress", false);
			Host.Frame();
		}
	}

	// the level, then each main menu item in view, button, label, texture and sprite, by its path below the UI root
	public static string Show()
	{
		StringBuilder text = new StringBuilder("level " + Host.level + " (" + AppInfo.LongAppNameStr + ")\n");
		foreach (GameObject go in Host.Objects.Where(Visible))
		{
			MyButton button = go.GetComponent<MyButton>();
			UIWidget widget = go.GetComponent<UIWidget>();
			UILabel label = widget as UILabel;
			UITexture texture = widget as UITexture;
			MainMenuItem item = go.GetComponent<MainMenuItem>();
			// Menu items are tested first and are listed only while part of them lies inside the
			// menu camera's view.
			if (item)
			{
				if (InView(item))
				{
					text.AppendLine("item " + Path(go) + ": " + item.cardSetInfo.name);
				}
			}
			else if (button)
			{
				UILabel caption = go.GetComponentInChildren<UILabel>();
				// A button is listed only while shown, and only if it has a caption label or a
				// texture that has an image.
				if (button.ButtonVisible && (caption || texture && texture.mainTexture))
				{
					text.AppendLine("button " + Path(go) + ": " + (caption ? caption.text.Replace("\n", " | ") : texture.mainTexture.name));
				}
			}
			else if (!widget || !widget.enabled || widget.alpha < 0.01f || go.transform.parent && go.transform.parent.GetComponent<MyButton>())
			{
			}
			else if (label && label.text.Length > 0)
			{
				text.AppendLine("label " + Path(go) + ": " + label.text.Replace("\n", " | "));
			}
			else if (texture && texture.mainTexture)
			{
				// Widgets here are sized by their scale, so a picture made at 280 prints "shown
				// 280x280".
				Vector3 size = go.transform.localScale;
				text.AppendFormat("texture {0}: {1} {2}x{3}, shown {4:0}x{5:0}\n", Path(go), texture.mainTexture.name,
					texture.mainTexture.width, texture.mainTexture.height, size.x, size.y);
			}
			else if (widget is UISprite)
			{
				text.AppendLine("sprite " + Path(go));
			}
		}
		return text.ToString();
	}

	// active, and not in the view of a camera that is off
	static bool Visible(GameObject go)
	{
		if (!go.activeInHierarchy)
		{
			return false;
		}
		// Walks from the object up to the top: a disabled camera on the object or on any ancestor
		// hides it.
		for (Transform t = go.transform; t; t = t.parent)
		{
			Camera camera = t.GetComponent<Camera>();
			if (camera && !camera.enabled)
			{
				return false;
			}
		}
		return true;
	}

	// a part of the main menu item is inside the view of the camera that it drags
	static bool InView(MainMenuItem item)
	{
		Camera camera = item.GetComponent<MyDragCamera>().draggableCamera.GetComponent<Camera>();
		// This is the camera's screen span: with rect x 0.5, width 0.5 and a screen 1000 wide,
		// left is 500 and right is 1000.
		float left = camera.rect.x * Screen.width, right = left + camera.rect.width * Screen.width;
		return item.GetComponentsInChildren<UIWidget>().Any(widget =>
		{
			Vector3 half = new Vector3(widget.transform.lossyScale.x / 2f, 0f, 0f);
			return camera.WorldToScreenPoint(widget.transform.position + half).x > left
				&& camera.WorldToScreenPoint(widget.transform.position - half).x < right;
		});
	}

	static string Path(GameObject go)
	{
		string path = go.name;
		// The walk stops below the UIRoot object, so a button under UI Root/grid prints as
		// grid/name. With no UIRoot, every ancestor is joined.
		for (Transform t = go.transform.parent; t && !t.GetComponent<UIRoot>(); t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}
}
