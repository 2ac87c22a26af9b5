/*
 * Holds one vertex and the order in which its neighbours are tried. AddDistinct adds only values
 * not already present, so AddPrior(3) followed by FillPrior(5) gives [3, 0, 1, 2, 4].
 */
using System.Collections.Generic;
using Newtonsoft.Json.Utilities;

public class OneLinePrior
{
    public int Point;
    public List<int> Priors = new List<int>();

    public OneLinePrior() { }

    public OneLinePrior(int point, int size)
    {
        this.Point = point;
        this.FillPrior(size);
    }

    public void AddPrior(int i)
    {
        this.Priors.AddDistinct<int>(i);
    }

    public void FillPrior(int size)
    {
        for (int i = 0; i < size; i++)
        {
            this.Priors.AddDistinct<int>(i);
        }
    }
}
