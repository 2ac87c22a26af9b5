/*
 * Lays out a 2D board background from a boolean fill map, drawing pooled tiles for filled cells
 * and, optionally, a boundary layer whose sprites come from a corner mask. Tiles in both pools are
 * deactivated rather than destroyed between builds and reactivated on demand, which is why
 * InitBoard begins with Clear. The boundary layer uses a grid one larger than the map in each
 * direction, shifted by half a cell, so each boundary tile sits on a cell corner and picks its
 * sprite from the four cells around it. Load, run from Start, adopts boundary tiles already under
 * their parent into the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BackgroundBoard2D : MonoBehaviour
{
    public bool InitTile;
    [ConditionalField("InitTile")]
    public Transform TileParent;
    [ConditionalField("InitTile")]
    public BackgroundTile2D TilePrefab;
    [ConditionalField("InitTile")]
    public Sprite OddTileSprite;
    [ConditionalField("InitTile")]
    public Sprite EvenTileSprite;
    /// <summary>
    /// Pool of cell tiles; an inactive entry counts as free and is reused by GetATile before a new
    /// one is created.
    /// </summary>
    public List<BackgroundTile2D> Tiles;


    public bool InitBoundaryTile;
    [ConditionalField("InitBoundaryTile")]
    public Transform BoundaryTileParent;
    [ConditionalField("InitBoundaryTile")]
    public BackgroundTile2D BoundaryTilePrefab;
    /// <summary>
    /// Indexed by the corner mask from GetMaskMap, so it must cover every mask value that occurs,
    /// from 0 up to 15.
    /// </summary>
    public Sprite[] BoundaryTileSprites;
    public List<BackgroundTile2D> BoundaryTiles;

    // Start is called before the first frame update
    void Start()
    {
        Load();
    }

    public void InitBoard(bool[,] map, Vector2 size)
    {
        Clear();
        if (InitTile)
        {
            if (TilePrefab != null)
            {
                map.MyPoints().ForEach(x =>
                {
                    // GetATile names, parents and positions the tile itself, so the returned
                    // reference is not needed here.
                    var tile = GetATile(x);
                });
            }
            // Centres the grid on the parent. With 8 columns and size 1 the x offset is -3.5, so
            // tile centres run from -3.5 to 3.5.
            TileParent.transform.localPosition = Vector2.Scale(new Vector2(-map.GetLength(0) * 1f / 2 + 0.5f, -map.GetLength(1) * 1f / 2 + 0.5f), size);
        }


        if (InitBoundaryTile)
        {
            // The mask map is one column and one row larger than map, giving one boundary tile per
            // cell corner.
            var maskMap = GetMaskMap(map);

            for (int col = 0; col < maskMap.GetLength(0); col++)
            {
                for (int row = 0; row < maskMap.GetLength(1); row++)
                {
                    var point = new Point(col, row);
                    var tile = GetABgTile(point);
                    tile.Renderer.sprite = BoundaryTileSprites[maskMap[col, row]];
                }
            }
            // Unlike the cell grid there is no +0.5 here, so this layer sits half a cell further
            // down and left, on the corners between cells. With 8 columns and size 1 the x offset
            // is -4 instead of -3.5.
            BoundaryTileParent.transform.localPosition = Vector2.Scale(new Vector2(-map.GetLength(0) * 1f / 2, -map.GetLength(1) * 1f / 2), size);
        }
    }

    /// <summary>
    /// Reuses the first inactive pooled tile or instantiates a new one under TileParent, then names
    /// and places it by its point.
    /// </summary>
    BackgroundTile2D GetATile(Point point)
    {
        var tile = Tiles.Find(x => !x.gameObject.activeSelf);
        if (tile != null)
        {
            tile.gameObject.SetActive(true);
        }
        else
        {
            tile = Instantiate(TilePrefab);
            Tiles.Add(tile);
            tile.transform.SetParent(TileParent);
        }
        tile.name = $"Tile {point.Col}/{point.Row}";
        tile.transform.localPosition = point.GetPos();
        // Sprites are assigned only when EvenTileSprite is set; otherwise the tile keeps its
        // prefab sprite.
        if (EvenTileSprite != null)
        {
            tile.Renderer.sprite = point.IsEven() ? OddTileSprite : EvenTileSprite;
        }
        return tile;
    }

    BackgroundTile2D GetABgTile(Point point)
    {
        var tile = BoundaryTiles.Find(x => !x.gameObject.activeSelf);
        if (tile != null)
        {
            tile.gameObject.SetActive(true);
        }
        else
        {
            tile = Instantiate(BoundaryTilePrefab);
            // Activated explicitly so that a prefab saved inactive still shows and is not found as
            // free by the next lookup in the same build.
            tile.gameObject.SetActive(true);
            BoundaryTiles.Add(tile);
            tile.transform.SetParent(BoundaryTileParent);
        }
        tile.name = $"Tile {point.Col}/{point.Row}";
        tile.transform.localPosition = point.GetPos();
        return tile;
    }

    /// <summary>
    /// Corner (x, y) touches cells x-1..x and y-1..y, and cells outside the map count as empty.
    /// Bits are 1 left-bottom, 2 right-bottom, 4 right-top, 8 left-top. Example for a 1x1 map with
    /// its cell filled: corner (0,0) sees only the right-top cell and gets 4, (1,0) gets 8, (0,1)
    /// gets 2, and (1,1) gets 1.
    /// </summary>
    public static int[,] GetMaskMap(bool[,] fillMap)
    {
        int colMatrix = fillMap.GetLength(0);
        int rowMatrix = fillMap.GetLength(1);


        int[,] map = new int[colMatrix + 1, rowMatrix + 1];

        for (int x = 0; x < colMatrix + 1; x++)
        {
            for (int y = 0; y < rowMatrix + 1; y++)
            {
                bool leftTop = x > 0 && y < rowMatrix && fillMap[x - 1, y];
                bool rightTop = x < colMatrix && y < rowMatrix && fillMap[x, y];
                bool leftBot = x > 0 && y > 0 && fillMap[x - 1, y - 1];
                bool rightBot = x < colMatrix && y > 0 && fillMap[x, y - 1];
                map[x, y] = Convert.ToInt32(leftBot) << 0 | Convert.ToInt32(rightBot) << 1
                    | Convert.ToInt32(rightTop) << 2 | Convert.ToInt32(leftTop) << 3;
            }
        }
        return map;
    }

    public void Test()
    {
        // Fully filled 10x10 board, where every interior corner gets mask 15 and the border
        // corners get partial masks.
        var arr = new bool[10, 10];
        arr.Populate(true);
        InitBoard(arr, Vector2.one);
    }

    public void Test2()
    {
        // A 2x2 block in the middle of an empty 10x10 board. Corner (5,5) touches all four filled
        // cells and gets 15, and the corners around it get partial masks.
        var arr = new bool[10, 10];
        arr[4, 4] = true;
        arr[4, 5] = true;
        arr[5, 4] = true;
        arr[5, 5] = true;
        InitBoard(arr, Vector2.one);
    }

    public void Test8x8()
    {
        var arr = new bool[8, 8];
        arr.Populate(true);
        InitBoard(arr, Vector2.one);
    }

    /// <summary>
    /// Deactivates tiles instead of destroying them so the next InitBoard can reuse them. Destroyed
    /// entries compare equal to null in Unity and are skipped.
    /// </summary>
    public void Clear()
    {
        BoundaryTiles.ForEach(x =>
        {
            if (x != null)
            {
                x.gameObject.SetActive(false);
            }
        });
        Tiles.ForEach(x =>
        {
            if (x != null)
            {
                x.gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Destroys only the boundary tiles and empties that pool, leaving cell tiles in place.
    /// DestroyImmediate removes them at once and also works in edit mode.
    /// </summary>
    public void Delete()
    {
        BoundaryTiles.ForEach(x =>
        {
            if (x != null)
            {
                DestroyImmediate(x.gameObject);
            }
        });
        BoundaryTiles.Clear();
    }

    public void Load()
    {
        // Rebuilds the boundary pool from the children already in the scene, so tiles saved with
        // the scene get reused rather than duplicated. Without boundary tiles there is no parent.
        if (InitBoundaryTile)
        {
            BoundaryTiles = BoundaryTileParent.GetComponentsInChildren<BackgroundTile2D>().ToList();
            BoundaryTiles.ForEach(x =>
            {
                x.gameObject.SetActive(false);
            });
        }
        // Clear then deactivates the cell tiles as well, so both pools start out free.
        Clear();
    }


}
