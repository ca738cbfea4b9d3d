/*
 * On each enable, hides both generator objects and turns them back on after four seconds.
 */
using System.Collections;
using UnityEngine;

public class StartCounter : MonoBehaviour
{
    public GameObject Generator1;
    public GameObject Generator2;

    void OnEnable()
    {
        // Deaktivace generátorů při zapnutí objektu
        Generator1.SetActive(false);
        Generator2.SetActive(false);

        // Spuštění korutiny
        StartCoroutine(StartGenerators());
    }

    /// <summary>
    /// Deactivating this GameObject during the wait stops the coroutine, leaving both generators
    /// off until the next enable restarts the count.
    /// </summary>
    IEnumerator StartGenerators()
    {
        // Počkej 4 s
        yield return new WaitForSeconds(4f);

        // Aktivace generátorů
        if (Generator1 != null)
            Generator1.SetActive(true);
        if (Generator2 != null)
            Generator2.SetActive(true);
    }
}
