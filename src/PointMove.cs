/*
 * Data for one move: start and end Points, type and delay.
 */
using UnityEngine;

public class PointMove {
	public Point From;
	public Point To;
	public PointMoveType MoveType;
	public float Delay;

	public PointMove() {
	}
}
