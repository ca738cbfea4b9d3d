/*
 * Each enable activates one of three objects and deactivates the others, following a fixed
 * eleven-step cycle rather than a random pick.
 */
using UnityEngine;

public class RandomBGActivator : MonoBehaviour
{
    public GameObject objectA;
    public GameObject objectB;
    public GameObject objectC;

    private int[] sequence = new int[] { 0, 1, 2, 0, 2, 1, 0, 2, 1, 0, 2 };
    private int currentIndex = 0;

    void OnEnable()
    {
        GameObject[] objects = { objectA, objectB, objectC };
        int selected = sequence[currentIndex];

        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] != null)
                objects[i].SetActive(i == selected);
        }

        // Successive enables show A, B, C, A, C, B and so on, then wrap back to the start of the
        // cycle.
        currentIndex++;
        if (currentIndex >= sequence.Length)
            currentIndex = 0;
    }
}
