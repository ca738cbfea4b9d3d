/*
 * When the VideoPlayer on this object reaches its end point, shows Menu and hides Intro; the
 * handler is attached in Start.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoEndActivateMenu : MonoBehaviour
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
        if (Menu != null)
            Menu.SetActive(true);

            Intro.SetActive(false);
    }
}
