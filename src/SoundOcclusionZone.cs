using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (BoxCollider))]
public class SoundOcclusionZone : MonoBehaviour
{
	public List<SoundOcclusionZone> touchingZones = new List<SoundOcclusionZone>();
	public Bounds triggerBounds;
	public SoundOcclusionListener soundOcclusionListener;

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	public virtual void FindTouchingZones()
	{
	}
}
