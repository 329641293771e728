/*
 * The objects the game's scenes hold, built as the scene files would hold them (scene files are
 * not written): canvases, the title screen and the popup prefabs its buttons open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Screens
{
    /// <summary>Registers a scene holding a root "Canvas" and whatever build adds to it.</summary>
    public static void Scene(SceneIndex index, Action<GameObject> build = null)
    {
        Engine.RegisterScene((int)index, () =>
        {
            GameObject canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
            build?.Invoke(canvas);
        });
    }

    /// <summary>A confirm popup prefab (PromptPopup adds an input field) with its parts.</summary>
    public static GameObject Popup<T>() where T : GenericConfirmPopup
    {
        return Engine.Prefab(typeof(T).Name, go =>
        {
            go.AddComponent<CanvasGroup>();
            go.AddComponent<PopupRenderer>();
            T popup = go.AddComponent<T>();
            popup.header = MasterScene.Child<RectTransform>(go, "Header").gameObject;
            popup.headerText = MasterScene.Child<Text>(popup.header, "Title");
            popup.body = MasterScene.Child<RectTransform>(go, "Body").gameObject;
            popup.content = MasterScene.Child<Text>(popup.body, "Content");
            popup.icon = MasterScene.Child<Image>(go, "Icon").gameObject;
            popup.footer = MasterScene.Child<RectTransform>(go, "Footer").gameObject;
            popup.confirmButton = MasterScene.Child<Button>(popup.footer, "Confirm");
            popup.cancelButton = MasterScene.Child<Button>(popup.footer, "Cancel");
            popup.overlayPrefab = MasterScene.OverlayPrefab();
            if (popup is PromptPopup prompt) prompt.input = MasterScene.Child<InputField>(popup.body, "Input");
        });
    }

    /// <summary>
    /// The title screen: the story button followed by its panel holding New Game and Load, and the
    /// prefabs of the name prompt, the save list and its rows.
    /// </summary>
    public static void Title(bool singleSave)
    {
        Scene(SceneIndex.TITLE_SCREEN, canvas =>
        {
            TitleMenuController title = canvas.AddComponent<TitleMenuController>();
            title.singleSave = singleSave;
            title.storyButton = MasterScene.Child<Button>(canvas, "Story");
            GameObject panel = MasterScene.Child<RectTransform>(canvas, "StoryPanel").gameObject;
            panel.SetActive(false);
            title.NewGameButton = MasterScene.Child<Button>(panel, "NewGame");
            title.LoadGameButton = MasterScene.Child<Button>(panel, "Load");
            title.newGamePromptPrefab = Popup<PromptPopup>();
            title.loadGameListPrefab = Engine.Prefab("LoadGameList", list =>
            {
                list.AddComponent<LoadGameList>();
                MasterScene.Child<ScrollRect>(list, "Scroll");
                MasterScene.Child<VerticalLayoutGroup>(list, "Rows");
            });
            title.loadGameStubPrefab = Engine.Prefab("LoadGameRow", row =>
            {
                MasterScene.Child<Button>(row, "Select");
                LoadGameStub stub = row.AddComponent<LoadGameStub>();
                stub.fileName = MasterScene.Child<Text>(row, "FileName");
                stub.deletePopupPrefab = Popup<GenericConfirmPopup>();
            });
        });
    }
}
