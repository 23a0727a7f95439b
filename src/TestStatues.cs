/*
 * Samples which fighter unlock group a test loot table hands out, counting each group over
 * numberOfIterations draws. The predicate passed to RandomItem limits the draw to groups unlocked
 * at testHqLevel. It parses each entry's ID into an UnlockGroup and accepts the entry only if
 * fighterTypeUnlockTable lists that group. The drawn item's ID is parsed the same way to pick the
 * counter to raise. The counter fields are reset first, then turned into percentages at the end.
 */
using UnityEngine;

public partial class TestStatues : MonoBehaviour
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void RunTest()
	{
		StaticLootTable _testTable;
		// The unlocked list is rebuilt on every predicate call. Enum.Parse throws if an ID names
		// no UnlockGroup member.
		System.Predicate<GenericLootInfo> _predicate = (GenericLootInfo _lootInfo) => {
			var unlocked = fighterTypeUnlockTable.GetUnlocksGroups(testHqLevel, true);
			var check = (FighterTypeUnlockSO.UnlockGroup)System.Enum.Parse(typeof(FighterTypeUnlockSO.UnlockGroup), _lootInfo.ID);
			return unlocked.Contains(check);
		};

		// Resources.Load returns null when nothing is found at this path.
		_testTable = Resources.Load<StaticLootTable>("LootTables/InitialTable/FighterClassTableTestScene");

		// initialize counters
		ss_male = 0;
		ss_female = 0;
		dual_female = 0;
		spear_male = 0;
		th_dumb = 0;
		th_male = 0;
		th_female = 0;

		for (int i = 0; i < numberOfIterations; i++)
		{
			RandomItemOptions _options = new RandomItemOptions (Rarity.NONE, string.Empty, false);
			StaticLootItem _staticItem = _testTable.RandomItem (_options, -1f, _predicate);

			selectedFigtherGroup = (FighterTypeUnlockSO.UnlockGroup)System.Enum.Parse (typeof(FighterTypeUnlockSO.UnlockGroup), _staticItem.ID);
			// selectedFighterType is looked up from the drawn group and stored on the field each
			// iteration.
			selectedFighterType = fighterTypeUnlockTable.SearchUnlockGroup (selectedFigtherGroup).fighterType;

			// A group with no case here is still drawn, but it is not counted.
			switch (selectedFigtherGroup)
			{
			case FighterTypeUnlockSO.UnlockGroup.SS_MALE:
				ss_male++;
				break;
			case FighterTypeUnlockSO.UnlockGroup.SS_FEMALE:
				ss_female++;
				break;
			case FighterTypeUnlockSO.UnlockGroup.DW_FEMALE:
				dual_female++;
				break;
			case FighterTypeUnlockSO.UnlockGroup.SP_MALE:
				spear_male++;
				break;
			case FighterTypeUnlockSO.UnlockGroup.TH_DUMB:
				th_dumb++;
				break;
			case FighterTypeUnlockSO.UnlockGroup.TH_MALE:
				th_male++;
				break;
			case FighterTypeUnlockSO.UnlockGroup.TH_FEMALE:
				th_female++;
				break;
			}
		}

		// percentages
		float ratioss_male = 0f;
		float ratioss_female = 0f;
		float ratiodual_female = 0f;
		float ratiospear_male = 0f;
		float ratioth_dumb = 0f;
		float ratioth_male = 0f;
		float ratioth_female = 0f;

		ratioss_male = ss_male / numberOfIterations * 100f;
		ratioss_female = ss_female / numberOfIterations * 100f;
		ratiodual_female = dual_female / numberOfIterations * 100f;
		ratiospear_male = spear_male / numberOfIterations * 100f;
		ratioth_dumb = th_dumb / numberOfIterations * 100f;
		ratioth_male = th_male / numberOfIterations * 100f;
		ratioth_female = th_female / numberOfIterations * 100f;
	}
}
