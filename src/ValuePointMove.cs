/*
 * Same move record as PointMove, with PointWithValue endpoints.
 */
using UnityEngine;

public class ValuePointMove {
	public PointWithValue From;
	public PointWithValue To;
	public PointMoveType MoveType;
	public float Delay;

	public ValuePointMove() {
	}
}
