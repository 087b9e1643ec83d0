using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Collects the game's analytics events for this session and writes each to the log; nothing is
/// sent anywhere.
/// </summary>
public sealed class AnalyticsManager : MonoBehaviour
{
	public static AnalyticsManager Instance;

	private Dictionary<EventName, int> eventCounts = new Dictionary<EventName, int>();

	private void Awake()
	{
		Instance = this;
	}

	public int GetEventCount(EventName eventName)
	{
		int count;
		eventCounts.TryGetValue(eventName, out count);
		return count;
	}

	public void Record(EventName eventName, Dictionary<string, object> parameters)
	{
		int count;
		eventCounts.TryGetValue(eventName, out count);
		eventCounts[eventName] = count + 1;

		StringBuilder sb = new StringBuilder("Analytics: ");
		sb.Append(eventName);
		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> kv in parameters)
			{
				sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
			}
		}
		Debug.Log(sb.ToString());
	}
}
