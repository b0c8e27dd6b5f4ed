/*
 * Records a room's box bounds when enabled, then at Start links the room to every portal whose
 * bounds overlap it; a listener walks these links between rooms and doorways.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A room for sound. Rooms touch only doorways (portals), and doorways only rooms.
/// </summary>
[RequireComponent (typeof (BoxCollider))]
public class SoundOcclusionZone : MonoBehaviour
{
	public List<SoundOcclusionZone> touchingZones = new List<SoundOcclusionZone>();
	public Bounds triggerBounds;
	public SoundOcclusionListener soundOcclusionListener;

	protected virtual void OnEnable()
	{
		triggerBounds = GetComponent<Collider>().bounds;
		soundOcclusionListener = (SoundOcclusionListener)FindObjectOfType(typeof(SoundOcclusionListener));
	}

	protected virtual void OnDisable()
	{
	}

	void Start()
	{
		FindTouchingZones();
	}

	public virtual void FindTouchingZones()
	{
		// Clearing first keeps a repeated call from adding a portal twice.
		touchingZones.Clear();
		foreach (SoundOcclusionPortal portal in FindObjectsOfType<SoundOcclusionPortal>())
		{
			// A portal whose OnEnable has not run still has default bounds. A room of depth 10 at
			// z 0 (z -5 to 5) overlaps a depth-1 door at z 5 (z 4.5 to 5.5).
			if (triggerBounds.Intersects(portal.triggerBounds)) touchingZones.Add(portal);
		}
	}
}
