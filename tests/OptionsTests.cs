/*
 * These tests build the options scene by hand in a scene builder, start the game and load that
 * scene, then drive it as the player would. Sliders are set directly, choosers are stepped by
 * their arrow buttons, and buttons are clicked through pointer events. The results are then
 * checked in PlayerPrefs and in the live AudioListener, Screen, QualitySettings and
 * RenderSettings. PlayerPrefs is the state shared across steps, and it survives Restart, so a
 * second Open reads back what the first one saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : WorldTest
{
    // The options scene (UI_SHOP_OPTION) as its Inspector holds it: an audio panel (volume sliders,
    // dialog speed, share-ships box), a video panel (brightness, fullscreen, quality, resolution),
    // and the Save / Reset / Back / reset-tutorial buttons.
    sealed class OptionScene
    {
        /// <summary>
        /// These fields are filled inside the scene builder when the scene loads, so they are null
        /// until Open's wait has passed.
        /// </summary>
        public AudioOptionUI audio;
        public VideoOptionUI video;
        public SimpleCheckBox share;
        public Button save, reset, back, resetTutorial;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Setting<T>(GameObject panel, GameObject form) where T : OptionComponentAbstract
    {
        // Each setting lives on a child named after its type and shows the form prefab given to
        // it.
        T setting = Child(panel, typeof(T).Name).AddComponent<T>();
        setting.formPrefab = form;
        return setting;
    }

    static OptionScene Open()
    {
        // One slider form is shared by all four slider settings. The chooser form is shared by
        // dialog speed and the three video choosers.
        GameObject sliderForm = Engine.Prefab("SliderForm", go => Child(go, "Slider").AddComponent<Slider>());
        GameObject chooserForm = Engine.Prefab("ChooserForm", go =>
        {
            SettingChooser chooser = go.AddComponent<SettingChooser>();
            chooser.decrementButton = Child(go, "Prev").AddComponent<Button>();
            chooser.incrementButton = Child(go, "Next").AddComponent<Button>();
            // The grid sits under a Mask and lays its entries out in a horizontal row, for the
            // chooser to slide.
            chooser.grid = Child(Child(go, "Mask"), "Grid").AddComponent<SettingChooserGrid>();
            chooser.grid.gameObject.AddComponent<HorizontalLayoutGroup>();
        });
        var scene = new OptionScene();
        Engine.RegisterScene((int)SceneIndex.UI_SHOP_OPTION, () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = new GameObject("Canvas", typeof(Canvas));
            OptionController options = canvas.AddComponent<OptionController>();

            GameObject audio = Child(canvas, "Audio");
            Setting<MasterVolumeSetting>(audio, sliderForm);
            Setting<MusicVolumeSetting>(audio, sliderForm);
            Setting<EffectVolumeSetting>(audio, sliderForm);
            // This gives three speeds, Slow 0.5, Normal 1 and Fast 2. The first test expects one
            // increment to land on Fast (2).
            Setting<DialogSpeedSetting>(audio, chooserForm).settings = new List<DialogSpeedSetting.SpeedData>
            {
                new DialogSpeedSetting.SpeedData { title = "Slow", speed = 0.5f },
                new DialogSpeedSetting.SpeedData { title = "Normal", speed = 1f },
                new DialogSpeedSetting.SpeedData { title = "Fast", speed = 2f },
            };
            scene.share = Child(audio, "ShareShips").AddComponent<SimpleCheckBox>();
            scene.share.checkMark = Child(scene.share.gameObject, "Check");
            scene.audio = audio.AddComponent<AudioOptionUI>();
            scene.audio.endlessbox = scene.share;
            // The checkbox's event calls the audio panel's toggle, so toggling the box writes
            // shareShips.
            scene.share.myEvent.AddListener(scene.audio.toggleEndlessShare);

            GameObject video = Child(canvas, "Video");
            Setting<BrightnessSetting>(video, sliderForm);
            Setting<FullScreenSetting>(video, chooserForm);
            Setting<QualityFormSetting>(video, chooserForm);
            Setting<ResolutionFormSetting>(video, chooserForm);
            scene.video = video.AddComponent<VideoOptionUI>();

            scene.save = Child(canvas, "Save").AddComponent<Button>();
            // Save is wired to both panels, audio first, and Reset is wired the same way.
            scene.save.onClick.AddListener(scene.audio.OnSaveClick);
            scene.save.onClick.AddListener(scene.video.OnSaveClick);
            scene.reset = Child(canvas, "Reset").AddComponent<Button>();
            scene.reset.onClick.AddListener(scene.audio.OnResetClick);
            scene.reset.onClick.AddListener(scene.video.OnResetClick);
            scene.back = Child(canvas, "Back").AddComponent<Button>();
            scene.back.onClick.AddListener(options.Back);
            scene.resetTutorial = Child(audio, "ResetTutorial").AddComponent<Button>();
            // The reset-tutorial button sits in the audio panel but is wired to the audio UI's
            // resetTutorial.
            scene.resetTutorial.onClick.AddListener(scene.audio.resetTutorial);
        });
        // The game is started before the load, and LoadSceneSingle replaces whatever scene is
        // open.
        StartGame();
        MasterController.LoadSceneSingle(SceneIndex.UI_SHOP_OPTION);
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.UI_SHOP_OPTION)));
        // These five frames let the scene's components run before the test reads the forms.
        for (int i = 0; i < 5; i++) Engine.Frame();
        return scene;
    }

    /// <summary>
    /// OnPointerClick is called directly, so the click skips raycasting and goes straight to the
    /// Button, which raises onClick.
    /// </summary>
    static void Click(Button b) { b.OnPointerClick(new PointerEventData(EventSystem.current)); }

    static T Form<T>(OptionScene scene) where T : Component
    {
        // The audio panel is searched first and then the video panel. If neither holds T the
        // result is null, and callers fail on it.
        return FindIn<T>(scene.audio.gameObject) ?? FindIn<T>(scene.video.gameObject);
    }

    static T FindIn<T>(GameObject panel) where T : Component
    {
        // This returns the first match, which can be the panel itself. By default
        // GetComponentsInChildren skips inactive objects.
        foreach (T c in panel.GetComponentsInChildren<T>()) return c;
        return null;
    }

    /// <summary>
    /// This reads the first Slider under the setting's object, which is the one inside its form.
    /// </summary>
    static Slider SliderOf<T>(OptionScene scene) where T : Component { return Form<T>(scene).GetComponentInChildren<Slider>(); }

    static SettingChooserGrid Grid<T>(OptionScene scene) where T : Component { return Form<T>(scene).GetComponentInChildren<SettingChooserGrid>(); }

    // Steps a chooser the way the player does, with its arrows, and lets its slide run.
    static void Choose<T>(OptionScene scene, int steps) where T : Component
    {
        SettingChooser chooser = Form<T>(scene).GetComponentInChildren<SettingChooser>();
        // The sign picks the arrow and the size picks the count, so -2 means two clicks on Prev.
        // The ten frames then let the slide finish.
        for (int i = 0; i < System.Math.Abs(steps); i++) Click(steps > 0 ? chooser.incrementButton : chooser.decrementButton);
        for (int i = 0; i < 10; i++) Engine.Frame();
    }

    [Fact]
    public void AudioSlidersAndDialogSpeedSaveApplyReadBackAndReset()
    {
        OptionScene scene = Open();
        // Values are written straight to the sliders. Nothing is stored until Save is clicked.
        SliderOf<MasterVolumeSetting>(scene).value = 0.4f;
        SliderOf<MusicVolumeSetting>(scene).value = 0.3f;
        SliderOf<EffectVolumeSetting>(scene).value = 0.2f;
        Choose<DialogSpeedSetting>(scene, 1);
        Click(scene.save);

        // The master volume goes to AudioListener at once, as well as into PlayerPrefs.
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("audio-options-master"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("audio-options-music"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("audio-options-sfx"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("gameplay-options-dialog_speed"));

        // After Restart, the values can come back only from PlayerPrefs.
        Restart();
        scene = Open();
        Assert.Equal(0.4f, SliderOf<MasterVolumeSetting>(scene).value);
        Assert.Equal(0.3f, SliderOf<MusicVolumeSetting>(scene).value);
        Assert.Equal(0.2f, SliderOf<EffectVolumeSetting>(scene).value);
        Assert.Equal(2f, GameplayOptionController.GetDialogSpeed());
        Assert.Equal("Fast", Grid<DialogSpeedSetting>(scene).Val().text);

        // Reset puts the defaults on screen at once, 0.9 for every volume and speed 1, but they
        // reach PlayerPrefs only with the Save that follows.
        Click(scene.reset);
        for (int i = 0; i < 5; i++) Engine.Frame();
        Assert.Equal(0.9f, SliderOf<MasterVolumeSetting>(scene).value);
        Assert.Equal(0.9f, SliderOf<MusicVolumeSetting>(scene).value);
        Assert.Equal(0.9f, SliderOf<EffectVolumeSetting>(scene).value);
        Assert.Equal(0.9f, AudioListener.volume);
        Assert.Equal(1f, GameplayOptionController.GetDialogSpeed());
        Click(scene.save);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("audio-options-master"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("gameplay-options-dialog_speed"));
        NoExceptions();
    }

    [Fact]
    public void VideoChoicesSaveAndApplyToScreenQualityAndLight()
    {
        OptionScene scene = Open();
        // The three choosers are moved by -1, -2 and +1 from where they start, and the asserts
        // expect 1600x900, quality 3 and fullscreen.
        Choose<ResolutionFormSetting>(scene, -1);
        Choose<QualityFormSetting>(scene, -2);
        Choose<FullScreenSetting>(scene, 1);
        SliderOf<BrightnessSetting>(scene).value = 0.5f;
        Click(scene.save);

        Assert.Equal(new[] { 1600, 900 }, new[] { Screen.width, Screen.height });
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.True(Screen.fullScreen);
        // Brightness 0.5 becomes an opaque grey ambient light of 0.5 on each channel.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), RenderSettings.ambientLight);
        Assert.Equal(1600, PlayerPrefs.GetInt("video-options-resolution_w"));
        Assert.Equal(900, PlayerPrefs.GetInt("video-options-resolution_h"));
        Assert.Equal(3, PlayerPrefs.GetInt("video-options-quality"));
        Assert.Equal(1, PlayerPrefs.GetInt("video-options-fullscreen"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("video-options-brightness"));

        // Reset puts the choosers back to the saved choices
        Choose<QualityFormSetting>(scene, 1);
        // Quality and resolution are stepped away from the saved values without saving, so Reset
        // has something to undo.
        Choose<ResolutionFormSetting>(scene, 1);
        Click(scene.reset);
        for (int i = 0; i < 5; i++) Engine.Frame();
        Assert.Equal("High", Grid<QualityFormSetting>(scene).Val().text);
        Assert.Equal("1600 x 900", Grid<ResolutionFormSetting>(scene).Val().text);
        NoExceptions();
    }

    [Fact]
    public void ShareShipsFlipsResetTutorialClearsAndBackLoadsTheTitle()
    {
        // These values are preset so that resetting the tutorial visibly changes both keys.
        PlayerPrefs.SetInt("TutorialStep", 5);
        PlayerPrefs.SetInt("ShipSelected", 2);
        OptionScene scene = Open();
        // The starting value is whatever the save holds, so the asserts compare against 1 - shared
        // rather than a fixed value.
        int shared = PlayerPrefs.GetInt("shareShips");
        scene.share.toggle();
        Assert.Equal(1 - shared, PlayerPrefs.GetInt("shareShips"));
        // The check mark is shown exactly when sharing was off before the toggle.
        Assert.Equal(shared == 0, scene.share.checkMark.activeSelf);
        scene.share.toggle();
        Assert.Equal(shared, PlayerPrefs.GetInt("shareShips"));

        Click(scene.resetTutorial);
        // The default -5 tells a stored 0 apart from a key that was deleted.
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialStep", -5));
        Assert.Equal(0, PlayerPrefs.GetInt("ShipSelected", -5));

        Click(scene.back);
        // Back must both load the title screen and unload the options scene.
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.TITLE_SCREEN) && !IsLoaded(SceneIndex.UI_SHOP_OPTION)));
        NoExceptions();
    }
}
