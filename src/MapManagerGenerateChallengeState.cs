/*
 * Places saved challenge matches on the map and, when the state is entered, generates new ones for
 * the single difficulty set in challengeDificulty. Init rebuilds map buttons from stored snapshots
 * and discards any snapshot that is too old, expired or no longer loadable. Enter decides how many
 * to create: normal challenges depend on elapsed server time and a quota, while hard and epic ones
 * depend on wins at the tier below. Each new challenge goes to a random free spawn point on the
 * unlocked paths, is saved to campaign progress and gets an animated button. The state then
 * returns to idle after a delay and saves the game on Exit.
 */
using System;
using DG.Tweening;
using static FSM;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static GameProgress;
using UnityEngine.UI;

[Serializable]
public partial class MapManagerGenerateChallengeState : FSMState
{
    /// <summary>
    /// Chooses the branch taken in Enter and is also the difficulty written into every snapshot
    /// built by CommonGenerateChallenge, whatever difficulty a caller passes elsewhere.
    /// </summary>
    public MatchDifficulties challengeDificulty;
    public AudioClip challengeAppearSound;
    /// <summary>
    /// Searched by mission level in CommonGenerateChallenge to find candidate matches and their
    /// resources folder name.
    /// </summary>
    public RandomMatchesCollection[] possibleMatchesCollection;

    /// <summary>
    /// Filled by CreateChallengeWorldMapButton; DestroyAllChallenges destroys these objects on the
    /// next Init before the list is replaced.
    /// </summary>
    public List < RandomMissionButton > ChallengesButtonsCreated { get; private set; }

    private CampaignProgress campaignProgress;
    
    //UI
    private static readonly float MOVE_CAMERA_TIME_TO_NEW_CHALLENGE = 0.8f;

    //FSM FUNCTIONS

    public override void Init()
    {
        base.Init();
        // Runs before the list is recreated below, so buttons from an earlier Init are destroyed;
        // on the first Init the list is null and nothing happens.
        DestroyAllChallenges();
        myOwner = owner as MapManager;
        ParticleSystemManager.Instance.CacheParticleSystem(challengeAppearParticles);
        campaignProgress = GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID);
        ChallengesButtonsCreated = new List < RandomMissionButton >();

