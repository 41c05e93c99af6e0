// The player's touches, as the Unity player hands them to the game: each gesture is one finger's touches
// over a few frames (Input.touches), with the frames played. The example's command line and the tests
// feed them alike: tap:X,Y  hold:X,Y  drag:X1,Y1:X2,Y2 (screen pixels)  wait:S (seconds of play).
using System;
using System.Globalization;
using UnityEngine;

public static class Touches
{
	public const float HoldSeconds = 2f, DragSeconds = 0.2f;

	public static void Tap(Vector2 at)
	{
		Frame(at, TouchPhase.Began);
		Frame(at, TouchPhase.Ended);
	}

	public static void Hold(Vector2 at)
	{
		Frame(at, TouchPhase.Began);
		for (float held = 0f; held < HoldSeconds; held += 0.02f) Frame(at, TouchPhase.Stationary);
		Frame(at, TouchPhase.Ended);
	}

	public static void Drag(Vector2 from, Vector2 to)
	{
		Frame(from, TouchPhase.Began);
		int frames = Mathf.RoundToInt(DragSeconds / 0.02f);
		for (int i = 1; i <= frames; i++) Frame(Vector2.Lerp(from, to, (float)i / frames), TouchPhase.Moved);
		Frame(to, TouchPhase.Ended);
	}

	// A gesture from its command-line form; false when the word is none.
	public static bool Play(string gesture)
	{
		string[] parts = gesture.Split(':');
		switch (parts[0])
		{
			case "tap": Tap(Point(parts[1])); return true;
			case "hold": Hold(Point(parts[1])); return true;
			case "drag": Drag(Point(parts[1]), Point(parts[2])); return true;
			case "wait": Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture)); return true;
		}
		return false;
	}

	static Vector2 Point(string xy)
	{
		string[] xAndY = xy.Split(',');
		return new Vector2(float.Parse(xAndY[0], CultureInfo.InvariantCulture), float.Parse(xAndY[1], CultureInfo.InvariantCulture));
	}

	static void Frame(Vector2 at, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { fingerId = 0, position = at, phase = phase } };
		Engine.Step();
		Input.touches = new Touch[0];
	}
}
