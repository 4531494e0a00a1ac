/*
 * A spawn point counts as occupied when any collider on layer 8 (mask 256) lies within 5 units.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public bool IsOccupied()
    {
        return (Physics.OverlapSphere(base.transform.position, 5f, 256).Length > 0);
    }
}
