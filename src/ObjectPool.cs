/*
 * Keeps inactive copies of a prefab in a queue for reuse. Start fills the queue, GetObject takes
 * from it, and ReturnObject deactivates and requeues.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject prefab; // Prefab to be pooled
    public int initialSize = 10; // Initial number of objects in the pool

    private Queue<GameObject> poolQueue = new Queue<GameObject>();

    private void Start()
    {
        for (int i = 0; i < initialSize; i++)
        {
            GameObject obj = Instantiate(prefab);
            // Deactivating before SetPool means placement in RatMovement's OnEnable waits until
            // the object is next activated.
            obj.SetActive(false);
            poolQueue.Enqueue(obj);

            var movement = obj.GetComponent<RatMovement>();
            if (movement != null)
            {
                movement.SetPool(this);
            }
        }
    }

    public GameObject GetObject()
    {
        if (poolQueue.Count > 0)
        {
            GameObject obj = poolQueue.Dequeue();
            obj.SetActive(true);
            return obj;
        }
        else
        {
            // When the queue is empty, a new copy is made but returned inactive and unqueued, so
            // the caller must activate it, as RatSpawner does.
            GameObject obj = Instantiate(prefab);
            obj.SetActive(false);
            var movement = obj.GetComponent<RatMovement>();
            if (movement != null)
            {
                movement.SetPool(this);
            }
            return obj;
        }
    }

    public void ReturnObject(GameObject obj)
    {
        obj.SetActive(false);
        poolQueue.Enqueue(obj);
        Debug.Log("Object returned to pool"); // Debug message
    }
}
