/*
 * Places a camera so that a fixed set of world points fits inside its view for a given rotation,
 * field of view, screen size and margins. CamAutoPos bundles those inputs, and calcCamPos projects
 * the points onto the outward normals of the four frustum sides to find the position. CamTestGUI
 * drives the camera from keys, on-screen buttons and eased preset rotations. Every path that
 * changes the rotation re-solves the position, and prevCam caches the last inputs so Update
 * re-solves only when they change. A mouse click lists everything under the cursor, nearest first.
 */
using UnityEngine;
using System;
using System.Collections;

public class CamAutoPos {
	public Quaternion rot;
	public float fv, Xspace, Yspace;
	public int width, height;
	/// <summary>
	/// Any argument left at its default is read from the main camera or the screen at construction
	/// time.
	/// </summary>
	public CamAutoPos(Quaternion? rot = null, float fv = float.NaN, int width = -1, int height = -1, float Xspace = 0f, float Yspace = 0f) {
		this.rot = rot == null ? Camera.main.transform.localRotation : (Quaternion)rot;
		this.fv = float.IsNaN(fv) ? Camera.main.fieldOfView : fv;
		this.width = width > 0 ? width : Screen.width;
		this.height = height > 0 ? height : Screen.height;
		this.Xspace = Xspace;
		this.Yspace = Yspace;
	}
	public override bool Equals(object obj) {
		if (obj == null) return false;
		var c = obj as CamAutoPos;
		if (c == null) return false;
		return rot == c.rot && fv == c.fv && width == c.width && height == c.height && Xspace == c.Xspace && Yspace == c.Yspace; 
	}
	/// <summary>
	/// Uses only width and height, so objects that Equals treats as equal always hash alike.
	/// </summary>
	public override int GetHashCode() {
		return width ^ height;
	}
	/// <summary>
	/// Returns the largest projection of the points onto vVec. It returns NaN for an empty array
	/// because rt starts as NaN.
	/// </summary>
	public static float maxDotVec(Vector3[] posTrCam, Vector3 vVec) {
		float dot, rt = float.NaN;
		for(int i = 0; i < posTrCam.Length; i++) {
			dot = Vector3.Dot(posTrCam[i], vVec);
			if(dot > rt || float.IsNaN(rt)) {
				rt = dot;
			}
		}
		return rt;
	}
	public static Vector3 calcCamPos(Vector3[] targetPos, Quaternion? rot = null, float fv = float.NaN,
	 int width = -1, int height = -1, float Xspace = 0f, float Yspace = 0f) {
	 	/* Choose Un-nullable Parameters */
		Quaternion rotQ = rot == null ? Camera.main.transform.localRotation : (Quaternion)rot;
		fv = float.IsNaN(fv) ? Camera.main.fieldOfView : fv;
		width = width > 0 ? width : Screen.width;
		height = height > 0 ? height : Screen.height;
		/* Calculate Parameters */
		float fvRad = 0.5f * fv * Mathf.Deg2Rad;
		float tan_fv = Mathf.Tan(fvRad), sin_fv = Mathf.Sin(fvRad), cos_fv = Mathf.Cos(fvRad);
		float tan_fh = tan_fv * width / height, fhRad = Mathf.Atan(tan_fh);
		float sin_fh = Mathf.Sin(fhRad), cos_fh = Mathf.Cos(fhRad);
		/* Make Edge's vector on upWorld as Dir of Camera */
		Vector3 vDwV = new Vector3(0, -cos_fv, -sin_fv), vUpV = new Vector3(0, cos_fv, -sin_fv);
		Vector3 vLfH = new Vector3(-cos_fh, 0, -sin_fh), vRhH = new Vector3(cos_fh, 0, -sin_fh);
		// Each max is how far the farthest point lies beyond a plane through the origin with that
		// normal, once the normal is rotated into world space.
		float maxDwV = maxDotVec(targetPos, rotQ * vDwV), maxUpV = maxDotVec(targetPos, rotQ * vUpV);
		float maxLfH = maxDotVec(targetPos, rotQ * vLfH), maxRhH = maxDotVec(targetPos, rotQ * vRhH);
		/* Get Vector from Camera that cannot view Max-Edge-Vertex */
		return rotQ * new Vector3(
			0.5f * (maxRhH - maxLfH) / cos_fh,
			0.5f * (maxUpV - maxDwV) / cos_fv,
			-0.5f * Mathf.Max((maxLfH + maxRhH + Xspace) / sin_fh, (maxDwV + maxUpV + Yspace) / sin_fv)
		);
	}
	public Vector3 getCamPos(Vector3[] targetPos) {
		return calcCamPos(targetPos, this.rot, this.fv, this.width, this.height, this.Xspace, this.Yspace);
	}
}
public class CamTestGUI : MonoBehaviour {
	public struct stCamPreset {
		public Quaternion rot;
		public string name;
		public stCamPreset(Quaternion rot, string name = "") {
			this.rot=rot; this.name=name;
		}
	}
	CamAutoPos prevCam;
	public GUISkin guiskin;
	public GameObject[] BoardsObj;
	public Material BoardMatPos, BoardMatRev;
	IEnumerator nowCoexec = null;
	/// <summary>
	/// The points kept in view on every re-solve; they are symmetric in x and z around the board.
	/// </summary>
	Vector3[] targetVerts = {
		new Vector3(-4.35f, -1.0f, 1.8f+3),	// under-disp, left-border for tunagari
		new Vector3(4.35f, -1.0f, 1.8f+3),	 	// under-disp, right-border for tunagari
		new Vector3(-4.35f, -1.0f, -(1.8f+3)),
		new Vector3(4.35f, -1.0f, -(1.8f+3)),
		new Vector3(-4.35f, 0.0f, 1.8f+3),	 	// top-disp, left-border for tunagari
		new Vector3(4.35f, 0.0f, 1.8f+3),	 	// top-disp, right-border for tunagari
		new Vector3(-4.35f, 0.0f, -(1.8f+3)),
		new Vector3(4.35f, 0.0f, -(1.8f+3)),
		new Vector3(-4.05f, 0.25f, 1.8f+2.7f),	 	// under-disp, left-border for tunagari
		new Vector3(4.05f, 0.25f, 1.8f+2.7f),	 	// under-disp, right-border for tunagari
		new Vector3(-4.05f, 0.25f, -(1.8f+2.7f)),
		new Vector3(4.05f, 0.25f, -(1.8f+2.7f)),
		new Vector3(7.65f, -1.0f, 1.8f+3),	// under-hand, right-border for tunagari
		new Vector3(7.65f, -1.0f, -(1.8f+3)),	// under-hand, right-border for tunagari
		new Vector3(7.65f, -0.4f, 1.8f+3),	// on-piece, right-border for tunagari
		new Vector3(7.65f, -0.4f, -(1.8f+3)),// on-piece, right-border for tunagari
		new Vector3(7.65f, -0.15f, 4.0f),	// on-piece, right-border for tunagari
		new Vector3(7.65f, -0.15f, -4.5f),// on-piece, right-border for tunagari
		new Vector3(-7.65f, -1.0f, 1.8f+3),	// under-hand, left-border for tunagari
		new Vector3(-7.65f, -1.0f, -(1.8f+3)),// under-hand, left-border for tunagari
		new Vector3(-7.65f, -0.4f, 1.8f+3),	// on-piece, left-border for tunagari
		new Vector3(-7.65f, -0.4f, -(1.8f+3)),// on-piece, left-border for tunagari
		new Vector3(-7.65f, -0.15f, -4.0f),// on-piece, left-border for tunagari
		new Vector3(-7.65f, -0.15f, 4.5f)// on-piece, left-border for tunagari
	};
	/// <summary>
	/// Each -W preset equals its -B partner with the yaw turned by 180 degrees.
	/// </summary>
	public stCamPreset[] CamPreset = { 
		new stCamPreset(Quaternion.Euler(90, 000, 000), "Ceiling-B" ),
		new stCamPreset(Quaternion.Euler(70, 000, 000), "Player-B" ),
		new stCamPreset(Quaternion.Euler(70, 315, 315), "RHand-B" ),
		new stCamPreset(Quaternion.Euler(60, 270, 000), "RSide-B1" ),
		new stCamPreset(Quaternion.Euler(00, 270, 000), "RSide-B2" ),
		new stCamPreset(Quaternion.Euler(00, 000, 000), "FSide-B" ),
		new stCamPreset(Quaternion.Euler(270, 180, 000), "Behind-B" ),
		new stCamPreset(Quaternion.Euler(90, 180, 000), "Ceiling-W" ),
		new stCamPreset(Quaternion.Euler(70, 180, 000), "Player-W" ),
		new stCamPreset(Quaternion.Euler(70, 135, 315), "RHand-W" ),
		new stCamPreset(Quaternion.Euler(60, 090, 000), "RSide-W1" ),
		new stCamPreset(Quaternion.Euler(00, 090, 000), "RSide-W2" ),
		new stCamPreset(Quaternion.Euler(00, 180, 000), "FSide-W" ),
		new stCamPreset(Quaternion.Euler(270, 000, 000), "Behind-W" )
	};
	public float ray_distance = 100f;
	public string[] clicked_info = {};
	public float Xspace = 0.25f, Yspace = 0.25f;
	/* Coroutine, Ease 続けている限り 毎フレーム 処理される */
	IEnumerator RotEase(Quaternion FromQuat, Quaternion ToQuat, float speed=0.02f, float minimum=0.5f) {
		float i = 0f;
		float sec = speed*Quaternion.Angle(FromQuat, ToQuat);
		if(sec <= minimum)	sec=Mathf.Max(0f, minimum);
		while(true) {
			float t = Mathf.Min(i, sec) / sec;
			// Smoothstep easing, which starts and ends with zero speed.
			float vt = t*t*(3-2*t);
			Quaternion q = Quaternion.Slerp(FromQuat, ToQuat, vt);
			gameObject.transform.localRotation = q;
			// Refreshing prevCam here makes Update see unchanged inputs and skip a second re-solve
			// in the same frame.
			prevCam = new CamAutoPos(rot:q, fv: gameObject.GetComponent<Camera>().fieldOfView,
				height: Screen.height, width: Screen.width,
				Xspace:Xspace, Yspace:Yspace);
			gameObject.transform.localPosition = prevCam.getCamPos(targetVerts);
			// The frame with t = 1 is drawn before the loop ends, so the target rotation is always
			// reached exactly.
			if(i >= sec)	break;
			yield return null;
			i += Time.deltaTime;
		}
	}
	void Start () {
		
	}
	void OnGUI() {
		GUI.skin = guiskin;
		Transform t = gameObject.transform;
		int h = Screen.height, w = Screen.width;
		// Preset buttons share the screen height with a 20-pixel floor: at h = 1080 and 14
		// presets, 1064 / 14 - 4 = 72, spaced 76 apart.
		int bh = Math.Max((h - 16) / CamPreset.Length - 4, 20), wp = bh + 4;
		int bw = Math.Max(w / 12, 100), bvw = Math.Max(Math.Max(h, w) / 12, 20), wpw = bvw + 10;
		for(int i = 0; i < CamPreset.Length; i++) {
			if( GUI.Button(new Rect(10, 10 + wp*i, bw, bh), CamPreset[i].name) ) {
				// A running ease is stopped first; otherwise two coroutines would write the
				// rotation in the same frame.
				if(nowCoexec != null)	StopCoroutine(nowCoexec);
				nowCoexec = RotEase(gameObject.transform.localRotation, CamPreset[i].rot);
				StartCoroutine(nowCoexec);
			}
		}
		// RepeatButton returns true on each GUI event while it is held, so each event adds another
		// 0.1 degrees.
		if( GUI.RepeatButton(new Rect(w - wpw*3, 50 + wpw*0, bvw, bvw), "↙"))
			t.localRotation *= Quaternion.Euler(0f, 0f, 0.1f);
		if( GUI.RepeatButton(new Rect(w - wpw*1, 50 + wpw*0, bvw, bvw), "↘"))
			t.localRotation *= Quaternion.Euler(0f, 0f, -0.1f);
		if( GUI.RepeatButton(new Rect(w - wpw*2, 50 + wpw*0, bvw, bvw), "↑"))
			t.localRotation *= Quaternion.Euler(0.1f, 0f, 0f);
		if( GUI.RepeatButton(new Rect(w - wpw*2, 50 + wpw*1, bvw, bvw), "↓"))
			t.localRotation *= Quaternion.Euler(-0.1f, 0f, 0f);
		if( GUI.RepeatButton(new Rect(w - wpw*3, 50 + wpw*1, bvw, bvw), "←"))
			t.localRotation *= Quaternion.Euler(0f, 0.1f, 0f);
		if( GUI.RepeatButton(new Rect(w - wpw*1, 50 + wpw*1, bvw, bvw), "→"))
			t.localRotation *= Quaternion.Euler(0f, -0.1f, 0f);
		GUI.Box(new Rect(w - 360, 10, 350, 30), t.localRotation.eulerAngles.ToString() + " : " +
			t.localPosition.ToString());
		if(clicked_info.Length > 0)
			GUI.Box(new Rect(w - 360, h - 14 - 20*clicked_info.Length, 350, 20*clicked_info.Length + 4),
				String.Join("\n", clicked_info));
	}
	static int CompareRaycastHit(RaycastHit x, RaycastHit y) {
		return x.distance.CompareTo(y.distance);
	}
	void Update () {
		Transform t = gameObject.transform;
		Camera cam = gameObject.GetComponent<Camera>();
		if(Input.GetKey("a"))
			t.localRotation *= Quaternion.Euler(0f, 0.1f, 0f);
		if(Input.GetKey("d"))
			t.localRotation *= Quaternion.Euler(0f, -0.1f, 0f);
		if(Input.GetKey("w"))
			t.localRotation *= Quaternion.Euler(0.1f, 0f, 0f);
		if(Input.GetKey("s"))
			t.localRotation *= Quaternion.Euler(-0.1f, 0f, 0f);
		if(Input.GetKey("q"))
			t.localRotation *= Quaternion.Euler(0f, 0f, 0.1f);
		if(Input.GetKey("e"))
			t.localRotation *= Quaternion.Euler(0f, 0f, -0.1f);
		CamAutoPos curCam = new CamAutoPos(rot:t.localRotation, fv: cam.fieldOfView, height: Screen.height, width: Screen.width,
			Xspace:Xspace, Yspace:Yspace);
		// The first call compares against a null prevCam, and Equals returns false for it, so the
		// first frame always computes a position.
		if(!curCam.Equals(prevCam)) {
			prevCam = curCam;
			t.localPosition = curCam.getCamPos(targetVerts);
		}
		for(int i = 0; i < BoardsObj.Length; i++)
			BoardsObj[i].GetComponent<MeshRenderer>().materials = new Material[]{ t.localPosition.y < -0.4f ? BoardMatRev : BoardMatPos };
		if(Input.GetMouseButtonDown(0)) {
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(ray, ray_distance);
			// RaycastAll returns hits in no set order, so they are sorted by distance to list the
			// nearest first.
			Array.Sort(hits, CompareRaycastHit);
			// With no hits the previous list stays on screen.
			if(hits.Length > 0) {
				clicked_info = new string[hits.Length];
				for(int i = 0; i < hits.Length; i++) {
					GameObject piece = hits[i].collider.gameObject;
					clicked_info[i] =
						hits[i].distance.ToString("0.00") + " : " +
						piece.name + " : " +
						piece.transform.localRotation.eulerAngles.ToString() + " : " +
						piece.transform.localPosition.ToString();
				}
			}
		}
	}
}
