/*
 * Property entry that shows the selected tile's type name, or the Empty type name when no tile
 * data is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class TypeProperty : PropertyWindowElement
{
    [SerializeField]
    private Text typeText;

    public TypeProperty () : base()
    {
        
    }

    protected override void Awake ()
    {
        base.Awake();
    }

    public override void OnSelectionChange (Tile tile)
    {
        base.OnSelectionChange (tile);
        if (SelectedTile != null) {
            typeText.text = SelectedTile.type.ToString ();
        } else {
            typeText.text = TileType.Empty.ToString();
        }
    }
        
}
