/*
 * Keeps a named registry of dialog runner prefabs and shows them through one shared dialog UI
 * object. Each registry entry instantiates its runner lazily under the manager on first lookup and
 * then keeps it. Opening a dialog finds or creates the shared object on a canvas, binds the runner
 * to its DialogController and hooks the confirm event, which broadcasts "dialog.complete". The
 * manager's own subscription then records that sequence as complete on the player and saves. The
 * shared object reference is dropped on each scene load, so the next request builds a new object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DialogManager : SingletonMonoBehavior<DialogManager> {
    [System.Serializable]
    public class DialogList {
        /// <summary>
        /// This is the registry key. When it is empty, Awake uses the runner prefab's name instead.
        /// </summary>
        public string index;
        public GameObject runnerPrefab;
        private DialogRunner _dialogRunner;

        public DialogRunner runner {
            get {
                return GetRunner();
            }
        }

        public DialogRunner GetRunner() {
            if (null == _dialogRunner) {
                // The runner is parented under the manager instance, so it lives with the manager
                // object rather than with the dialog UI.
                GameObject _object = Instantiate(runnerPrefab, instance.transform, false);
                _dialogRunner = _object.GetComponentInChildren<DialogRunner>();
            }
            return _dialogRunner;
        }

        public void Clear() {
            if (null == _dialogRunner) {
                return;
            }
            // After Clear, the next GetRunner call instantiates a fresh runner from the prefab.
            Destroy(_dialogRunner.gameObject);
            _dialogRunner = null;
        }
    }

    public GameObject dialogGenericPrefab;
    public List<DialogList> dialogList;
    private Dictionary<string, DialogList> dialogIndex;
    private GameObject dialogGameobject;

    protected override void Awake() {
        base.Awake();
        dialogIndex = new Dictionary<string, DialogList>();
        for (int i = 0; i < dialogList.Count; i++) {
            DialogList list = dialogList[i];
            if (null == list) {
                continue;
            }
            string key = string.IsNullOrEmpty(list.index) ? list.runnerPrefab.name : list.index;
            // Duplicate keys are logged and skipped, so the earliest entry keeps the key. For
            // example, two entries with empty index whose prefabs are both named Intro leave only
            // the first one registered.
            if (dialogIndex.ContainsKey(key)) {
                Debug.LogError("[DIALOG MANAGER] Key index conflict " + key, gameObject);
                continue;
            }
            dialogIndex.Add(key, list);
        }
        // Subscribed here so the shared dialog reference is reset on every later scene load.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start() {
        EventManager.Subscribe("dialog.complete", this, OnDialogComplete);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        dialogGameobject = null;
    }

    public List<string> ListKeys() {
        return new List<string>(dialogIndex.Keys);
    }

    public void OnDialogComplete(SubscriptionAbstract sub) {
        // This is an exact type check, so subclasses of DialogSubscription are ignored as well.
        if (sub.GetType() != typeof(DialogSubscription)) {
            return;
        }
        DialogSubscription sp = (DialogSubscription)sub;
        PlayerController controller = SaveManager.PlayerController();
        controller.CompleteDialog(sp.GetDialogSequence());
        SaveManager.SaveController().Save();
    }

    /// <summary>
    /// Captures the controller, so the broadcast carries whichever sequence is current when the
    /// user confirms, not when the dialog was bound.
    /// </summary>
    private UnityAction OnDialogConfirm(DialogController dialogController) {
        return (() => {
            DialogSubscription sub = new DialogSubscription(dialogController.GetCurrentSequence());
            EventManager.Broadcast("dialog.complete", sub);
        });
    }

    public DialogRunner FindDialog(string dialogKey) {
        DialogList list;
        if (dialogIndex.TryGetValue(dialogKey, out list)) {
            // Reading runner instantiates the runner prefab if it does not exist yet, so even a
            // lookup can create objects.
            return list.runner;
        }
        return null;
    }

    public GameObject CreateDialog(string dialogKey, Transform parent) {
        GameObject _dialogGameobject = Instantiate(dialogGenericPrefab, parent, false);
        SetDialogOnGameobject(dialogKey, _dialogGameobject);
        return _dialogGameobject;
    }

    public GameObject MakeDialog(string dialogKey, Transform parent) {
        if (null == dialogGameobject) {
            dialogGameobject = CreateDialog(dialogKey, parent);
            return dialogGameobject;
        }
        // Reuses the single shared dialog object, moves it under the requested parent when that
        // parent differs, and then rebinds it to the new key.
        if (dialogGameobject.transform.parent != parent) {
            dialogGameobject.transform.parent = parent;
        }
        SetDialogOnGameobject(dialogKey, dialogGameobject);
        return dialogGameobject;
    }

    public GameObject MakeDialog(string dialogKey) {
        Canvas[] canvases = FindObjectsOfType<Canvas>();
        if (canvases == null) {
            Debug.LogError("[DIALOG MANAGER] Cannot make dialog. Canvas is missing in scene", gameObject);
            return null;
        }
        Canvas _canvas = null;
        for(int i = 0; i < canvases.Length; i++) {
            // Takes the first canvas in FindObjectsOfType order that is not the loading mask. If
            // only the mask exists, the error below is logged.
            if (canvases [i].name != "_LoadingMask_") {
                _canvas = canvases [i];
                break;
            }
        }
        if (_canvas != null) {
            return MakeDialog(dialogKey, _canvas.transform);
        }
        Debug.LogError("[DIALOG MANAGER] Cannot make dialog. Canvas is missing in scene", gameObject);
        return null;
    }

    /// <summary>
    /// Returns false when the key is unknown or the object has no DialogController. Callers ignore
    /// the result.
    /// </summary>
    private bool SetDialogOnGameobject(string dialogKey, GameObject dialogGameobject, bool restart = true) {
        DialogRunner runner = FindDialog(dialogKey);
        if (null == runner) {
            return false;
        }

        DialogController dialogController = dialogGameobject.GetComponentInChildren<DialogController>();
        if (null == dialogController) {
            return false;
        }

        // The runner is restarted before it is handed over. Listeners are removed before one is
        // added, so reusing the object never stacks confirm handlers.
        runner.Restart();
        dialogController.SetDialogRunner(runner, restart);
        dialogController.onConfirm.RemoveAllListeners();
        dialogController.onConfirm.AddListener(OnDialogConfirm(dialogController));
        dialogController.DiableAutomatic();
        return true;
    }


    /// <summary>
    /// Static counterpart of MakeDialog(string) that picks the canvas the same way and then opens
    /// the dialog through the instance.
    /// </summary>
    public static GameObject OpenDialog(string dialogKey)  {
        Canvas[] canvases = FindObjectsOfType<Canvas>();
        if (canvases == null) {
            Debug.LogError("[DIALOG MANAGER] Cannot make dialog. Canvas is missing in scene", instance.gameObject);
            return null;
        }
        Canvas _canvas = null;
        for (int i = 0; i < canvases.Length; i++) {
            if (canvases[i].name != "_LoadingMask_") {
                _canvas = canvases[i];
                break;
            }
        }
        if (_canvas != null) {
            return OpenDialog(dialogKey, _canvas.transform);
        }
        Debug.LogError("[DIALOG MANAGER] Cannot make dialog. Canvas is missing in scene", instance.gameObject);
        return null;
    }

    public static GameObject OpenDialog(string dialogKey, Transform parent) {   
        GameObject dialogObject = instance.MakeDialog(dialogKey, parent);
        DialogController controller = dialogObject.GetComponentInChildren<DialogController>();

        // The runner is restarted again here so each open starts from its initial state. The UI is
        // then opened and centered.
        controller.dialogRunner.Restart();
        controller.Open();
        controller.Center();
        return dialogObject;
    }

    public static T OpenDialog<T>(string dialogKey, Transform parent) {
        GameObject dialogObject = OpenDialog(dialogKey, parent);
        // Returns the first component of type T on the dialog object or its children, or null when
        // none exists.
        return dialogObject.GetComponentInChildren<T>();
    }

    public static T OpenDialog<T>(string dialogKey) {
        GameObject dialogObject = OpenDialog(dialogKey);
        return dialogObject.GetComponentInChildren<T>();
    }

    /// <summary>
    /// An unknown key returns false. A known key checks only the runner's current sequence against
    /// the player's completed record.
    /// </summary>
    public static bool IsDialogComplete(string dialogKey) {
        DialogRunner runner = instance.FindDialog(dialogKey);
        if (null == runner) {
            return false;
        }
        return SaveManager.PlayerController().IsDialogComplete(runner.currentSequence);
    }
}
