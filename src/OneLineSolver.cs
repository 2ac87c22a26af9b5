/*
 * Scene component that runs CheckSolve over levels and logs each level that fails. CheckSolve may
 * store a recomputed path, so running it can rewrite the levels' Solve lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneLineSolver : MonoBehaviour {
    public List<OneLineCategory> Categories;

    /// <summary>
    /// Checks the given level index in the first category only.
    /// </summary>
    public void Solve(int index)
    {
		Categories[0].CheckSolve(index);
    }

    public void Solve()
    {
        for (int i = 0; i < Categories.Count; i++)
        {
            var category = Categories[i];
            for (int j = 0; j < category.Count; j++)
            {
                var level = category.CheckSolve(j);
                if (!level)
                {
                    Debug.LogError("Category " + i + " Level " + j + " is unsolvable");
                }
            }
        }
    }

}
