/*
 * Keeps the chosen language as an int under the PlayerPrefs key "lang", with 0 for Czech and 1 for
 * English. The scene buttons write and save that value, then raise a static event that the
 * translator components listen to. Update reads the value every frame and keeps only the matching
 * pair of video objects active.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LanguageManager : MonoBehaviour
{
    
    public static event System.Action OnLanguageChanged;
    
    public GameObject vidCZ;
    public GameObject vidEN;
    public GameObject StoryVidCZ;
    public GameObject StoryVidEN;
    
    void Awake()
    {
        
        if (!PlayerPrefs.HasKey("lang"))
        {
            PlayerPrefs.SetInt("lang", 0); // výchozí jazyk (CZ)
            PlayerPrefs.Save();
        }
    }
    
    void Update()
    {
        if(GetLanguage() == 0)
        {
            vidCZ.SetActive(true);
            vidEN.SetActive(false);
            StoryVidCZ.SetActive(true);
            StoryVidEN.SetActive(false);
        }
        else
        {
            vidEN.SetActive(true);
            vidCZ.SetActive(false);
            StoryVidEN.SetActive(true);
            StoryVidCZ.SetActive(false);
        }
    }

    // Tlačítka ve scéně
    public void onButtonClickCZ()
    {
        
        PlayerPrefs.SetInt("lang", 0);
        PlayerPrefs.Save();

        OnLanguageChanged?.Invoke();
    }

    public void onButtonClickEn()
    {
       
        PlayerPrefs.SetInt("lang", 1);
        PlayerPrefs.Save();

        OnLanguageChanged?.Invoke();
    }

    public static int GetLanguage()
    {
        // A missing key reads as 0, so Czech applies even before Awake seeds the key.
        return PlayerPrefs.GetInt("lang", 0);
    }
}
