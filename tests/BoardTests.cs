/*
 * Checks the grid helpers of the board in isolation: tile and corner layout, a drawn line, a
 * blinking guide, a jump, and the Point conversions and path sampling they rest on. Point keeps
 * static settings (PointSize, TotalCols, TotalRows) that its methods read, so each test sets them
 * first and the index test clears the counts at its end. With PointSize one, cell (x, y) sits at
 * world x, y, which the expected vectors assume.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    [Fact]
    public void BoardHelpersLayOutTilesLinesGuidesAndJumpsOnTheGrid()
    {
        Stage.Fresh();
        Point.PointSize = Vector2.one;
        var tile = GameObject.CreateAsset("Tile").AddComponent<BackgroundTile2D>();
        tile.Renderer = tile.gameObject.AddComponent<SpriteRenderer>();
        var board = Stage.Obj("Board").AddComponent<BackgroundBoard2D>();
        // Both tile sets are built: the cells and the tiles on cell corners.
        board.InitTile = board.InitBoundaryTile = true;
        board.TileParent = new GameObject("Tiles").transform;
        board.BoundaryTileParent = new GameObject("Boundary").transform;
        board.TilePrefab = board.BoundaryTilePrefab = tile;
        // Sixteen sprites, one for each four-bit mask of which cells around a corner are filled.
        board.BoundaryTileSprites = Enumerable.Range(0, 16).Select(i => Sprite.Placeholder(1, 1, new Color(i / 15f, 0, 0))).ToArray();
        var itemAsset = GameObject.CreateAsset("Marker").AddComponent<GuideLineItem>();
        itemAsset.Renderer = itemAsset.gameObject.AddComponent<SpriteRenderer>();
        var guide = Stage.Obj("Guide").AddComponent<GuideLine>();
        guide.Container = new GameObject("Markers").transform;
        guide.ItemPrefab = itemAsset;
        guide.BlinkTime = 0.5f;
        var jumpGo = Stage.Obj("Vertex");
        // The rest position that ResetJump must restore.
        jumpGo.transform.localPosition = new Vector3(1, 1, 0);
        var jump = jumpGo.AddComponent<Jump>();
        jump.SpriteRenderer = jumpGo.AddComponent<SpriteRenderer>();
        foreach (var go in new[] {board.gameObject, guide.gameObject, jumpGo})
        {
            go.SetActive(true);
        }
        Stage.Wait(0.05f);

        // A 3 x 2 board with its bottom-left cell empty, centred on both axes.
        var map = new bool[3, 2];
        map.Populate(true);
        map[0, 0] = false;
        board.InitBoard(map, Vector2.one);
        // Built twice to check that a rebuild replaces the tiles: the counts below are those of
        // one build.
        board.InitBoard(map, Vector2.one);
        // Six cells minus the empty one give 5 tiles; corners number (3 + 1) × (2 + 1) = 12, each
        // with a tile, including the one touching only the empty cell.
        Assert.Equal(5, board.Tiles.Count);
        Assert.Equal(12, board.BoundaryTiles.Count);
        // Centring puts cell centres from −(n − 1) / 2: −1 for three columns, −0.5 for two rows;
        // corners sit half a cell further out, at −1.5 and −1.
        Assert.True(board.TileParent.localPosition == new Vector3(-1f, -0.5f, 0));
        Assert.True(board.BoundaryTileParent.localPosition == new Vector3(-1.5f, -1f, 0));
        // Corner (2, 1) touches four filled cells, corner (1, 1) the empty one too.
        Assert.Same(board.BoundaryTileSprites[15], board.BoundaryTiles.Single(x => x.transform.localPosition == new Vector3(2, 1, 0)).Renderer.sprite);
        // Mask 15 has all four bits; lacking only the empty cell (0, 0) gives 14, so that cell's
        // bit has the value 1.
        Assert.Same(board.BoundaryTileSprites[14], board.BoundaryTiles.Single(x => x.transform.localPosition == new Vector3(1, 1, 0)).Renderer.sprite);

        var line = new GameObject("DragLine").AddComponent<Line2D>();
        line.Start = new GameObject("Start").AddComponent<SpriteRenderer>();
        line.Line = new GameObject("Line").AddComponent<SpriteRenderer>();
        line.Line.sprite = Sprite.Placeholder(50, 10, Color.white);
        line.End = new GameObject("End").AddComponent<SpriteRenderer>();
        line.LineWidth = 0.4f;
        line.From = new Point(0, 0);
        line.To = new Point(0, 3);
        line.SetPosByPoint();
        Assert.True(line.End.transform.localPosition == new Vector3(0, 3, 0));
        // Going straight up turns the line by 90 degrees.
        Assert.Equal(90f, line.Line.transform.localEulerAngles.z, 3);
        // The x scale grows with the length (6 for three units with this sprite), and the y scale
        // takes LineWidth.
        Assert.True(line.Line.transform.localScale == new Vector3(6f, 0.4f, 1f));

        guide.DrawLine(new List<Vector3> {Vector3.zero, Vector3.right});
        Stage.Wait(0.3f);
        var markers = guide.Container.GetComponentsInChildren<GuideLineItem>(true);
        // Both markers show 0.3 s in; by 0.8 s the 0.5 s BlinkTime has passed and none do.
        Assert.Equal(2, markers.Count(x => x.gameObject.activeSelf));
        Stage.Wait(0.5f);
        Assert.DoesNotContain(markers, x => x.gameObject.activeSelf);

        var jumps = new GameObject("Jumps").AddComponent<BoardJump>();
        jumps.Parent = jumpGo.transform;
        // TestJump moves the Parent away from where it stood.
        jumps.TestJump();
        Stage.Wait(0.5f);
        Assert.True(jumpGo.transform.localPosition != new Vector3(1, 1, 0));
        jumps.ResetJump();
        Stage.Wait(0.1f);
        // ResetJump puts it back at exactly (1, 1, 0).
        Assert.True(jumpGo.transform.localPosition == new Vector3(1, 1, 0));
    }

    [Fact]
    public void PointDirectionBitsCombineAndTheMoveSpeedRateFollowsTheShape()
    {
        Assert.Equal(PointDirection.TOP | PointDirection.LEFT, PointDirection.TOP_LEFT);
        // SpeedRate is indexed by a direction's bits, so each direction's GetSpeedRate must match
        // its entry.
        for (var bits = 0; bits < PointDirectionMove.SpeedRate.Length; bits++)
        {
            Assert.Equal(PointDirectionMove.SpeedRate[bits], new PointDirectionMove(Point.Zero, (PointDirection) bits).GetSpeedRate());
        }

        Point.PointSize = Vector2.one;
        var cell = new Point(1, 1);
        // Entered from above, left to the right: a top-right turn, a half end, a straight crossing.
        var turn = cell.GetDirectionMove(new Point(1, 2), new Point(2, 1));
        var end = cell.GetDirectionMove(null, new Point(1, 0));
        var back = cell.GetDirectionMove(new Point(2, 1), new Point(0, 1));
        Assert.Equal((PointDirection.TOP_RIGHT, false, 0.9f), (turn.GetDirection(), turn.GetReverse(), turn.GetSpeedRate()));
        Assert.Equal(0.9f, new PointDirectionMove(cell, PointDirection.TOP_LEFT).GetSpeedRate());
        // A null previous point means the move starts in the cell: only the half toward (1, 0), at
        // rate 0.5.
        Assert.Equal((PointDirection.BOTTOM, 0.5f), (end.GetDirection(), end.GetSpeedRate()));
        // Right to left across the cell is the horizontal shape run backwards, so GetReverse is
        // true.
        Assert.Equal((PointDirection.HORIZONAL, true, 1f), (back.GetDirection(), back.GetReverse(), back.GetSpeedRate()));
        // GetPos(0) is the edge midpoint where the move enters and GetPos(1) where it leaves: top
        // (1, 1.5) and right (1.5, 1).
        Assert.True(turn.GetPos(0) == new Vector3(1, 1.5f, 0) && turn.GetPos(1) == new Vector3(1.5f, 1, 0));
        // The half move ends at the bottom edge midpoint.
        Assert.True(end.GetPos(1) == new Vector3(1, 0.5f, 0));
        Assert.True(back.GetPos(0) == new Vector3(1.5f, 1, 0) && back.GetPos(1) == new Vector3(0.5f, 1, 0));
    }

    [Fact]
    public void PointIndexAndRotationConversionsRoundTrip()
    {
        Point.PointSize = Vector2.one;
        Point.TotalCols = 4;
        Point.TotalRows = 3;
        // 12 = 2 × 5 + 2 gives the point 2/2, and ToIndex with the same 5 gives 12 back.
        Assert.Equal("2/2", 12.ToPoint(5).toString());
        Assert.Equal(12, new Point(2, 2).ToIndex(5));
        // Without a size argument both calls still round-trip 7.
        Assert.Equal(7, 7.ToPoint().ToIndex());
        // Column-major over 3 columns x 5 rows: every cell its own index.
        var indexes = Enumerable.Range(0, 15).Select(i => i.ToPoint(3).ToIndexIn2D(3, 5)).OrderBy(x => x);
        Assert.Equal(Enumerable.Range(0, 15), indexes);

        for (var angle = 0; angle < 4; angle++)
        {
            // For each quarter turn, rotating the point and rotating its index in a size-3 grid
            // give the same index.
            var rotated = PointExtension.RotatePoint(new Point(0, 1), angle, 3);
            Assert.Equal(rotated.ToIndex(3), PointExtension.RotateIndex(3, angle, 3));
        }
        // One quarter turn moves (0, 1) to (1, 2); three more bring it back, four turns in all.
        Assert.Equal("1/2", PointExtension.RotatePoint(new Point(0, 1), 1, 3).toString());
        Assert.Equal("0/1", PointExtension.RotatePoint(PointExtension.RotatePoint(new Point(0, 1), 1, 3), 3, 3).toString());
        // Bitmask sides (left 8, top 4, right 2, bottom 1) turn clockwise with the points.
        var up = new Point(1, 1).SubAsBitmask(new Point(1, 2));
        Assert.Equal(new Point(1, 1).SubAsBitmask(new Point(2, 1)), PointExtension.RotateBitmask(up, 1));
        // Top and bottom (4 + 1) become left and right (8 + 2).
        Assert.Equal(0b1010, PointExtension.RotateBitmask(0b0101, 1));
        var offset = new Point(1, 2);
        // Rotate90 changes offset in place: (1, 2) becomes (2, −1), that is (x, y) to (y, −x).
        offset.Rotate90(1);
        Assert.Equal("2/-1", offset.toString());

        // GetPoint finds the cell whose square holds a position, off its centre too.
        foreach (var cell in new[] {new Point(0, 0), new Point(2, 1), new Point(3, 2)})
        {
            var centre = cell.GetPos(PointAlign.Center);
            Assert.Equal(cell, PointExtension.GetPoint(centre));
            // An offset of 0.4 stays inside the half cell of 0.5 around the centre, so both
            // diagonal shifts still map to the cell.
            Assert.Equal(cell, PointExtension.GetPoint(centre + new Vector3(-0.4f, -0.4f, 0)));
            Assert.Equal(cell, PointExtension.GetPoint(centre + new Vector3(0.4f, 0.4f, 0)));
        }
        // Equal Points are one key in a set or dictionary.
        Assert.Single(new HashSet<Point> {new Point(2, 1), new Point(2, 1)});
        Assert.True(new Dictionary<Point, int> {{new Point(2, 1), 5}}.ContainsKey(new Point(2, 1)));
        // The counts are static and shared, so they go back to zero for the tests that follow.
        Point.TotalCols = Point.TotalRows = 0;
    }

    [Fact]
    public void ReparamaterizedPathPlacesRatiosByTravelledLength()
    {
        var path = new ReparamaterizedPath();
        path.Init(new List<Vector3> {Vector3.zero, new Vector3(3, 0, 0), new Vector3(3, 1, 0)});
        // Lengths 3 and 1 make 4 in all; the middle point lies 3 / 4 = 0.75 along.
        Assert.Equal(new[] {0f, 0.75f, 1f}, path.Ratios);
        // 0.5 of 4 is 2 units, on the first segment; 0.875 is 3.5 units, half a unit up the
        // second.
        Assert.True(path.GetPos(0.5f) == new Vector3(2, 0, 0));
        Assert.True(path.GetPos(0.875f) == new Vector3(3, 0.5f, 0));

        // Sampled every quarter (0.3 gives four samples): a ratio gets the sample at or below it.
        path.Split(0.3f);
        // The asserts fit samples at 0, 0.25, 0.5 and 0.75: 0.8 gets the one at 0.75, (3, 0, 0),
        // and 0.3 the one at 0.25, (1, 0, 0).
        Assert.Equal(4, path.Points2.Count);
        Assert.True(path.GetPos2(0.5f) == new Vector3(2, 0, 0));
        Assert.True(path.GetPos2(0.8f) == new Vector3(3, 0, 0));
        Assert.True(path.GetPos2(0.3f) == new Vector3(1, 0, 0));

        // Resampled into four segments of equal length.
        path.Init(new List<Vector3> {Vector3.zero, new Vector3(3, 0, 0), new Vector3(3, 1, 0)}, 4);
        // Four segments of length 1 give five points, the last of them the path's end.
        Assert.True(path.Points[1] == new Vector3(1, 0, 0) && path.Points[4] == new Vector3(3, 1, 0));
        Assert.Equal(new[] {0f, 0.25f, 0.5f, 0.75f, 1f}, path.Ratios);
    }
}
