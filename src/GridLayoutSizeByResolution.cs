/*
 * Applies per-aspect cell size, spacing and padding to the attached GridLayoutGroup in Awake,
 * using the closest entry found by the base class. AddCurrentAdjust and ModifyCondition copy the
 * grid's live values into Conditions, so settings tuned by hand can be stored for each aspect.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class GridLayoutSizeCondition : ResolutionAdjustCondition

{
    public Vector2 CellSize, Spacing;
    public RectOffset Padding;
}

[RequireComponent(typeof(GridLayoutGroup))]
public class GridLayoutSizeByResolution : BaseAdjustByResolution
{
    public List<GridLayoutSizeCondition> Conditions = new List<GridLayoutSizeCondition>();


    public override ResolutionAdjustCondition this[int index]
    {
        get { return this.Conditions[index]; }
    }

    public override int Count
    {
        get { return Conditions.Count; }
    }

    GridLayoutGroup _grid
    {
        get { return GetComponent<GridLayoutGroup>(); }
    }

    private void Awake()
    {
       ApplyNearestCondition();
    }


    /// <summary>
    /// Applies the entry's cell size, padding and spacing.
    /// </summary>
    protected override void DoApply(ResolutionAdjustCondition condition)
    {
        GridLayoutSizeCondition c = condition as GridLayoutSizeCondition;
        _grid.cellSize = c.CellSize;
        // RectOffset is a class, so a fresh copy keeps the grid and the stored entry from sharing
        // one instance that later edits would change together.
        _grid.padding = new RectOffset(c.Padding.left, c.Padding.right, c.Padding.top, c.Padding.bottom);
        _grid.spacing = c.Spacing;
    }


    public override void AddCurrentAdjust()
    {
        // The new entry is keyed by the current main camera aspect.
        Conditions.Add(new GridLayoutSizeCondition()
        {
            Aspect = Camera.main.aspect,
            CellSize = _grid.cellSize,
            Padding = new RectOffset(_grid.padding.left, _grid.padding.right, _grid.padding.top, _grid.padding.bottom),
            Spacing = _grid.spacing
        });
    }

    public override void ModifyCondition(ResolutionAdjustCondition condition)
    {
        // Only the layout values are overwritten; the entry keeps its Aspect.
        GridLayoutSizeCondition c = condition as GridLayoutSizeCondition;
        c.CellSize = _grid.cellSize;
        c.Padding = new RectOffset(_grid.padding.left, _grid.padding.right, _grid.padding.top, _grid.padding.bottom);
         c.Spacing = _grid.spacing;

    }
}
