/*
 * Holds the CityManager's inspector references and shared state: prefabs, effects, shaders,
 * sounds, the state objects of its state machine and the city's entity collections. Awake fills
 * availableBuildings, replaces the moving-grid and arrow prefab fields with instances and
 * registers the five state objects with the FSM. Initialize then fills cityEntities and
 * buildingsInsideCity from the save, and the snow and sand methods read the shader, texture and
 * swap-group fields.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class CityManager
{
    /// <summary>
    /// LaunchAutomaticWindows stops any coroutine stored here before it starts a new one, and
    /// ExitScene stops it as well.
    /// </summary>
    public Coroutine autoWindowsCoroutine;
    /// <summary>
    /// Awake fills this with the prefabs from Resources "Buildings/Logic" whose component is
    /// enabled and whose object is active.
    /// </summary>
    public Building[] availableBuildings;
    public LayerMask buildingAndObstaclesSelectionMask;
    public GameObject buildingReadyParticlesBig;
    public GameObject buildingReadyParticlesSmall;
    public List<Building> buildingsInsideCity = new List<Building>();
    public GameObject builingFinishParticlesBig;
    public GameObject builingFinishParticlesSmall;
    public ClanBannerCapture captureInstance;
    public GameObject capturePrefab;
    public GameObject carnivalInstantiatePrefab;
    public CameraBehaviour cityCameraBehaviour;
    public Camera cityCameraRT;
    public ClanCityBanner3D cityClanBanner;
    public GameData cityData;
    public ArFsm arFsm;
    public int gladiatorsAlive;
    /// <summary>
    /// Keyed by entity id. Initialize skips saved buildings whose key is already present, and
    /// GetEntitiesOfType matches only exact types.
    /// </summary>
    public Dictionary<string, AbstractEntity> cityEntities = new Dictionary<string, AbstractEntity>();
    public CitySkin citySkin;
    public Shader debugBuildingShader;
    public AudioClip defaultBuildingReadySound;
    public Shader defaultBuildingShader;
    public AudioClip defaultDeleteBuilding;
    public AudioClip defaultUpgradeSound;
    public Color equatorColor;
    public EventSystem eventSystem;
    public FighterStatsMonobehaviourWrapper exampleFighterStats;
    public List<CityFighter> fighterEntities = new List<CityFighter>();
    public Projector gridProjector;
    public Color groundColor;
    public Building headQuarter;
    public string hqEntityId;
    public IdleState idleState = new IdleState();
    /// <summary>
    /// CheckForAutomaticWindowsCoroutine yields one frame at a time until this becomes true.
    /// </summary>
    public bool isCityInitialized;
    public bool isDebugShader;
    public bool isSandy;
    public bool isSetup;
    public bool isSnowy;
    public LeagueEvent leagueEvent;
    public CityLevelUpRewardsSO levelUpRewards;
    public SoundManager.SoundAsset mainMusic;
    public MiniGameState minigameState = new MiniGameState();
    /// <summary>
    /// Starts as a prefab until Awake replaces it with an instance set up with the grid square
    /// size. Both grid fields below are handled the same way.
    /// </summary>
    public MovingBuildingArrows movingBuildingArrows;
    public MovingBuildingGrid movingBuildingGrid;
    public MovingState movingState = new MovingState();
    public MovingBuildingGrid movingStatueGrid;
    public GameObject removeBuildingParticles;
    public GameObject removeObstacleParticles;
    public AudioClip removeObstacleSound;
    public ScreenResolutionChanger screenResolutionChanger;
    public Transform seasonEventPlaceHolder;
    public SelectBuilding selectBuildingState = new SelectBuilding();
    public SelectingObstacle selectObstacleState = new SelectingObstacle();
    public Color skyColor;
    public Shader snowBuildingShader;
    public Texture snowBuildingTexture;
    public GameObject snowDecorations;
    /// <summary>
    /// SetSnowy and SetSandy call SetState on each group to switch its materials.
    /// </summary>
    public CityMaterialSwapGroup[] snowSwapGroups = new CityMaterialSwapGroup[0];
    public List<SpecialBuilding> specialBuildings = new List<SpecialBuilding>();

    /// <summary>A building the city always places, at the position of a scene marker.</summary>
    [Serializable]
    public class SpecialBuilding
    {
        public Building building;
        /// <summary>
        /// Initialize copies this marker's world position and rotation into the new instance's
        /// local position and rotation.
        /// </summary>
        public Transform positioToBuild;
    }
    public Building tempBuilding;
    public GameObject updateSignboard;
    public partial class CommonCityState
    {
        public CameraBehaviour cityCameraBehaviour;
        /// <summary>
        /// Set in Init by casting the FSM owner to CityManager.
        /// </summary>
        public CityManager myOwner;
    }
    public partial class MovingState
    {
        public bool buttonTouched;
        public AudioClip errorSound;
        public int floorMask;
        public bool isStatue;
        public AudioClip movedSound;
        public AudioClip okSound;
        public Vector3 oldPosition;
    }
}
