/*
 * Builds a path through one grid cell for a PointDirection and samples it by progress. Set, also
 * run by the constructor, places start and end at the cell position or its edge midpoints: half
 * paths run from the position to one edge, straight ones cross the cell, and the four corner turns
 * bend as a quadratic Bezier around a control point near the position. GetPos then evaluates that
 * path, mirrored when Reverse is set.
 */
using UnityEngine;

public class PointDirectionMove {
	/// <summary>
	/// Entry by entry this equals what GetSpeedRate derives from DirectionTypePerBitmask for
	/// indices 0 to 12: 0.5 for HALF, 0.9 for TURN, otherwise 1.
	/// </summary>
	public static readonly float[] SpeedRate = new []
	{
	    1f,0.5f,0.5f,0.9f,
	    0.5f,1f,0.9f, 1f,
	    0.5f,0.9f, 1f, 1f,
	    0.9f
	};
	
	/// <summary>
	/// Indexed as a 4-bit mask; with SubAsBitmask's bit values (left 8, top 4, right 2, bottom 1),
	/// single bits are HALF, opposite pairs 5 and 10 STRAIGHT, neighbouring pairs 3, 6, 9 and 12
	/// TURN, 0 and 7 NONE, the remaining masks UNDEFINED.
	/// </summary>
	public static readonly DirectionType[] DirectionTypePerBitmask = new []
	{
		DirectionType.NONE,DirectionType.HALF,DirectionType.HALF,DirectionType.TURN,
		DirectionType.HALF,DirectionType.STRAIGHT,DirectionType.TURN, DirectionType.NONE,
		DirectionType.HALF,DirectionType.TURN, DirectionType.STRAIGHT, DirectionType.UNDEFINED,
		DirectionType.TURN, DirectionType.UNDEFINED, DirectionType.UNDEFINED, DirectionType.UNDEFINED
	};
	public enum DirectionType {
		NONE =0,
		HALF,
		STRAIGHT,
		TURN,
		UNDEFINED
	}
	
	protected Point Point;
	protected PointDirection Direction;
	protected bool Reverse;
	
	private Vector2 _startPos;
	private Vector2 _endPos;
	private Vector2 _curvePos;
	private float _curveAnchorRate = -0.05f;
	public PointDirectionMove(Point point, PointDirection direction,bool reverse = false, float curveAnchorRate = -0.05f) {
		Set(point,direction,reverse, curveAnchorRate);
	}

	public float GetSpeedRate() {
		// Direction's underlying value indexes the table, so it must be below 16.
		if (DirectionTypePerBitmask[(int) (byte) Direction] == DirectionType.HALF) {
			return 0.5f;
		}
		if (DirectionTypePerBitmask[(int) (byte) Direction] == DirectionType.TURN) {
			return 0.9f;
		}
		return 1f;
	}
	
	public PointDirection GetDirection() {
		return Direction;
	}
	
	public bool GetReverse() {
		return Reverse;
	}

