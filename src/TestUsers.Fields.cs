/*
 * Extends DraggableGUI. Holds an array of test user records with clan id, symbol and selection
 * state, and ten users by default. It also keeps layout sizes, a busy flag with progress and a
 * coroutine, two clans with their ids, and string fields for fame, power, points and arena index.
 */
using System.Collections;
using UnityEngine;

public partial class TestUsers : DraggableGUI
{
	public partial class TestUserData
	{
		public string clanID;
		public string teamSymbol;

		bool isSelected;
		bool hasRequestedClanID;
	}

	public int numberOfTestUsers = 10;
	// Row spacing and button height, relative to the right panel's width.
	public float rowPadding = 2f;
	public float buttonHeight = 0.1f;

	TestUserData[] testUsers;
	int selectedCount;
	/// <summary>
	/// Starts at -1, which is no valid array index.
	/// </summary>
	int lastIndex = -1;
	bool selectAll;
	Vector2 scrollPos;
	float rightPanelWidth;
	GUILayoutOption[] buttonLayout;

	bool isBusy;
	float progress;
	IEnumerator coroutine;

	Clan clan1;
	Clan clan2;
	string clanID1;
	string clanID2;
	string fameToSetStr;
	string powerToSetStr;
	string pointsToPostStr;
	string arenaIndexStr;
}
