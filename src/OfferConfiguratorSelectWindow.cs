/*
 * Lists a dropdown's options as selectable rows in a window and writes the chosen row back to the
 * dropdown. Open clones a row per option after the first and marks the current value; either
 * button calls Close, which unhooks and destroys all rows so the next Open starts empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class OfferConfiguratorSelectWindow : MonoBehaviour
{
	public void OnEnable()
	{
		closeButton.OnClickEvent += OnCloseButton;
		selectButton.OnClickEvent += OnSelectButton;
	}

	public void OnDisable()
	{
		closeButton.OnClickEvent -= OnCloseButton;
		selectButton.OnClickEvent -= OnSelectButton;
	}

	public void Open(Dropdown _dropdown)
	{
		gameObject.SetActive(true);

		dropdown = _dropdown;
		int currentValue = dropdown.value;

		List<Dropdown.OptionData> options = _dropdown.options;
		for (int i = 0; i < options.Count; i++)
		{
			InstantiateRow(options[i], i);
		}

		// Option 0 gets no row, so option k sits at createdRows[k - 1]; a value of 3 marks
		// createdRows[2].
		if (currentValue > 0)
		{
			selectedRow = createdRows[currentValue - 1];
			selectedRow.SelectRow();
		}
	}

	public void Close()
	{
		for (int i = 0; i < createdRows.Count; i++)
		{
			createdRows[i].OnRowSelected -= OnRowSelected;
			Destroy(createdRows[i].gameObject);
		}
		createdRows.Clear();
		selectedRow = null;
		gameObject.SetActive(false);
	}

	private void InstantiateRow(Dropdown.OptionData _info, int _index)
	{
		if (_index == 0)
		{
			return;
		}

		// The template is enabled only while cloning so each copy starts active, then hidden
		// again.
		template.gameObject.SetActive(true);
		var row = Instantiate<OffersConfiguratorSelectTemplate>(template);
		row.transform.parent = template.transform.parent;
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;

		row.Initialize(_info, _index);
		row.OnRowSelected += OnRowSelected;
		createdRows.Add(row);

		template.gameObject.SetActive(false);
	}

	private void OnRowSelected(int _index)
	{
		for (int i = 0; i < createdRows.Count; i++)
		{
			createdRows[i].DeselectRow();
		}
		createdRows[_index].SelectRow();
		selectedRow = createdRows[_index];
	}

	private void OnSelectButton(GameObject _source)
	{
		// With nothing selected the dropdown keeps its value, but the window still closes.
		if (selectedRow != null)
		{
			dropdown.value = selectedRow.index;
		}
		Close();
	}

	private void OnCloseButton(GameObject _source)
	{
		Close();
	}
}
