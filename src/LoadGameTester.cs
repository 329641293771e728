/*
 * Exercises the save system: Start loads saved progress, or starts a named new game when nothing
 * was loaded, then writes each unlocked level's best score, last score and play counts to a UI
 * text. UnlockLevel and AddRandomScore change one level through PlayerController and save at once.
 * Both rely on Awake having found the two controllers on this GameObject and loaded the level list
 * from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadGameTester : MonoBehaviour {


    private PlayerController playerController;
    private SaveLoadController saveLoadController;
    private LevelDictionary levels;

    public Text text;

	void Awake ()
    {
        playerController = GetComponent<PlayerController>();
        saveLoadController = GetComponent<SaveLoadController>();

        levels = Resources.Load<LevelDictionary>("ItemDictionary/Leveldictionary");
    }
	
    void Start()
    {
        saveLoadController.Load();

        // A null current after Load is taken as no saved game, so one is created before any level
        // is read.
        if (saveLoadController.current == null)
        {
            saveLoadController.NewGame("New Game");
        }

        UpdateText();
    }

    private void UpdateText()
    {
        text.text = string.Empty;
        
        for (int i = 0; i < levels.items.Count; i++)
        {
            LevelData l = levels.items[i];
            PlayerLevel pl = playerController.GetPlayerLevel(l, true);

            // Levels that are locked or have no best score are skipped, which also keeps highScore
            // from being read as null below.
            if (pl.highScore == null || !pl.unlock)
            {
                continue;
            }

            text.text += l.GetTitle() + " : " + pl.highScore.score + "\n";
            
            if (pl.scores.Count > 0)
            {
                text.text += "Last score : " + pl.scores[pl.scores.Count - 1].score + "\n";
                text.text += "Completed : " + pl.timesCompleted + "\n";
                text.text += "Failed : " + pl.timesFailed + "\n";
            }
        }
    }

    public void UnlockLevel(int lvlID)
    {
        LevelData l = levels.items[lvlID];
        Debug.Log("[LEVELTEST] unlocking level " + l.GetTitle());
        playerController.UnlockLevel(l);
        saveLoadController.Save();
    }

    public void AddRandomScore(int lvlID)
    {
        int randomScore = Random.Range(1, 99999);
        LevelData l = levels.items[lvlID];

        // Integer Random.Range excludes its top, giving 1..99998; values above 30000, about 70% of
        // them, pass true as the last argument.
        playerController.SetLevelScore(l, randomScore, "A", randomScore > 30000);
        saveLoadController.Save();
        UpdateText();
    }
}
