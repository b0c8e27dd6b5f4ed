using UnityEngine;

public class ImpactEffects : MonoBehaviour
{
}
