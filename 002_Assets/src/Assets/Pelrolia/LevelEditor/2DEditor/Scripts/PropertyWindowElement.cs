/*
 * Base for property panel entries. While activated, it follows the 2D editor's selection events
 * and keeps the selected tile along with the tile data looked up by that tile's position, which
 * subclasses read through SelectedTile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class PropertyWindowElement : MonoBehaviour
{
    public List<TileType> activeForTypes;
    [SerializeField]
    private Text nameText;
    TileData select;

    protected PropertyWindowElement ()
    {
        
    }

    protected TileData SelectedTile {
        get {
            return select;
        }
    }

    protected Tile selectTile;

    /// <summary>
    /// Pair each call with OnDeactivate; two calls without one subscribe the handler twice.
    /// </summary>
    public virtual void OnActivate ()
    {
        Level2DEditorController.Instance.onChangeSelectionEvent += OnSelectionChange;
    }

    /// <summary>
    /// Re-runs the selection handler with the stored tile so the shown values refresh after the
    /// data changes.
    /// </summary>
    protected virtual void OnDataChange (LevelEditorController.LevelEditorData obj)
    {
        OnSelectionChange(selectTile);
        
    }
    public virtual void OnDeactivate ()
    {
        Level2DEditorController.Instance.onChangeSelectionEvent -= OnSelectionChange;
    }
    protected virtual void Awake ()
    {
        if (nameText != null) {
            nameText.text = this.gameObject.name;
        }
    }
    public virtual void OnSelectionChange (Tile tile)
    {
        selectTile = tile;
        // Cleared first so that a null tile leaves SelectedTile null.
        select = null;
        if (tile!=null) {

            select = LevelEditorController.Instance.GetTileDataWithPosition(tile.data.position);
            tile.UpdateEditorIndicator();
            
        }
    }
}
