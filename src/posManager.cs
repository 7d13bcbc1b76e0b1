using System.Linq;
using UnityEngine;

/// <summary>
/// Stands at the finish. Each frame it ranks the player's car and the active opponents by their
/// distance to this object, nearest first, into playerPos and each opponent's computerCarNumber.
/// </summary>
public class posManager : MonoBehaviour
{
    public static int playerPos;

    void Update()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject[] cars = GameObject.FindGameObjectsWithTag("computerCAr")
            .Append(player)
            .Where(car => car)
            .OrderBy(car => Vector3.Distance(car.transform.position, transform.position))
            .ToArray();

        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i] == player)
                playerPos = i + 1;
            else
                cars[i].GetComponent<computerCarPos>().computerCarNumber = i + 1;
        }
    }
}
