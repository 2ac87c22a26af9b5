/*
 * Converts integer grid cells to local positions and offers grid helpers: neighbour lists,
 * direction and distance lookup, offset arithmetic and value equality. Layout reads the static
 * PointSize, Gap, TotalCols and TotalRows, which every Point shares, so they must be set before
 * positions are requested. Square layouts either center the grid on the origin or place cell 0/0
 * at the origin. The hexagonal and triangular layouts shrink the pitch and stagger cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Point {
	private static readonly float HexaRate = 0.86604f;//Math.sqrt(3) / 2;
	public static Vector2 PointSize = new Vector2(1f, 1f);
	public static Vector2 Gap = Vector2.zero;
	/// <summary>
	/// Only the Center layouts and GetPosHexa read these totals; the GetPos overloads taking map
	/// sizes ignore them.
	/// </summary>
	public static int TotalCols;
	public static int TotalRows;
	public int Col;
	public int Row;

	public Point() {
	}

	public Point(int Col, int Row) {
		this.Col = Col;
		this.Row = Row;
	}
	
	public Vector3 GetPosHexaHorizonal() {
		return GetPosHexa(HexaType.Horizonal);
	}

	public Vector3 GetPosHexaHVertical() {
		return GetPosHexa(HexaType.Vertical);
	}

	/// <summary>
	/// Rows are spaced by HexaRate times the cell height, odd rows shift right by half a cell, and
	/// Gap is added once per step from the grid middle, rounded up. Trace with TotalCols 4,
	/// TotalRows 2, unit size, zero Gap, cell 0/0: x = -2 + 0.5 = -1.5, then (4+1)/2 = 2 is even so
	/// x drops 0.5 to -2; y = -0.866 + 0.433 = -0.433.
	/// </summary>
	public Vector3 GetPosHexa(HexaType hexaType) {
		if (hexaType == HexaType.Horizonal) {
			float ptSizeY = HexaRate * PointSize.y;
			Vector3 toRet = Vector3.zero;
			toRet.x = (-TotalCols / 2f + Col) * PointSize.x + PointSize.x / 2f;
			toRet.y = (-TotalRows / 2f + Row) * ptSizeY + ptSizeY / 2f;
			if (Row % 2 == 0) {
				toRet.x += Mathf.CeilToInt(Col - TotalCols * 1f / 2f) * Gap.x;
			}
			else {
				toRet.x += Mathf.CeilToInt(Col - TotalCols * 1f / 2f) * Gap.x + PointSize.x / 2f;
			}
			if ((TotalCols + 1) / 2 % 2 == 0) {
				toRet.x -= PointSize.x / 2f;
			}
			toRet.y += Mathf.CeilToInt(Row - TotalRows * 1f / 2f) * Gap.y;
			return toRet;
		}
		else if (hexaType == HexaType.Vertical) {
			Debug.LogError("Not Implement yet");
			return Vector3.zero;
		}
		else {
			Debug.LogError("Invalid hexa type");
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Each access builds a fresh instance, so callers may change it freely.
	/// </summary>
	public static Point Zero {
		get { return new Point(0, 0); }
	}

	public static Point Left {
		get { return new Point(-1, 0); }
	}

	public static Point Right {
		get { return new Point(1, 0); }
	}

	public static Point Down {
		get { return new Point(0, -1); }
	}

	public static Point Up {
		get { return new Point(0, 1); }
	}
	/// <summary>
	/// Size 3 gives (-1.5 + 0.5) times PointSize, one cell size back on both axes.
	/// </summary>
	public static Vector3 GetPointParentAlign(int size) {
		return (-size * 1f / 2f + .5f) * PointSize;
	}
	
	/// <summary>
	/// For 3 columns, column 0 lands at -1.5 + 0.5 = -1 cell widths and column 1 at 0, centering
	/// the grid.
	/// </summary>
	public virtual Vector3 GetPos(Point mapSize) {
		Vector3 toRet = Vector3.zero;
		toRet.x = (-mapSize.Col / 2f + Col) * PointSize.x + PointSize.x / 2f;
		toRet.y = (-mapSize.Row / 2f + Row) * PointSize.y + PointSize.y / 2f;
		return toRet;
	}
	
	public virtual Vector3 GetPos(int mapSizeX, int mapSizeY) {
		Vector3 toRet = Vector3.zero;
		toRet.x = (-mapSizeX / 2f + Col) * PointSize.x + PointSize.x / 2f;
		toRet.y = (-mapSizeY / 2f + Row) * PointSize.y + PointSize.y / 2f;
		return toRet;
	}

	public virtual Vector3 GetPos() {
		return new Vector2(Col * PointSize.x, Row * PointSize.y);
	}
	
	/// <summary>
	/// Any align other than Center or BottomLeft logs and returns zero.
	/// </summary>
	public virtual Vector3 GetPos(PointAlign align) {
		if (align == PointAlign.Center) {
			Vector3 toRet = Vector3.zero;
			toRet.x = (-TotalCols / 2f + Col) * PointSize.x + PointSize.x / 2f;
			toRet.y = (-TotalRows / 2f + Row) * PointSize.y + PointSize.y / 2f;
			return toRet;
		}

		if (align == PointAlign.BottomLeft) {
			return new Vector2(Col * PointSize.x, Row * PointSize.y);
		}

		Debug.LogError(align +" are not available");
		return Vector3.zero;
	}
	/// <summary>
	/// Only BottomLeft applies gap, once per column and row: cell 2/1 with unit size and gap 0.1
	/// lands at 2.2, 1.1.
	/// </summary>
	public virtual Vector3 GetPos(PointAlign align,Vector2 gap) {
		if (align == PointAlign.Center) {
			Vector3 toRet = Vector3.zero;
			toRet.x = (-TotalCols / 2f + Col) * PointSize.x + PointSize.x / 2f;
			toRet.y = (-TotalRows / 2f + Row) * PointSize.y + PointSize.y / 2f;
			return toRet;
		}

		if (align == PointAlign.BottomLeft) {
			return new Vector2(Col * PointSize.x + Col*gap.x, Row * PointSize.y+ Row*gap.y);
		}

		Debug.LogError(align +" are not available");
		return Vector3.zero;
	}

	public static Point GetTriangleRelativePoint(Point rootPoint, Point secondPoint) {
		int col = secondPoint.Col - rootPoint.Col;
		int row = secondPoint.Row - rootPoint.Row;
		return new Point(col, row);
	}
	
	/// <summary>
	/// Each column advances 0.495 of the cell width and each row 0.863 of its height, so
	/// neighbouring cells overlap by about half; Center adds half a cell and centers on the shared
	/// totals.
	/// </summary>
	public Vector3 GetPosTriangle(PointAlign align = PointAlign.Center) {
		if (align == PointAlign.Center) {
			Vector3 toRet = Vector3.zero;
			toRet.x = (-TotalCols / 2f + Col + .5f) * PointSize.x * .495f;
			toRet.y = (-TotalRows / 2f + Row + .5f) * PointSize.y * .863f;
			return toRet;
		}
		else if (align == PointAlign.BottomLeft) {
				
			return new Vector2(Col * PointSize.x* .495f, Row * PointSize.y * .863f);

		}

		Debug.LogError(align +" get Pos not impliment yet");
		return Vector3.zero;
	}
	
	public Point Clone(int addCol, int addRow) {
		return new Point(Col + addCol, Row + addRow);
	}

	public void Print() {
		Debug.Log("Point: " + Col + "/" + Row);
	}
	public override bool Equals(object other) {
		if (other == null)
			return false;

		return (Col == (other as Point).Col && Row == (other as Point).Row);
	}

	/// <summary>
	/// ReferenceEquals does the null checks because == here would call this operator again; two
	/// nulls compare equal, one null compares unequal.
	/// </summary>
	public static bool operator ==(Point emp1, Point emp2) {
		if (ReferenceEquals(emp1, emp2))
			return true;

		if (ReferenceEquals(emp1, null))
			return false;
		if (ReferenceEquals(emp2, null))
			return false;

		return emp1.Equals(emp2);
	}

	public override int GetHashCode() {
		// Built from the same values Equals compares, so equal Points hash alike in sets and
		// dictionaries.
		return (Col * 397) ^ Row;
	}

	public static bool operator !=(Point emp1, Point emp2) {
		if (ReferenceEquals(emp1, emp2))
			return false;

		if (ReferenceEquals(emp1, null))
			return true;
		if (ReferenceEquals(emp2, null))
			return true;

		return !emp1.Equals(emp2);
	}
	
	public static Point operator -(Point emp1, Point emp2) {
		return new Point(emp1.Col - emp2.Col, emp1.Row - emp2.Row); 
	}
	
	public static Point operator +(Point emp1, Point emp2) {
		return new Point(emp1.Col + emp2.Col, emp1.Row + emp2.Row); 
	}
	
	/// <summary>
	/// Only a unit step along one axis gives a direction; diagonal, farther or identical points and
	/// a null to give NONE. From 2/3 to 2/4 is TOP.
	/// </summary>
	public static PointDirection GetDirection(Point from, Point to) {
		if (to == null)
			return PointDirection.NONE;

		var sub = to - from;
		if (sub.Col == 0 && sub.Row==1) {
			return PointDirection.TOP;
		}
		if (sub.Col == 0 && sub.Row==-1) {
			return PointDirection.BOTTOM;
		}
		if (sub.Col == 1 && sub.Row==0) {
			return PointDirection.RIGHT;
		}
		if (sub.Col == -1 && sub.Row==0) {
			return PointDirection.LEFT;
		}
		
		return PointDirection.NONE;
	}
	
	public string toString()
	{
		return (this.Col).ToString() + "/" + (this.Row).ToString();
	}

	/// <summary>
	/// Return the number of steps required to go from one point to another.
	/// </summary>
	public int StepDistance(Point other) => Math.Abs(Col - other.Col) + Math.Abs(Row - other.Row);

	/// <summary>
	/// Return a bitmask representation of the direction between 2 cells;
	///  0 if the cells are not adjacent.
	/// (left = 8, top = 4, right = 2, bottom = 1)
	/// </summary>
	public int SubAsBitmask(Point other) {
		// deltaY holds the column change and deltaX the row change; from 1/1 to 1/2 the row grows
		// by one, giving 4.
		int deltaY = other.Col - this.Col;
		int deltaX = other.Row - this.Row;

		if (deltaY == 0 && deltaX == 1) return 4;
		else if (deltaY == 0 && deltaX == -1) return 1;
		else if (deltaY == 1 && deltaX == 0) return 2;
		else if (deltaY == -1 && deltaX == 0) return 8;
		else return 0;
	}
	
	public Point Clone(bool tween = false) {
		return new Point() {Col = this.Col, Row = this.Row};
	}

	/// <summary>
	/// Returns the 4 neighbouring points that are within the map bounds
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="map"></param>
	/// <returns></returns>
	public virtual List<Point> GetAdjacents<T>(T[,] map) {
		// Returns null rather than an empty list for a point outside the map; dimension 0 is
		// columns, 1 rows. Neighbours come left, right, below, above, skipping any off the edge,
		// so a corner yields two.
		if (Col < 0 || Row < 0 || Col >= map.GetLength(0) || Row >= map.GetLength(1)) return null;
			
		var order = new List<Point>();
		if (Col > 0) order.Add(new Point(Col - 1, Row));
		if (Col < map.GetLength(0) - 1) order.Add(new Point(Col + 1, Row));
		if (Row > 0) order.Add(new Point(Col, Row - 1));
		if (Row < map.GetLength(1) - 1) order.Add(new Point(Col, Row + 1));
		return order;
	}
	
	/// <summary>
	/// ignore must be at least as large as map; a true entry drops that neighbour and keeps the
	/// order.
	/// </summary>
	public virtual List<Point> GetAdjacents<T>(T[,] map,bool[,] ignore) {
		if (Col < 0 || Row < 0 || Col >= map.GetLength(0) || Row >= map.GetLength(1)) return null;
			
		var order = new List<Point>();
		if (Col > 0 && !ignore[Col-1, Row]) order.Add(new Point(Col - 1, Row));
		if (Col < map.GetLength(0) - 1 && !ignore[Col + 1, Row]) order.Add(new Point(Col + 1, Row));
		if (Row > 0 && !ignore[Col, Row - 1]) order.Add(new Point(Col, Row - 1));
		if (Row < map.GetLength(1) - 1 && !ignore[Col, Row + 1]) order.Add(new Point(Col, Row + 1));
		return order;
	}

	/// <summary>
	/// Adds up to eight cells: the left column first (side, below, above), then the right column,
	/// then straight below and above.
	/// </summary>
	public virtual List<Point> GetNeighbous<T>(T[,] map) {
		if (Col < 0 || Row < 0 || Col >= map.GetLength(0) || Row >= map.GetLength(1)) return null;
			
		var order = new List<Point>();
		if (Col > 0) {
			order.Add(new Point(Col - 1, Row));
			if (Row > 0) order.Add( new Point(Col-1, Row-1));
			if(Row<map.GetLength(1) -1) order.Add( new Point(Col-1, Row+1));
		}
		if (Col < map.GetLength(0) - 1) {
			order.Add(new Point(Col + 1, Row));
			if (Row > 0) order.Add(new Point(Col + 1, Row - 1));
			if (Row < map.GetLength(1) - 1) order.Add(new Point(Col + 1, Row + 1));
		}
		if (Row > 0) order.Add(new Point(Col, Row - 1));
		if (Row < map.GetLength(1) - 1) order.Add(new Point(Col, Row + 1));
		return order;
	}
}
