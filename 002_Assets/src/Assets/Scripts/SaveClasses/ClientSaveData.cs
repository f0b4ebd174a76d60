/*
 * Client save data that extends GameSaveData with an EquipTime record created on first read;
 * CreateEmpty hides the base version to return this subtype.
 */
using FullSerializer;

[fsObject("1")]
public class ClientSaveData : GameSaveData
{

    public EquipTime equipTimeSave;

    public EquipTime EquipTimeSave
    {
        get
        {
            if (equipTimeSave == null)
            {
                equipTimeSave = new EquipTime();
            }

            return equipTimeSave;
        }
    }

    public static new ClientSaveData CreateEmpty()
    {
        return new ClientSaveData();
    }
}
