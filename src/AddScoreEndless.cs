using UnityEngine;

/// <summary>
/// Holds the endless run's score: one point for each whole second of game time.
/// </summary>
public class AddScoreEndless : MonoBehaviour
{
    public int score;
    private float timer;

    void OnEnable()
    {
        // Nový běh začíná od nuly
        score = 0;
        timer = 0f;
    }

    void Update()
    {
        timer += Time.deltaTime;
        score = (int)timer;
    }
}
