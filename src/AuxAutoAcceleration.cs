/*
 * At Start, switches on auto-acceleration in this object's PlayerControl and then raises the
 * static VehicleSpawned event, so listeners hear of each spawn.
 */
using UnityEngine;
using RGSK;

public class AuxAutoAcceleration : MonoBehaviour
{
    public delegate void RaceHandler();
    public static event RaceHandler VehicleSpawned;

    private static void NotifyVehicleSpawned()
    {
        if (VehicleSpawned != null)
        {
            VehicleSpawned();        
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<PlayerControl>().autoAcceleration = true;
        NotifyVehicleSpawned();     
    }
}
