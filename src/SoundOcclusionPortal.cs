 /*
  * A box-shaped occlusion zone that acts as a portal between other zones. When enabled, it caches
  * its collider bounds and center and finds the scene's listener. It then links itself to every
  * overlapping zone that is not a portal.
  */
 using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class SoundOcclusionPortal :  SoundOcclusionZone {
    public float    volumeReduction = 0.5f;
    public float    volumeReductionDistance = 5f;
    public float    pitchReduction = -0.5f;
    public float    pitchReductionDistance = 5f;

    private Vector3 centerPosition = Vector3.zero;

    public Vector3 CenterPosition {
        get {
            return centerPosition;
        }
    }

    protected override void OnEnable () {
        // The bounds and center are read only when enabled, so moving the portal later leaves
        // CenterPosition stale until it is re-enabled.
        triggerBounds	  = GetComponent<Collider> ().bounds;
        centerPosition    = triggerBounds.center;
        soundOcclusionListener = (SoundOcclusionListener) FindObjectOfType (typeof (SoundOcclusionListener));  // look for the sound Occlusion Listener object
    }

    /// <summary>
    /// Empty override, so the base zone's disable logic does not run for portals.
    /// </summary>
    protected override void OnDisable () {

    }

    public override void FindTouchingZones () {                                                        // look for all touching zones
        SoundOcclusionZone[] allZones = FindObjectsOfType <SoundOcclusionZone> ();
        // Cleared first so that repeated calls rebuild the list instead of adding duplicates.
        touchingZones.Clear ();
        for (int i = 0; i < allZones.Length; i++) {
            // Portals never list other portals, which also excludes this portal itself.
            if (allZones[i] is SoundOcclusionPortal) continue;
            if (GetComponent<BoxCollider> ().bounds.Intersects (allZones[i].GetComponent<BoxCollider>().bounds))
                touchingZones.Add (allZones[i]);
        }
    }

}
