/*
 * Holds registered objects in arrival order and destroys the oldest once more than maxNumber are
 * held. Only the first Instance is kept; later copies destroy their own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoopLimiter : MonoBehaviour
{
   public static PoopLimiter Instance;
    public int maxNumber = 1000;

    private Queue<GameObject> poopQueue = new Queue<GameObject>();

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);
    }

    public void RegisterPoop(GameObject poop)
    {
        poopQueue.Enqueue(poop);

        if (poopQueue.Count > maxNumber)
        {
            GameObject oldPoop = poopQueue.Dequeue();
            // An object already destroyed elsewhere compares equal to null and is skipped.
            if (oldPoop != null)
                Destroy(oldPoop);
        }
    }
}
