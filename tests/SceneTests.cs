/*
 * Drives the example scene frame by frame through Program.step and checks the piece layout, the
 * preset and rotation controls with reframing, the board material and click listing. All tests
 * share one scene.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/* one scene, built and run as the example does */
public class SceneTests {
	/// <summary>
	/// Built once for all tests; the empty step runs every Start.
	/// </summary>
	static SceneTests() {
		Program.build();
		Program.step("");
	}
	static Transform cam { get { return Program.cam.transform; } }
	static void frames(string line, int n) {
		for(int i = 0; i < n; i++) Program.step(line);
	}
	/// <summary>
	/// The empty step releases the button so the next mouse step counts as a new press; its y is
	/// 733 - 53 * i, e.g. 468 for i = 5. The 250 frames let the move settle.
	/// </summary>
	static void preset(int i) {
		Program.step("");
		Program.step("mouse 50 " + (733 - 53 * i));
		frames("", 250);
	}
	static void assertFramed() {
		Vector3[] tv = (Vector3[])typeof(CamTestGUI).GetField("targetVerts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Program.cam);
		// Where CamAutoPos would put the camera for its current rotation and the private
		// targetVerts; it must lie within 0.032 of the actual position.
		Vector3 d = new CamAutoPos(cam.localRotation, 60f, 1024, 768, 0.25f, 0.25f).getCamPos(tv) - cam.localPosition;
		Assert.InRange(Vector3.Dot(d, d), 0f, 0.001f);
	}
	[Fact]
	public void piecesLieOnBoardAndStands() {
		Assert.Equal(64 + 45, MeshCollider.all.Count);
		foreach(MeshCollider c in MeshCollider.all) {
			Transform t = c.transform;
			Assert.NotNull(c.sharedMesh);
			Assert.Same(c.gameObject.GetComponent<MeshFilter>().mesh, c.sharedMesh);
			float lo = 9f, hi = -9f, xl = 9f, xh = -9f;
			foreach(Vector3 v in c.sharedMesh.vertices) {
				Vector3 p = t.position + t.rotation * v;
				lo = Math.Min(lo, p.y); hi = Math.Max(hi, p.y); xl = Math.Min(xl, p.x); xh = Math.Max(xh, p.x);
			}
			bool hand = t.localPosition.y < 0f;
			// Hand pieces sit below y = 0. On the board, the row gives k, e.g. z = 1 gives k = 3,
			// so bit 2 marks white and bit 1 promoted.
			int z = (int)Math.Round(t.localPosition.z), k = z < 0 ? -1 - z : 4 - z;
			bool white = hand ? xl < 0f : (k & 2) == 2, promoted = !hand && (k & 1) == 1;
			// White pieces point to -z; promoted ones are upside down.
			Assert.Equal(white, (t.rotation * new Vector3(0, 0, 1)).z < 0f);
			Assert.Equal(promoted, (t.rotation * new Vector3(0, 1, 0)).y < 0f);
			Assert.Equal(hand ? -0.4f : 0f, lo, 4);
			Assert.InRange(hi - lo, 0.2f, 0.2501f);
			if(hand) Assert.InRange(white ? -xl : xh, 4.35f, 7.65f);
			if(hand) Assert.InRange(white ? -xh : xl, 4.35f, 7.65f);
		}
	}
	[Fact]
	public void presetButtonEasesToItsViewReframing() {
		preset(5);
		Program.step("mouse 50 733");
		frames("", 30);
		// After 30 frames the turn is partway, yet the view is already reframed.
		float a = Quaternion.Angle(cam.localRotation, Quaternion.Euler(90, 0, 0));
		Assert.InRange(a, 1f, 89f);
		assertFramed();
		frames("", 100);
		Assert.True(cam.localRotation == Quaternion.Euler(90, 0, 0));
		assertFramed();
		Assert.Equal("(90.0, 0.0, 0.0) : (0.0, 10.0, 0.0)", GUI.boxes[0]);
	}
	[Fact]
	public void heldKeyOrArrowButtonTurnsAndReframes() {
		preset(1);
		frames("w", 10);
		Assert.InRange(cam.localRotation.eulerAngles.x, 70.99f, 71.01f);
		frames("mouse 876 676", 10);
		// The empty step releases the arrow button before the angle is read.
		Program.step("");
		Assert.InRange(cam.localRotation.eulerAngles.x, 71.99f, 72.01f);
		assertFramed();
	}
	[Fact]
	public void boardMaterialIsReversedUnderBoard() {
		preset(6);
		foreach(GameObject b in Program.cam.BoardsObj)
			Assert.Same(Program.cam.BoardMatRev, b.GetComponent<MeshRenderer>().material);
		preset(0);
		foreach(GameObject b in Program.cam.BoardsObj)
			Assert.Same(Program.cam.BoardMatPos, b.GetComponent<MeshRenderer>().material);
	}
	[Fact]
	public void clickListsPiecesUnderPointerNearestFirst() {
		preset(1);
		// The two pieces under this point come nearest first, with the distance leading each line.
		Program.step("mouse 870 320");
		Assert.Equal(new string[] {
			"12.45 : BS : (0.0, 0.0, 0.0) : (5.7, -0.4, -2.0)",
			"12.67 : BS : (0.0, 0.0, 0.0) : (6.3, -0.4, -2.0)" }, Program.cam.clicked_info);
		Assert.Equal(string.Join("\n", Program.cam.clicked_info), GUI.boxes[1]);
	}
}
