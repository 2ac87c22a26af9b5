/*
 * Holds a list of one-line levels and checks each level's stored vertex path against the level's
 * edge matrix. CheckSolve replays the path and spends one use of an edge per step. It passes only
 * if no edge use is left. On failure it asks the level for a freshly computed path, checks that
 * path the same way, and stores it, or stores an empty list if it also fails. Two editor
 * context-menu commands run this check over every level and reformat the category name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "Category", menuName = "OneLine/Category", order = 1)]

public class OneLineCategory : Category
{
	public List<OneLineLevel> Levels = new List<OneLineLevel>();
	private int _count;

	public override Level this[int index]
	{
		get
		{
			return this.Levels[index];
		}
	}

	public override int Count
	{
		get
		{
			return Levels.Count;
		}
	}

	public override int IndexOf(Level level)
	{
		// The cast turns a Level of another type into null, so that level is reported as -1 unless
		// the list holds a null entry.
		return Levels.IndexOf(level as OneLineLevel);
	}

	public bool CheckSolve(int index)
	{
		OneLineLevel level = Levels[index];
		return CheckSolve(level);
	}

	public static bool CheckSolve(OneLineLevel level)
	{
		var path = level.Solve;
		var matx = level.Matrix();

		for (int i = 1; i < path.Count; i++)
		{
			var endIndex = path[i];
			var startIndex = path[i - 1];

			if (matx[startIndex, endIndex] > 0)
			{
				matx[startIndex, endIndex]--;
			}
			if (matx[endIndex, startIndex] > 0)
			{
				matx[endIndex, startIndex]--;
			}
		}

		bool result = true;
		for (var i = 0; i < matx.GetLength(0); i++)
		{
			// Starts at j = i, so each unordered pair is checked once; both cells of the pair are
			// read, since a locked edge from a higher to a lower vertex counts only below the diagonal.
			for (var j = i; j < matx.GetLength(1); j++)
			{
				if (matx[i, j] > 0 || matx[j, i] > 0)
				{
					result = false;
					Debug.Log(i + "/" + j + ":" + Math.Max(matx[i, j], matx[j, i]));
				}
			}
		}

		// The stored path left edges unused, so a path is rebuilt with GetSolve and is kept only
		// if it passes the same replay.
		if (!result)
		{
			path = level.GetSolve();
			result = true;
			matx = level.Matrix();
			for (int i = 1; i < path.Count; i++)
			{
				var index2 = path[i];
				var index1 = path[i - 1];

				if (matx[index1, index2] > 0)
				{
					matx[index1, index2]--;
				}
				if (matx[index2, index1] > 0)
				{
					matx[index2, index1]--;
				}
			}
			for (var i = 0; i < matx.GetLength(0); i++)
			{
				for (var j = i; j < matx.GetLength(1); j++)
				{
					if (matx[i, j] > 0 || matx[j, i] > 0)
					{
						result = false;
						Debug.Log(i + "/" + j + ":" + Math.Max(matx[i, j], matx[j, i]));
					}
				}
			}
			if (result)
			{
				level.Solve = path;
			}
			else
			{
				level.Solve = new List<int>();
			}
		}
		return result;
	}

	[ContextMenu("Solve")]
	void AddSolve()
	{

		// Logs the index of each level that fails even after recomputation; levels that pass may
		// have had their Solve list replaced along the way.
		for (var i = 0; i < Levels.Count; i++)
		{
			var solver = CheckSolve(Levels[i]);
			if (!solver)
			{
				Debug.LogError("level " + i);
			}

		}
	}

	[ContextMenu("Rename")]
	void rename()
	{
		// Lowercasing first makes FirstCharToUpper produce title case, so "DARK forest" becomes
		// "Dark Forest".
		Name = Name.ToLower();
		Name = FirstCharToUpper(Name);
	}

	public static string FirstCharToUpper(string value)
	{
		char[] array = value.ToCharArray();
		// Capitalizes the first character and each character that follows a space; other
		// whitespace does not start a word, and an empty string comes back empty.
		if (array.Length >= 1)
		{
			if (char.IsLower(array[0]))
			{
				array[0] = char.ToUpper(array[0]);
			}
		}
		for (int i = 1; i < array.Length; i++)
		{
			if (array[i - 1] == ' ')
			{
				if (char.IsLower(array[i]))
				{
					array[i] = char.ToUpper(array[i]);
				}
			}
		}
		return new string(array);
	}
}
