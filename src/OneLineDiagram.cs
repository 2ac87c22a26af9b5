/*
 * Builds a vertex order that draws every edge of a level graph in one stroke. The graph is an
 * adjacency-count matrix in which [i, j] is how many times an edge may be walked from i to j:
 * undirected edges fill both cells and locked ones fill one. Solve finds a path between the
 * odd-degree vertices, closed rings found by depth-first search, and out-and-back pairs for
 * doubled edges, removing the edges of each piece as it goes; MergePath then splices the pieces
 * into one sequence. The searches share the _path and _check buffers and the d counter, so calls
 * must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OneLineDiagram
{
	/// <summary>
	/// _check marks the vertices on the current search route; each search unmarks what it marked,
	/// so the array is all zeros again once a search finishes.
	/// </summary>
	private int[] _check = new int[50];
	private int[] _path = new int[50];
	private int[,] _matrix;

	private OneLinePrior[] _prior;

	public OneLineDiagram()
	{
		_matrix = new int[,]
		{
			{0, 1, 0, 1, 0},
			{1, 0, 1, 0, 1},
			{0, 1, 0, 1, 1},
			{1, 0, 1, 0, 1},
			{0, 1, 1, 1, 0}
		};
		this._check = new int[this.size + 1];
		this._path = new int[this.size + 1];
	}

	public OneLineDiagram(int[,] matrix)
	{
		this._matrix = matrix;
		// This constructor keeps the 50-slot buffers, so the matrix must have fewer than 50
		// vertices, because FindRing and FindPath write up to index size.
		for (int i = 1; i <= this.size; i++)
		{
			this._check[i] = 0;
		}

		List<OneLinePrior> priors = new List<OneLinePrior>();
		// Builds the neighbour order for each vertex. A vertex that starts a one-way edge (its
		// cell is larger than the reverse cell) lists that edge's target first, so ring searches
		// try the locked edge before the others. Only the first such edge of each vertex is
		// recorded.
		for (var i = 0; i < this._matrix.GetLength(0); i++)
		{
			for (var j = 0; j < this._matrix.GetLength(1); j++)
			{
				if (this._matrix[i, j] > this._matrix[j, i] && priors.Find(x => x.Point == i) == null)
				{
					var prior = new OneLinePrior {Point = i};
					prior.AddPrior(j);
					priors.Add(prior);
					priors.Add(prior);
				}
				if (this._matrix[j, i] > this._matrix[i, j] && priors.Find(x => x.Point == j) == null)
				{
					var prior = new OneLinePrior {Point = j};
					prior.AddPrior(i);
					priors.Add(prior);

				}
			}
		}
		// Vertices without a one-way edge get an empty preference list. FillPrior then appends
		// every vertex index, so each Priors list covers all vertices.
		for (var i = 0; i < this._matrix.GetLength(0); i++)
		{
			if (priors.Find(x => x.Point == i) == null)
			{
				priors.Add(new OneLinePrior {Point = i});
			}
		}
		for (var i = 0; i < priors.Count; i++)
		{
			priors[i].FillPrior(this._matrix.GetLength(0));
		}

		// Vertices found with a one-way edge come first in _prior, and this is the order in which
		// LongestRing tries starting points.
		this._prior = priors.ToArray();

	}

	List<int> _ring;
	bool breakRing = false;

	int size => this._matrix.GetLength(0);
	private int d;

	public List<int> Ring(int id, int levelCondition = 1)
    {
		if (id < 0)
		{
			return null;
		}

		// Unused _path slots hold distinct negative values, which never equal a vertex index, so
		// FindRing's scan for the start vertex only sees slots the search has written.
		this._ring = null;
		breakRing = false;
		for (int i = 0; i < this._path.Length; i++)
        {
            this._path[i] = -(i + 1);
        }
        // The start vertex is never marked in _check, which lets the search step back onto it to
        // close the ring.
        if (this._matrix.GetCol(id).Sum() >= levelCondition)
        {
            this._path[0] = id;
            this.d = 0;
            FindRing(this._path, this._check, 1);
        }

        return _ring;
    }

    void FindRing(int[] Path, int[] Check, int i)
	{
		for (int j = 1; j < Path.Length; j++)
		{
			// A later slot holding the start vertex means a ring has been recorded. breakRing then
			// makes this call and every later one return at once, although loops already running
			// in the callers still finish their remaining neighbours.
			if (Path[j] == Path[0])
			{
				breakRing = true;
			}
		}
		if (breakRing)
		{
			return;
		}

		for (int j = 0; j < size; j++)
		{
			var lastPos = Path[i - 1];
			// Neighbours are tried in lastPos's preference order, so a one-way edge out of lastPos
			// is tried first.
			var prior = this._prior.ToList().Find(x => x.Point == lastPos).Priors[j];

			if (this._matrix[lastPos, prior] >= 1 && Check[prior] == 0)
			{
				// The first step may take any usable neighbour, but later steps skip the pair
				// {Path[0], Path[1]}, so the first edge is never walked again. With start 2 and
				// Path[1] 3, the step 3→2 is refused, and this is why Solve handles doubled edges
				// as {i, j, i} rings.
				if (i == 1)
				{
					Path[i] = prior;
					Check[prior] = 1;
					// At depth size the route is full, so only a closing step is accepted there.
					if (i < size)
					{
						if (Path[i] == Path[0])
						{
							ResultRing();
						}
						else
						{
							FindRing(Path, Check, i + 1);
						}
					}
					else
					{
						if (Path[i] == Path[0])
						{
							ResultRing();
						}
					}
					Check[prior] = 0;
				}
				else if (!OneLineDiagram.Exist(Path[0], Path[1], Path[i - 1], prior))
				{
					Path[i] = prior;
					Check[prior] = 1;
					if (i < size)
					{
						if (Path[i] == Path[0])
						{
							ResultRing();
						}
						else
						{
							FindRing(Path, Check, i + 1);
						}
					}
					else
					{
						if (Path[i] == Path[0])
						{
							ResultRing();
						}
					}
					Check[prior] = 0;
				}
			}
		}
	}

	void ResultRing()
    {
        string s = "Duong di Hamilton: ";
        List<int> Path = new List<int>();
        // Copies the route up to the first return to the start after index 1, which gives a closed
        // list: [2, 3, 4, 2, ...] becomes [2, 3, 4, 2]. Only a longer ring replaces the one
        // already kept.
        for (int i = 0; i < size + 1; i++)
        {
            Path.Add(_path[i]);
            s += " " + _path[i].ToString();
            if (_path[i] == _path[0] && i > 1)
            {
                break;
            }
        }
        if (this._ring == null || _ring.Count < Path.Count)
        {
            this._ring = Path;
        }
        this.d++;
    }

    public List<int> LongestRing(int prior1 = -1)
    {
	    // Returns the first ring found, trying prior1 first when it is non-negative and then each
	    // vertex in _prior order. The ring returned is the longest recorded in that one search,
	    // not the longest across all start vertices.
	    if (prior1 >= 0)
	    {
		    var rs = Ring(prior1);
		    if (rs != null)
		    {
			    return rs;
		    }
	    }
	    for (int i = 0; i < this._prior.Length; i++)
        {
            var rs = Ring(this._prior[i].Point);
            if (rs != null)
            {
                return rs;
            }
        }
        return null;
    }

    public List<int> Path(int start, int end)
    {
        // Zeroed slots are harmless here because ResultPath stops at end. If no route runs from
        // start to end, the search is retried from end to start, since locked edges can allow only
        // one direction.
        this._mainPath = null;

        for (int i = 0; i < this._path.Length; i++)
        {
            this._path[i] = 0;
        }

        this._path[0] = start;
        d = 0;
        FindPath(this._path, this._check, 1, end);
        if (this._mainPath == null)
        {
            for (int i = 0; i < this._path.Length; i++)
            {
                this._path[i] = 0;
            }
            this._path[0] = end;
            d = 0;
            FindPath(this._path, this._check, 1, start);
        }

        if (d == 0)
        {
            Debug.Log("Khong co duong di Hamilton");
        }
        return _mainPath;
    }

    void FindPath(int[] Path, int[] Check, int i, int end)
    {
        // Vertices are tried in index order and the search does not stop at the first hit, so
        // _mainPath ends up as the last route to end that the search reaches, and d counts all
        // such routes. The route need not use every edge.
        for (int j = 0; j < size; j++)
        {
            if (_matrix[Path[i - 1], j] >= 1 && Check[j] == 0)
            {
                Path[i] = j;
                Check[j] = 1;
                if (i < size)
                {
                    if (Path[i] == end)
                    {
                        ResultPath(end);
                    }
                    else
                    {
                        FindPath(Path, Check, i + 1, end);
                    }
                }
                else
                {
                    if (Path[i] == end)
                    {
                        ResultPath(end);

                    }
                }
                Check[j] = 0;
            }
        }
    }

    void ResultPath(int end)
    {
        string s = "Duong di Hamilton: ";
        List<int> path = new List<int>();
        // Copies the route up to the first end after index 0: with end 4, [1, 0, 4, 0, ...]
        // becomes [1, 0, 4].
        for (int i = 0; i < size + 1; i++)
        {
            path.Add(_path[i]);
            s += " " + _path[i].ToString();
            if (_path[i] == end && i > 0)
            {
                break;
            }
        }

        this._mainPath = path;
        this.d++;
    }

    private List<int> _mainPath;

    public List<int> Solve()
    {
        List<List<int>> paths = new List<List<int>>();
        // Solve consumes _matrix as it removes the pieces it finds, so an instance gives one
        // answer; GetSolve builds a new diagram each time.
        OddIndexes(this._matrix, out var odd1, out var odd2, out var even);
        List<int> path = null;
        if (odd1 != -1)
        {
            // When odd-degree vertices exist, the stroke must run between them, so that path is
            // found first and its edges are removed in the same way as CheckSolve's replay.
            path = Path(odd1, odd2);
            if (path != null)
            {
                for (var i = 1; i < path.Count; i++)
                {
                    var endIndex = path[i];
                    var startIndex = path[i - 1];
                    if (this._matrix[startIndex, endIndex] > 0)
                    {
                        this._matrix[startIndex, endIndex]--;
                    }
                    if (this._matrix[endIndex, startIndex] > 0)
                    {
                        this._matrix[endIndex, startIndex]--;
                    }
                }
            }
        }


        // Each later ring search starts from the first vertex of the last ring found, and falls
        // back to the other vertices, until no ring is left.
        var r = LongestRing();
        do
        {
            if (r != null)
            {

                paths.Add(r);

                for (var i = 1; i < r.Count; i++)
                {
                    var endIndex = r[i];
                    var startIndex = r[i - 1];
                    if (this._matrix[startIndex, endIndex] > 0)
                    {
                        this._matrix[startIndex, endIndex]--;
                    }
                    if (this._matrix[endIndex, startIndex] > 0)
                    {
                        this._matrix[endIndex, startIndex]--;
                    }
                }
                r = LongestRing(paths.Last()[0]);
            }
        }
		while (r != null);

        // Edges doubled between i and j, which the ring search refuses to walk twice, become an
        // out-and-back ring {i, j, i}. Subtracting 2 from both cells means the pair is taken only
        // once.
        for (var i = 0; i < this._matrix.GetLength(0); i++)
        {
            for (var j = 0; j < this._matrix.GetLength(1); j++)
            {
                if (this._matrix[i, j] == 2)
                {
                    r = new List<int> { i, j, i };
                    paths.Add(r);

                    if (this._matrix[i, j] > 0)
                    {
                        this._matrix[i, j] -= 2;
                    }

                    if (this._matrix[j, i] > 0)
                    {
                        this._matrix[j, i] -= 2;
                    }
                }
            }
        }

	    // Without an odd-vertex path, the main sequence is a ring from the last even-degree vertex
	    // that still has edges. That ring is null when none remain, and MergePath then uses the
	    // first ring instead.
	    if (path == null)
	    {
		    OddIndexes(this._matrix, out odd1, out odd2, out even);
		    path = Ring(even);
		}

		var t = MergePath(path, paths);
        return t;
    }

    private List<int> MergePath(List<int> mainPath, List<List<int>> rings)
    {
        List<int> result = new List<int>();
        // Each ring is spliced in at the first main-path vertex it contains, and the scan then
        // continues over the longer path. A pass that splices nothing while rings remain is logged
        // and ends the merge, so the partly merged sequence is returned. With no main path and no
        // rings the result is null.
        if (mainPath == null && rings.Count > 0)
        {
            mainPath = rings[0];
            rings.RemoveAt(0);
        }

        while (rings.Count > 0)
        {
            List<int> removed = null;
            for (int i = 0; i < mainPath.Count; i++)
            {
                foreach (var ring in rings)
                {
                    var index = ring.IndexOf(mainPath[i]);
                    // The ring is rotated to start at the shared vertex and is inserted before
                    // that vertex: ring [2, 3, 4, 2] meeting vertex 4 becomes [4, 2, 3], which
                    // gives … 4, 2, 3, 4 … in the main path.
                    if (index > 0)
                    {
                        removed = ring;
                        var rotateRing = this.rotateRing(ring, index);
                        mainPath.InsertRange(i, rotateRing);
                        rings.Remove(removed);
                        break;
                    }

                    // A ring that starts at this vertex already begins and ends with it, so it
                    // replaces the single entry: [1, 2, 5] with ring [2, 7, 2] becomes [1, 2, 7,
                    // 2, 5].
                    if (index == 0)
                    {
                        removed = ring;
                        mainPath.RemoveAt(i);
                        mainPath.InsertRange(i, removed);
                        rings.Remove(removed);
                        break;
                    }
                }
            }
            if (removed == null && rings.Count > 0)
            {
                Debug.LogError("Level not valid : merge fail");
                break;
            }
        }
        return mainPath;
    }

    List<int> rotateRing(List<int> ring, int rotateAt)
    {
        // ring[0] is skipped because it repeats the last entry of the closed ring.
        List<int> result = new List<int>();
        for (int i = rotateAt; i < ring.Count; i++)
        {
            result.Add(ring[i]);
        }
        for (int i = 1; i < rotateAt; i++)
        {
            result.Add(ring[i]);
        }
        return result;
    }

    void OddIndexes(int[,] matrix, out int odd1, out int odd2, out int even)
    {
        odd1 = -1;
        odd2 = -1;
        even = -1;
        // A vertex's degree adds up the larger of the two cells for each neighbour, so an
        // undirected edge and a locked edge each count once at both ends. odd1 is the first odd
        // vertex, odd2 the last later odd vertex, and even the last vertex with a positive even
        // degree; each stays -1 when absent.
        var counter = new int[matrix.GetLength(0)];
        for (var i = 0; i < counter.Length; i++)
        {
            for (var j = 0; j < matrix.GetLength(0); j++)
            {
                if (matrix[i, j] == matrix[j, i])
                {
                    counter[i] += matrix[i, j];
                }
                else if (matrix[i, j] > matrix[j, i])
                {
                    counter[i] += matrix[i, j];
                }
                else if (matrix[i, j] < matrix[j, i])
                {
                    counter[i] += matrix[j, i];
                }
            }
        }

        for (var i = 0; i < counter.Length; i++)
        {
            if (counter[i] % 2 == 1)
            {
                if (odd1 == -1)
                {
                    odd1 = i;
                }
                else
                {
                    odd2 = i;
                }
            }
            else if (counter[i] % 2 == 0 && counter[i] > 0)
            {
                even = i;
            }
        }
    }

    public static bool Exist(int a1, int a2, int b1, int b2)
    {
        // True when the two pairs are the same edge in either direction.
        return (a1 == b1 && a2 == b2) || (a1 == b2 && a2 == b1);
    }
}
