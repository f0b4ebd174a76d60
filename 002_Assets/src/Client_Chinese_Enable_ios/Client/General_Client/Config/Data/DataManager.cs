/*
 * Loads the game's configuration tables at startup from a binary data file and a companion string
 * file. Init calls LoadCSV and only logs the outcome, catching and logging any exception. LoadCSV
 * reads the string file first, then checks the binary file's marker and version before reading a
 * length-prefixed block of table records. Each record names its source table; the matching
 * singleton manager deserializes the record and then corrects its strings from the shared string
 * reader, and unknown names are skipped. LoadData runs last, after every record is handled.
 */
using System;
using System.IO;
using Common;
using Utility.Export;
using Game;

namespace Client.Data
{
    /// <summary>
    /// Holds no table data of its own: every loaded table ends up in another singleton manager, so
    /// this class only drives the loading order.
    /// </summary>
    class DataManager : Singleton<DataManager>
    {
        const string m_DataFile = "Config/csv.byte";
        const string m_StringFile = "Config/csv.string";
        /// <summary>
        /// Format version the binary file must carry right after its marker; a file carrying any
        /// other value, for example 2, makes LoadCSV return false before any table is read.
        /// </summary>
        const uint version = 1;



        public DataManager() { }

        /// <summary>
        /// Entry point for loading; it never lets an exception reach the caller, so a failed load
        /// shows only in the log and callers get no return value to test.
        /// </summary>
        public void Init()
        {
            try
            {
                if (LoadCSV())
                {
                    Logger.Log("DataManager:Init Success!");
                }
                else
                {
                    Logger.Log("DataManager:Init Failed!");
                }
            }
            catch (Exception ex)
            {
                // ToString includes the exception type, message and stack trace, which is the only
                // record of where a load broke off.
                Logger.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns false if the string file can't be read or the marker or version doesn't match,
        /// and true once every table record is processed and LoadData also succeeds.
        /// </summary>
        bool LoadCSV()
        {
            string strFile1 = "config/csv.byte";
            string strFile2 = "config/csv.string";

            Stream fileStream1 = CustomFileReader.OpenFile(strFile1);
            // The string reader is filled before any table is read because every manager's
            // CorrectString call below takes this same reader.
            StringFileReader reader = new StringFileReader();
            if (!reader.ReadFile(strFile2))
            {
                Logger.LogError(string.Format(@"!reader.ReadFile(str2):{0}", strFile2));
                // Failing here returns before the binary data is parsed, so no manager receives
                // any table.
                return false;
            }
            Stream fileStream2 = CustomFileReader.OpenFile(strFile1);
            BinaryReader stream = new BinaryReader(fileStream2);
            // BinaryReader.ReadString reads a length-prefixed string, so the marker must equal
            // "csv ver" exactly; the version is then read as a four-byte little-endian unsigned
            // integer.
            if (stream.ReadString() != "csv ver")
            {
                stream.Close();
                fileStream1.Close();
                return false;
            }

            // version
            if (stream.ReadUInt32() != version)
            {
                stream.Close();
                fileStream1.Close();
                return false;
            }
            // The header is an Int32 byte count followed by that many bytes. Inside it come a
            // table count, then for each table an Int32 length and that many bytes. For example, a
            // count of 2 is followed by [40][40 bytes][25][25 bytes].
            IDynamicPacket header = DynamicPacket.Create(stream.ReadBytes(stream.ReadInt32()));
            // A count of zero leaves every manager untouched, yet the load is still reported as
            // successful.
            int countCSVSchema = header.ReadInt32();
            for (int i = 0; i < countCSVSchema; ++i)
            {
                int countTableBytes = header.ReadInt32();
                // Each table becomes its own packet, so a manager reads only from its slice while
                // the header moves on by the stated length to the next table's length.
                IDynamicPacket table = DynamicPacket.Create(header.ReadBytes(countTableBytes));

                // The first value in each table record is the name of its source file; a record
                // whose name reads as null is skipped.
                string nameTable = table.ReadString();
                if (nameTable == null)
                    continue;

                // Matching is exact and case-sensitive, so "currencySign.csv" must keep that
                // casing. A name not listed here matches no case, and its bytes are passed over
                // without effect.
                switch (nameTable)
                {
                    case "map.csv":
                        {
                            // Every case follows the same order: the manager first deserializes
                            // the table, then applies CorrectString with the shared string reader.
                            DataMapManager.Instance.Deserialize(table);
                            DataMapManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "character.csv":
                        {
                            DataCharacterManager.Instance.Deserialize(table);
                            DataCharacterManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "pvp_rank.csv":
                        {
                            DataPvp_rankManager.Instance.Deserialize(table);
                            DataPvp_rankManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "pvp_rank_score.csv":
                        {
                            DataPvp_rank_scoreManager.Instance.Deserialize(table);
                            DataPvp_rank_scoreManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "pvp_arena.csv":
                        {
                            DataPvp_arenaManager.Instance.Deserialize(table);
                            DataPvp_arenaManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "string.csv":
                        {
                            DataStringManager.Instance.Deserialize(table);
                            DataStringManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "shop.csv":
                        {
                            DataShopManager.Instance.Deserialize(table);
                            DataShopManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "box.csv":
                        {
                            DataBoxManager.Instance.Deserialize(table);
                            DataBoxManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "item.csv":
                        {
                            DataItemManager.Instance.Deserialize(table);
                            DataItemManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "error_message.csv":
                        {
                            DataError_messageManager.Instance.Deserialize(table);
                            DataError_messageManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "spell_effect.csv":
                        {
                            DataSpell_effectManager.Instance.Deserialize(table);
                            DataSpell_effectManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "tool.csv":
                        {
                            DataToolManager.Instance.Deserialize(table);
                            DataToolManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "effect.csv":
                        {
                            DataEffectManager.Instance.Deserialize(table);
                            DataEffectManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "spell.csv":
                        {
                            DataSpellManager.Instance.Deserialize(table);
                            DataSpellManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "mission.csv":
                        {
                            DataMissionManager.Instance.Deserialize(table);
                            DataMissionManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "equipment.csv":
                        {
                            DataEquipmentManager.Instance.Deserialize(table);
                            DataEquipmentManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "avatar.csv":
                        {
                            DataAvatarManager.Instance.Deserialize(table);
                            DataAvatarManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "achievement.csv":
                        {
                            DataAchievementManager.Instance.Deserialize(table);
                            DataAchievementManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "achievement_reward.csv":
                        {
                            DataAchievement_rewardManager.Instance.Deserialize(table);
                            DataAchievement_rewardManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "tutorial.csv":
                        {
                            DataTutorialManager.Instance.Deserialize(table);
                            DataTutorialManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "pve_result.csv":
                        {
                            DataPve_resultManager.Instance.Deserialize(table);
                            DataPve_resultManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "pve_revive.csv":
                        {
                            DataPve_reviveManager.Instance.Deserialize(table);
                            DataPve_reviveManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "pve_reviveprice.csv":
                        {
                            DataPve_revivepriceManager.Instance.Deserialize(table);
                            DataPve_revivepriceManager.Instance.CorrectString(reader);
                            break;
                        }
                    case "currencySign.csv":
                        {
                            DataCurrencySignManager.Instance.Deserialize(table);
                            DataCurrencySignManager.Instance.CorrectString(reader);
                            break;
                        }
                }
            }
            // The streams are closed only after the loop has handled the last table record.
            stream.Close();
            fileStream1.Close();
            // 数据链接
            if(!LoadData())
                return false;
            // Success requires both that every table record was read and that LoadData returned
            // true.
            return true;
        }

        /// <summary>
        /// Called only after all table records are processed and the streams closed, so any work
        /// placed here sees every manager already filled; returning false here makes LoadCSV, and
        /// so Init's log, report failure.
        /// </summary>
        bool LoadData()
        {

            return true;
        }

    }
}
