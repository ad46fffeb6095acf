/*
 * Holds a game position as an array of piece slots, each storing an encoded location, with a
 * parallel promotion flag per slot and the side to move. The constructor checks and copies a slot
 * array. move applies a move in place and returns the captured slot index. unmove reverts that
 * move when given the same squares, that index and the same promote flag. Both write through set,
 * which adds the colour offset.
 */
using UnityEngine;
using System;

public class Board {
	public bool isWhite;
	public int[] fv = {
		-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,
		-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,
		-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1 };
	public bool[] pr = new bool[PP_out];

	public const int _Resv = -1, B_spool = -2, W_spool = -3;
	/// <summary>
	/// Values 0 to 80 are squares for black and 81 to 161 the same squares for white, so a white
	/// piece on square 5 stores 86; the negative constants are stored unchanged.
	/// </summary>
	public const int Black_in = 0, Black_out = 81, White_in = 81, White_out = 162;
	public const int PK_in = 0 , PK_out = 2 ,
					 PR_in = 2 , PR_out = 4 ,
					 PB_in = 4 , PB_out = 6 ,
					 PG_in = 6 , PG_out = 10 ,
					 PS_in = 10, PS_out = 14,
					 PN_in = 14, PN_out = 18,
					 PL_in = 18, PL_out = 22,
					 PP_in = 22, PP_out = 40;
	public Board (int[] fv, bool isWhite) {
		if (fv.Length < PP_out) throw new ArgumentOutOfRangeException();
		for (int id = 0; id < PP_out; id++) {
			int f = fv [id];
			this.fv[id] = f;
			if (Black_in <= f && f < Black_out) {
				for (int i = 0; i < id; i++) {
					// Rejects a square already held by an earlier slot of either colour; the white
					// branch below mirrors this with +81.
					if (fv[id] == fv[i] || fv[id] == fv[i] - Black_out) throw new ArgumentOutOfRangeException();
				}
			} else if (White_in <= f && f < White_out) {
				for (int i = 0; i < id; i++) {
					if (fv[id] == fv[i] || fv[id] == fv[i] + Black_out) throw new ArgumentOutOfRangeException();
				}
			} else if (f != _Resv && f != B_spool && f != W_spool) {
				throw new ArgumentOutOfRangeException();
			}
		}
		this.isWhite = isWhite;
	}
	public Board move (int from, int to, out int capture, bool promote = false) {
		int id = Array.IndexOf(fv, from + (isWhite ? White_in : Black_in));
		if (id < 0) throw new ArgumentOutOfRangeException();
		// The index of the opponent's piece on the target square, or -1 from IndexOf when it is
		// empty; unmove needs this value back to restore the piece.
		capture = Array.IndexOf(fv, to + (isWhite ? Black_in : White_in));
		if (capture >= 0) set(capture, isWhite ? W_spool : B_spool, false, pr[capture]);
		set(id, to, isWhite, pr[id] || promote);
		isWhite = !isWhite;
		return this;
	}
	public Board unmove (int from, int to, int capture = -1, bool promote = false) {
		isWhite = !isWhite;
		int id = Array.IndexOf(fv, to + (isWhite ? White_in : Black_in));
		set(id, from, isWhite, pr[id] && !promote);
		if (capture >= 0) set(capture, to, !isWhite, pr[capture]);
		return this;
	}
	public Board set (int pidx, int to, bool iswhite = false, bool ispromote = false) {
		fv[pidx] = to < 0 ? to : to + (iswhite ? White_in : Black_in);
		pr[pidx] = ispromote;
		return this;
	}
}
