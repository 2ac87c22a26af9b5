using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SolveTests
{
    /// <summary>A level of n vertices and the given edges ("ab" joins vertex a and vertex b).</summary>
    static OneLineLevel Figure(int n, string edges, string solve = "")
    {
        return new OneLineLevel
        {
            vertices = Enumerable.Range(0, n).Select(i => new OneLineVertice {id = i.ToString()}).ToList(),
            edges = edges.Split(' ').Select(e => new OneLineEdge {startId = e[0] - '0', endId = e[1] - '0'}).ToList(),
            Solve = solve.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList()
        };
    }

    [Fact]
    public void SolverKeepsEveryShippedSolutionAndLogsTheUnsolvableLevels()
    {
        using var run = new GameRun();
        run.Play("wait 8");
        var categories = ((StandardLevelRoot) LevelManager.Instance).Database.CategoryGroups
            .SelectMany(g => g.Categories).Cast<OneLineCategory>().ToList();
        var stored = categories.SelectMany(c => c.Levels).Select(l => string.Join(",", l.Solve)).ToList();
        var star = ScriptableObject.CreateInstance<OneLineCategory>();
        star.Levels.Add(Figure(4, "01 02 03", "0,1"));
        var solver = new GameObject("Solver").AddComponent<OneLineSolver>();
        solver.Categories = categories.Append(star).ToList();

        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            solver.Solve();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(stored, categories.SelectMany(c => c.Levels).Select(l => string.Join(",", l.Solve)));
        Assert.Equal(new[] {$"Category {categories.Count} Level 0 is unsolvable"},
            log.ToString().Split('\n').Where(x => x.Contains("unsolvable")).Select(x => x.Substring(x.IndexOf("Category")).TrimEnd()));
    }

    [Theory]
    [InlineData(3, "01 12 20", "0,1,2,0", true, "0,1,2,0")]
    [InlineData(4, "01 12 23", "0,1", true, "0,1,2,3")]
    [InlineData(4, "01 02 03", "0,1", false, "")]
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

        var drawn = stroke.Zip(stroke.Skip(1), (a, b) => $"{Math.Min(a, b)}{Math.Max(a, b)}").OrderBy(x => x);
        Assert.Equal(edges.Split(' ').Select(e => $"{e.Min()}{e.Max()}").OrderBy(x => x), drawn);
        Assert.Equal(odd ?? $"{stroke[0]} {stroke[0]}", string.Join(" ", new[] {stroke.First(), stroke.Last()}.OrderBy(x => x)));
    }
}
