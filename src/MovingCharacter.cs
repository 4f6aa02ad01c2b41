using UnityEngine;

/// A family member that a cutscene moves; the scenes only list them.
public class MovingCharacter : MonoBehaviour
{
}
