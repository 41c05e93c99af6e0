// The start: plays the Unity player's part. It loads the first scene, plays frames, answers
// Application.LoadLevel by building the scene asked for, sends OnClick to the buttons named on the
// command line and plays the touches given among them (Touches: tap:X,Y hold:X,Y drag:X1,Y1:X2,Y2 wait:S),
// sets a slider named SliderName=value (0 to 1) as a drag does, and prints the log, the language, the text
// of the active labels, the active sliders' values, the breakables still standing and each actor's health and position.
// --language=NAME is the device's language (a SystemLanguage name; English when not given).
//   dotnet run --project example -- [--no-obb] [--language=NAME] [ButtonName | touch | SliderName=value ...]
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		bool obb = !args.Contains("--no-obb");
		Application.dataPath = obb ? "/sdcard/Android/obb/com.game/main.1.com.game.obb" : "/data/app/com.game.apk";
		string language = args.FirstOrDefault(a => a.StartsWith("--language="));
		if (language != null) Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language.Substring("--language=".Length));
		Scenes.Start();
		Engine.Run(1f);
		if (!obb)
		{
			Engine.Pause(true);
			Engine.Pause(false);
			Engine.Run(0.5f);
		}
		foreach (string button in args.Where(a => !a.StartsWith("--")))
		{
			if (button.Contains(':'))
			{
				Debug.Log("Touch " + button);
				if (!Touches.Play(button)) { Debug.LogError("No such touch " + button); return 1; }
				if (!button.StartsWith("wait:")) Engine.Run(1f);
				continue;
			}
			if (button.Contains('='))
			{
				string[] nameAndValue = button.Split('=');
				GameObject sliderGO = GameObject.Find(nameAndValue[0]);
				UISlider slider = sliderGO == null ? null : sliderGO.GetComponent<UISlider>();
				if (slider == null) { Debug.LogError("No active slider named " + nameAndValue[0]); return 1; }
				Debug.Log("Slide " + button);
				slider.sliderValue = float.Parse(nameAndValue[1], CultureInfo.InvariantCulture); // sends OnSliderChange, as a drag does
				Engine.Run(1f);
				continue;
			}
			GameObject go = GameObject.Find(button);
			if (go == null) { Debug.LogError("No active button named " + button); return 1; }
			Debug.Log("Click " + button);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.Run(1f);
		}
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Language: " + Localization.instance.currentLanguage);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			Console.WriteLine("Label " + label.name + ": " + label.text);
		foreach (UISlider slider in UnityEngine.Object.FindObjectsOfType<UISlider>())
			Console.WriteLine("Slider " + slider.name + ": " + slider.sliderValue.ToString(CultureInfo.InvariantCulture));
		foreach (BreakableBase breakable in UnityEngine.Object.FindObjectsOfType<BreakableBase>())
			Console.WriteLine("Breakable " + breakable.name + " at " + breakable.transform.position);
		foreach (Actor actor in UnityEngine.Object.FindObjectsOfType<Actor>())
			Console.WriteLine("Actor " + actor.name + ": health " + actor.CurrentHealth + "/" + actor.TotalHealth + " at " + actor.transform.position + ", " + actor.State + ", power " + actor.Power + " (level " + actor.PowerLevel + "), score " + actor.Score);
		return 0;
	}
}
