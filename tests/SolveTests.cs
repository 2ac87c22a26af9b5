/*
 * Tests the one-stroke solver. CheckSolve keeps, repairs or empties a level's stored Solve list,
 * and GetSolve yields a stroke over every edge. The host's solve command runs the check over every
 * loaded level, logs each level it cannot solve, and feeds the repaired solution to the hint.
 * Figure builds small levels from a compact edge string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class SolveTests
{
    /// <summary>A level of n vertices and the given edges ("ab" joins vertex a and vertex b, "a>b" is one-way).</summary>
    static OneLineLevel Figure(int n, string edges, string solve = "")
    {
        // The first and last characters of an edge are its vertex digits, so ids run 0 to 9, and a
        // three-character edge such as "2>0" is built with locked set, which these tests treat as
        // one-way. An empty solve gives an empty list.
        return new OneLineLevel
        {
            vertices = Enumerable.Range(0, n).Select(i => new OneLineVertice {id = i.ToString()}).ToList(),
            edges = edges.Split(' ').Select(e => new OneLineEdge {startId = e[0] - '0', endId = e[^1] - '0', locked = e.Length == 3}).ToList(),
            Solve = solve.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList()
        };
    }

    [Fact]
    public void SolveCommandRepairsAWrongSolutionForTheHintLogsTheUnsolvableLevelAndKeepsTheRest()
    {
        using var run = new GameRun();
        run.Play("wait 8");
        var categories = ((StandardLevelRoot) LevelManager.Instance).Database.CategoryGroups
            .SelectMany(g => g.Categories).Cast<OneLineCategory>().ToList();
        var first = categories[0].Levels[0];
        var broken = categories[0].Levels[1];
        var stored = categories.SelectMany(c => c.Levels).Select(l => string.Join(",", l.Solve)).ToList();
        // A wrong two-step solution for the first triangle, which the solve command is expected to
        // repair to 0,1,2,0.
        first.Solve = new List<int> {0, 1};
        // The square with one diagonal and now the other too: four odd vertices, no stroke.
        broken.edges.Add(new OneLineEdge {startId = 1, endId = 3});

        // Console output is captured and restored in finally, so a failing command cannot leave
        // later output redirected.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            GameHost.Execute("solve");
            GameHost.Execute("click BtnHint");
        }
        finally
        {
            Console.SetOut(console);
        }

        var lines = log.ToString().Split('\n').Select(x => x.TrimEnd()).ToList();
        Assert.Contains("0/2:1", lines);
        Assert.Equal(new[] {"ERROR: Category 0 Level 1 is unsolvable"}, lines.Where(x => x.Contains("unsolvable")));
        Assert.Equal("0,1,2,0", string.Join(",", first.Solve));
        Assert.Contains("0,1,2,0", lines.SkipWhile(x => x != "> click BtnHint"));
        Assert.Empty(broken.Solve);
        // Drops the two altered levels from the snapshot; every other level's solution must come
        // out unchanged.
        stored.RemoveRange(0, 2);
        Assert.Equal(stored, categories.SelectMany(c => c.Levels).Skip(2).Select(l => string.Join(",", l.Solve)));
    }

    /// <summary>
    /// The triangle's closed stroke is kept; the path 0-1-2-3 replaces a partial solution; in the
    /// star 01 02 03 all four vertices have odd degree, so no stroke exists and Solve is emptied;
    /// the last case must start on 2 to take 2 -&gt; 0 forward.
    /// </summary>
    [Theory]
    [InlineData(3, "01 12 20", "0,1,2,0", true, "0,1,2,0")]
    [InlineData(4, "01 12 23", "0,1", true, "0,1,2,3")]
    [InlineData(4, "01 02 03", "0,1", false, "")]
    // A stroke that leaves out the one-way edge 2 -> 0 is no solution; the repaired one takes it.
    [InlineData(3, "01 12 2>0", "0,1,2", true, "2,0,1,2")]
    public void CheckSolveKeepsARightSolutionRepairsAWrongOneAndEmptiesItWhenNoneIsFound(int n, string edges, string solve, bool solvable, string after)
    {
        var level = Figure(n, edges, solve);

        Assert.Equal(solvable, OneLineCategory.CheckSolve(level));
        Assert.Equal(after, string.Join(",", level.Solve));
    }

    [Theory]
    // The bowtie: every vertex even, the stroke closes. The house: it runs between the two odd vertices.
    [InlineData(5, "01 02 12 23 24 34", null)]
    [InlineData(5, "01 12 23 30 34 42", "2 3")]
    public void DiagramDrawsEveryEdgeOnceInOneStrokeClosedOrBetweenTheOddVertices(int n, string edges, string odd)
    {
        var stroke = Figure(n, edges).GetSolve();

        // Consecutive stroke vertices are turned into sorted pairs so direction is ignored, and
        // the sorted list must equal the edges exactly once each. In the house, vertices 2 and 3
        // have degree 3 and the rest 2, so the ends must be 2 and 3; with no odd vertex, the ends
        // must be one vertex twice.
        var drawn = stroke.Zip(stroke.Skip(1), (a, b) => $"{Math.Min(a, b)}{Math.Max(a, b)}").OrderBy(x => x);
        Assert.Equal(edges.Split(' ').Select(e => $"{e.Min()}{e.Max()}").OrderBy(x => x), drawn);
        Assert.Equal(odd ?? $"{stroke[0]} {stroke[0]}", string.Join(" ", new[] {stroke.First(), stroke.Last()}.OrderBy(x => x)));
    }
}
