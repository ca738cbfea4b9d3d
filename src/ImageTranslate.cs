/*
 * Swaps this object's Image sprite between a Czech and an English variant, based on the stored
 * language, each time it is enabled and whenever LanguageManager raises its change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageTranslate : MonoBehaviour
{
    public Sprite spriteCZ;
    public Sprite spriteEN;

    private Image img;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    void OnEnable()
    {
        ApplySprite();
    }

    void Start()
    {
        // The handler stays subscribed from Start until destruction, so a language change made
        // while this object is disabled still updates the sprite.
        LanguageManager.OnLanguageChanged += ApplySprite;
    }

    void OnDestroy()
    {
        LanguageManager.OnLanguageChanged -= ApplySprite;
    }

    void ApplySprite()
    {
        if (LanguageManager.GetLanguage() == 0) // CZ
            img.sprite = spriteCZ;
        else
            img.sprite = spriteEN;
    }
}
