/*
 * Runs an in-game debug panel that lists a fixed number of test users with selection toggles and
 * applies server actions to the selected ones in turn. Each action button passes a per-user step
 * to StartIterator, which walks the selected users in index order. Each step first logs in as that
 * user with a device name built from the index, then sends a clan, fame, power or arena request
 * and waits for its callback. The steps share testUsers, selectedCount, loginSucceeded, isBusy and
 * progress. isBusy greys out the panel while a batch runs.
 */
using GameSparks.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0219, 0618

[ExecuteInEditMode]
public partial class TestUsers : DraggableGUI
{
	public partial class TestUserData
	{
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				isSelected = value;
			}
		}
		public bool HasRequestedClanID
		{
			get
			{
				return hasRequestedClanID;
			}
			set
			{
				hasRequestedClanID = value;
			}
		}
		/// <summary>
		/// True only for a non-null, non-empty cached clan ID. LeaveClan also checks
		/// HasRequestedClanID before it trusts this cache.
		/// </summary>
		public bool HasClan
		{
			get
			{
				return !string.IsNullOrEmpty(clanID);
			}
		}
	}


	#region Monobehaviour Callbacks

	protected override void Init()
	{
		base.Init();

		#region Verify Test User Data

		// Rebuilding replaces every entry, so all selection and cached clan state is lost whenever
		// numberOfTestUsers changes.
		if (testUsers == null || testUsers.Length != numberOfTestUsers)
		{
			RebuildTestUserData();
		}

		#endregion
	}

	protected override void DrawContent()
	{
		// The right panel is 20% of the screen width and is recomputed every frame, so resizing
		// takes effect at once. Buttons are half that wide and buttonHeight times the panel width
		// tall.
		rightPanelWidth = Screen.width * 0.2f;

		buttonLayout = new GUILayoutOption[] { GUILayout.Width(rightPanelWidth * 0.5f), GUILayout.Height(rightPanelWidth * buttonHeight) };
		GUILayout.BeginHorizontal();
		// Blocks the user toggles while a batch runs. The action buttons below also need at least
		// one selected user.
		GUI.enabled = !isBusy;

		scrollPos = GUILayout.BeginScrollView(scrollPos);
		selectAll = DrawToggle(selectAll, "ALL", 0.0f, 0, SelectAll, true);
		for (int i = 0; i < numberOfTestUsers; i++)
		{
			DrawTestUser(i);
		}

		GUILayout.EndScrollView();
		GUILayout.BeginVertical();


		GUI.enabled = (selectedCount > 0 && !isBusy);
		GUILayout.BeginHorizontal();

		if (GUILayout.Button("Login", buttonLayout))
		{
			StartIterator(Login);
		}

		if (GUILayout.Button("Get Clan", buttonLayout))
		{
			StartIterator(GetClanID);
		}

		GUILayout.EndHorizontal();
		GUILayout.Space(rowPadding);


		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Join", buttonLayout))
		{
			StartIterator(JoinClan1);
		}

		if (GUILayout.Button("Leave", buttonLayout))
		{
			StartIterator(LeaveClan1);
		}

		GUILayout.EndHorizontal();


		// clanID1 is passed by ref so text typed into this field is written back, and JoinClan1
		// and LeaveClan1 then use it.
		DrawClanDetails(clan1, ref clanID1);
		GUILayout.Space(rowPadding);


		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Join", buttonLayout))
		{
			StartIterator(JoinClan2);
		}

		if (GUILayout.Button("Leave", buttonLayout))
		{
			StartIterator(LeaveClan2);
		}

		GUILayout.EndHorizontal();

		DrawClanDetails(clan2, ref clanID2);
		GUILayout.Space(rowPadding);


		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Set Fame", buttonLayout))
		{
			StartIterator(SetFame);
		}

		DrawInputField(ref fameToSetStr, buttonLayout);
		GUILayout.EndHorizontal();


		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Set Power", buttonLayout))
		{
			StartIterator(SetPower);
		}

		DrawInputField(ref powerToSetStr, buttonLayout);
		GUILayout.EndHorizontal();


		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Attack", buttonLayout))
		{
			StartIterator(PostArenaAttack);
		}

		// The arena index and points fields are a quarter of the panel width each, so together
		// they match one button width.
		DrawInputField(ref arenaIndexStr, new GUILayoutOption[] { GUILayout.Width(rightPanelWidth * 0.25f), GUILayout.Height(rightPanelWidth * buttonHeight) });
		DrawInputField(ref pointsToPostStr, new GUILayoutOption[] { GUILayout.Width(rightPanelWidth * 0.25f), GUILayout.Height(rightPanelWidth * buttonHeight) });

		GUILayout.EndHorizontal();
		DrawProgressBar();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();


		base.DrawContent();
	}

	#endregion


	#region Private Methods

	private void DrawTestUser(int i)
	{
		// Labels are 1-based, so index 0 shows "Test 1". This matches the device name "TestUser1"
		// that Login builds for the same index.
		int id = i + 1;
		string userName = null;

		GUILayout.BeginHorizontal();

		TestUserData current = null;

        userName = string.Format("Test {0}", id);

        if (testUsers != null && i < testUsers.Length)
		{
			current = testUsers[i];
		}

		if (current != null)
		{
			current.IsSelected = DrawToggle(current.IsSelected, userName + current.teamSymbol, 0.1f, i, CheckSelection, false);
		}
		else
		{
			// With no data for this index the toggle is drawn as off and its result is discarded.
			DrawToggle(false, userName, 0.075f, i, CheckSelection, false);
		}


		GUILayout.EndHorizontal();
	}

	private void DrawClanDetails(Clan clan, ref string clanID)
	{
		Color prevColor;
        int prevFontSize;
        string teamName;

		// The ID field is drawn even before any clan is fetched, so an ID can be typed in first.
		DrawInputField(ref clanID, new GUILayoutOption[] { GUILayout.Width(rightPanelWidth) });

		if (clan != null)
		{
			prevColor = GUI.color;
			GUI.color = Color.gray;
			prevFontSize = GUI.skin.label.fontSize;
			GUI.skin.label.fontSize = Mathf.RoundToInt(prevFontSize * 0.75f);

            teamName = clan.teamName;

			//Truncate long names
			int MAX_ALLOWED_LENGTH = 18;
			if (teamName.Length > MAX_ALLOWED_LENGTH)
            {
				teamName = teamName.Substring(0, MAX_ALLOWED_LENGTH);
            }
				
			// Shows the name, member count and a fixed 50. A 25-character name keeps its first 18
			// characters, giving e.g. "ABCDEFGHIJKLMNOPQR 12/50".
			GUILayout.Label(String.Format("{0} {1}/{2}", teamName, clan.members.Count, 50), GUILayout.Width(Screen.width * 0.2f));

			// GUI.color and the shared skin's label size are global, so later widgets would stay
			// grey and small unless they are restored here.
			GUI.skin.label.fontSize = prevFontSize;
			GUI.color = prevColor;
		}
	}

	private void DrawInputField(ref string str, GUILayoutOption[] options)
	{
		bool prevEnabled;

		prevEnabled = GUI.enabled;
		// Forces the field to stay editable even while busy or with nothing selected. The caller's
		// enabled state is restored afterwards.
		GUI.enabled = true;
		str = GUILayout.TextField(str, options);
		GUI.enabled = prevEnabled;
	}

	private void DrawProgressBar()
	{
		Color prevColor;


		// The bar only appears for batches of two or more users while they run.
		if (!isBusy || selectedCount <= 1)
		{
			return;
		}

		prevColor = GUI.color;
		GUI.color = Color.black;
		GUILayout.Button(string.Empty, GUILayout.Width(rightPanelWidth), GUILayout.Height(rightPanelWidth * 0.035f));

		GUI.color = Color.cyan;

		// The negative space pulls the cyan bar up over the black track. Its width is the panel
		// width times progress, so 0.5 fills half.
		GUILayout.Space(-rightPanelWidth * 0.0475f);
		GUILayout.Button(string.Empty, GUILayout.Width(rightPanelWidth * progress), GUILayout.Height(rightPanelWidth * 0.035f));
		GUI.color = prevColor;
	}

    #endregion


    #region Project Stuffs


    private IEnumerator Login(int i)
    {
        // The callback clears waiting, and the loop below polls it once per frame.
        bool waiting = true;
        bool isNew = false;
        bool success = false;


        string deviceName = string.Format("TestUser{0}", i + 1);

        GFFOnlineManager.Instance.AuthenticateWithDevice( (_loginResult, _userSwitched, _newUser, _userId, _forceDataCheck, _maintenance, _banned) =>
        {
            waiting = false;

            if (_loginResult)
            {
                success = true;
                isNew = _newUser;
            }
        },
        deviceName
        );

        while (waiting)
        {
            yield return null;
        }

        // Stored in a field because callers yield Login and read the result afterwards. Each login
        // overwrites it.
        loginSucceeded = success;

        if (!success)
        {
            yield break;
        }

        // A first-time account gets a UserInfo whose username is its device name, and the save is
        // then uploaded.
        if (isNew)
        {
            UserInfo info = new UserInfo();
            info.deviceName = deviceName;
            info.customUsername = deviceName;

            info.OnLoad();

            GameFSM.userSaveGame.SetUserInfo(info);
            SaveGameManager.Instance.SaveGameAndUpload("Maintenance", null);
        }

        // Waits for any save or upload to finish before the caller's request runs under this
        // login.
        while (SaveGameManager.Instance.IsSaving || SaveGameManager.Instance.IsUploading)
        {
            yield return null;
        }
    }


	private IEnumerator GetClanID(int i)
	{
		bool waiting;

		// Yielding the nested iterator runs Login to completion before the clan request is sent.
		yield return Login(i);

		if (!loginSucceeded)
		{
			yield break;
		}

		waiting = true;


		// Only a successful reply changes state. A failed request leaves HasRequestedClanID and
		// the cached clan untouched.
		GFFOnlineManager.Instance.GetMyClan((Clan clan, bool success) =>
		{
            waiting = false;
            if (success)
			{
                if (clan != null)
                {
                    testUsers[i].clanID = clan.teamId;


                    // Tags the user by which typed ID the clan matches. The clan object is kept so
                    // DrawClanDetails can show its name and size.
                    if (clan.teamId == clanID1)
                    {
                        clan1 = clan;
                        testUsers[i].teamSymbol = " (1)";
                    }
                    else if (clan.teamId == clanID2)
                    {
                        clan2 = clan;
                        testUsers[i].teamSymbol = " (2)";
                    }
                    else
                    {
                        testUsers[i].teamSymbol = " (?)";
                    }
                }
				else
				{
                    testUsers[i].clanID = null;

                    testUsers[i].teamSymbol = string.Empty;
                }

                testUsers[i].HasRequestedClanID = true;
			}
		});

		while (waiting == true)
		{
			yield return null;
		}
	}
	
	private IEnumerator JoinClan1(int i) 
	{
		yield return Login(i);
		if (!loginSucceeded)
		{
			yield break;
		}
		yield return JoinClan(clanID1, i);
	}

	private IEnumerator JoinClan2(int i) 
	{
		yield return Login(i);
		if (!loginSucceeded)
		{
			yield break;
		}
		yield return JoinClan(clanID2, i);
	}

	/// <summary>
	/// JoinClan1 and JoinClan2 differ only in which typed ID they pass here.
	/// </summary>
	private IEnumerator JoinClan(string clanID, int i) 
	{
		bool waiting;

		waiting = true;


		GFFOnlineManager.Instance.JoinClan(clanID, (success, errors) =>
		{
			waiting = false;

			if (success)
			{
				testUsers[i].clanID = clanID;
				testUsers[i].HasRequestedClanID = true;

				if (clanID == clanID1)
				{
					testUsers[i].teamSymbol = " (1)";
				}
				else if (clanID == clanID2)
				{
					testUsers[i].teamSymbol = " (2)";
				}
				else
				{
					testUsers[i].teamSymbol = " (?)";
				}
			}
		});

		while (waiting)
		{
			yield return null;
		}

		// The refresh runs for the user whose array index equals selectedCount - 1. For example,
		// with users 0 to 3 selected the count is 4, and the refresh runs after user 3.
		if (i == selectedCount - 1)
		{
			yield return RefreshClanDetails(clanID);
		}
	}



	private IEnumerator LeaveClan1(int i)
	{       
        yield return Login(i);
		if (!loginSucceeded)
		{
			yield break;
		}
		yield return LeaveClan(clanID1, i);
	}

	private IEnumerator LeaveClan2(int i)
	{
		yield return Login(i);
		if (!loginSucceeded)
		{
			yield break;
		}
		yield return LeaveClan(clanID2, i);
	}

	private IEnumerator LeaveClan(string clanID, int i)
	{		
		bool waiting;

		waiting = true;

	    // If this user's clan is already known, that clan is left instead of the typed ID. So
	    // LeaveClan1 and LeaveClan2 can leave the same clan.
	    if (testUsers[i].HasRequestedClanID && testUsers[i].HasClan)
	    {
	        clanID = testUsers[i].clanID;
	    }

		GFFOnlineManager.Instance.LeaveClan(clanID, (success) =>
		{
			waiting = false;
			
			if (success)
			{
			    testUsers[i].clanID = null;
			    // Stays true after a leave because membership is now known to be none.
			    testUsers[i].HasRequestedClanID = true;

	            testUsers[i].teamSymbol = string.Empty;
			}
		});

		while (waiting)
		{
			yield return null;
		}

		if (i == selectedCount - 1)
		{
			yield return RefreshClanDetails(clanID);
		}
	}

	/// <summary>
	/// Re-fetches the clan through the first user still cached in it. GetClanID logs in as that
	/// user and updates clan1 or clan2. A user who just left has a null ID and is not matched.
	/// </summary>
	private IEnumerator RefreshClanDetails(string clanID)
	{
		bool found;

		found = false;
		
		for (int j = 0; j < testUsers.Length; j++)
		{
			if (testUsers[j].clanID == clanID)
			{
				found = true;

				yield return GetClanID(j);

				break;
			}			
		}

		if (!found)
		{
			yield return null;
		}
	}



	private IEnumerator SetFame(int i)
	{
		yield return Login(i);

		if (!loginSucceeded)
		{
			yield break;
		}

		int tempFame = 0;

		// Non-numeric input skips the request. The request is not awaited, so the step ends right
		// after sending it.
		if (int.TryParse(fameToSetStr, out tempFame))
		{
			GFFOnlineManager.Instance.DebugSetFameAndPower(tempFame, -1, (_success) => { });
		}
    }

	private IEnumerator SetPower(int i) 
	{
		yield return Login(i);

		if (!loginSucceeded)
		{
			yield break;
		}

		int tempPower = 0;

		if (int.TryParse(powerToSetStr, out tempPower))
		{
			GFFOnlineManager.Instance.DebugSetFameAndPower(-1, tempPower, (_success) => { });
		}
    }

	private IEnumerator PostArenaAttack(int i)
	{
		yield return Login(i);

		if (!loginSucceeded)
		{
			yield break;
		}

		int tempPoints = 0;
		int newArenaIndex = 0;

		// "#" is stripped, so "#3" and "3" both parse as arena 3. The user's cached clanID is sent
		// as it stands.
		if (int.TryParse(pointsToPostStr, out tempPoints) && int.TryParse(arenaIndexStr.Replace("#", string.Empty), out newArenaIndex))
		{
			bool waiting = true;

			GFFOnlineManager.Instance.ClanWarsPostAttackResult(testUsers[i].clanID, tempPoints, newArenaIndex, (score, nextAttack, wasClamped, success) =>
			{
				waiting = false;
			});

			while (waiting)
			{
				yield return null;
			}
		}
    }

	#endregion
	
	/// <summary>
	/// Sets every user and the count to all or none. It returns the state so the ALL toggle keeps
	/// it.
	/// </summary>
	private bool SelectAll(int index, bool state)
	{
		for (int i = 0; i < numberOfTestUsers; i++)
		{
			testUsers[i].IsSelected = state;
		}

		selectedCount = state == true ? numberOfTestUsers : 0;

		return state;
	}

	private void RebuildTestUserData()
	{
		testUsers = new TestUserData[numberOfTestUsers];

		for (int i = 0; i < numberOfTestUsers; i++)
		{
			testUsers[i] = new TestUserData();
		}
	}

	private bool CheckSelection(int index, bool state)
	{
		// Left Shift after an earlier click selects the inclusive range and forces this toggle on.
		// Left Command clears the range. Either way the clicked index becomes the new anchor.
		if (Input.GetKey(KeyCode.LeftShift))
		{
			if (lastIndex >= 0)
			{
				GroupSelect(lastIndex, index, true);
				lastIndex = -1;
				state = true;
			}
		}
		else if (Input.GetKey(KeyCode.LeftCommand))
		{
			if (lastIndex >= 0)
			{
				GroupSelect(lastIndex, index, false);
				lastIndex = -1;
				state = false;
			}
		}

		lastIndex = index;
		selectedCount = 0;

		// The clicked entry's IsSelected is not yet updated, so the state argument counts it
		// instead. For example, with 0 and 2 selected, turning 1 on gives 3.
		for (int i = 0; i < testUsers.Length; i++)
		{
			if (i != index)
			{
				if (testUsers[i] != null)
				{
					if (testUsers[i].IsSelected)
					{
						selectedCount++;
					}
				}
			}
			else if (state)
			{
				selectedCount++;
			}
		}

		// Only the all and none extremes change selectAll. A partial selection leaves it as it
		// was.
		if (selectedCount == numberOfTestUsers)
		{
			selectAll = true;
		}
		else if (selectedCount == 0)
		{
			selectAll = false;
		}

		return state;
	}

	private void GroupSelect(int index1, int index2, bool state = true)
	{
		int temp;


		// Swapping makes the order of the clicks irrelevant, so 5 then 2 covers 2 through 5.
		if (index1 > index2)
		{
			temp = index2;
			index2 = index1;
			index1 = temp;
		}

		for (int i = index1; i < index2 + 1; i++)
		{
			if (i > 0 && i < testUsers.Length)
			{
				if (testUsers[i] != null)
				{
					testUsers[i].IsSelected = state;
				}
			}
		}
	}

	/// <summary>
	/// Login writes this, and every step reads it after yielding Login.
	/// </summary>
	private bool loginSucceeded;

	private delegate IEnumerator StepMethod(int i);

	private void StartIterator(StepMethod stepMethod)
	{
		// Stopping the running batch first means only one batch runs at a time.
		if (coroutine != null)
		{
			base.StopCoroutine(coroutine);
		}

		coroutine = Iterator(stepMethod);
		base.StartCoroutine(coroutine);
	}

	private IEnumerator Iterator(StepMethod stepMethod)
	{
		int i;
		int current;

		isBusy = true;
		progress = 0.0f;
		current = 0;
		
		// Users are handled one at a time. IsSelected is read live, and progress is completed
		// users divided by selectedCount, so 2 of 4 gives 0.5.
		for (i = 0; i < testUsers.Length; i++)
		{
			if (testUsers[i].IsSelected)
			{
				yield return stepMethod(i);


				current++;
				progress = current * 1.0f / selectedCount;
			}
		}

		FinishIterator();
	}

	private void FinishIterator()
	{
		if (selectedCount > 1)
		{
			// For multi-user batches isBusy is cleared 0.35 s later, so the full bar stays briefly
			// visible. Invoke looks up the method by its name string, so renaming DelayedFinish
			// breaks this silently.
			Invoke("DelayedFinish", 0.35f);
		}
		else
		{
			DelayedFinish();
		}
	}

	private void DelayedFinish()
	{
		isBusy = false;
	}
}
