/*
 * Places an arena's traps from a preset and hands out safe positions for fighters. Loading
 * instantiates each trap prefab from Resources, snaps it to the scene grid, registers it on its
 * cell during play and copies its timings, then may merge combinable traps into one mesh. The
 * random safe-cell picker never returns a cell twice or one near an occupied position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioTrapPreset : ScriptableObject
{
	[Serializable]
	public class TrapConfig
	{
		public string trap;

		public Vector3 position;

		public int timeOn;

		public int timeOff;

		public int startDelay;

		public bool useRotation;

		public Quaternion rotation;
	}

	[Serializable]
	public class TrapSafeCell
	{
		public Vector3 position;

		[Range(0f, 360f)]
		public float rotationY;

		/// <summary>
		/// Both turns are about the vertical axis, giving a yaw of 90 minus rotationY degrees:
		/// rotationY 90 gives identity, 0 a quarter turn.
		/// </summary>
		public Quaternion GetRotation()
		{
			return Quaternion.AngleAxis(rotationY, Vector3.down) * Quaternion.AngleAxis(90f, Vector3.up);
		}
	}

	[Tooltip("It's used in the Games Of Glory screen. It's not necesarry that haave the same number as the prese")]
	public string trapPresetNumber;

	public List<TrapConfig> scenarioTraps;

	[Tooltip("A list of cells that can be use to save positioning a fighter in the arena")]
	public List<TrapSafeCell> safeCellList;

	public static void LoadPreset(List<TrapConfig> _trapsConfigs, bool _combineTraps)
	{
		GFFGrid gFFGrid = UnityEngine.Object.FindObjectOfType<GFFGrid>();
		// Outside play mode, traps from an earlier load are destroyed first so repeated editor
		// loads do not stack copies.
		if (!Application.isPlaying)
		{
			GameObject[] oldTraps = GameObject.FindGameObjectsWithTag("Trap");
			for (int i = 0; i < oldTraps.Length; i++)
			{
				UnityEngine.Object.DestroyImmediate(oldTraps[i].gameObject);
			}
		}
		List<TrapController> combinableTraps = new List<TrapController>();
		foreach (TrapConfig item in _trapsConfigs)
		{
			GameObject original = Resources.Load<GameObject>("Traps/" + item.trap);
			GameObject gameObject = UnityEngine.Object.Instantiate(original, item.position, original.transform.rotation);
			gameObject.name = item.trap;
			TrapController component = gameObject.GetComponent<TrapController>();
			if (item.useRotation)
			{
				component.transform.rotation = item.rotation;
			}
			// Snapping comes first so the cell is looked up from the snapped position.
			gFFGrid.Snap(gameObject.transform);
			if (Application.isPlaying)
			{
				GFFGridCell cell = gFFGrid.GetCell(gameObject.transform);
				cell.AssignedTrap = component;
				// On a cell flagged as ending at the border, traps that opt in move 1.75 units
				// along their own forward axis.
				if (cell.endsJustInTheBorder && component.useEndInBorderForPositioning)
				{
					component.transform.Translate(component.transform.forward * 1.75f, Space.World);
				}
			}
			component.timeOn = item.timeOn;
			component.timeOff = item.timeOff;
			component.startDelay = item.startDelay;
			if (component.canBeCombinedForOptimization)
			{
				combinableTraps.Add(component);
			}
		}
		if (combinableTraps.Count <= 0)
		{
			return;
		}
		if (_combineTraps)
		{
			CombineInstance[] combine = new CombineInstance[combinableTraps.Count];
			for (int i = 0; i < combinableTraps.Count; i++)
			{
				MeshFilter trapMeshFilter = combinableTraps[i].GetComponent<MeshFilter>();
				combine[i].mesh = trapMeshFilter.sharedMesh;
				// Each mesh is taken with its world matrix and its renderer is hidden; the trap
				// object itself stays in the scene.
				combine[i].transform = trapMeshFilter.transform.localToWorldMatrix;
				trapMeshFilter.GetComponent<MeshRenderer>().enabled = false;
			}
			Mesh mesh = new Mesh();
			// Merging with matrices bakes vertices into world space, so the combined object sits
			// at the origin with no rotation, drawn with the first trap's material.
			mesh.CombineMeshes(combine, true, true);
			GameObject combinedObject = new GameObject("Combined Traps");
			combinedObject.transform.position = Vector3.zero;
			combinedObject.transform.rotation = Quaternion.identity;
			combinedObject.AddComponent<MeshFilter>().mesh = mesh;
			combinedObject.AddComponent<MeshRenderer>().material = combinableTraps[0].GetComponent<MeshRenderer>().material;
		}
	}

	public bool IsSafeCell(Vector3 _position)
	{
		int i = 0;
		while (i < safeCellList.Count)
		{
			// A cell matches when it lies within 0.5 units of the position.
			if (Distance(_position, safeCellList[i].position) < 0.5f)
			{
				return true;
			}
			i++;
		}
		return false;
	}

	public TrapSafeCell[] GetSafeCells(int _numberOfSafeCells, List<Vector3> _occupiedPositions = null)
	{
		// Null for a non-positive count or one larger than the safe-cell list.
		if (_numberOfSafeCells <= 0)
		{
			return null;
		}
		if (_numberOfSafeCells > safeCellList.Count)
		{
			return null;
		}
		TrapSafeCell[] cells = new TrapSafeCell[_numberOfSafeCells];
		List<int> usedIndices = new List<int>();
		List<int> occupiedIndices = new List<int>();
		// E.g. 3 cells, 2 requested: draw 1 is occupied, draw 0 is kept, draw 2 is occupied, then
		// 1 used plus 2 occupied covers all 3 and null is returned.
		for (int i = 0; i < _numberOfSafeCells; i++)
		{
			// Once used and occupied indices cover every cell, none is free; otherwise the redraw
			// loop below always has a free index to reach.
			if (usedIndices.Count + occupiedIndices.Count >= safeCellList.Count)
			{
				return null;
			}
			int index = UnityEngine.Random.Range(0, safeCellList.Count);
			while (CheckAlreadyBeenUsed(index, usedIndices) || CheckAlreadyBeenUsed(index, occupiedIndices))
			{
				index = UnityEngine.Random.Range(0, safeCellList.Count);
			}
			if (_occupiedPositions != null)
			{
				bool occupied = false;
				for (int j = 0; j < _occupiedPositions.Count; j++)
				{
					// Occupied means a squared distance under 0.5, about 0.71 units.
					if ((_occupiedPositions[j] - safeCellList[index].position).sqrMagnitude < 0.5f)
					{
						occupied = true;
						break;
					}
				}
				if (occupied)
				{
					// An occupied cell repeats the slot with a new draw, and the index is
					// recorded as occupied so it is not drawn again.
					occupiedIndices.Add(index);
					i--;
					continue;
				}
			}
			usedIndices.Add(index);
			cells[i] = safeCellList[index];
		}
		return cells;
	}

	private bool CheckAlreadyBeenUsed(int _indexToCheck, List<int> _indexList)
	{
		bool result = false;
		if (_indexList != null && _indexList.Count > 0)
		{
			for (int i = 0; i < _indexList.Count; i++)
			{
				// Scans the whole list without stopping early; a null or empty list counts as
				// unused.
				if (_indexList[i] == _indexToCheck)
				{
					result = true;
				}
			}
		}
		return result;
	}

	private static float Distance(Vector3 a, Vector3 b)
	{
		Vector3 delta = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		return Mathf.Sqrt(delta.x * delta.x + delta.y * delta.y + delta.z * delta.z);
	}
}
