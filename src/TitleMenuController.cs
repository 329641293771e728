/*
 * Connects the title-screen buttons to save-system actions. Start attaches click handlers to
 * whichever of the story, new-game, load and options buttons are assigned, and subscribes one
 * logging handler to the save controller's load-end and new-game-end events. A new game goes
 * through a name prompt that is created on first use and calls NewGame when confirmed. Loading
 * either calls Load directly when singleSave is set, or opens a save list built once from save
 * metadata, where choosing an entry loads it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class TitleMenuController : MonoBehaviour
{

	public Button optionsButton;
	public Button creditsButton;
	public Button exitButton;
    public Button NewGameButton;
    public Button LoadGameButton;
	public GameObject loadGameListPrefab;
	public GameObject loadGameStubPrefab;
	public GameObject newGamePromptPrefab;
    private GameObject loadGameList;
    private GameObject newGamePrompt;

    public Button arcadeButton;

    public Button storyButton;


    /// <summary>
    /// When true, the load button calls Load with no arguments instead of opening the list of
    /// saves.
    /// </summary>
    public bool singleSave = true;

    void Start()
    {
        if (null != storyButton)
        {
            storyButton.onClick.AddListener(OnStoryButtonClick);
        }

        if (null != NewGameButton)
        {
            NewGameButton.onClick.AddListener(OnNewGameClick);
        }

        if (null != LoadGameButton)
        {
            LoadGameButton.onClick.AddListener(OnLoadGameClick);
        }

        if (null != optionsButton)
        {
            optionsButton.onClick.AddListener(OnOption);
        }

        // Writes 1 only when no value is stored, so an existing choice is not overwritten each
        // time the title screen starts.
        if (!PlayerPrefs.HasKey("shareShips"))
        {
            PlayerPrefs.SetInt("shareShips", 1);
        }

        // Both completion events share one handler, which only logs the save's name.
        SaveManager.SaveController().onLoadEnd.AddListener(OnLoadOrNewGameEnd);
        SaveManager.SaveController().onNewGameEnd.AddListener(OnLoadOrNewGameEnd);
    }

    void OnOption()
    {
        MasterController.LoadSceneSingle(SceneIndex.UI_SHOP_OPTION);
    }

    void OnStoryButtonClick()
    {
        int siblingIndex = storyButton.transform.GetSiblingIndex();
        // Takes the sibling directly after the story button as its sub-panel, so the story button
        // must not be its parent's last child.
        GameObject LoadGameButtonPanel = storyButton.transform.parent.GetChild(siblingIndex + 1).gameObject;

        LoadGameButtonPanel.SetActive(!LoadGameButtonPanel.activeInHierarchy);
        // Greys out loading when the save controller reports no saves, and re-enables it
        // otherwise, each time the panel is toggled.
        if (SaveManager.SaveController().IsEmpty())
        {
            //LoadGameButton gray it
            LoadGameButton.GetComponentInChildren<Button>().interactable = false;
        } else
        {
            LoadGameButton.GetComponentInChildren<Button>().interactable = true;
        }

        RectTransform storyButtonRectTransform = storyButton.GetComponent<RectTransform>();
        RectTransform LoadGameButtonPanelRectTransform = LoadGameButtonPanel.GetComponent<RectTransform>();
        // Places the panel to the right of the button: x is the button width plus half the panel
        // width, and y is minus half the panel height. For example, a 200-wide button and a
        // 160x120 panel give (280, -60).
        LoadGameButtonPanelRectTransform.anchoredPosition = new Vector2(storyButtonRectTransform.rect.width + LoadGameButtonPanelRectTransform.rect.width / 2, ((LoadGameButtonPanelRectTransform.rect.height / 2) * -1));
    }

    public void OnExitClick()
    {
        UnityEngine.Application.Quit();
    }

    void OnNewGameClick()
    {
        if (null == newGamePrompt)
        {
            // Created once under the nearest parent Canvas, keeping local layout (false), then
            // reused on later clicks.
            newGamePrompt = GameObject.Instantiate(
                newGamePromptPrefab,
                GetComponentInParent<Canvas>().transform,
                false);
        }
        PromptPopup prompt = newGamePrompt.GetComponent<PromptPopup>();
        prompt.Center();
        prompt.HideTitle();
        prompt.SetContent("Please name your game");
        // Runs on confirm. An empty name becomes "New game", and ShipSelected is reset to 0 before
        // NewGame starts.
        prompt.Open(() =>
        {
            SaveLoadController saveControl = SaveManager.SaveController();
            string saveName = prompt.Val();

            if (string.IsNullOrEmpty(saveName))
            {
                saveName = "New game";
            }

            PlayerPrefs.SetInt("ShipSelected", 0);

            saveControl.NewGame(saveName);
        });
    }

    void OnLoadGameClick()
    {
        if (singleSave)
        {
            SaveLoadController saveControl = SaveManager.SaveController();

            saveControl.Load();

            // Tutorial state is stopped only on the single-save path, after Load is called.
            TutorialController.StopState();
        }
        else
        {
            HandleLoadGameList();
        }
    }

    void OnLoadOrNewGameEnd(SaveFile save)
    {
				Debug.Log("Game loaded/created " + save.name);
    }

    void HandleLoadGameList()
    {
        SaveLoadController saveControl = SaveManager.SaveController();
        if (null == loadGameList)
        {
            // Built on the first open from the metadata available then; later opens reuse that
            // list.
            loadGameList = CreateLoadGameList(saveControl.GetAllMeta());
        }
        loadGameList.SetActive(true);
    }

    GameObject CreateLoadGameList(SaveFileMeta[] metaList)
    {
        if (null == loadGameListPrefab || null == loadGameStubPrefab)
        {
            Debug.LogError("Missing load game prefabs");
            // Callers receive null when either prefab is unassigned.
            return null;
        }

        GameObject listInstance = GameObject.Instantiate(
            loadGameListPrefab,
            GetComponentInParent<Canvas>().transform,
            false);

        LoadGameList loadGameList = listInstance.GetComponent<LoadGameList>();
        loadGameList.listItemPrefab = loadGameStubPrefab;
        loadGameList.metaList = metaList;

        RectTransform rect = listInstance.GetComponent<RectTransform>();


        // Each selection loads the chosen save's metadata through the save controller.
        loadGameList.OnSelect.AddListener((meta) =>
        {
            SaveLoadController saveControl = SaveManager.SaveController();
            saveControl.Load(meta);
        });
        return listInstance;
    }
}
