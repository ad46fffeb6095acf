// Does Unity's part: builds what the scene would hold, then runs one frame for each line of standard input.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program {
	public static CamTestGUI cam;
	static Material mat(string name) {
		Material m = new Material();
		m.name = name;
		return m;
	}
	public static void build() {
		GameObject c = new GameObject();
		c.name = "Main Camera";
		c.AddComponent<Camera>();
		cam = c.AddComponent<CamTestGUI>();
		cam.BoardsObj = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			cam.BoardsObj[i] = new GameObject();
			cam.BoardsObj[i].AddComponent<MeshRenderer>();
		}
		cam.BoardMatPos = mat("BoardMatPos");
		cam.BoardMatRev = mat("BoardMatRev");
		Piece p = new GameObject().AddComponent<Piece>();
		// The piece names and mSet are paired by index, so both arrays must keep the same order
		// and length.
		p.nSet = new string[] {"BK","BR","BB","BG","BS","BN","BL","BP","WK","WR","WB","WG","WS","WN","WL","WP"};
		p.mSet = new Material[p.nSet.Length];
		for(int i = 0; i < p.nSet.Length; i++) p.mSet[i] = mat(p.nSet[i]);
	}
	/* the words of a line are the keys held; "mouse X Y" holds the left button at X Y */
	public static void step(string line) {
		// RemoveEmptyEntries lets an empty line hold no keys and just run one more frame.
		List<string> w = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		int m = w.IndexOf("mouse");
		Input.held = m >= 0;
		if(Input.held) {
			Input.mousePosition = new Vector3(float.Parse(w[m + 1]), float.Parse(w[m + 2]), 0f);
			// The word "mouse" must be followed by two numbers, or indexing throws. The three
			// words are dropped so the coordinates are not taken as key names.
			w.RemoveRange(m, 3);
		}
		Input.keys = new HashSet<string>(w);
		MonoBehaviour.frame();
	}
	static void Main() {
		build();
		string line;
		for(int n = 1; (line = Console.ReadLine()) != null; n++) {
			step(line);
			Console.WriteLine("frame " + n + ": board " + cam.BoardsObj[0].GetComponent<MeshRenderer>().material.name);
			foreach(string b in GUI.boxes) Console.WriteLine(b);
			// Collider positions are printed only after the first frame, when Start has built the
			// pieces.
			if(n == 1)
				foreach(MeshCollider c in MeshCollider.all)
					Console.WriteLine(c.gameObject.name + " " + c.transform.localPosition + " " + c.transform.localRotation.eulerAngles);
		}
	}
}
