/*
 * Checks that calcCamPos places the camera so that every corner of a board-sized box fits the 60
 * degree, 1024 by 768 view, with at least one corner on its edge.
 */
using System;
using UnityEngine;
using Xunit;

public class CamAutoPosTests {
	[Fact]
	public void slantedViewHoldsEveryPointTightly() {
		Quaternion q = Quaternion.Euler(50, 30, 10);
		Vector3[] pts = new Vector3[8];
		for(int i = 0; i < 8; i++)
			pts[i] = new Vector3((i & 1) == 1 ? 7.65f : -4.35f, (i & 2) == 2 ? 0f : -1f, (i & 4) == 4 ? 4.8f : -4.8f);
		Vector3 c = CamAutoPos.calcCamPos(pts, q, 60f, 1024, 768);
		float tv = Mathf.Tan(30f * Mathf.Deg2Rad), th = tv * 1024 / 768, worst = 0f;
		foreach(Vector3 p in pts) {
			Vector3 d = p - c;
			float z = Vector3.Dot(d, q * new Vector3(0, 0, 1));
			// Lateral offset over the half-view tangent, divided by depth: 1 means on the frustum
			// edge, above 1 outside.
			float r = Math.Max(Math.Abs(Vector3.Dot(d, q * new Vector3(1, 0, 0))) / th,
				Math.Abs(Vector3.Dot(d, q * new Vector3(0, 1, 0))) / tv) / z;
			Assert.InRange(r, 0f, 1.0001f);
			worst = Math.Max(worst, r);
		}
		Assert.InRange(worst, 0.9999f, 1.0001f);
	}
}
