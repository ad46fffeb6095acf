/*
 * Checks Board on arrays where every slot starts as Board._Resv: a capturing move and its exact
 * undo, set placing a piece on a square or a spool, and the constructor refusing two entries on
 * one square.
 */
using System;
using Xunit;

public class BoardTests {
	static int[] empty() {
		int[] fv = new int[Board.PP_out];
		Array.Fill(fv, Board._Resv);
		return fv;
	}
	[Fact]
	public void moveCapturesAndUnmoveRestores() {
		int[] fv = empty();
		fv[0] = 76; fv[1] = 4 + 81; fv[22] = 40; fv[23] = 31 + 81;
		Board b = new Board(fv, false);
		b.set(23, 31, true, true);
		int[] before = (int[])b.fv.Clone();
		b.move(40, 31, out int c, true);
		Assert.Equal(23, c);
		Assert.Equal(31, b.fv[22]);
		Assert.True(b.pr[22]);
		Assert.Equal(Board.B_spool, b.fv[23]);
		Assert.True(b.isWhite);
		b.unmove(40, 31, c, true);
		Assert.Equal(before, b.fv);
		Assert.False(b.pr[22]);
		Assert.True(b.pr[23]);
		Assert.False(b.isWhite);
		// After the undo, a move from 4 to 13 must throw.
		Assert.Throws<ArgumentOutOfRangeException>(() => b.move(4, 13, out c));
	}
	[Fact]
	public void setPutsPieceOnSquareOrAside() {
		Board b = new Board(empty(), false);
		b.set(22, 40, true, true);
		Assert.Equal(40 + 81, b.fv[22]);
		Assert.True(b.pr[22]);
		b.set(22, Board.W_spool);
		Assert.Equal(Board.W_spool, b.fv[22]);
		Assert.False(b.pr[22]);
	}
	[Fact]
	public void constructorRefusesTwoPiecesOnOneSquare() {
		int[] fv = empty();
		// 40 and 40 + 81 count as the same square for the constructor.
		fv[0] = 40; fv[1] = 40 + 81;
		Assert.Throws<ArgumentOutOfRangeException>(() => new Board(fv, false));
	}
}
