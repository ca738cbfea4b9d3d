using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class ScoreBoard : MonoBehaviour
{
    public GameObject AddScoreEndlessObject; // Drag AddScoreEndless object here
    private AddScoreEndless addScoreEndless; 
    
    public GameObject Pole;
    public TMP_Text YourScore;  // Aktuální skóre hráče
        public TMP_Text ShowScore;  // Aktuální skóre hráče
    public TMP_InputField NameInput; // Input pro jméno hráče

    public TMP_Text[] NameTexts; // 10 textů pro jména
    public TMP_Text[] ScoreTexts; // 10 textů pro skóre

    private int currentScore;
    private const int MaxEntries = 10;

    /// <summary>
    /// Initialisation must come before LoadTable so a first run shows the defaults written into the
    /// scene texts.
    /// </summary>
    void OnEnable()
    {
        addScoreEndless = AddScoreEndlessObject.GetComponent<AddScoreEndless>();
        currentScore = addScoreEndless.score;
        YourScore.text = ShowScore.text = currentScore.ToString();
        InitializeTableIfNeeded(); // <- pokud je PlayerPrefs prázdný, naplní je výchozími hodnotami
        LoadTable();
        // Událost pro submit
        NameInput.onEndEdit.AddListener(SubmitName);
    }
    void OnDisable()
    {
        NameInput.onEndEdit.RemoveListener(SubmitName);
    }

    void SubmitName(string playerName)
    {
        // Empty or whitespace names are ignored and the panel stays open.
        if (string.IsNullOrWhiteSpace(playerName)) return;
        

        AddNewScore(playerName, currentScore);
        NameInput.text = "";
        NameInput.DeactivateInputField();

        if (Pole != null)
        Pole.SetActive(false); // Zavře panel po zadání jména
    }

    /// <summary>
    /// Přidá nové skóre do žebříčku, pokud je lepší než nejhorší
    /// </summary>
    void AddNewScore(string playerName, int score)
    {
        // Načti aktuální žebříček
        List<string> names = new List<string>();
        List<int> scores = new List<int>();

        for (int i = 0; i < MaxEntries; i++)
        {
            names.Add(PlayerPrefs.GetString("Name_" + i, "")); // prázdné, pokud ještě není uloženo
            scores.Add(PlayerPrefs.GetInt("Score_" + i, 0));
        }

        // Pokud skóre není lepší než poslední, nezapisujeme
        if (score <= scores[MaxEntries - 1]) return;

        // Najdi správnou pozici
        int insertIndex = MaxEntries - 1;
        // Strict comparison places a new score below existing equal scores, e.g. 50 into [80, 50,
        // 40] lands at index 2.
        for (int i = 0; i < MaxEntries; i++)
        {
            if (score > scores[i])
            {
                insertIndex = i;
                break;
            }
        }

        // Posuň všechna skóre níž
        for (int i = MaxEntries - 1; i > insertIndex; i--)
        {
            names[i] = names[i - 1];
            scores[i] = scores[i - 1];
        }

        // Uložení nového skóre
        names[insertIndex] = playerName;
        scores[insertIndex] = score;

        // Aktualizace PlayerPrefs a UI
        SaveAndRefresh(names, scores);
    }

    /// <summary>
    /// Načte uložený žebříček z PlayerPrefs
    /// </summary>
    void LoadTable()
    {
        for (int i = 0; i < MaxEntries; i++)
        {
            // "---" shows only for slots with no stored name.
            NameTexts[i].text = PlayerPrefs.GetString("Name_" + i, "---");
            ScoreTexts[i].text = PlayerPrefs.GetInt("Score_" + i, 0).ToString();
        }
    }

    
    void InitializeTableIfNeeded()
    {
        // Kontrola, zda je už tabulka inicializována
        if (PlayerPrefs.GetInt("ScoreboardInitialized", 0) == 1)
            return;

        for (int i = 0; i < MaxEntries; i++)
        {
            // Převezmeme výchozí text i skóre z TMP objektů
            PlayerPrefs.SetString("Name_" + i, NameTexts[i].text);
            
            int initialScore = 0;
            // A text that does not parse leaves the score at 0.
            int.TryParse(ScoreTexts[i].text, out initialScore);
            
            PlayerPrefs.SetInt("Score_" + i, initialScore);
        }

        // Uložíme indikátor, že tabulka je nastavena
        PlayerPrefs.SetInt("ScoreboardInitialized", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uloží žebříček a aktualizuje texty na UI
    /// </summary>
    void SaveAndRefresh(List<string> names, List<int> scores)
    {
        for (int i = 0; i < MaxEntries; i++)
        {
            PlayerPrefs.SetString("Name_" + i, names[i]);
            PlayerPrefs.SetInt("Score_" + i, scores[i]);
            NameTexts[i].text = names[i];
            ScoreTexts[i].text = scores[i].ToString();
        }
        PlayerPrefs.Save();
    }
    public void SubmitNameFromButton()
    {
        SubmitName(NameInput.text);
    }
}