        // Needs myOwner and campaignProgress, so it must stay after the assignments above.
        PlaceExistingChallenges(challengeDificulty);
    }

    public override void Enter(Hashtable _parameters)
    {
        base.Enter(_parameters);

        // Stays 0 for any difficulty outside the switch, which sends the state straight back to
        // idle.
        var challengesToGenerate = 0;

        switch(challengeDificulty)
        {
            case MatchDifficulties.NORMAL:
                challengesToGenerate = CheckCreationConditionsForNormalChallenges();
                if(challengesToGenerate > 0)
                {
                    GenerateNormalChallenge(challengesToGenerate);
                }
                break;

            case MatchDifficulties.HARD:
                challengesToGenerate = 
                    CheckCreationConditionsForHardAndEpicChallenges(MatchDifficulties.HARD, true);
                if(challengesToGenerate > 0)
                {
                    // Hard challenges reset the bar tracking normal combats, and epic ones reset
                    // the bar tracking hard combats.
                    GenerateHardOrEpicChallenge(MatchDifficulties.HARD, MapHud.Instance.progressOfNormalCombats, true);
                }
                break;

            case MatchDifficulties.EPIC:
                challengesToGenerate = CheckCreationConditionsForHardAndEpicChallenges(
                    MatchDifficulties.EPIC, true);
                if(challengesToGenerate > 0)
                {
                    GenerateHardOrEpicChallenge(MatchDifficulties.EPIC, MapHud.Instance.progressOfHardCombats, true);
                }
                break;
        }

        // When something was generated, the state leaves later through the DelayedExit coroutine
        // started by the generate methods, not here.
        if(challengesToGenerate <= 0)
        {
            ChangeState(myOwner.idleState);
        }
    }

    IEnumerator DelayedExit(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        ChangeState(myOwner.idleState);
    }

    public override void Exit(FSMState _nextState)
    {
        base.Exit(_nextState);

        // Persists new snapshots, removed matches and the changed challenge counters.
        SaveGameManager.Instance.SaveGame();
    }

    public void PlaceExistingChallenges(MatchDifficulties _difficulty)
    {
        // Read once so every stored match is judged against the same instant.
        DateTime serverNow = TimeManager.Instance.GetServerTime();

        // Advances only for buttons actually created, so indices stay consecutive: with three
        // stored matches where the second fails to load, the others get 0 and 1.
        int index = 0;

        foreach (MissionPath p in myOwner.paths)
        {
            if (p.isUnlocked)
            {
                foreach (RandomMapMission m in p.randomMissions)
                {
                    if (m != null)
                    {
                        RandomMatchSnapshot randomMatch = campaignProgress.SearchExistingRandomMatch(p.id, m.transform, _difficulty);

                        if (randomMatch != null)
                        {
                            bool mustBeShown = true;

                            // A too-old match is dropped even if it has no end date; otherwise
                            // only matches with an end date can expire.
                            if (randomMatch.IsTooOld(serverNow))
                            {
                                mustBeShown = false;
                            }
                            else
                            {
                                if (randomMatch.HasEndDate())
                                {
                                    mustBeShown = !randomMatch.HasExpired(serverNow);
                                }
                            }

                            if (mustBeShown)
                            {
                                bool created = CreateChallengeWorldMapButton(randomMatch, m, index);

                                if (created)
                                {
                                    index++;
                                }
                                else
                                {
                                    // A snapshot whose match cannot be loaded is removed from
                                    // progress rather than kept hidden.
                                    GameFSM.gameData.RemoveCampaignProgressRandomMatch(
                                        MapManager.DEFAULT_CAMPAIGN_ID, randomMatch.id);
                                }
                            }
                            else
                            {
                                GameFSM.gameData.RemoveCampaignProgressRandomMatch(
                                    MapManager.DEFAULT_CAMPAIGN_ID, randomMatch.id);
                            }
                        }
                    }
                }
            }
            else
            {
                // Paths are scanned in order and the first locked one ends the scan, so paths
                // after it are ignored.
                break;
            }
        }
    }

    public int CheckCreationConditionsForNormalChallenges()
    {
        int missionsRegenerate = 0;

        // With no fighters, no normal challenges are made.
        if(GameFSM.gameData.fighters.Count == 0)
        {
            return missionsRegenerate;
        }

        TimeSpan dif = TimeManager.Instance.GetServerTime() - campaignProgress.generateRandomMatchsDate;
        double difInHours = dif.TotalHours;

        // Example: with hoursToGenerateRandomMissions 24 and the last generation 30 hours ago, the
        // quota is read at index pathProgress.Count; a quota of 5 with 3 stored normal matches
        // gives 2. The result can be negative, which Enter treats as nothing to do, and the index
        // must be inside randomMissionCount.
        if(difInHours > myOwner.hoursToGenerateRandomMissions)
        {
            int currentRandomMatchs = campaignProgress.pathProgress.Count;
            int difference = myOwner.randomMissionCount[currentRandomMatchs]
                             - campaignProgress.GetRandomMatchsCount(challengeDificulty);

            missionsRegenerate = difference;
        }

        return missionsRegenerate;
    }

    public int CheckCreationConditionsForHardAndEpicChallenges(MatchDifficulties _difficulty, bool _resetChallengesWon)
    {
        int challengesToGenerate;

        // The enum value one below _difficulty is taken as the tier whose wins unlock this one.
        MatchDifficulties difficultyToGetWonCombats = (MatchDifficulties)((int)_difficulty - 1);
        int combatsWon = GameFSM.gameData.progress.GetChallengesWon(difficultyToGetWonCombats);
        // Any difficulty other than HARD or EPIC keeps this value and so never meets the
        // condition.
        int minCombatsToUnlock = int.MaxValue;

        if(_difficulty == MatchDifficulties.HARD)
        {
            minCombatsToUnlock = myOwner.normalChallengesToUnlockHard;
        }
        else if(_difficulty == MatchDifficulties.EPIC)
        {
            minCombatsToUnlock = myOwner.hardChallengesToUnlockEpic;
        }

        challengesToGenerate = 0;

        bool conditionToCreateNewChallenge = combatsWon >= minCombatsToUnlock;

        if(conditionToCreateNewChallenge)
        {
            // Example: needing 5 normal wins with 6 won and 0 pending, wins reset to zero (the
            // surplus is not carried over), pending becomes 1 and 1 is returned.
            if(_resetChallengesWon)
            {
                GameFSM.gameData.progress.ResetChallengesWon(difficultyToGetWonCombats);
                GameFSM.gameData.progress.IncreseChallengesToGenerate(_difficulty);
                challengesToGenerate = GameFSM.gameData.progress.GetChallengesToGenerate(_difficulty);
            }
        }

        // With no reset this returns pending plus one as a preview without changing stored data;
        // if the condition fails, the stored pending count is returned, so leftover challenges
        // still get generated.
        if(!_resetChallengesWon && conditionToCreateNewChallenge)
        {
            challengesToGenerate = 1 + GameFSM.gameData.progress.GetChallengesToGenerate(_difficulty);
        }
        else
        {
            challengesToGenerate = GameFSM.gameData.progress.GetChallengesToGenerate(_difficulty);
        }

        return challengesToGenerate;
    }

    public void CommonGenerateChallenge(RandomMapMission _selectedPoint, int _index, int _secondsToEnd)
    {
        string missionResourcesFolderName;
        RandomMatchesCollection existingMatches = RandomMatchesCollection.SearchRandomMatchesForLevel(
            _selectedPoint.missionLevel, possibleMatchesCollection, out missionResourcesFolderName);

        if(existingMatches != null)
        {
            DateTime? end = null;

            // Zero or a negative value leaves no end date, so such a challenge can only disappear
            // by being too old.
            if(_secondsToEnd > 0)
            {
                end = TimeManager.Instance.GetServerTime();
                DateTime endTemp = (DateTime)end;
                end = endTemp.AddSeconds(_secondsToEnd);
            }

            //get a random match to generate
            ChallengeMatch selectedMatd = existingMatches.randomMatches[UnityEngine.Random.Range(0, existingMatches.randomMatches.Length)];

            RandomMatchSnapshot snapshot = MatchsFactory.Instance.GenerateChallengeMatch(selectedMatd, missionResourcesFolderName, challengeDificulty, end);

            // Saved before the button is built, so a snapshot that fails to load stays in progress
            // until the next Init drops it.
            campaignProgress.SaveNewRandomMatch(snapshot, _selectedPoint);

            CreateChallengeWorldMapButton(snapshot, _selectedPoint, _index, true);
        }
    }

    public void GenerateNormalChallenge(int _quantity)
    {
        int counter = campaignProgress.GetRandomMatchsCount(MatchDifficulties.NORMAL);

        // Stops early when no free point remains, so fewer than _quantity challenges may be made.
        for(int i = 0; i < _quantity; i++)
        {
            List < RandomMapMission > spawnPoints = GetFreeRandomSpawnPoints();

            if(spawnPoints.Count > 0)
            {
                RandomMapMission selectedPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)];

                CommonGenerateChallenge(selectedPoint, counter + 1, 0);
            }
            else
            {
                break;
            }
        }

        // This uses server time, the same clock the check compares against.
        campaignProgress.generateRandomMatchsDate = TimeManager.Instance.GetServerTime();

        // The half-second delay matches the length of AppearAnimation, so the animation plays
        // before the state returns to idle.
        myOwner.StartCoroutine(DelayedExit(0.5f));
    }

    public void GenerateHardOrEpicChallenge(MatchDifficulties _difficulty, ChallengeProgressUI _uiProgressBar, bool _moveCamera)
    {
        int missionIndex = campaignProgress.GetRandomMatchsCount(_difficulty);

        List < RandomMapMission > spawnPoints = GetFreeRandomSpawnPoints();

        // With no free point the method returns without touching the pending count (the challenge
        // waits for a later visit) and the map goes on with its next step.
        if(spawnPoints.Count == 0)
        {
            myOwner.StartCoroutine(DelayedExit(0));
            return;
        }

        RandomMapMission freeSpawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)];

        float time = 0f;

        if(_moveCamera)
        {
            time = MOVE_CAMERA_TIME_TO_NEW_CHALLENGE;

            // The time passed here is also passed to ResetProgress, so both use the same duration.
            CameraBehaviour.Instance.GoTo(freeSpawnPoint.transform.position, 0.2f, true, time);
        }

        _uiProgressBar.ResetProgress(freeSpawnPoint, time,
            () =>
            {
                // The pending count drops only inside this callback, so a challenge whose callback
                // never runs stays pending.
                GameFSM.gameData.progress.DecreaseChallengesToGenerate(_difficulty);

                // This lifetime becomes the snapshot's end date in CommonGenerateChallenge.
                int secondsToOutdate = _difficulty ==
                                       MatchDifficulties.HARD ? myOwner.secondsToOutdateHardChallenges : myOwner.secondsToOutdateEpicChallenges;

                CommonGenerateChallenge(freeSpawnPoint, missionIndex + 1, secondsToOutdate);

                myOwner.StartCoroutine(DelayedExit(0));
            });
    }


    /// <summary>
    /// Create all the necessary stuff to show the challenge match
    /// </summary>
    /// <param name="_matchSnapshot">Match snapshot that be contains the information to load mission</param>
    /// <param name="_randomMapMission">Random map mission where the mission should be appear</param>
    /// <param name="_missionIndex">The index that will be assigned to the mission queare in the map</param>
    /// <returns>True if the mission was create false if not</returns>
    private bool CreateChallengeWorldMapButton(RandomMatchSnapshot _matchSnapshot, RandomMapMission _randomMapMission, int _missionIndex = -1, bool _withAnimation = false)
    {
        bool created;

        // Try the create the match from the snapshot
        _randomMapMission.mission = _matchSnapshot.LoadBaseMatch<BaseMatch>();

        // When loading returns null, no button is made and the mission field on the point stays
        // null.
        if(_randomMapMission.mission != null)
        {

            // Set the random match snapshot in the map mission
            _randomMapMission.SetRandomMatchSnapshot(_matchSnapshot, _missionIndex);

            // Create the visual challenge in the map
            AbstractMissionButton visualChallenge = UnityEngine.Object.Instantiate(challengeVisualPrefab);
            // Passing false keeps the prefab's local transform, and the zero local position then
            // centers the button on the map point.
            visualChallenge.transform.SetParent(_randomMapMission.transform, false);
            visualChallenge.transform.localPosition = Vector3.zero;
            visualChallenge.Setup(_randomMapMission);
            // The as cast stores null if the instance is not a RandomMissionButton;
            // DestroyAllChallenges skips null entries.
            ChallengesButtonsCreated.Add(visualChallenge as RandomMissionButton);

            if(_withAnimation)
            {
                // Only newly generated challenges animate; buttons restored in Init appear at
                // once.
                AppearAnimation(visualChallenge.gameObject);
            }

            created = true;
        }
        else
        {
            created = false;
        }

        return created;
    }

    public void AppearAnimation(GameObject _visualChallenge)
    {
        _visualChallenge.SetActive(true);

        const float time = 0.5f;
        Sequence seq = DOTween.Sequence();
        // From makes both tweens start at the given values and end at the current ones, so the
        // button drops from 14 units above while growing from zero scale.
        seq.Append(_visualChallenge.transform.DOMove(_visualChallenge.transform.position + Vector3.up * 14f, time).From().SetEase(Ease.InQuart));
        seq.Join(_visualChallenge.transform.DOScale(Vector3.zero, time).From().SetEase(Ease.Linear));
        // Particles and sound fire only after the button has landed.
        seq.OnComplete(() =>
            {
                //   Play the particles
                ParticleSystemManager.Instance.Emit(challengeAppearParticles, _visualChallenge.transform.position);

                //   Play the sound
                SoundManager.Instance.Play2DSound(challengeAppearSound, SoundManager.SoundMangerAudiomixers.Sounds);
            }
        );
        seq.Play();
    }


    public List < RandomMapMission > GetFreeRandomSpawnPoints()
    {
        List < RandomMapMission > freeSpawnPoints = new List < RandomMapMission > ();

        foreach (MissionPath p in myOwner.paths)
        {
            // Same ordering rule as PlaceExistingChallenges: the first locked path ends the
            // search.
            if (!p.isUnlocked)
                break;

            foreach (RandomMapMission m in p.randomMissions)
            {
                if(m == null)
                {
                    continue;
                }

                if(m.ItsFree())
                {
                    freeSpawnPoints.Add(m);
                }
            }
        }

        return freeSpawnPoints;
    }

    private void DestroyAllChallenges()
    {
        if(ChallengesButtonsCreated != null)
        {
            if(ChallengesButtonsCreated.Count > 0)
            {
                // The list is not cleared here; Init assigns a new one right after this call.
                int count = ChallengesButtonsCreated.Count;

                for(int i = 0; i < count; i++)
                {
                    if(ChallengesButtonsCreated[i] != null)
                    {
                        UnityEngine.Object.Destroy(ChallengesButtonsCreated[i].gameObject);
                    }
                }
            }
        }
    }
}
