using UnityEngine;

/// <summary>
/// An opponent's place in the race, written each frame by posManager.
/// </summary>
public class computerCarPos : MonoBehaviour
{
    public int computerCarNumber;
}
