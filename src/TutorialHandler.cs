using System.Collections;
using UnityEngine;

public class TutorialHandler : MonoBehaviour
{
    public GameObject Tutorial;
    private Coroutine tutorialCoroutine;

    void Update()
    {
        if (Tutorial == null)
            return;

        // Pokud tutorial je aktivní a žádná korutina není spuštěna, spustit
        if (Tutorial.activeSelf && tutorialCoroutine == null)
        {
            tutorialCoroutine = StartCoroutine(TutorialTimer());
        }

        // Pokud tutorial je neaktivní, a korutina běží, zastavit
        if (!Tutorial.activeSelf && tutorialCoroutine != null)
        {
            StopCoroutine(tutorialCoroutine);
            tutorialCoroutine = null;
        }
    }

    private IEnumerator TutorialTimer()
    {
        // Počkat 30 sekund
        yield return new WaitForSeconds(30f);

        // Po čase zavřít tutorial (pokud je stále aktivní)
        if (Tutorial != null && Tutorial.activeSelf)
        {
            Tutorial.SetActive(false);
        }

        // Cleared so the next show of the tutorial starts a fresh timer.
        tutorialCoroutine = null;
    }
}