	/// <summary>
	/// Can be called again to reuse the object; _curvePos restarts at the cell position each call,
	/// so the corner offset is never applied twice.
	/// </summary>
	public void Set(Point point, PointDirection direction, bool reverse = false, float curveAnchorRate = -0.05f) {
		Point = point;
		Direction = direction;
		Reverse = reverse;
		_curveAnchorRate = curveAnchorRate;
		_curvePos = point.GetPos();
		if (Direction == PointDirection.BOTTOM) {
			_startPos = this.Point.GetPos();
			_endPos = this.Point.GetPos() + new Vector3(0, -Point.PointSize.y/2);
		}
		if (Direction == PointDirection.TOP) {
			_startPos = this.Point.GetPos();
			_endPos = this.Point.GetPos() + new Vector3(0, Point.PointSize.y / 2);
		}
		if (Direction == PointDirection.RIGHT) {
			_startPos = this.Point.GetPos();
			_endPos = this.Point.GetPos() + new Vector3(Point.PointSize.x / 2, 0);
		}
		if (Direction == PointDirection.LEFT) {
			_startPos = this.Point.GetPos();
			_endPos = this.Point.GetPos() + new Vector3(-Point.PointSize.x/2, 0);
		}
		if (Direction == PointDirection.HORIZONAL) {
			_startPos = this.Point.GetPos() + new Vector3(-Point.PointSize.x/2, 0);
			_endPos = this.Point.GetPos() + new Vector3(Point.PointSize.x / 2, 0);
		}
		if (Direction == PointDirection.VERTICAL) {
			_startPos = this.Point.GetPos() + new Vector3( 0,-Point.PointSize.y/2);
			_endPos = this.Point.GetPos() + new Vector3(0, Point.PointSize.y / 2);
		}
		if (Direction == PointDirection.TOP_RIGHT) {
			_startPos = this.Point.GetPos() + new Vector3( 0,Point.PointSize.y/2);
			_endPos = this.Point.GetPos() + new Vector3(Point.PointSize.x / 2, 0);
			// A positive rate moves the control point toward the turned corner; the default -0.05
			// moves it back by 5% of a cell, pulling the curve slightly toward the cell middle.
			_curvePos += new Vector2(Point.PointSize.x * _curveAnchorRate, Point.PointSize.y * _curveAnchorRate);
		}
		if (Direction == PointDirection.TOP_LEFT) {
			_startPos = this.Point.GetPos() + new Vector3( 0,Point.PointSize.y/2);
			_endPos = this.Point.GetPos() + new Vector3(-Point.PointSize.x / 2, 0);
			_curvePos += new Vector2(-Point.PointSize.x * _curveAnchorRate, Point.PointSize.y * _curveAnchorRate);
		}
		if (Direction == PointDirection.BOTTOM_RIGHT) {
			_startPos = this.Point.GetPos() + new Vector3( 0,-Point.PointSize.y/2);
			_endPos = this.Point.GetPos() + new Vector3(Point.PointSize.x / 2, 0);
			_curvePos += new Vector2(Point.PointSize.x * _curveAnchorRate, -Point.PointSize.y * _curveAnchorRate);
		}
		if (Direction == PointDirection.BOTTOM_LEFT) {
			_startPos = this.Point.GetPos() + new Vector3( 0,-Point.PointSize.y/2);
			_endPos = this.Point.GetPos() + new Vector3(-Point.PointSize.x / 2, 0);
			_curvePos += new Vector2(-Point.PointSize.x * _curveAnchorRate, -Point.PointSize.y * _curveAnchorRate);
		}
	}

	/// <summary>
	/// interval runs 0 to 1 from start to end; Reverse walks it backwards, so 0.25 samples the 0.75
	/// point. Unity's Lerp clamps, and a direction with no path returns zero.
	/// </summary>
	public Vector3 GetPos(float interval) {
		if (Direction == PointDirection.TOP || Direction == PointDirection.BOTTOM || Direction == PointDirection.LEFT ||
		    Direction == PointDirection.RIGHT) {
			return Vector3.Lerp(_startPos, _endPos, Reverse?(1-interval):interval);
		}
		else if (Direction == PointDirection.HORIZONAL || Direction == PointDirection.VERTICAL) {
			return Vector3.Lerp(_startPos, _endPos, Reverse?(1-interval):interval);
		}
		else if (Direction == PointDirection.TOP_RIGHT || Direction == PointDirection.TOP_LEFT || Direction == PointDirection.BOTTOM_RIGHT ||
		         Direction == PointDirection.BOTTOM_LEFT) {
			return Bezier(_startPos, _curvePos, _endPos,Reverse?(1-interval):interval);
		}

		return Vector3.zero;
	}

	/// <summary>
	/// Quadratic Bezier by repeated lerp; t 0.5 gives a quarter of a, half of b and a quarter of c.
	/// </summary>
	public Vector2 Bezier( Vector2 a, Vector2 b, Vector2 c, float t)
	{
		var ab = Vector2.Lerp(a, b, t);
		var bc = Vector2.Lerp(b, c, t);
		return Vector2.Lerp(ab, bc, t);
	}
}
