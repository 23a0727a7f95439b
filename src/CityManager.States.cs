/*
 * Drives the city's interaction states on CityManager: a selected building, a building being
 * dragged over the grid, a selected obstacle, and a mini-game state. SelectBuilding watches the
 * chosen building. Once the building reports it is moving, SelectBuilding frees its grid cells and
 * passes it to MovingState under the "building" key. MovingState raycasts the mouse onto the
 * floor, snaps the building to the grid and colours the placement grids. Its Exit then commits the
 * spot and saves, or shows an error. The ok and cancel HUD buttons set buttonTouched, which tells
 * Exit whether to discard an unplaced building.
 */
using System;
using System.Collections;
using static FSM;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public partial class CityManager : MonoBehaviour
{
    public partial class SelectBuilding : CommonCityState
    {
        #region State
        public override void Update()
        {
            base.Update();

            // Spectators only keep re-running the selection test and never drag, move or leave
            // this state from here.
            if (GameFSM.Instance.isSpectator)
            {
                if (SelectedBuilding != null)
                {
                    myOwner.DoSelectionTest(SelectedBuilding.gameObject);
                }
                return;
            }

            // Every later step dereferences the building and the camera behaviour, so a missing
            // one drops back to idle.
            if (SelectedBuilding == null)
            {
                base.ChangeState(myOwner.idleState);
                return;
            }

            if (myOwner.cityCameraBehaviour == null)
            {
                base.ChangeState(myOwner.idleState);
                return;
            }

            bool mouseOver = SelectedBuilding.IsMouseOver();

            // While any window is open, camera-drag toggling, the move handover and the selection
            // test are all skipped for this frame.
            if (GFFWindow.GetOpenedWindows() > 0)
            {
                return;
            }

            // Camera panning is off while the pointer is over the building, so pressing on it can
            // move the building instead of the view.
            if (mouseOver)
            {
                myOwner.cityCameraBehaviour.ToggleDrag(false);                                
            }
            else
            {
                myOwner.cityCameraBehaviour.ToggleDrag(true);
            }

            if (SelectedBuilding.IsMoving())
            {
                // A blocking tutorial keeps the building in this state even though it already
                // reports moving.
                if (GameFSM.tutorialHelper.blockingButtons)
                {
                    return;
                }

                // The footprint is freed from the grid before the handover. MovingState.Exit puts
                // it back through PlaceObjectInGrid.
                myOwner.GridManager.RemoveObjectFromGrid(SelectedBuilding.transform, new Vector2(SelectedBuilding.xSize, SelectedBuilding.ySize));                                
                Hashtable parameters = new Hashtable();
                parameters.Add("building", SelectedBuilding);
                base.ChangeState(myOwner.movingState, parameters);
                return;
            }
            myOwner.DoSelectionTest(SelectedBuilding.gameObject);
        }
        
        /// <summary>
        /// The flag passed to OnUnselectedBuilding is true only when leaving for movingState.
        /// Arrows and grid are detached whatever the next state is.
        /// </summary>
        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            if (CityManager.Instance.OnUnselectedBuilding != null)
            {
                CityManager.Instance.OnUnselectedBuilding(SelectedBuilding, (_nextState == myOwner.movingState));
            }
            myOwner.AttachBuildingArrows(null, false);
            myOwner.AttachBuildingGrid(null, false);
            if (SelectedBuilding != null)
            {
                SelectedBuilding.ToggleSelected(false);
            }
        }
        #endregion
    }

    [Serializable]
    public partial class MovingState : CommonCityState
    {
        public MovingState()
        {
        }

        /// <summary>
        /// Set from the "building" parameter on Enter. RemoveBuilding sets it back to null.
        /// </summary>
        public Building SelectedBuilding { get; private set; }

        #region State
        /// <summary>
        /// Needs a Building under the "building" key. With anything else, `as` yields null and the
        /// following lines throw. buttonTouched is cleared on every entry, before base.Enter runs.
        /// </summary>
        public override void Enter(Hashtable _parameters)
        {
            buttonTouched = false;
            base.Enter(_parameters);
            SelectedBuilding = _parameters["building"] as Building;
            // Cached once per entry so each snapped move can refresh the statue without casting
            // again.
            isStatue = SelectedBuilding as SculptorStatue != null;
            oldPosition = SelectedBuilding.transform.position;
            myOwner.AttachBuildingArrows(SelectedBuilding, true);
            myOwner.AttachBuildingGrid(SelectedBuilding, true);

            // If the current spot is free, a building that is not yet placed gets ok and cancel
            // buttons at once. If not, PlaceObjectInGrid (last argument false) is asked to put it
            // somewhere, and the camera follows. Buttons appear only if that call succeeded.
            if (CanBePlacedTest(SelectedBuilding))
            {
                if (!SelectedBuilding.IsPlaced())
                {
                    CityHud.Instance.placeBuildingsButtons.Setup(SelectedBuilding, OkButtonClicked, NoButtonClicked);
                }
            }
            else
            {
                Vector2 buildingSize = new Vector2(SelectedBuilding.xSize, SelectedBuilding.ySize);
                bool placedInGrid = myOwner.GridManager.PlaceObjectInGrid(SelectedBuilding.transform, buildingSize, 0f, false);

                MoveCameraIfPlacedOutisde(SelectedBuilding, false);
                if (placedInGrid)
                {
                    // Re-tested after the grid placement so the grid colours match the new spot.
                    CanBePlacedTest(SelectedBuilding);
                    if (!SelectedBuilding.IsPlaced())
                    {
                        CityHud.Instance.placeBuildingsButtons.Setup(SelectedBuilding, OkButtonClicked, NoButtonClicked);
                    }
                }
            }

            myOwner.gridProjector.gameObject.SetActive(true);
            // Obstacle colliders stay off for the whole move. Exit turns them back on.
            myOwner.ToggleObstaclesColliders(false);
        }

        public override void Update()
        {
            base.Update();

            // Holding the left button drags the building. The release frame goes to the else-if
            // branch instead.
            if (Input.GetMouseButton(0))
            {
                if (GameFSM.tutorialHelper.blockingButtons)
                {
                    return;
                }
                if (EventSystem.current != null)
                {
                    GameObject activeObject = EventSystem.current.currentSelectedGameObject;

                    // Presses that currently select a UI-layer object are ignored, so tapping HUD
                    // buttons does not drag the building.
                    if (activeObject != null && activeObject.layer == LayerMask.NameToLayer("UI"))
                    {
                        return;
                    }
                }

                if (SelectedBuilding.IsMoving())
                {
                    myOwner.cityCameraBehaviour.ToggleCamera(false);
                    myOwner.cityCameraBehaviour.FollowOnBorders = true;
                    CityHud.Instance.placeBuildingsButtons.Close();
                    // The ray hits only floorMask layers within 9999 units. A miss leaves the
                    // building where it is for this frame.
                    Ray ray = myOwner.cityCameraRT.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit = default;
                    if (Physics.Raycast(ray, out hit, 9999f, floorMask))
                    {
                        SelectedBuilding.transform.position = hit.point;
                        myOwner.GridManager.SnapToGrid(SelectedBuilding.transform, new Vector2(SelectedBuilding.xSize, SelectedBuilding.ySize), 0f);
                        // Comparing against the last frame's snapped position means movement
                        // inside one cell plays no sound and runs no recheck. Pitch is randomised
                        // between 0.9 and 1.1.
                        if (SelectedBuilding.transform.position != oldPosition)
                        {
                            SoundManager.Instance.Play2DSound(movedSound, UnityEngine.Random.Range(0.9f, 1.1f), SoundManager.SoundMangerAudiomixers.SFX);
                            CanBePlacedTest(SelectedBuilding);

                            if (isStatue)
                            {
                                myOwner.RefreshStatue(SelectedBuilding as SculptorStatue);
                            }

                        }
                    }
                    // Updated every dragging frame, including frames where the raycast missed.
                    oldPosition = SelectedBuilding.transform.position;
                }
                else
                {
                    myOwner.cityCameraBehaviour.ToggleCamera(true);
                    myOwner.cityCameraBehaviour.FollowOnBorders = false;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {

                // When a new, unplaced building is released, the buttons are rebuilt. On a free
                // spot they include ok; on a blocked spot the ok callback is null and only cancel
                // is offered.
                if (SelectedBuilding != null && !SelectedBuilding.IsPlaced())
                {
                    if (CanBePlacedTest(SelectedBuilding))
                    {                                  
                        if(!SelectedBuilding.IsPlaced())
                        CityHud.Instance.placeBuildingsButtons.Setup(SelectedBuilding, OkButtonClicked, NoButtonClicked);
                    }
                    else
                    {
                        if (!SelectedBuilding.IsPlaced())
                            CityHud.Instance.placeBuildingsButtons.Setup(SelectedBuilding, null, NoButtonClicked);
                    }
                }
                else
                {
                    // For a placed building, a release that was not a camera drag either confirms
                    // the selection or rejects the spot.
                    if (!cityCameraBehaviour.ThereWasADrag())
                    {
                        if (CanBePlacedTest(SelectedBuilding))
                        {
                            myOwner.DoSelectionTest(SelectedBuilding.gameObject);
                        }
                        else
                        {
                            SoundManager.Instance.Play2DSound(errorSound);
                            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("INVALID_BUILDING_POSITION"), true);
                            // On rejection the building jumps back to its saved position and saves
                            // it again. The camera moves there, and the state switches to
                            // selectBuildingState with "new" set to false.
                            SelectedBuilding.transform.position = SelectedBuilding.GetSavedPosition();

                            SelectedBuilding.SaveCurrentPosition();
                            MoveCameraIfPlacedOutisde(SelectedBuilding, true);
                            Hashtable parameters = new Hashtable();
                            parameters.Add("building", SelectedBuilding);
                            parameters.Add("new", false);
                            base.ChangeState(myOwner.selectBuildingState, parameters);
                        }
                    }
                }

                // Camera control is restored after every release, whichever branch ran.
                myOwner.cityCameraBehaviour.ToggleCamera(true);
                myOwner.cityCameraBehaviour.FollowOnBorders = false;
            }
        }
        
        
        /// <summary>
        /// Cleanup runs first. Then an unplaced building is discarded if Exit was not reached
        /// through a button. A null SelectedBuilding, left by RemoveBuilding here or in
        /// NoButtonClicked, ends Exit before placement.
        /// </summary>
        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            myOwner.cityCameraBehaviour.ToggleCamera(true);
            myOwner.cityCameraBehaviour.FollowOnBorders = false;
            myOwner.AttachBuildingArrows(null, false);
            myOwner.AttachBuildingGrid(null, false);
            myOwner.ToggleObstaclesColliders(true);

            if (!buttonTouched)
            {
                if (!SelectedBuilding.IsPlaced())
                {
                    RemoveBuilding();
                    CityHud.Instance.placeBuildingsButtons.Close();
                }
            }                        

            if (SelectedBuilding == null)
            {
                return;
            }
            // When PlaceObjectInGrid (last argument true) succeeds, new buildings go to
            // PlaceNewBuildingIfMoney and placed ones save their position. Statues are refreshed
            // and a save with upload is made. On failure the grids turn unavailable and an error
            // is shown; no position is restored here.
            if (myOwner.GridManager.PlaceObjectInGrid(SelectedBuilding.transform, new Vector2(SelectedBuilding.xSize, SelectedBuilding.ySize), 0f, true))
            {

                if (!SelectedBuilding.IsPlaced())
                {
                    myOwner.PlaceNewBuildingIfMoney(SelectedBuilding);                                
                    SoundManager.Instance.Play2DSound(okSound);
                } else {
                    SelectedBuilding.SaveCurrentPosition();
                    SoundManager.Instance.Play2DSound(okSound);
                }
                myOwner.RefreshAllStatues();
                SaveGameManager.Instance.SaveGameSoftWithUpload("Moving Building");
            } else
            {
                myOwner.movingBuildingGrid.SetAvailablePlace(false);
                myOwner.movingStatueGrid.SetAvailablePlace(false);
                SoundManager.Instance.Play2DSound(errorSound);
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("INVALID_BUILDING_POSITION"), true);                            
            }
        }

        #endregion
        /// <summary>
        /// A spot is available exactly when CheckIntersection reports no overlap. Both the building
        /// grid and the statue grid show the result.
        /// </summary>
        private bool CanBePlacedTest(Building _building)
        {
            bool isAvailable = !myOwner.GridManager.CheckIntersection(_building.transform, new Vector2(_building.xSize, _building.ySize));
            myOwner.movingBuildingGrid.SetAvailablePlace(isAvailable);
            myOwner.movingStatueGrid.SetAvailablePlace(isAvailable);
            return isAvailable;
        }

        /// <summary>
        /// Both branches call GoTo on SelectedBuilding's position with 0.5f. They differ only in
        /// the third and fourth arguments: false and 1f when _inmediate is true, otherwise true and
        /// 0.5f.
        /// </summary>
        private void MoveCameraIfPlacedOutisde(Building _building, bool _inmediate)
        {
            if (_inmediate)
            {
                myOwner.cityCameraBehaviour.GoTo(SelectedBuilding.transform.position, 0.5f, false, 1f);
            }
            else
            {
                myOwner.cityCameraBehaviour.GoTo(SelectedBuilding.transform.position, 0.5f, true, 0.5f);
            }
        }

        /// <summary>
        /// Setting buttonTouched stops Exit from discarding the building. Exit then attempts the
        /// grid placement.
        /// </summary>
        public void OkButtonClicked()
        {
            buttonTouched = true;

            base.ChangeState(myOwner.idleState);
        }

        /// <summary>
        /// The building is unloaded before the state change, so Exit sees a null SelectedBuilding
        /// and returns after its cleanup.
        /// </summary>
        public void NoButtonClicked()
        {
            buttonTouched = true;
            SoundManager.Instance.Play2DSound(errorSound);
            RemoveBuilding();
            base.ChangeState(myOwner.idleState);
        }

        /// <summary>
        /// Plays the removal particles only if a prefab is assigned, then closes the buttons,
        /// detaches the grid and unloads the building. Clearing the reference afterwards is what
        /// Exit's null check relies on.
        /// </summary>
        private void RemoveBuilding()
        {
            if(myOwner.removeBuildingParticles != null)
            {
                ParticleSystemManager.Instance.Play(myOwner.removeBuildingParticles, SelectedBuilding.transform.position);
            }
            CityHud.Instance.placeBuildingsButtons.Close();

            myOwner.AttachBuildingGrid(null, false);
            SelectedBuilding.Unload();
            SelectedBuilding = null;
        }
    }  

    [Serializable]
    public class SelectingObstacle : CommonCityState
    {
        public SelectingObstacle()
        {
        }

        public CityObstacle currentObstacle { get; private set; }

        #region State
        /// <summary>
        /// Expects a CityObstacle under the "obstacle" key. An obstacle already recorded as removed
        /// sends the state straight back to idle from inside Enter, with no animation, grid or
        /// selection event.
        /// </summary>
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            CityObstacle obstacle = _parameters["obstacle"] as CityObstacle;

            currentObstacle = obstacle;

            if (GameFSM.gameData.IsObstacleRemoved(currentObstacle.GetId()))
            {
                base.ChangeState(myOwner.idleState);
            } else
            {
                currentObstacle.SelectionAnimation();
                myOwner.AttachObstacleGrid(currentObstacle, true);

                if (myOwner.OnSelectedObstacle != null)
                {
                    myOwner.OnSelectedObstacle(currentObstacle);
                }
            }
        }

        /// <summary>
        /// Re-runs the selection test on the obstacle every frame while it is set.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (currentObstacle != null)
            {                    
                myOwner.DoSelectionTest(currentObstacle.gameObject);
            }
        }
        
        /// <summary>
        /// The grid is detached and OnUnselectedObstacle runs on every exit, even after the early return to idle in
        /// Enter, so the handler may get an obstacle that was never selected.
        /// </summary>
        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            myOwner.AttachObstacleGrid(currentObstacle, false);
            if (myOwner.OnUnselectedObstacle != null)
            {
                myOwner.OnUnselectedObstacle(currentObstacle);
            }
        }

        
        #endregion
    }

    /// <summary>
    /// Every override only calls the base CommonCityState member, so all behaviour of this state
    /// comes from the base class.
    /// </summary>
    [Serializable]
    public class MiniGameState : CommonCityState
    {
        public MiniGameState()
        {
        }

        #region State
        public override void Init()
        {
            base.Init();
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        public override void Update()
        {
            base.Update();
        }

        #endregion
    }
}
