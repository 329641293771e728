/*
 * Opens a text prompt on Left Ctrl + Left Alt + S, checks the entry against a fixed list of
 * cheats, and runs the match. A match is also flagged in PlayerPrefs under a key derived from the
 * cheat's ID, which IsCheatEnabled reads back. Awake clears every flag, so the flags reflect only
 * codes entered since this controller woke. After a successful run the player is marked as
 * cheating, the save is written and a confirm sound plays. isCheating stops the shortcut from
 * reopening the prompt until it is confirmed or cancelled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CheatController : MonoBehaviour {
    public GameObject cheatPromptPrefab;
    public AudioClip confirmAudio;

    private GameObject cheatPrompt;
    private string prefix = "IDDQD";
    private bool isCheating;
    private CheatInterface[] cheats;

    private void Awake() {
        cheats = new CheatInterface[] {
            new AddCreditCheat(CheatIndex.ADD_100000_CREDITS, "Two zorkmids!", 1000000),
            new UnlockBlockCheat(CheatIndex.UNLOCK_ALL_BLOCKS, "Whats in the box???"),
            new UnlockLevelCheat(CheatIndex.UNLOCK_ALL_LEVELS, "You cannot handle my potions"),
            new GenericCheat(CheatIndex.ALLOW_INVALID_SHIPS, "Robot roll call"),
            new GiveItemCheat(CheatIndex.GIVE_ALL_ITEMS, "Deep Throat", 99)
        };
        ResetCheats();
    }

    private void Update() {
        if (isCheating) {
            return;
        }
        // Both modifiers must be held while S goes down this frame, and GetKeyDown fires once per
        // press.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.S)) {
            isCheating = true;
            OpenCheatDialog();
        }
    }

    public void OpenCheatDialog() {
        // The prompt is created once under the nearest parent Canvas and reused on every later
        // opening.
        if (null == cheatPrompt) {
            Canvas canvas = GetComponentInParent<Canvas>();
            cheatPrompt = Instantiate(cheatPromptPrefab, canvas.transform, false);
        }

        PromptPopup prompt = cheatPrompt.GetComponent<PromptPopup>();
        prompt.Center();
        prompt.HideTitle();
        prompt.SetContent("Please provide your entry");
        prompt.ClearText();
        prompt.Open((() => {
            CheatInterface cheat = RunCode(prompt.Val());
            if (cheat != null) {
                cheat.Run();
                SaveManager.PlayerController().SetCheatState(true);
                SaveManager.SaveController().Save();
                
                StartCoroutine(PlayConfirmAudio());
            }
            isCheating = false;
            prompt.Hide();
        }), (() => {
            prompt.Hide();
            isCheating = false;
        }));
    }

    public IEnumerator PlayConfirmAudio() {
        if (null != confirmAudio) {
            AudioSource audio = GetComponent<AudioSource>();
            if (audio.isPlaying) {
                // Waits the full length of the playing clip, not its remaining time, before
                // switching clips. An AudioSource must be on this GameObject.
                yield return new WaitForSeconds(audio.clip.length);
            }
            audio.clip = confirmAudio;
            audio.Play();
        }
    }

    public bool IsCheatEnabled(CheatIndex index) {
        return PlayerPrefs.GetInt(Hash(index), 0) == 1;
    }


    public CheatInterface RunCode(string code) {
        if (string.IsNullOrEmpty(code)) {
            return null;
        }

        foreach(CheatInterface cheat in cheats) {
            // The match is exact and case-sensitive, and the first cheat in array order wins.
            if (cheat.CompareCode(code)) {
                Debug.Log("[CheatController] Valid cheat found " + cheat.GetID(), this);
                PlayerPrefs.SetInt(Hash(cheat.GetID()), 1);
                return cheat;
            }
        }
        return null;
    }

    public void ResetCheats() {
        for(int i = 0; i < cheats.Length; i++) {
            PlayerPrefs.SetInt(Hash(cheats[i].GetID()), 0);
        }
    }

    /// <summary>
    /// The key is the prefix plus UnityUtil.Hash of the enum name, so setting, reading and
    /// resetting all use the same key for a given ID.
    /// </summary>
    private string Hash(CheatIndex index) {
        return prefix + UnityUtil.Hash(index.ToString(), "SHA256");
    }
}
