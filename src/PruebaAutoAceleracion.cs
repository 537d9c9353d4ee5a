using UnityEngine;

public class PruebaAutoAceleracion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Runs once at start; throws if this object lacks RGSK.PlayerControl.
        GetComponent<RGSK.PlayerControl>().autoAcceleration = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
