/*
 * Converts a three-dimensional tile matrix to and from a flat list plus its three sizes, so the
 * FullSerializer-marked object can be stored. Flatten writes tiles with the first index varying
 * fastest, then the second, then the layer, and Inflate reads them back using the matching offset.
 */
using System.Collections.Generic;
using UnityEngine;
using FullSerializer;

[fsObject]
public class FlattenedLevelData
{
    public int maxIndex;
    public int maxHeight;
    public int maxLayer;
    public List<TileData> tiles;


    public static FlattenedLevelData Flatten(ref SparseMatrixTileData tiles)
    {
        if (tiles == null)
        {
            // Null input yields zero sizes and a null list; inflating that returns an empty matrix
            // because no loop body runs.
            return new FlattenedLevelData();
        }
        FlattenedLevelData data = new FlattenedLevelData();
        data.tiles = new List<TileData>(tiles.Length);
        data.maxIndex = tiles.GetLength(0);
        data.maxHeight = tiles.GetLength(1);
        data.maxLayer = tiles.GetLength(2);

        for (int k = 0; k < data.maxLayer; k++)
        {
            for (int j = 0; j < data.maxHeight; j++)
            {
                for (int i = 0; i < data.maxIndex; i++)
                {
                    data.tiles.Add(tiles[i, j, k]);
                }
            }
        }
        return data;
    }

    public static SparseMatrixTileData Inflate (FlattenedLevelData flattenedLevelData)
    {
        SparseMatrixTileData data = new SparseMatrixTileData();
        for (int z = 0; z < flattenedLevelData.maxLayer; z++)
        {
            for (int j = 0; j < flattenedLevelData.maxHeight; j++)
            {
                for (int i = 0; i < flattenedLevelData.maxIndex; i++)
                {
                    // The offset is i + maxIndex*j + maxIndex*maxHeight*z, so with sizes 4 by 3
                    // the tile (1,2,1) is item 1+8+12=21.
                    data[i,j,z]= flattenedLevelData.tiles[i + flattenedLevelData.maxIndex * j + (flattenedLevelData.maxIndex * flattenedLevelData.maxHeight) * z];
                }
            }
        }
        return data;
    }
}
