/*
 * Builds the test level on an 800 by 600 screen, prints the command list, then reads standard
 * input line by line until it ends, turning each line into engine frames, a tap, an input value or
 * a printout of the GUI or game state. The first word picks the command and the next two words
 * fill n, so a missing or unparsable number stays 0; an empty or unknown command prints the list
 * again.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: builds "TestLevel", then plays it from typed commands.
public static class Program {

	const string Commands = "commands: wait S | tap X Y (percent from the top left) | tilt X | key X | screen | state";

	// A tap at x% from the left and y% from the top of the screen.
	public static void Tap (float x, float y) {
		// Percent to pixels from the top left: at 800 by 600, tap 10 85 becomes (80, 510).
		Engine.Tap(x*Screen.width/100, y*Screen.height/100);
	}

	public static void Main () {
		// Lets float.TryParse and the printouts use a dot as the decimal mark on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		TestLevel.Start();
		Console.WriteLine(Commands);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float[] n = new float[2];
			for (int i = 1; i < words.Length && i < 3; i++) float.TryParse(words[i], out n[i - 1]);
			switch (words.Length > 0 ? words[0] : "") {
			case "wait": Engine.Run(n[0]); break;
			case "tap": Tap(n[0], n[1]); break;
			case "tilt": Input.acceleration = new Vector3(n[0], 0, 0); break;
			case "key": Input.horizontal = n[0]; break;
			case "screen":
				foreach (GUI.Drawn d in GUI.drawn)
					Console.WriteLine(string.Format("{0} \"{1}\" at {2:F0}%,{3:F0}% size {4:F0}%x{5:F0}% {6}", d.kind, d.text,
						d.rect.x*100/Screen.width, d.rect.y*100/Screen.height, d.rect.width*100/Screen.width, d.rect.height*100/Screen.height, d.color));
				break;
			case "state":
				Console.WriteLine("time " + Time.time.ToString("F2") + ", timeScale " + Time.timeScale);
				foreach (string key in new[] { "Player Score", "Wizzard Count", "Rating", "RatingRepeat" })
					Console.WriteLine(key + " " + PlayerPrefs.GetInt(key));
				foreach (GameObject g in Engine.scene) Console.WriteLine(g.name + " " + g.transform.position);
				Console.WriteLine("camera rotation " + Camera.main.transform.rotation);
				Console.WriteLine("lpSunVector " + TestLevel.Water.GetVector("lpSunVector"));
				break;
			default: Console.WriteLine(Commands); break;
			}
		}
	}
}
