using UnityEngine;

public class RatSpawner : MonoBehaviour
{
    public ObjectPool ratPool; // Reference to the object pool for rats
    public float spawnInterval = 2f; // Interval between each rat spawn

    /// <summary>
    /// The first rat comes at once. The interval is read only here, so changes take effect on the
    /// next enable.
    /// </summary>
    private void OnEnable()
    {
        // Start spawning rats when this object is enabled
        InvokeRepeating(nameof(SpawnRat), 0f, spawnInterval);
    }

    private void OnDisable()
    {
        // Stop spawning rats when this object is disabled
        CancelInvoke(nameof(SpawnRat));
    }

    private void SpawnRat()
    {
        GameObject rat = ratPool.GetObject();
        if (rat != null)
        {
            RatMovement movement = rat.GetComponent<RatMovement>();
            if (movement != null)
            {
                // Set before SetActive so that OnEnable sees the rat as initialized.
                movement.SetPool(ratPool);
                rat.SetActive(true);
                Debug.Log("Rat spawned and activated"); // Debug message
            }
            else
            {
                Debug.LogError("RatMovement component not found on rat object.");
            }
        }
        else
        {
            Debug.LogError("No available rat object in the pool.");
        }
    }
}
