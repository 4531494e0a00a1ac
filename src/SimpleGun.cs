using UnityEngine;

/// <summary>
/// On a left-click press, casts up to 500 units from the mouse position; hits on objects without a
/// Forcefield are ignored.
/// </summary>
public class SimpleGun : MonoBehaviour
{

    void Update()
    {
        // If the user clicked the left mouse button...
        if (Input.GetMouseButtonDown(0))
        {
            // ... shoot a ray from the camera through the mouse's current screen position.
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 500.0f))
            {
                // Get the forcefield from the transform we hit (this will be null if there is none).
                Forcefield ff = hit.transform.gameObject.GetComponent<Forcefield>();
                if (ff != null)
                {
                    float hitValue = Random.Range(-7.0f, 1.0f);
                }
            }
        }
    }
}
