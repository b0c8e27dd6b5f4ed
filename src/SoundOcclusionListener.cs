using UnityEngine;
using System.Collections.Generic;
using JALVIRIO;

/// <summary>
/// Beside the camera: finds the way a sound takes through rooms and doorways to reach it.
/// </summary>
public class SoundOcclusionListener : MonoBehaviour
{
	// The zones and portals from the sound's room to the listener's, or null if either is outside
	// every room or no way joins them.
	public SoundOcclusionPath FindPath(Vector3 soundPosition)
	{
		SoundOcclusionZone start = ZoneAt(soundPosition);
		SoundOcclusionZone end = ZoneAt(transform.position);
		if (!start || !end) return null;

		// Breadth first, so the way through the fewest doorways is found.
		Dictionary<SoundOcclusionZone, SoundOcclusionZone> cameFrom = new Dictionary<SoundOcclusionZone, SoundOcclusionZone>();
		Queue<SoundOcclusionZone> open = new Queue<SoundOcclusionZone>();
		cameFrom[start] = null;
		open.Enqueue(start);
		while (open.Count > 0 && !cameFrom.ContainsKey(end))
		{
			SoundOcclusionZone current = open.Dequeue();
			foreach (SoundOcclusionZone next in current.touchingZones)
			{
				if (cameFrom.ContainsKey(next)) continue;
				cameFrom[next] = current;
				open.Enqueue(next);
			}
		}
		if (!cameFrom.ContainsKey(end)) return null;

		SoundOcclusionPath path = new SoundOcclusionPath();
		for (SoundOcclusionZone zone = end; zone; zone = cameFrom[zone])
		{
			SoundOcclusionPathNode node = new SoundOcclusionPathNode();
			node.zone = zone;
			path.pathNodes.Insert(0, node);
		}
		return path;
	}

	static SoundOcclusionZone ZoneAt(Vector3 position)
	{
		foreach (SoundOcclusionZone zone in FindObjectsOfType<SoundOcclusionZone>())
		{
			if (!(zone is SoundOcclusionPortal) && zone.triggerBounds.Contains(position)) return zone;
		}
		return null;
	}
}
