/*
 * For a given achievement, checks every CharacterId and adds a character to the saved owned
 * characters when its prefab entry lists an Achievement unlock equal to that achievement. Unlock
 * entries of other types are skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using ALLETOR.GuiManager;
using SmartLocalization;

public class Unlock : MonoBehaviour
{
	public static void UnlockCharactersByAchievement(AchievementId achi)
	{
		foreach (CharacterId ch in Enum.GetValues(typeof(CharacterId)))
		{
			List<PrefabDatabase.BallUnlokcedBy> list = PrefabDatabase.Instance.GetBallPrefabEntry (ch).unlockedBy;
			foreach (PrefabDatabase.BallUnlokcedBy ent in list) {
				if (ent.type == UnlockType.Achievement) {
					if (ent.achi == achi) {
						SaveManager.Instance.AddOwnedCharacter (ch);
					}
				}
			}
		}
	}
}
