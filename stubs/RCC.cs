// Stand-in for the car-controller package: car physics is not rebuilt, so the controllers hold
// only the flags that the game sets, and the camera follows the car it is given.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    GameObject playerCar;

    public void SetPlayerCar(GameObject car) => playerCar = car;

    void Update()
    {
        if (playerCar) transform.position = playerCar.transform.position;
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}

public class RCC_AICarController : MonoBehaviour { }
