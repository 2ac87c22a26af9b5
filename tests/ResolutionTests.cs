/*
 * Checks that four resolution adapters apply one of their entries to camera size, grid layout,
 * panel scale and footer position when their object is activated. The aspects are width over
 * height: 1080x1920 is 0.5625 (9/16), 1080x2340 is about 0.4615 (9/19.5), and 1536x2048 is 0.75
 * (3/4). The camera, grid and panel take the entry nearest that aspect. The footer's entries hold
 * a Less or GreaterOrEqual test against their own aspect instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResolutionTests
{
    /// <summary>
    /// Grid and panel have no 9/19.5 entry, so 0.4615 is nearest 9/16 (off by about 0.10, against
    /// 0.29 for 3/4) and gives 180, 30 and scale 1. The footer gives -100 when the aspect is under
    /// 0.5 and 100 when it is at least 0.7, while 0.5625 matches neither and keeps y 0.
    /// </summary>
    [Theory]
    [InlineData(1080, 1920, 6.4f, 180, 30, 1f, 0)]
    [InlineData(1080, 2340, 7.8f, 180, 30, 1f, -100)]
    [InlineData(1536, 2048, 4.8f, 150, 10, 0.8f, 100)]
    public void AdaptersApplyTheEntryNearestTheScreenAspectWhenTheyWake(int width, int height, float cameraSize, float cell, float spacing, float scale, float y)
    {
        Stage.Fresh();
        Screen.SetResolution(width, height, false);
        var cameraGo = Stage.Obj("Main Camera");
        cameraGo.tag = "MainCamera";
        var camera = cameraGo.AddComponent<Camera>();
        cameraGo.AddComponent<CameraSizeByResolution>().Conditions = new List<CameraSizeByResolutionCondition>
        {
            new CameraSizeByResolutionCondition {Aspect = 9f / 16f, Size = 6.4f},
            new CameraSizeByResolutionCondition {Aspect = 9f / 19.5f, Size = 7.8f},
            new CameraSizeByResolutionCondition {Aspect = 3f / 4f, Size = 4.8f}
        };
        var gridGo = Stage.Obj("LevelGrid", true);
        var grid = gridGo.AddComponent<GridLayoutGroup>();
        gridGo.AddComponent<GridLayoutSizeByResolution>().Conditions = new List<GridLayoutSizeCondition>
        {
            new GridLayoutSizeCondition {Aspect = 9f / 16f, CellSize = new Vector2(180, 180), Spacing = new Vector2(30, 30), Padding = new RectOffset()},
            new GridLayoutSizeCondition {Aspect = 3f / 4f, CellSize = new Vector2(150, 150), Spacing = new Vector2(10, 10), Padding = new RectOffset()}
        };
        var panel = Stage.Obj("Panel", true);
        ((RectTransform) panel.transform).anchoredPosition = new Vector2(40, 40);
        panel.AddComponent<ScaleAndAnchorByResolution>().Conditions = new List<ScaleAndAnchorByResolutionCondition>
        {
            new ScaleAndAnchorByResolutionCondition {Aspect = 9f / 16f, Scale = Vector3.one},
            new ScaleAndAnchorByResolutionCondition {Aspect = 3f / 4f, Scale = new Vector3(0.8f, 0.8f, 1f)}
        };
        var footer = Stage.Obj("Footer", true);
        footer.AddComponent<PositionByResolution>().Conditions = new List<PositionByResolutionCondition>
        {
            new PositionByResolutionCondition {Aspect = 0.5f, Condition = MyEnumCondition.Less, AnchoredPosition = new Vector3(0, -100)},
            new PositionByResolutionCondition {Aspect = 0.7f, Condition = MyEnumCondition.GreaterOrEqual, AnchoredPosition = new Vector3(0, 100)}
        };
        // Objects are activated only after their entries are set, since the entry is applied on
        // wake.
        foreach (var go in new[] {cameraGo, gridGo, panel, footer})
        {
            go.SetActive(true);
        }

        Assert.Equal(cameraSize, camera.orthographicSize);
        Assert.True(grid.cellSize == new Vector2(cell, cell) && grid.spacing == new Vector2(spacing, spacing));
        Assert.True(panel.transform.localScale == new Vector3(scale, scale, 1f));
        Assert.True(((RectTransform) panel.transform).anchoredPosition == Vector2.zero);
        Assert.True(((RectTransform) footer.transform).anchoredPosition == new Vector2(0, y));

        // Entries keep their own padding when the grid's padding is edited after applying or recording.
        var adapter = gridGo.GetComponent<GridLayoutSizeByResolution>();
        // RectOffset is a reference type, so entries that shared the grid's padding object would
        // see the later edit; the test requires each recorded or modified entry to keep its own
        // left padding of 0.
        adapter.AddCurrentAdjust();
        adapter.ModifyCondition(adapter.Conditions[1]);
        grid.padding.left = 20;
        Assert.True(adapter.Conditions.TrueForAll(c => c.Padding.left == 0));
    }
}
