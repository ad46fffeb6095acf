/*
 * Builds the scene's piece objects at startup. Each name is matched against nSet, and the matched
 * index selects a material from mSet and, modulo 8, a PieceData entry. That entry receives a child
 * GameObject that already has a MeshRenderer and MeshFilter. Single pieces go through setPiece.
 * Captured groups go through setCapturedPiece, which hands the whole group to PieceData at once. A
 * MeshCollider is added only after PieceData has had the object.
 */
using UnityEngine;

public class Piece : MonoBehaviour {
	public Material[] mSet;
	public string[] nSet;
	public PieceData[] pSet = {
		PieceData.K, PieceData.R, PieceData.B, PieceData.G, PieceData.S, PieceData.N, PieceData.L, PieceData.P
	};
	public string sfenstr = string.Empty;
	void setPiece(string name, Vector3 v3, bool isPromote, bool isWhite) {
		for(int i = 0; i < nSet.Length; i++) {
			// The first match wins. A name missing from nSet, or an index with no material,
			// creates nothing.
			if(name == nSet[i] && i < mSet.Length) {
				GameObject obj = new GameObject();
				obj.name = name;
				obj.transform.parent = transform;
				MeshRenderer mesh = obj.AddComponent<MeshRenderer>();
				mesh.material = mSet[i];
				obj.AddComponent<MeshFilter>();
				// nSet may list more than eight names; index 9 still maps to pSet[1], the second
				// PieceData.
				pSet[i % 8].setPiece(obj, v3, isPromote, isWhite);
				// Unity's MeshCollider takes the mesh on the MeshFilter when it is added, so it
				// comes after the PieceData call.
				obj.AddComponent<MeshCollider>();
				break;
			}
		}
	}
	/// <summary>
	/// Objects are created first and passed together, so PieceData can lay out the group as a unit.
	/// Colliders are added afterwards for the same reason as in setPiece.
	/// </summary>
	void setCapturedPiece(string[] name, Vector3 v3, bool isWhite) {
		PieceData[] ps = new PieceData[name.Length];
		GameObject[] obj = new GameObject[name.Length];
		for(int j = 0; j < name.Length; j++) {
			for(int i = 0; i < nSet.Length; i++) {
				if(name[j] == nSet[i] && i < mSet.Length) {
					ps[j] = pSet[i % 8];
					obj[j] = new GameObject();
					obj[j].name = name[j];
					obj[j].transform.parent = transform;
					MeshRenderer mesh = obj[j].AddComponent<MeshRenderer>();
					mesh.material = mSet[i];
					obj[j].AddComponent<MeshFilter>();
					break;
				}
			}
		}
		PieceData.setCapturedPiece(ps, obj, v3, isWhite);
		for(int j = 0; j < name.Length; j++) {
			obj[j].AddComponent<MeshCollider>();
		}
	}
	void Start() {
		// k's bits choose the flags: k = 0 plain black, 1 promoted black, 2 plain white, 3
		// promoted white. B-named rows run from z = -1 to -4 and W-named rows from z = 4 to 1.
		for(int k = 0; k < 4; k++) {
			bool isPromote = (k & 1) == 1;
			bool isWhite = (k & 2) == 2;
			setPiece("BK", new Vector3(-3.60f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("BR", new Vector3(-2.70f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("BB", new Vector3(-1.80f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("BG", new Vector3(-0.90f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("BS", new Vector3(+0.00f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("BN", new Vector3(+0.90f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("BL", new Vector3(+1.80f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("BP", new Vector3(+2.70f, 0f, -k+(-1)), isPromote, isWhite);
			setPiece("WK", new Vector3(-3.60f, 0f, -k+ 4), isPromote, isWhite);
			setPiece("WR", new Vector3(-2.70f, 0f, -k+ 4), isPromote, isWhite);
			setPiece("WB", new Vector3(-1.80f, 0f, -k+ 4), isPromote, isWhite);
			setPiece("WG", new Vector3(-0.90f, 0f, -k+ 4), isPromote, isWhite);
			setPiece("WS", new Vector3(+0.00f, 0f, -k+ 4), isPromote, isWhite);
			setPiece("WN", new Vector3(+0.90f, 0f, -k+ 4), isPromote, isWhite);
			setPiece("WL", new Vector3(+1.80f, 0f, -k+ 4), isPromote, isWhite);
			setPiece("WP", new Vector3(+2.70f, 0f, -k+ 4), isPromote, isWhite);
		}
		// Groups with isWhite false are stacked at x = +6 and groups with true at x = -6, one z
		// row each.
		setCapturedPiece(new string[] {"BP","BP","BP","BP","BP","BP"},
			new Vector3(+6f, -0.4f,3f), false);
		setCapturedPiece(new string[] {"BP","BP","BP","BP","BP","BP"},
			new Vector3(+6f, -0.4f,2f), false);
		setCapturedPiece(new string[] {"BP","BP","BP","BP","BP","BP"},
			new Vector3(+6f, -0.4f,1f), false);
		setCapturedPiece(new string[] {"BL","BL","BL","BL"},		new Vector3(+6f, -0.4f, 0f), false);
		setCapturedPiece(new string[] {"BN","BN","BN","BN"},		new Vector3(+6f, -0.4f,-1f), false);
		setCapturedPiece(new string[] {"BS","BS","BS","BS"},		new Vector3(+6f, -0.4f,-2f), false);
		setCapturedPiece(new string[] {"BG","BG","BG","BG"},		new Vector3(+6f, -0.4f,-3f), false);
		setCapturedPiece(new string[] {"BR","BR","BB","BB"},		new Vector3(+6f, -0.4f,-4f), false);
		setCapturedPiece(new string[] {"WL","WP"}, 					new Vector3(-6f, -0.4f,3f), true);
		setCapturedPiece(
			new string[] {"WR","WB","WG","WS","WN"}, 		new Vector3(-6f, -0.4f,4f), true);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
