/*
 * After the VideoPlayer on this object reaches its end point, waits ten seconds, then shows Menu
 * and hides the object held in Intro.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

public class VideoOutroActivateMenu : MonoBehaviour
{
    public GameObject Menu;   
    public GameObject Intro;      

    private VideoPlayer vp;

    void Start()
    {
        vp = GetComponent<VideoPlayer>();
        vp.loopPointReached += OnVideoFinished;
    }

    void OnVideoFinished(VideoPlayer player)
    {
        // Spustíme korutinu, která počká 10 s a pak aktivuje menu
        StartCoroutine(ActivateMenuWithDelay());
    }

    IEnumerator ActivateMenuWithDelay()
    {
        // Each end event starts its own delay, so a looping video that reaches its end again
        // queues another activation.
        yield return new WaitForSeconds(10f);

        if (Menu != null)
            Menu.SetActive(true);
        if (Intro != null)
            Intro.SetActive(false);
    }
}
