using UnityEngine;

public class SoundOcclusionListener : MonoBehaviour
{
}
