/*
 * Exercises the dialog panel and the level triggers inside a running game world. A dialog is
 * opened by key and its text types out over frames. The next, confirm and close buttons advance or
 * end it, and completion is read back from the save, also after a restart. Trigger tests build a
 * level object with its drop table, place trigger components at a height, then move them down so
 * they fire. TypedOut waits for the panel's text-complete event, and Level, Trigger and
 * ScrollBelow are shared by the trigger tests.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class DialogTests : WorldTest
{
    /// <summary>
    /// Exact text of the first two lines of the intro dialog, compared only once typing has
    /// finished.
    /// </summary>
    const string Line1 = "Welcome to the hangar, pilot. I'm Bruce, I hand out the missions around here.";
    const string Line2 = "Build a ship with Brian, stock up at Candace's shop, then come see me for a sortie.";

    /// <summary>
    /// Adds the listener before running any frames so the completion event raised during RunUntil
    /// sets the local flag; returns RunUntil's result, which the tests assert is true.
    /// </summary>
    static bool TypedOut(DialogController panel)
    {
        bool typed = false;
        panel.onDialogTextComplete.AddListener(() => typed = true);
        return Engine.RunUntil(() => typed);
    }

    [Fact]
    public void TheDialogTypesItsLinesAndConfirmMarksItCompleteInTheSave()
    {
        NewGameInTheHangar();

        DialogController panel = DialogManager.OpenDialog<DialogController>("BruceIntro");
        Assert.Equal("Bruce", panel.characterName.text);
        // The first line shows the character's Happy avatar; the second line switches to Neutral
        // below.
        Assert.Same(panel.dialogRunner.GetDialog().character.FindAvatar(CharacterState.Happy).avatar, panel.avatar.sprite);
        // After one frame the line is only partly typed, so its length is at least 1 and shorter
        // than the full line.
        Engine.Frame();
        Assert.InRange(panel.dialogText.text.Length, 1, Line1.Length - 1);
        // xUnit takes the expected start first, so this checks that the full line begins with the
        // partial text typed so far.
        Assert.StartsWith(panel.dialogText.text, Line1);
        // Pressing next mid-line finishes the line at once rather than moving on.
        panel.nextBtn.onClick.Invoke();
        Assert.Equal(Line1, panel.dialogText.text);
        // Confirm stays hidden until the last line has been reached.
        Assert.False(panel.confirmBtn.gameObject.activeSelf);

        // A second press advances, and the new line restarts typing from a single character.
        panel.nextBtn.onClick.Invoke();
        Assert.Equal(1, panel.dialogText.text.Length);
        Assert.True(TypedOut(panel));
        Assert.Equal(Line2, panel.dialogText.text);
        Assert.Same(panel.dialogRunner.GetDialog().character.FindAvatar(CharacterState.Neutral).avatar, panel.avatar.sprite);
        Assert.True(panel.confirmBtn.gameObject.activeSelf);
        // Confirm hides the panel and records the dialog as complete.
        panel.confirmBtn.onClick.Invoke();
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(DialogManager.IsDialogComplete("BruceIntro"));

        // The untyped overload reuses the same panel instance, so the variable still refers to it.
        DialogManager.OpenDialog("BrianIntro");
        Engine.Frame();
        // Close hides the panel without marking this dialog complete.
        panel.closeBtn.onClick.Invoke();
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(DialogManager.IsDialogComplete("BrianIntro"));

        // Restart followed by Continue reloads the save, showing that only the confirmed dialog
        // was persisted.
        Restart();
        Continue();
        Assert.True(DialogManager.IsDialogComplete("BruceIntro"));
        Assert.False(DialogManager.IsDialogComplete("BrianIntro"));
        NoExceptions();
    }

    [Fact]
    public void OpeningAnotherDialogWhileOneTypesShowsOnlyTheNewOne()
    {
        Screens.Title(singleSave: true);
        StartGame();
        DialogController panel = DialogManager.OpenDialog<DialogController>("BruceIntro");
        // Two frames leave the first dialog partway through typing when the second is opened.
        Engine.Frame();
        Engine.Frame();

        DialogManager.OpenDialog("BrianIntro");
        Assert.True(TypedOut(panel));
        // The condition never holds, so this spends RunUntil's full limit of 60, giving any
        // leftover typing from the first dialog time to overwrite the text.
        Engine.RunUntil(() => false, 60);
        Assert.Equal("Brian", panel.characterName.text);
        Assert.Equal("Brian, chief engineer. This is where ships get built.", panel.dialogText.text);
        NoExceptions();
    }

    [Fact]
    public void ABranchShowsItsLinesAndPoppingItReturnsToTheDialog()
    {
        Screens.Title(singleSave: true);
        StartGame();
        DialogController panel = DialogManager.OpenDialog<DialogController>("ShopQuantity");
        Assert.True(TypedOut(panel));

        // The pushed error branch is shown by UpdateDialog; after PopState the branch text stays
        // on screen, while the current sequence is still the dialog's own.
        panel.dialogRunner.PushState("ERROR_INSUFFICIENT_FUNDS");
        panel.UpdateDialog();
        panel.dialogRunner.PopState();
        Assert.True(TypedOut(panel));
        Assert.Equal("Sorry, you don't have enough credits for that.", panel.dialogText.text);
        Assert.Equal("ShopQuantity", panel.GetCurrentSequence().title);

        // Open re-shows the dialog's own first line.
        panel.Open();
        Assert.True(TypedOut(panel));
        Assert.Equal("How many would you like?", panel.dialogText.text);
        // Throws<Exception> matches the exact type System.Exception, not a subclass; the failed
        // push leaves the current sequence unchanged.
        Assert.Throws<Exception>(() => panel.dialogRunner.PushState("NO_SUCH_STATE"));
        Assert.Equal("ShopQuantity", panel.GetCurrentSequence().title);
        NoExceptions();
    }

    /// <summary>The level object the triggers find: sysControl (no HUD) and its drop table.</summary>
    static dropTable Level()
    {
        GameObject level = new GameObject("level");
        level.AddComponent<sysControl>().staticimg = true;
        dropTable drops = level.AddComponent<dropTable>();
        // The chained assignment gives the common, uncommon and rare tables the same string.
        drops.commonCSV = drops.uncommonCSV = drops.RareCSV = "0,0";
        return drops;
    }

    /// <summary>
    /// Creates a fresh object named after the trigger type at x 3 and the given height. In these
    /// tests, heights 5 and 10 do not fire until scrolled, while 0 and -2 fire on the first frame.
    /// </summary>
    static T Trigger<T>(float y) where T : BaseTrigger
    {
        T trigger = new GameObject(typeof(T).Name).AddComponent<T>();
        trigger.transform.position = new Vector3(3, y, 0);
        return trigger;
    }

    static void ScrollBelow(BaseTrigger trigger)
    {
        // Keeps x at 3 and drops y to 0.5, then advances one frame, after which the tests expect
        // the trigger to have acted.
        trigger.transform.position = new Vector3(3, 0.5f, 0);
        Engine.Frame();
    }

    [Fact]
    public void ADialogTriggerScrolledBelowItsThresholdOpensItsDialogOnceAndConfirmsItByItself()
    {
        NewGameInTheHangar();
        // Two plain triggers for the same dialog, plus a third marked repeatOnReplay.
        DialougeTrigger first = null, again = null, replay = null;
        Screens.Scene(SceneIndex.LEVEL1, canvas =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Level();
            first = Trigger<DialougeTrigger>(10);
            again = Trigger<DialougeTrigger>(10);
            replay = Trigger<DialougeTrigger>(10);
            replay.repeatOnReplay = true;
        });
        MasterController.LoadScene(SceneIndex.LEVEL1);
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.LEVEL1)));
        Engine.Frame();
        // No panel exists until a trigger fires.
        Assert.Null(Object.FindObjectOfType<DialogController>());

        ScrollBelow(first);
        DialogController panel = Object.FindObjectOfType<DialogController>();
        // A trigger-opened panel runs automatically, with its next button hidden.
        Assert.True(panel.automatic);
        Assert.False(panel.nextBtn.gameObject.activeSelf);
        // The automatic dialog must complete by itself within RunUntil's limit of 60 * 15 = 900.
        Assert.True(Engine.RunUntil(() => DialogManager.IsDialogComplete("BruceIntro"), 60 * 15));
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(Line2, panel.dialogText.text);
        // Runs a further 60 to show that the completed dialog does not reopen.
        Engine.RunUntil(() => false, 60);
        Assert.False(panel.gameObject.activeSelf);

        // A plain trigger for an already completed dialog leaves the panel closed.
        ScrollBelow(again);
        Assert.False(panel.gameObject.activeSelf);
        ScrollBelow(replay);
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => !panel.gameObject.activeSelf, 60 * 15));
        // Replaying does not add a second progression entry for the dialog.
        Assert.Single(SaveManager.PlayerController().player.dialogProgression, p => p.GetResource() == "BruceIntro");
        NoExceptions();
    }

    [Fact]
    public void AParticleTriggerPlaysOrStopsItsTargets()
    {
        ParticleTrigger stop = null;
        ParticleSystem idle = null, running = null;
        Engine.Build(() =>
        {
            Level();
            idle = new GameObject("Idle").AddComponent<ParticleSystem>();
            running = new GameObject("Running").AddComponent<ParticleSystem>();
            // This system is already running before any trigger acts on it.
            running.Play();
            // At height 0 this trigger fires on the first frame; Playing set to true starts its
            // targets.
            ParticleTrigger play = Trigger<ParticleTrigger>(0);
            play.Playing = true;
            play.ParticleTarget = new[] { idle };
            // At height 5 it waits, and with Playing left false it stops its targets once scrolled
            // below.
            stop = Trigger<ParticleTrigger>(5);
            stop.ParticleTarget = new[] { running };
        });
        Engine.Frame();
        Assert.True(idle.isPlaying);
        // The stop trigger has not fired yet, so the running system is untouched.
        Assert.True(running.isPlaying);

        ScrollBelow(stop);
        Assert.False(running.isPlaying);
        NoExceptions();
    }

    [Fact]
    public void AnItemTriggerDropsItsItemCommonAtTheTopRareAboveItself()
    {
        Engine.Build(() =>
        {
            dropTable drops = Level();
            // itemIndex 1 selects the second common prefab, so the first never spawns.
            drops.commonDrop = new[] { Engine.Prefab("Credits", null), Engine.Prefab("Bomb", null) };
            drops.rareDrop = new[] { Engine.Prefab("Part", null) };
            ItemTrigger common = Trigger<ItemTrigger>(0);
            common.rarity = ItemRarity.Common;
            common.itemIndex = 1;
            // The rare trigger keeps the default itemIndex and drops the only rare prefab.
            Trigger<ItemTrigger>(-2).rarity = ItemRarity.Rare;
        });
        Engine.Frame();

        Assert.Null(GameObject.Find("Credits(Clone)"));
        // The common drop lands at x 0, y 40 regardless of its trigger at (3, 0). The rare one
        // keeps its trigger's x and sits 40 higher: -2 + 40 = 38.
        Assert.Equal(new Vector3(0, 40, -5), GameObject.Find("Bomb(Clone)").transform.position);
        Assert.Equal(new Vector3(3, 38, -5), GameObject.Find("Part(Clone)").transform.position);
        NoExceptions();
    }
}
