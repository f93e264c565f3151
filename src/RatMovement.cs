using UnityEngine;

public class RatMovement : MonoBehaviour
{
    public float speed = 5f;
    private Vector2 direction;
    public float screenEdgeBuffer = 1f; // Buffer, in world units, to ensure rat is off-screen
    private ObjectPool pool;
    private bool initialized = false;

    /// <summary>
    /// Skipped until SetPool has run, so the activation inside Instantiate does not position a rat
    /// with no pool.
    /// </summary>
    private void OnEnable()
    {
        if (initialized)
        {
            if (Camera.main == null)
            {
                Debug.LogError("Main camera not found.");
                return;
            }

            // Spawn at a random position off-screen
            transform.position = GetRandomScreenEdgePosition();
            Debug.Log($"Rat spawned at {transform.position}"); // Debug message

            // Set the direction to towards the center of the screen
            Vector2 screenCenter = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            // Normalized so speed is in world units per second. If the rat starts exactly on the
            // centre, this is zero and it never moves.
            direction = (screenCenter - (Vector2)transform.position).normalized;

            // Rotate the rat to face the direction it's moving
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // Subtracting 90 means the sprite faces +Y at zero rotation. For example, heading
            // (1,0) gives angle 0 and rotation -90, turning the sprite to face right.
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle - 90));
            Debug.Log($"Rat direction set to {direction}, angle {angle}"); // Debug message
        }
    }

    private void Update()
    {
        if (!initialized)
        {
            return;
        }
        if (pool == null)
        {
            Debug.LogError("Object pool not set.");
            return;
        }

        // Move the rat
        transform.Translate(direction * speed * Time.deltaTime, Space.World);
        Debug.Log($"Rat position: {transform.position}"); // Debug message

        // Check if the rat is off-screen
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // The buffer in pixels, as at spawn.
        float buffer = screenEdgeBuffer * Screen.height / (2 * Camera.main.orthographicSize);
        if (screenPoint.x < -buffer || screenPoint.x > Screen.width + buffer || screenPoint.y < -buffer || screenPoint.y > Screen.height + buffer)
        {
            // Recycling runs every frame until then, because the return deactivates the rat and
            // stops Update.
            pool.ReturnObject(gameObject);
            Debug.Log("Rat returned to pool"); // Debug message
        }
    }

    private Vector2 GetRandomScreenEdgePosition()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            Debug.LogError("Main camera not found.");
            return Vector2.zero;
        }

        Vector2 spawnPosition = Vector2.zero;
        int edge = Random.Range(0, 4);
        // Positions here are in screen pixels, and the buffer is in world units: the camera shows
        // Screen.height pixels over 2 * orthographicSize units.
        float buffer = screenEdgeBuffer * Screen.height / (2 * cam.orthographicSize);

        switch (edge)
        {
            case 0: // Top
                spawnPosition = new Vector2(Random.Range(0f, Screen.width), Screen.height + buffer);
                break;
            case 1: // Bottom
                spawnPosition = new Vector2(Random.Range(0f, Screen.width), -buffer);
                break;
            case 2: // Left
                spawnPosition = new Vector2(-buffer, Random.Range(0f, Screen.height));
                break;
            case 3: // Right
                spawnPosition = new Vector2(Screen.width + buffer, Random.Range(0f, Screen.height));
                break;
        }

        return cam.ScreenToWorldPoint(spawnPosition);
    }

    public void SetPool(ObjectPool objectPool)
    {
        pool = objectPool;
        initialized = true;
    }
}
