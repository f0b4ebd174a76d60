/*
 * Stores the tiles of a 3D grid sparsely. Each TileData sits in a dictionary under one int key
 * folded from its index, height and layer, and any cell that is not stored reads back as a new
 * Empty tile at that position. Per-dimension bounds are kept alongside, where length is the
 * highest coordinate plus one and start is the lowest. Inserts widen the bounds in place, while
 * removal paths rebuild them by rescanning every tile. Only the dictionary is serialized, so the
 * bounds must be rebuilt with RecalculateBoundsOnDelete after the data is restored.
 */
using System;
using System.Collections;
using FullSerializer;
using UnityEngine;


    /// <summary>
    /// Implements matrix with triple index using hashtable. 
    /// </summary>
	[fsObject]
    public class SparseMatrixTileData : System.Collections.IEnumerable
	{
		// Default value when not present in Matrix
		static TileData defaultData = new TileData(0,0,0,TileType.Empty);

        /// <summary>
        /// Keys come from the fold used by the indexer, RemoveAt and IsEmpty. The bounds and Trim
        /// read each tile's own position instead, so a stored tile should carry the coordinates of
        /// its key.
        /// </summary>
        [fsProperty] private System.Collections.Generic.Dictionary<int, TileData> data;
        [fsIgnore] private int[] length;
        [fsIgnore] private int[] start;

        public SparseMatrixTileData ()
        {
            this.data = new System.Collections.Generic.Dictionary<int, TileData>();
            length = new int[3];
            // Starts begin at int.MaxValue so the first Min replaces them. An empty matrix keeps
            // these values and zero lengths.
            start = new int[3] { int.MaxValue, int.MaxValue, int.MaxValue }; 
        }

        public SparseMatrixTileData (SparseMatrixTileData other) : this()
        {
			// Each tile is copied through the TileData copy constructor while the keys are reused
			// as they are, and the bounds are then rebuilt in one pass.
			foreach(var pair in other.data)
			{
				var tileData = new TileData(pair.Value);
				this.data.Add(pair.Key, tileData);
			}
			RecalculateBoundsOnDelete();
        }

        public SparseMatrixTileData(Config.XSparseMatrixTileData xdata):this()
        {
            // Indexs[i] is paired with Data[i], so Data needs at least as many entries. A repeated
            // index makes Dictionary.Add throw.
            for(int i = 0; i < xdata.Indexs.Count; ++i)
            {
                this.data.Add((int)xdata.Indexs[i], new TileData(xdata.Data[i]));
            }
            RecalculateBoundsOnDelete();
        }

        [fsIgnore]
        public System.Collections.Generic.Dictionary<int, TileData> Data
        {
            // Returns the live dictionary, so edits made through it bypass the bounds until
            // RecalculateBoundsOnDelete runs.
            get { return data; }
        }

        public void RemoveAt(int index, int height, int layer, bool recalculate = true)
		{
            int key;
            //set key
            key = 911;
            // The key is ((911*4643 + index)*4643 + height)*4643 + layer in wrapping int
            // arithmetic, which is a base-4643 number plus a constant. With height and layer in
            // 0..4642, each triple gets its own digits, but (i, h+1, l-4643) gives the same key as
            // (i, h, l).
            key = key * 4643 + index;
            key = key * 4643 + height;
            key = key * 4643 + layer;
            data.Remove(key);
			// Passing false lets a caller remove many cells and rebuild the bounds once at the
			// end.
			if(recalculate)
				RecalculateBoundsOnDelete();
		}

        public void CleanUp()
        {
            System.Collections.Generic.List<int> removedKeys = new System.Collections.Generic.List<int>();
            // Keys are gathered first because removing from a Dictionary while enumerating it
            // throws.
            foreach(var pair in data)
            {
                if(pair.Value.type == TileType.Empty)
                    removedKeys.Add(pair.Key);
            }
            foreach(var key in removedKeys)
            {
                data.Remove(key);
            }
            RecalculateBoundsOnDelete();
        }

        /// <summary>
        /// Gets final length of the matrix. Calculated as multiplication of all dimensions.
        /// </summary>
        /// <value>lenght.</value>
        [fsIgnore]
        public int Length
        {
            // Each length counts from the origin rather than from start. Tiles at index 2 and 5
            // give length[0] = 6 while start[0] = 2, and an empty matrix gives 0.
            get { return length[0] * length[1] * length[2];}
        }

        /// <summary>
        /// Get length for the specified dimension of the matrix
        /// </summary>
        /// <returns>Length</returns>
        /// <param name="dimension">Dimension.</param>
        public int GetLength(int dimension)
        {
            // Valid dimensions are 0, 1 and 2. Any other value throws IndexOutOfRangeException.
            return length[dimension];
        }

		[fsIgnore]
		public TileData this[Position p]
		{
			get
			{
				return this[p.index, p.height, p.layer];
			}
			set
			{
				this[p.index, p.height, p.layer] = value;
			}
		}

        /// <summary>
        /// Indexer index, height, and layer. Getter return defaultValue if nothing found in hashtable for given key
        /// </summary>
        /// <value>Tile data</value>
        [fsIgnore]
        public TileData this[int index, int height, int layer]
        {
            get { 

                int key;
                //set key
                key = 911;
                key = key * 4643 + index;
                key = key * 4643 + height;
                key = key * 4643 + layer;
                //look for key
                if(this.data.ContainsKey(key))
                    return (TileData)this.data[key];
                else 
                    return ReturnDefault(index, height, layer); 
            }
            set 
            {
                int key;
                //set key
                key = 911;
                key = key * 4643 + index;
                key = key * 4643 + height;
                key = key * 4643 + layer;
                // A value that is both IsEmpty and of Empty type clears the cell instead of being
                // stored. A removal needs a full bounds rescan, while an insert only widens the
                // bounds.
                if(value.IsEmpty && value.type == TileType.Empty)
                {
                    data.Remove(key);
                    RecalculateBoundsOnDelete();
                    return;
                }
                //insert tile data
                data[key] = value;
                RecalculateBoundsWhenInsert(index, height, layer);
            }
        }

        void RecalculateBoundsWhenInsert(int index, int height, int layer)
        {
            length[0] = Mathf.Max(length[0], index + 1);
            length[1] = Mathf.Max(length[1], height + 1);
            length[2] = Mathf.Max(length[2], layer + 1);

            start[0] = Mathf.Min(start[0], index);
            start[1] = Mathf.Min(start[1], height);
            start[2] = Mathf.Min(start[2], layer);
        }

		public System.Collections.Generic.IEnumerator<TileData> GetEnumerator()
		{
			// Yields only the stored tiles, in dictionary order, and skips cells that read back as
			// the default.
			foreach(var pair in data)
			{
				yield return pair.Value;
			}
		}

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (var pair in data)
            {
                yield return pair.Value;
            }
        }

		/// <summary>
		/// A new tile is built on every miss and carries the requested position.
		/// </summary>
		protected TileData ReturnDefault(int index, int height, int layer)
		{
			return new TileData(index, height, layer, TileType.Empty);
		}

        /// <summary>
        /// Determines whether the specified index height layer is empty.
        /// </summary>
        /// <returns><c>true</c> if this instance is empty the specified index height layer; otherwise, <c>false</c>.</returns>
        /// <param name="index">Index.</param>
        /// <param name="height">Height.</param>
        /// <param name="layer">Layer.</param>
        public bool IsEmpty(int index, int height, int layer)
        {
            // Absent cells count as empty. A stored tile answers with its own IsEmpty flag rather
            // than its type.
            int key;
            //set key
            key = 911;
            key = key * 4643 + index;
            key = key * 4643 + height;
            key = key * 4643 + layer;
            //look for key
            if(this.data.ContainsKey(key))
                return data[key].IsEmpty; 
            else 
                return true;
        }

        public void Trim()
        {
            // Bounds cover only non-Empty tiles. The maxima start at 0, so they never go negative.
            int minX = int.MaxValue, minY = int.MaxValue, minZ = int.MaxValue;
            int maxX = 0, maxY = 0, maxZ = 0;

            foreach(var pair in data)
            {
                if(pair.Value.type != TileType.Empty)
                {
                    minX = Mathf.Min(minX, pair.Value.position.index);
                    minY = Mathf.Min(minY, pair.Value.position.height);
                    minZ = Mathf.Min(minZ, pair.Value.position.layer);

                    maxX = Mathf.Max(maxX, pair.Value.position.index);
                    maxY = Mathf.Max(maxY, pair.Value.position.height);
                    maxZ = Mathf.Max(maxZ, pair.Value.position.layer);
                }
            }

            // go through dictionary and remove all tiles outside max size
            {
                System.Collections.Generic.List<int> keys = new System.Collections.Generic.List<int>(data.Keys);
                for(int i = 0;i < keys.Count; ++i)
                {
                    Position pos = this.data[keys[i]].position;
                    // Keeps a one-cell margin in index and height but none in layer. Non-Empty
                    // tiles at index 3..7 keep stored tiles at index 2..8. If no non-Empty tile
                    // exists, minX stays int.MaxValue and maxX stays 0, so every stored tile fails
                    // the index test and is removed.
                    if(pos.index > maxX + 1 || pos.index < minX - 1 || pos.height > maxY + 1 || pos.height < minY - 1 || pos.layer > maxZ || pos.layer < minZ)
                        this.data.Remove(keys[i]);
                }

                RecalculateBoundsOnDelete();
            }
        }

		/// <summary>
		/// Rescans every tile, so each removal costs time linear in the tile count.
		/// </summary>
		public void RecalculateBoundsOnDelete()
		{
			length[0] = 0;
			length[1] = 0;
			length[2] = 0;
			start[0] = int.MaxValue;
			start[1] = int.MaxValue;
			start[2] = int.MaxValue;
			
			foreach(var pair in data)
			{
				var tile = pair.Value;
				
				length[0] = Mathf.Max(length[0], tile.position.index + 1);
				length[1] = Mathf.Max(length[1], tile.position.height + 1);
				length[2] = Mathf.Max(length[2], tile.position.layer + 1);
				
				start[0] = Mathf.Min(start[0], tile.position.index);
				start[1] = Mathf.Min(start[1], tile.position.height);
				start[2] = Mathf.Min(start[2], tile.position.layer);
			}
		}
		
		public Position GetLeftMost()
		{
			int index = start[0];
			// Probes heights 0..99999 in the lowest stored column at layer 0, building a default
			// tile on each miss. It returns the first non-Empty position, or a default Position if
			// none is found. On an empty matrix start[0] is int.MaxValue, so nothing is found.
			for(int height = 0; height < 100000; ++height)
			{
				var tileData = this[index, height, 0];
				if(tileData.type != TileType.Empty)
				{
					return tileData.position;
				}
			}
			return new Position();
		}
		
		public Position GetRightMost()
		{
			// Uses the highest stored column, length[0] - 1, which is -1 for an empty matrix.
			int index = length[0] - 1;
			for(int height = 0; height < 100000; ++height)
			{
				var tileData = this[index, height, 0];
				if (tileData.type != TileType.Empty)
				{
					return tileData.position;
				}
			}
			return new Position();
		}
    }
