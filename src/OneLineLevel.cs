/*
 * Serialized level data: vertices, edges, colors, graph size and a stored Solve path of vertex
 * indices. Matrix turns the edges into the adjacency-count matrix used by the checker and the
 * solver, and GetSolve computes a fresh path from that matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class OneLineLevel : Level
{

    public bool ForceHint = false;
    public bool GuideHint = false;

    public List<OneLineEdge> edges;
    public OneLineColor color;
    public List<OneLineVertice> vertices;
    public OneLineGraph graph;

    public List<int> Solve;

    public List<int> GetSolve() => new OneLineDiagram(this.Matrix()).Solve();

    public int[,] Matrix()
    {
        // Parallel edges add up, so two unlocked edges between 1 and 2 give 2 in both cells. Edge
        // ids must be below the vertex count.
        var result = new int[this.vertices.Count, this.vertices.Count];
        for (int i = 0; i < this.edges.Count; i++)
        {
            var edge = edges[i];
            if (!edge.locked)
            {
                result[edge.startId, edge.endId]++;
                result[edge.endId, edge.startId]++;
            }
            else
            {
                result[edge.startId, edge.endId]++;
            }
        }

        return result;
    }
}
