using UnityEngine;

/// <summary>
/// Marks a collider as ground: when the car's box (BoxCollisionController) touches it, the stage
/// ends at once.
/// </summary>
public class GroundCollisionController : MonoBehaviour {
}
