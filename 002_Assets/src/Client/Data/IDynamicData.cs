namespace Utility.Export
{
    /// <summary>Something read from a packet of csv.byte: a table or a row of one.</summary>
    public interface IDynamicData
    {
        void Deserialize(IDynamicPacket packet);

        void CorrectString(Game.StringFileReader reader);
    }
}
