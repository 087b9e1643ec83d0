using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks several entries of DataSource by name: a name ended in the InputField under this object
/// adds the first entry that matches it (the same name, else one that contains it, ignoring
/// case), or takes it away when already picked; an empty name clears the picks. The Toggle under
/// it chooses "any of them" (on) or "all of them" (off). Each change reports the picked indices in
/// DataSource and that choice through onSearchChange; the Text named "Picked" lists the picks.
/// </summary>
public class ComplexSearchUI : MonoBehaviour
{
	public List<string> DataSource = new List<string>();

	public event Action<List<int>, bool> onSearchChange;

	private List<int> picked = new List<int>();
	private InputField input;
	private Toggle anyToggle;

	private void Awake()
	{
		input = GetComponentInChildren<InputField>(true);
		if (input != null)
		{
			input.onEndEdit.AddListener(OnNameEntered);
		}
		anyToggle = GetComponentInChildren<Toggle>(true);
		if (anyToggle != null)
		{
			anyToggle.onValueChanged.AddListener(OnAnyChanged);
		}
	}

	private int FindEntry(string name)
	{
		int index = DataSource.FindIndex(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
		if (index < 0)
		{
			index = DataSource.FindIndex(x => x != null && x.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
		}
		return index;
	}

	private void OnNameEntered(string name)
	{
		name = (name ?? string.Empty).Trim();
		if (name.Length == 0)
		{
			// leaving the empty field (its edit ends on deselect) changes nothing when nothing is picked
			if (picked.Count == 0)
			{
				return;
			}
			picked.Clear();
		}
		else
		{
			int index = FindEntry(name);
			if (index < 0)
			{
				return;
			}
			if (picked.Contains(index))
			{
				picked.Remove(index);
			}
			else
			{
				picked.Add(index);
			}
		}
		input.text = string.Empty;
		Changed();
	}

	private void OnAnyChanged(bool any)
	{
		Changed();
	}

	private void Changed()
	{
		Transform list = transform.Find("Picked");
		if (list != null && list.GetComponent<Text>() != null)
		{
			List<string> names = picked.ConvertAll(i => DataSource[i]);
			list.GetComponent<Text>().text = string.Join(", ", names);
		}
		if (onSearchChange != null)
		{
			onSearchChange(new List<int>(picked), anyToggle != null && anyToggle.isOn);
		}
	}
}
