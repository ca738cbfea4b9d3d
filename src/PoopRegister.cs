/*
 * Registers its own GameObject with the limiter at Start, when a limiter exists.
 */
using UnityEngine;

public class PoopRegister : MonoBehaviour
{
    void Start()
    {
        if (PoopLimiter.Instance != null)
            PoopLimiter.Instance.RegisterPoop(gameObject);
    }
}
