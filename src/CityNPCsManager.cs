/*
 * Spawns the city's walking NPCs and keeps them moving toward buildings whose upgrade is active.
 * Initialize must run once CityManager.Instance exists: it subscribes to the state machine, copies
 * the city's buildings and creates the NPCs. Each NPC gets a random prefab and palette color and a
 * starting spot around an active building, or a random spot if there is none. selectedBuildings
 * holds the current targets and is shared by every handler. An upgrade task or leaving the moving
 * state rebuilds it, while entering the moving state drops the building being moved.
 */
using System;
using System.Collections.Generic;
using Gamelogic.Colors;
using UnityEngine;
public partial class CityNPCsManager : MonoBehaviour
{
    public static CityNPCsManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        Building.onBuildingTask += HandleonBuildingTask;
    }

    void OnDisable()
    {
        if (CityManager.Instance != null)
        {
            CityManager.Instance.Fsm.OnStateChange -= HandleOnStateChange;
        }
        Building.onBuildingTask -= HandleonBuildingTask;
    }

    void HandleOnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        if (_newState != CityManager.Instance.movingState && _oldState == CityManager.Instance.movingState)
        {
            // FindActiveBuildings empties selectedBuildings first, so this rebuilds the target set
            // from scratch instead of appending to it.
            SetTargetToNPCs(FindActiveBuildings(), true);
            return;
        }

        if (_newState == CityManager.Instance.movingState)
        {
            // Only a building that is currently a target needs removing; every NPC is then
            // reassigned among the remaining targets.
            if (selectedBuildings.Contains(CityManager.Instance.movingState.SelectedBuilding))
            {
                SetTargetToNPCs(CityManager.Instance.movingState.SelectedBuilding, false);
            }
        }
    }

    void HandleonBuildingTask(Building _building, Reborn.TaskManaging.Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.UPGRADE)
        {
            // Only a level-0 building joins the tracked list here; every upgrade task, whatever
            // the level, then rebuilds the targets.
            if (_building.GetLevel() == 0)
            {
                buildings.Add(_building);
            }
            SetTargetToNPCs(FindActiveBuildings(), true);
        }
    }

    public void Initialize()
    {
        CityManager.Instance.Fsm.OnStateChange += HandleOnStateChange;
        buildings = new List<Building>(CityManager.Instance.buildingsInsideCity);
        npcInstances = new List<CityNPC>();
        // Example: 12 buildings with a quality cap of 8 gives 8 NPCs, plus debugNPCs extra.
        int _finalSlaveNumber = Mathf.Clamp(buildings.Count, 0, QualitySettingsConfigurator.Instance.MaxNumberOfSlavesInCity);
        List<Building> _actBuilds = FindActiveBuildings();
        PaletteGenerator _paletteGenerator = GetComponent<PaletteGenerator>();
        _paletteGenerator.Generate();
        for (int i = 0; i < _finalSlaveNumber + debugNPCs; i++)
        {
            InstantiateNpc(i, _paletteGenerator.palette.colors[UnityEngine.Random.Range(0, _paletteGenerator.palette.colors.Length)]);
            if (_actBuilds != null && _actBuilds.Count > 0)
            {
                SetNPCPositionArroundBuilding(npcInstances[i], _actBuilds);
            }
            else
            {
                SetNPCRandomPosition(npcInstances[i]);
            }
        }
        SetTargetToNPCs(_actBuilds, true);
    }

    List<Building> FindActiveBuildings()
    {
        selectedBuildings.Clear();
        List<Building> returnList = new List<Building>();
        for (int i = 0, iMax = buildings.Count; i < iMax; i++)
        {
            if (buildings[i].IsUpgradeActive())
            {
                returnList.Add(buildings[i]);
            }
        }

        return returnList;
    }

    void InstantiateNpc(int _index, Color _color)
    {
        // The random prefab index is used both to spawn the NPC and to build its name.
        int _typeIndex = UnityEngine.Random.Range(0, npcPrefabs.Length);
        Vector3 _randomNavmeshPoint = Vector3.zero;
        UnityEngine.AI.NavMeshHit _hitCast;
        // Searches the navmesh within 100 units of the world origin using area mask 1; when
        // nothing is found, no NPC is created for this index.
        if (UnityEngine.AI.NavMesh.SamplePosition(_randomNavmeshPoint, out _hitCast, 100, 1))
        {
            GameObject _newNpc = Instantiate(npcPrefabs[_typeIndex], _hitCast.position, Quaternion.identity);
            _newNpc.name = string.Format("{0}_{1}", npcPrefabs[_typeIndex].name, _index);
            npcInstances.Add(_newNpc.GetComponent<CityNPC>());
            // Reading .material gives this renderer its own material instance, so recoloring one
            // NPC leaves the shared prefab material untouched.
            _newNpc.GetComponentInChildren<SkinnedMeshRenderer>().material.color = _color;
        }
    }

    void SetTargetToNPCs(Building _target, bool _add)
    {
        List<Building> _aux = new List<Building>();
        _aux.Add(_target);
        SetTargetToNPCs(_aux, _add);
    }

    void SetTargetToNPCs(List<Building> _targets, bool _add)
    {
        if (_add)
        {
            for (int i = 0, iMax = _targets.Count; i < iMax; i++)
            {
                if (!selectedBuildings.Contains(_targets[i]))
                {
                    selectedBuildings.Add(_targets[i]);
                }
            }
        }
        else
        {
            for (int i = 0, iMax = _targets.Count; i < iMax; i++)
            {
                if (selectedBuildings.Contains(_targets[i]))
                {
                    selectedBuildings.Remove(_targets[i]);
                }
            }
        }

        // Each NPC draws its own random target, so several may share a building; with no targets,
        // every NPC gets null.
        foreach (var item in npcInstances)
        {
            Building _target = null;
            if (selectedBuildings != null && selectedBuildings.Count > 0)
            {
                _target = selectedBuildings[UnityEngine.Random.Range(0, selectedBuildings.Count)];
            }
            item.GoToBuild(_target);
        }
    }

    void SetNPCRandomPosition(CityNPC _cityNPC)
    {
        Vector3 _pos = Vector3.zero;
        Vector3 _randomDir = UnityEngine.Random.insideUnitSphere;
        _randomDir.y = 0;
        // insideUnitSphere has length at most 1, so once y is zeroed the offset lies within 15
        // units of (1,0,1) on the ground plane.
        _pos = new Vector3(1, 0, 1) + (_randomDir * 15);
        if (buildings.Count > 0)
        {
            Building _actBuilding = buildings[UnityEngine.Random.Range(0, buildings.Count)];
            if (_actBuilding != null)
            {
                // The obstacle radius is added on all three axes, height included, so the spot
                // sits beside the building instead of inside it.
                _pos += _actBuilding.transform.position + Vector3.one * _actBuilding.GetObstacleRadious();
            }
        }

        _cityNPC.transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
        _cityNPC.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(_pos);
    }

    void SetNPCPositionArroundBuilding(CityNPC _cityNpc, List<Building> _buildings)
    {
        Building _randomBuilding = _buildings[UnityEngine.Random.Range(0, _buildings.Count)];
        float _radius = _randomBuilding.GetObstacleRadious();
        // The offset is a square of side 2r on the ground plane; with radius 3, x and z each fall
        // in [-3, 3].
        Vector3 _randomOffset = Vector3.right * UnityEngine.Random.Range(-_radius, _radius) + Vector3.forward * UnityEngine.Random.Range(-_radius, _radius);
        Vector3 _finalPos = _randomBuilding.transform.position + _randomOffset;
        // The NPC starts out facing the building it was placed around.
        _cityNpc.transform.LookAt(_randomBuilding.transform.position);
        _cityNpc.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(_finalPos);
    }
}
