/*
 * Builds one shared pentagonal prism mesh per piece size and places piece objects with it, either
 * on a square or, through setCapturedPiece, side by side in a centred row. The eight static
 * instances hold the sizes, and setPiece builds the mesh the first time it is needed.
 */
using UnityEngine;

public class PieceData {
	/* width (x), length (z), thickness (y), as real pieces, on a 0.9 x 1.0 square */
	public static PieceData K = new PieceData(0.69f, 0.78f, 0.25f), R = new PieceData(0.67f, 0.75f, 0.24f),
		B = new PieceData(0.67f, 0.75f, 0.24f), G = new PieceData(0.645f, 0.73f, 0.23f),
		S = new PieceData(0.645f, 0.73f, 0.23f), N = new PieceData(0.61f, 0.70f, 0.22f),
		L = new PieceData(0.575f, 0.69f, 0.22f), P = new PieceData(0.54f, 0.67f, 0.21f);
	public float w, l, h;
	Mesh mesh;
	public PieceData(float w, float l, float h) {
		this.w = w; this.l = l; this.h = h;
	}
	/* pentagonal prism pointing to +z from y=0 up; top face on the left half of the texture, underside on the right */
	Mesh makeMesh() {
		// Outline corners in unit piece sizes: the tip at +z, two shoulders, two rear corners.
		float[] px = {0f, 0.42f, 0.5f, -0.5f, -0.42f}, pz = {0.5f, 0.25f, -0.5f, -0.5f, 0.25f};
		Vector3[] v = new Vector3[10];
		Vector2[] uv = new Vector2[10];
		int[] t = new int[48];
		// The top fan (0,1,2 to 0,3,4) and the bottom fan with reversed winding take 18 indices;
		// the loop adds six per side, 18 + 30 = 48.
		new int[] {0, 1, 2, 0, 2, 3, 0, 3, 4, 5, 7, 6, 5, 8, 7, 5, 9, 8}.CopyTo(t, 0);
		for(int i = 0; i < 5; i++) {
			int j = (i + 1) % 5;
			v[i] = new Vector3(px[i] * w, h, pz[i] * l);
			v[i + 5] = new Vector3(px[i] * w, 0f, pz[i] * l);
			uv[i] = new Vector2(0.25f + 0.5f * px[i], pz[i] + 0.5f);
			// Underside u is mirrored so the right half of the texture reads correctly when seen
			// from below.
			uv[i + 5] = new Vector2(0.75f - 0.5f * px[i], pz[i] + 0.5f);
			new int[] {i, j + 5, j, i, i + 5, j + 5}.CopyTo(t, 18 + 6 * i);
		}
		Mesh m = new Mesh();
		m.vertices = v;
		m.uv = uv;
		m.triangles = t;
		return m;
	}
	public void setPiece(GameObject obj, Vector3 v3, bool isPromote, bool isWhite) {
		// Built once per PieceData and shared by every object of that size.
		obj.GetComponent<MeshFilter>().mesh = mesh ??= makeMesh();
		// The 180 degree turn about z puts the mesh in y from -h to 0, so lifting by h sets it
		// back on the surface.
		obj.transform.localPosition = v3 + new Vector3(0f, isPromote ? h : 0f, 0f);
		obj.transform.localRotation = Quaternion.Euler(0f, isWhite ? 180f : 0f, isPromote ? 180f : 0f);
	}
	public static void setCapturedPiece(PieceData[] ps, GameObject[] obj, Vector3 v3, bool isWhite) {
		float x = 0f;
		foreach(PieceData p in ps) x += p.w;
		// Start of the row, e.g. widths 0.54 and 0.61 give x = v3.x - 0.575 and piece centres at
		// -0.305 and +0.27 from v3.x.
		x = v3.x - 0.5f * x;
		for(int i = 0; i < ps.Length; i++) {
			ps[i].setPiece(obj[i], new Vector3(x + 0.5f * ps[i].w, v3.y, v3.z), false, isWhite);
			x += ps[i].w;
		}
	}
}
