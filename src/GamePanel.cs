/*
 * Declares an empty MonoBehaviour with no fields or messages.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour {
}
