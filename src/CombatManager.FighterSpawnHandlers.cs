/*
 * Spawns, resets and registers fighters between combat rounds, and redraws the drag-area mesh from
 * the navmesh. The instantiation handler places, tags, initializes and scales a new fighter, then
 * passes it to a callback shaped like the one the loaded handler returns. The loaded handler plays
 * the arena-enter animation and collects fighters until a batch is complete. RemoveDeadFighters
 * uses InitializeFighters with a batch callback and polls a local flag until that callback runs.
 * Every path shares tempFightersList, the OnFighterAdded event and UpdateDraggingArea.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public partial class CombatManager : MonoBehaviour {
    /// <summary>
    /// Coroutine run between rounds: resets surviving non-banner fighters, optionally spawns the
    /// next enemy wave and re-aims everyone, then raises OnAllEnemiesInitialized.
    /// </summary>
    private IEnumerator RemoveDeadFighters(bool _createNewEnemies) {
        // Set inside the InitializeFighters callback; the coroutine yields each frame until it
        // becomes true.
        bool enemyFightersInitialized = false;
        var allFighters = FindObjectsOfType<AbstractFighter>();
        // Sorting by name gives a fixed processing order whatever order FindObjectsOfType returns.
        Array.Sort(allFighters, (fighter1, fighter2) => fighter1.name.CompareTo(fighter2.name));

        for (int i = 0; i < allFighters.Length; i++) {
            AbstractFighter fighter = allFighters[i];
            // Dead fighters and banners are left out of tempFightersList and are not reset.
            if (!fighter.IsDead() && !fighter.IsBanner) {
                fighter.ResetForNextRound();
                this.tempFightersList.Add(fighter);
                this.UpdateDraggingArea(fighter);
            }
        }

        if (_createNewEnemies) {
            bool playerIsAttacker = this.PlayerIsAttacker();
            this.InitializeFighters(this.MatchSnapshot.enemyInfo, !playerIsAttacker, delegate(AbstractFighter[] _loadedFighters) {
                enemyFightersInitialized = true;
                for (int i = 0; i < _loadedFighters.Length; i++) {
                    AbstractFighter _fighter = _loadedFighters[i];
                    // Null when no opposing fighter is found, in which case the fighter keeps its
                    // current facing and IK target.
                    AbstractFighter closestEnemy = this.Grid.GetNearestEnemy(_fighter);
                    if (closestEnemy != null) {
                        _fighter.FighterMovementRotation.LookAtPoint(closestEnemy.GetPoint().Position3D(), true);
                        _fighter.MyIk.SetTarget(closestEnemy.MyTransform);
                    }
                }
            });
            while (!enemyFightersInitialized) yield return new WaitForEndOfFrame();

            // allFighters was captured before spawning, so only survivors are re-aimed here; the new
            // wave was aimed in the callback, which passes true to LookAtPoint.
            for (int i = 0; i < allFighters.Length; i++) {
                AbstractFighter _fighter = allFighters[i];
                // IsDead is checked again because the array is a snapshot taken before the new
                // wave spawned.
                if (_fighter.IsDead() || _fighter.IsBanner) continue;
                AbstractFighter closestEnemy = this.Grid.GetNearestEnemy(_fighter);
                if (closestEnemy != null) {
                    _fighter.FighterMovementRotation.LookAtPoint(closestEnemy.GetPoint().Position3D());
                    _fighter.MyIk.SetTarget(closestEnemy.MyTransform);
                }
            }
        }
        // Raised whether or not a new wave was spawned.
        if (OnAllEnemiesInitialized != null) OnAllEnemiesInitialized(this);
    }

    /// <summary>
    /// The batch callback fires once, when the shared list reaches fightersToLoad; with 3 to load,
    /// it fires after the third enter animation finishes. The list holds fighters in the order
    /// their animations complete, not the order they spawned.
    /// </summary>
    private Action<AbstractFighter> CreateFighterLoadedHandler(List<AbstractFighter> listOfFighters, int fightersToLoad, Action<AbstractFighter[]> _callback) {
        return delegate(AbstractFighter _fighter) {
            _fighter.ArenaEnterAnimation(delegate {
                listOfFighters.Add(_fighter);
                this.tempFightersList.Add(_fighter);
                if (OnFighterAdded != null) OnFighterAdded(_fighter, _fighter.IsPlayer);
                if (listOfFighters.Count == fightersToLoad) _callback(listOfFighters.ToArray());
            }, false);
        };
    }

	private Action<GameObject, FighterData> CreateFighterInstantiatedHandler(Vector3 _position, Quaternion _orientation, float _scale, bool _isAttacker, float _lifeProgress, bool _clampMaxHealth, Action<AbstractFighter> _callback) {
		return delegate(GameObject newFighter, FighterData fighterData) {
			newFighter.transform.position = _position;
			newFighter.transform.rotation = _orientation;

			AbstractFighter fighterScript = newFighter.GetComponent<AbstractFighter>();

			bool developerMenuConsideration = DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild;

			// In developer-menu or debug builds, outside video mode, every spawned fighter also
			// gets the test skill.
			if (developerMenuConsideration && this.testTargetSkillForAllFighters != null && !DeveloperMenu.VideoMode) {
				fighterScript.activeSkills.Add(this.testTargetSkillForAllFighters);
			}
			if (fighterScript == null) return;
			// Attackers get the player tag and layer; all others get the enemy tag and layer.
			if (_isAttacker) {
				newFighter.tag = this.playerTag;
				newFighter.transform.MoveToLayer(LayerMask.NameToLayer(this.playerLayer));
			} else {
				newFighter.tag = this.enemyTag;
				newFighter.transform.MoveToLayer(LayerMask.NameToLayer(this.enemyLayer));
			}
			if (!fighterScript.IsBanner) {
				fighterScript.Initialize(this.Grid, _lifeProgress, _clampMaxHealth);
			} else {
				fighterScript.InitializeAsBanner(this.Grid);
			}
			// Player fighters are never rescaled. A scale of exactly 1 with useCombatFighterScales
			// set lets the helper choose its own scale; any other value, such as 1.2, is applied
			// as given.
			FighterScaleHelper scaleHelper = fighterScript.GetComponent<FighterScaleHelper>();
			if (scaleHelper != null && !fighterScript.IsPlayer) {
				if (_scale == 1f && this.BaseMatch.useCombatFighterScales) {
					scaleHelper.Initialize(fighterScript);
				} else {
					scaleHelper.Initialize(fighterScript, _scale);
				}
			}

			// Only non-attacker fighters widen the dragging area here.
			if (!_isAttacker) this.UpdateDraggingArea(fighterScript);

			_callback(fighterScript);
		};
	}

    /// <summary>
    /// Without a celebration, OnFighterAdded is not raised and instantiatingPlayerFighter is left
    /// unchanged by this handler.
    /// </summary>
    private Action<AbstractFighter> CreateFighterAddedHandler(Action<AbstractFighter> _fighterAddedCallback, bool _celebration) {
        return delegate(AbstractFighter _newFighter) {
            if (_fighterAddedCallback != null) {
                _fighterAddedCallback(_newFighter);
            }
            tempFightersList.Add(_newFighter);

            if (_celebration) {
                _newFighter.Fx.PlayEnterArenaFX();
                _newFighter.ArenaEnterAnimation(delegate {
                    if (OnFighterAdded != null) {
                        OnFighterAdded(_newFighter, _newFighter.IsPlayer);
                    }
                    this.instantiatingPlayerFighter = false;
                }, true);
            }
        };
    }

	public IEnumerator UpdateNavMesh() {
		// The delay gives the navmesh time to change before it is triangulated.
		yield return new WaitForSeconds(0.35f);
		// Unity's overloaded equality makes this true once the manager has been destroyed during
		// the wait.
		if (this == null) yield break;
        if (dragVisibleArea != null) {
			var triangulatedNavMesh = NavMesh.CalculateTriangulation();

            // Create the Mesh
            Mesh tempMesh = new Mesh();
			tempMesh.vertices = triangulatedNavMesh.vertices;
			tempMesh.triangles = triangulatedNavMesh.indices;
            // Passing false keeps the vertex data readable on the CPU after upload.
            tempMesh.UploadMeshData(false);

		    dragVisibleArea.GetComponent<MeshFilter>().mesh = tempMesh;
        }
        // Cleared even when there is no drag area, so later updates can be requested again.
        this.updatingNavMesh = false;
    }
}
