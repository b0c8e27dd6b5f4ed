using UnityEngine;

public class RemovePhysicsAndCollision : MonoBehaviour
{
}
