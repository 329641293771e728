/*
 * Runs a fixed, linear tutorial as a step machine over the TutorialStep values, with one shared
 * instance holding all state. Each frame, Update waits until the active scene matches the current
 * step's scene and, if the step uses one, opens a dialog. It then shows a highlight under the root
 * Canvas, then looks up the object the player must interact with, and then calls NextStep.
 * NextStep asks CheckStep whether the step's goal is met; if so it advances currentIndex and calls
 * InitStep, which sets up the next step's IDs and flags, gifts inventory files and may load a
 * scene. ExitTutorial gifts the packs not yet given, resets the state, restores the first ship
 * blueprint and returns to the hangar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Public static members all read or write the single instance, so callers never hold a reference
/// to it.
/// </summary>
public class TutorialController : SingletonMonoBehavior<TutorialController>
{
    // Enums
    public enum TutorialStep { INIT = -1, INTRO, HANGAR, EDITOR, HULL_SELECT, HULL_PLACE, SYS_SELECT, SYS_PLACE, SAVE, EXIT, HANGAR2, LEVEL, GAME, EDITOR2, HULL_SELECT2, HULL_PLACE2, SYS_SELECT2, SYS_PLACE2, EQ_SELECT, EQ_PLACE, SAVE2, EXIT2, HANGAR3, LEVEL2, GAME2, EDITOR3, WNG_SELECT, WNG_PLACE, SYS_SELECT3, SYS_PLACE3, EQ_SELECT2, EQ_PLACE2, SAVE3, EXIT3, HANGAR4, LEVEL3, GAME3, HANGAR5, DONE };

    // Public Vars
    public bool        globalTutorialState;
    /// <summary>
    /// Serialized current step; NextStep keeps it equal to (TutorialStep)currentIndex, and
    /// currentIndex == -1 (INIT) means the tutorial has not started or has been reset.
    /// </summary>
    public TutorialStep currentStep;

    // Local Vars
    protected int        currentIndex = -1;
    /// <summary>
    /// Set once the step's scene is active and its dialog has been opened; InitStep clears it so
    /// each new step opens its own dialog.
    /// </summary>
    protected bool       seqStarted;
    protected bool       textComplete;
    protected bool       graphicComplete;
    protected bool       interactionComplete;
    /// <summary>
    /// True for gameplay steps (GAME, GAME2, GAME3): Update skips the dialog for them but still
    /// runs the graphic, interaction and NextStep checks each frame.
    /// </summary>
    protected bool       ingameStep;
    /// <summary>
    /// When true, InitStep loads loadScene itself instead of waiting for the player to navigate
    /// there.
    /// </summary>
    protected bool       sceneChange;
    /// <summary>
    /// Scene the current step runs in; Update and CheckStep compare it, cast to int, with
    /// SceneManager's build index, so SceneIndex values must match build indices.
    /// </summary>
    protected SceneIndex loadScene;
    /// <summary>
    /// Child path looked up under the root "/Canvas", e.g. "Hanger/Highlight-Edit" is a nested
    /// path, not a single name.
    /// </summary>
    protected string     graphicID;
    protected string     textID;
    /// <summary>
    /// Name passed to GameObject.Find once the dialog is closed; the result replaces elementObject
    /// for CheckStep.
    /// </summary>
    protected string     interactionID;
    /// <summary>
    /// Holds either the open dialog or the found interaction object; CheckStep reads whichever is
    /// current, so select and place checks fail while it is still the dialog, because that has no
    /// builderCanvas.
    /// </summary>
    protected GameObject elementObject;
    /// <summary>
    /// Last highlight shown; CheckStep hides it when a step passes. It is never cleared, but
    /// Unity's overloaded null check skips it once its scene is unloaded.
    /// </summary>
    protected GameObject graphic;
    protected bool       hasText        = true;
    /// <summary>
    /// hasGraphic and hasInteraction act as one-shot requests: Update clears each after acting on
    /// it, and InitStep sets them again per step.
    /// </summary>
    protected bool       hasGraphic     = true;
    protected bool       hasInteraction = true;
    /// <summary>
    /// When false, no dialog opens, elementObject stays null, and the graphic and interaction
    /// stages run at once.
    /// </summary>
    protected bool       useDialoge     = true;

    // Exit Clean up
    protected bool       templates;
    /// <summary>
    /// Exit clean-up flags record which gift packs InitStep has already given, so ExitTutorial can
    /// give only the rest.
    /// </summary>
    protected bool       hullItems;
    protected bool       systemItems;
    protected bool       weaponItems;
    protected bool       wingItems;
    protected bool       bombItems;

    // Functions
    public static bool IsTutorialActive()
    {
        return instance.globalTutorialState;
    }

    public static TutorialStep GetStep()
    {
        return instance.currentStep;
    }

    public static void StartState()
    {
        instance.globalTutorialState = true;
    }

    public static void StopState()
    {
        instance.globalTutorialState = false;
    }

    /// <summary>
    /// Called every frame by Update once a step's setup is done; the step advances only when
    /// CheckStep reports its goal met.
    /// </summary>
    public static void NextStep()
    {
        // While active, CheckStep on the current step gates the move; a false result leaves
        // everything as is until a later frame.
        if(instance.globalTutorialState){
            Debug.Log("Tutorial:: listening for next");
            if(instance.CheckStep(instance.currentStep)){
                // The index is incremented before the cast, so enum order defines the tutorial
                // sequence, e.g. SAVE (7) is followed by EXIT (8).
                instance.currentIndex++;
                instance.currentStep = (TutorialStep)instance.currentIndex;
                instance.InitStep(instance.currentStep);
            }
        }else if(instance.currentIndex == -1){
            // Start path: only while inactive with index -1 (fresh, or after a DONE or
            // ExitTutorial reset) does a call begin at INTRO (0), without any CheckStep.
            instance.currentIndex++;
            instance.globalTutorialState = true;
            instance.currentStep = (TutorialStep)instance.currentIndex;
            instance.InitStep(instance.currentStep);
        }
    }

    /// <summary>
    /// Returns the scene set by the most recent InitStep, not the active scene.
    /// </summary>
    public static SceneIndex CurrentScene()
    {
        return instance.loadScene;
    }

    /// <summary>
    /// Maps the step after the current one to a scene, e.g. currentIndex 10 (LEVEL) gives 11, GAME,
    /// which gives TUTORIAL. These entries are separate from InitStep's loadScene values and do not
    /// all match them.
    /// </summary>
    public static SceneIndex NextScene()
    {
        switch(instance.currentIndex + 1)
        {
            case (int)TutorialStep.INTRO:    return SceneIndex.UI_START_TUTORIAL;
            case (int)TutorialStep.HANGAR:   return SceneIndex.UI_HANGER;
            case (int)TutorialStep.EDITOR:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.HULL_SELECT:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.HULL_PLACE:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SYS_SELECT:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SYS_PLACE:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SAVE: return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.EXIT:  return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.HANGAR2:  return SceneIndex.UI_HANGER;
            case (int)TutorialStep.LEVEL:    return SceneIndex.UI_LEVEL_SELECT;
            case (int)TutorialStep.GAME:     return SceneIndex.TUTORIAL;
            case (int)TutorialStep.EDITOR2:  return SceneIndex.UI_HANGER;
            case (int)TutorialStep.HULL_SELECT2:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.HULL_PLACE2:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SYS_SELECT2:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SYS_PLACE2:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.EQ_SELECT:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.EQ_PLACE:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SAVE2: return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.EXIT2:  return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.HANGAR3:  return SceneIndex.UI_HANGER;
            case (int)TutorialStep.LEVEL2:    return SceneIndex.UI_LEVEL_SELECT;
            case (int)TutorialStep.GAME2:     return SceneIndex.TUTORIAL2;
            case (int)TutorialStep.EDITOR3:  return SceneIndex.UI_HANGER;
            case (int)TutorialStep.WNG_SELECT:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.WNG_PLACE:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SYS_SELECT3:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SYS_PLACE3:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.EQ_SELECT2:   return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.EQ_PLACE2:    return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.SAVE3: return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.EXIT3:  return SceneIndex.UI_EDITOR;
            case (int)TutorialStep.HANGAR4:  return SceneIndex.UI_HANGER;
            case (int)TutorialStep.LEVEL3:    return SceneIndex.UI_LEVEL_SELECT;
            case (int)TutorialStep.GAME3:     return SceneIndex.TUTORIAL3;
            case (int)TutorialStep.HANGAR5:  return SceneIndex.UI_HANGER;
            case (int)TutorialStep.DONE:     return SceneIndex.UI_HANGER;
        }
        // Any index with no case, such as 0 from INTRO or anything past DONE, falls back to the
        // hangar.
        return SceneIndex.UI_HANGER;
    }

    public static TutorialStep GetCurrentStep()
    {
        return instance.currentStep;
    }

    /// <summary>
    /// Can be called at any step; it gifts the packs not yet given, resets the tutorial and returns
    /// the player to the hangar.
    /// </summary>
    public static void ExitTutorial()
    {
        // Clean up Tutorial items
        if(!instance.bombItems){

                // The nesting gives the packs in reverse order and stops at the first one already
                // given. Example: exiting after HANGAR (hull and system true, weapon and wing
                // false) gifts Tutorial3 and Tutorial2 but not Tutorial1; exiting after EDITOR3
                // (wingItems true) gifts nothing.
                if(!instance.wingItems){
                    InventoryController controller = SaveManager.InventoryController();
                    controller.giftFile("/Tutorial3.json");
                    

                    if(!instance.weaponItems){
                        controller = SaveManager.InventoryController();
                        controller.giftFile("/Tutorial2.json");

                        if(!instance.systemItems && !instance.hullItems){
                            controller = SaveManager.InventoryController();
                            controller.giftFile("/Tutorial1.json");
                        }

                    }
                
                }
        }

        // Same reset as the DONE step: index -1 and the flag off, so NextStep's start path can run
        // again.
        instance.currentIndex = -1;
        instance.currentStep = TutorialStep.INIT;
        instance.globalTutorialState = false;
        // Reset the player's first ship to the default blueprint
        FileInput file = new FileInput();
        // Reads the default ship blueprint from the default ships folder.
        file.getFile(OSController.DefaultShipsPath() + "/BaseDefault.json");
        string data = file.FileContents;

        PlayerController pc = SaveManager.PlayerController();
        
        FileInput file2 = new FileInput();
        // Writes the default blueprint into the file of the player's first blueprint, so the
        // player must have at least one blueprint entry.
        file2.getFile(OSController.ShipSavePath() + pc.player.blueprints[0]);
        file2.writeFile(data);

        // The scene load runs after the reset, so Update in the next scene sees the tutorial
        // inactive and does nothing.
        MasterController.LoadScene(SceneIndex.UI_HANGER);
    }

    /// <summary>
    /// Returns whether the given step's goal is met. For steps with no case (INIT, EDITOR, EDITOR2,
    /// EDITOR3) it returns true, so they pass on the first check.
    /// </summary>
    protected bool CheckStep(TutorialStep step)
    {
        bool status = false;
        switch(step)
        {
            case TutorialStep.INTRO:
            case TutorialStep.HANGAR5:
                // Passes once the interaction object (e.g. the prompt found after the intro
                // dialog) exists but is no longer active in the hierarchy.
                status =  (globalTutorialState
                        && elementObject != null
                        && !elementObject.activeInHierarchy);
                break;
            case TutorialStep.HANGAR:
                // Scene-based steps pass when the player has reached the next scene, here the
                // editor from the hangar.
                status =   (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.UI_EDITOR);
                break;
            case TutorialStep.HULL_SELECT:
            case TutorialStep.HULL_SELECT2:
            case TutorialStep.WNG_SELECT:
                // The select steps check the editor's current tool character: 'h' here, 's' for
                // systems and 'w' for equipment.
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().currentTool == 'h');
                break;
            case TutorialStep.HULL_PLACE:
                // Written as !(blockTotal < 3), which means blockTotal >= 3.
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && !(elementObject.GetComponent<builderCanvas>().blockTotal < 3));
                break;
            case TutorialStep.SYS_SELECT:
            case TutorialStep.SYS_SELECT2:
            case TutorialStep.SYS_SELECT3:
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().currentTool == 's');
                break;
            case TutorialStep.SYS_PLACE:
                // Place steps also need readyNotice to be active, so block count alone is not
                // enough.
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 6
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy);
                break;
            case TutorialStep.SAVE:
            case TutorialStep.SAVE2:
            case TutorialStep.SAVE3:
                // Same as SYS_PLACE, plus hasChanged must be false, i.e. the design has no unsaved
                // changes, so only a save after the edits passes.
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 6
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy
                        && !elementObject.GetComponent<builderCanvas>().hasChanged);
                break;
            case TutorialStep.EXIT:
            case TutorialStep.EXIT2:
            case TutorialStep.EXIT3:
                // Exiting the editor passes once the hangar is active.
                status =   (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.UI_HANGER);
                break;
            case TutorialStep.HANGAR2:
            case TutorialStep.HANGAR3:
            case TutorialStep.HANGAR4:
                // Hangar steps pass when level select is reached, and the matching LEVEL steps
                // pass when their own tutorial scene loads.
                status =   (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.UI_LEVEL_SELECT);
                break;
            case TutorialStep.LEVEL:
                status =   (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.TUTORIAL);
                break;
            case TutorialStep.LEVEL2:
                status =   (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.TUTORIAL2);
                break;
            case TutorialStep.LEVEL3:
                status =   (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.TUTORIAL3);
                break;
            case TutorialStep.GAME:
            case TutorialStep.GAME2:
            case TutorialStep.GAME3:
                // Gameplay steps pass when play ends and the hangar becomes active again.
                status =   (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.UI_HANGER);
                break;
            case TutorialStep.HULL_PLACE2:
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 9
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy);
                break;
            case TutorialStep.SYS_PLACE2:
                // Thresholds rise across the course because the same ship keeps growing: block
                // totals 3, 6, 9, 11, 13, 20, 21, 22, capacitor 2 then 3, CPU 46 then 77.
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().capacitor >= 2f
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 11
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy);
                break;
            case TutorialStep.EQ_SELECT:
            case TutorialStep.EQ_SELECT2:
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().currentTool == 'w');
                break;
            case TutorialStep.EQ_PLACE:
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().CPU >= 46
                        && elementObject.GetComponent<builderCanvas>().capacitor >= 2f
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 13
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy);
                break;
            case TutorialStep.WNG_PLACE:
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 20
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy);
                break;
            case TutorialStep.SYS_PLACE3:
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().capacitor >= 3f
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 21
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy);
                break;
            case TutorialStep.EQ_PLACE2:
                status =   (elementObject != null
                        && elementObject.GetComponent<builderCanvas>() != null
                        && elementObject.GetComponent<builderCanvas>().CPU >= 77
                        && elementObject.GetComponent<builderCanvas>().capacitor >= 3f
                        && elementObject.GetComponent<builderCanvas>().blockTotal >= 22
                        && elementObject.GetComponent<builderCanvas>().readyNotice.activeInHierarchy);
                break;
            case TutorialStep.DONE:     
                // DONE resets the state itself and returns false, so NextStep never increments
                // past DONE; it then opens a closing dialog.
                instance.currentIndex = -1;
                instance.currentStep = TutorialStep.INIT;
                instance.globalTutorialState = false;

                DialogManager.OpenDialog("BruceIntro_ex");
                status = false;
                break;
            default:
                // Any step without its own case passes at once.
                status = true;
                break;
        }

        
        // Hides the highlight only when the step passes, so it stays visible while the player
        // works toward the goal.
        if(status == true && graphic != null)
        {
            graphic.SetActive(false);
        }
        return status;
    }

    /// <summary>
    /// Sets up the given step. Each case sets only some fields and the rest keep the values from
    /// earlier steps, so reordering steps can change what a later step shows.
    /// </summary>
    protected void InitStep(TutorialStep step)
    {
        // Cleared so checks for the new step cannot pass on the previous step's dialog or
        // interaction object.
        elementObject = null;
        switch(step)
        {
            case TutorialStep.INIT:
                break;
            case TutorialStep.INTRO:
                // INTRO loads the start scene and asks Update to find the prompt object once the
                // intro dialog closes.
                sceneChange = true;
                loadScene = SceneIndex.UI_START_TUTORIAL;
                textID = "Intro";
                useDialoge = true;
                hasText = true;
                hasGraphic = false;
                hasInteraction = true;
                interactionID = "TutorialPrompt";
                // Clears the gift flags so ExitTutorial would gift every pack if the player quits
                // right after the intro.
                hullItems = false;
                systemItems = false;
                weaponItems = false;
                wingItems = false;
                break;
            case TutorialStep.HANGAR:
                // HANGAR gives the first pack and sets hullItems and systemItems together;
                // ExitTutorial only gifts Tutorial1 when both are false.
                globalTutorialState = true;
                sceneChange = true;
                loadScene = SceneIndex.UI_HANGER;
                textID = "Hangar";
                graphicID = "Hanger/Highlight-Edit";
                useDialoge = true;
                hasText = true;
                hasGraphic = true;
                hasInteraction = false;

                InventoryController controller = SaveManager.InventoryController();
                controller.giftFile("/Tutorial1.json");
                hullItems = true;
                templates = true;
                systemItems = true;
                break;
            case TutorialStep.EDITOR:
                // EDITOR only waits for the editor scene with no dialog or graphic; its CheckStep
                // default passes it, moving straight on to HULL_SELECT.
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = false;
                sceneChange = false;
                hasInteraction = false;
                hasGraphic = false;
                break;
            case TutorialStep.HULL_SELECT:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                graphicID = "Highlight-Blocks";
                textID = "Hull_Select";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.HULL_PLACE:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Hull_Place";
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SYS_SELECT:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Sys_Select";
                hasInteraction = true;
                hasGraphic = true;
                graphicID = "Highlight-Blocks";
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SYS_PLACE:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Sys_Place";
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SAVE:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Save";
                graphicID = "Highlight-Save";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.EXIT:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                graphicID = "Highlight-Exit";
                textID = "Exit";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.HANGAR2:
                loadScene = SceneIndex.UI_HANGER;
                useDialoge = true;
                sceneChange = false;
                textID = "Hangar2";
                graphicID = "Hanger/Highlight-Level";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.LEVEL:
                loadScene = SceneIndex.UI_LEVEL_SELECT;
                useDialoge = true;
                sceneChange = false;
                textID = "Level";
                graphicID = "Highlight-Level";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.GAME:
                loadScene = SceneIndex.TUTORIAL;
                useDialoge = false;
                // Gameplay steps set ingameStep, so Update never opens the dialog named by textID
                // for them.
                ingameStep = true;
                sceneChange = false;
                textID = "Game";
                hasInteraction = false;
                hasGraphic = false;
                break;
            case TutorialStep.EDITOR2:
                loadScene = SceneIndex.UI_EDITOR;
                ingameStep = false;
                // After the first game, EDITOR2 gifts the second pack and loads the editor
                // directly, without a player action.
                sceneChange = true;
                useDialoge = false;
                hasGraphic = false;

                controller = SaveManager.InventoryController();
                controller.giftFile("/Tutorial2.json");
                weaponItems = true;
                break;
            case TutorialStep.HULL_SELECT2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Hull_Select2";
                graphicID = "Highlight-Blocks";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.HULL_PLACE2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Hull_Place2";
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SYS_SELECT2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Sys_Select2";
                graphicID = "Highlight-Blocks";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SYS_PLACE2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Sys_Place2";
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.EQ_SELECT:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Eq_Select";
                graphicID = "Highlight-Blocks";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.EQ_PLACE:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = false;
                sceneChange = false;
                textID = "Eq_Place";
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SAVE2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Save2";
                graphicID = "Highlight-Save";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.EXIT2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Exit2";
                graphicID = "Highlight-Exit";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.HANGAR3:
                loadScene = SceneIndex.UI_HANGER;
                useDialoge = true;
                sceneChange = false;
                textID = "Hangar3";
                graphicID = "Hanger/Highlight-Level";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.LEVEL2:
                loadScene = SceneIndex.UI_LEVEL_SELECT;
                useDialoge = true;
                sceneChange = false;
                textID = "Level2";
                graphicID = "Highlight-Level";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.GAME2:
                loadScene = SceneIndex.TUTORIAL2;
                useDialoge = false;
                ingameStep = true;
                sceneChange = false;
                textID = "Game2";
                hasInteraction = false;
                hasGraphic = false;
                break;
            case TutorialStep.EDITOR3:
                loadScene = SceneIndex.UI_EDITOR;
                sceneChange = true;
                useDialoge = false;
                hasGraphic = false;
                ingameStep = false;

                controller = SaveManager.InventoryController();
                controller.giftFile("/Tutorial3.json");
                wingItems = true;
                break;
            case TutorialStep.WNG_SELECT:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Wng_Select";
                graphicID = "Highlight-Blocks";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.WNG_PLACE:
                loadScene = SceneIndex.UI_EDITOR;
                // No textID is set here, so the previous step's one remains, but with useDialoge
                // false no dialog opens.
                useDialoge = false;
                sceneChange = false;
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SYS_SELECT3:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Sys_Select3";
                graphicID = "Highlight-Blocks";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SYS_PLACE3:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = false;
                sceneChange = false;
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.EQ_SELECT2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Eq_Select2";
                graphicID = "Highlight-Blocks";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.EQ_PLACE2:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = false;
                sceneChange = false;
                graphicID = "Highlight-Grid";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.SAVE3:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = true;
                sceneChange = false;
                textID = "Save3";
                graphicID = "Highlight-Save";
                hasInteraction = true;
                hasGraphic = true;
                interactionID = "MainCanvas";
                break;
            case TutorialStep.EXIT3:
                loadScene = SceneIndex.UI_EDITOR;
                useDialoge = false;
                sceneChange = false;
                hasInteraction = false;
                graphicID = "Highlight-Exit";
                hasGraphic = true;
                break;
            case TutorialStep.HANGAR4:
                loadScene = SceneIndex.UI_HANGER;
                useDialoge = true;
                sceneChange = false;
                textID = "Hangar4";
                graphicID = "Hanger/Highlight-Level";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.LEVEL3:
                loadScene = SceneIndex.UI_LEVEL_SELECT;
                useDialoge = true;
                sceneChange = false;
                textID = "Level3";
                graphicID = "Highlight-Level";
                hasInteraction = false;
                hasGraphic = true;
                break;
            case TutorialStep.GAME3:
                loadScene = SceneIndex.TUTORIAL3;
                useDialoge = false;
                ingameStep = true;
                sceneChange = false;
                textID = "Game3";
                hasInteraction = false;
                hasGraphic = false;
                break;
            case TutorialStep.HANGAR5:
                loadScene = SceneIndex.UI_HANGER;
                ingameStep = false;
                useDialoge = true;
                sceneChange = false;
                textID = "Hangar5";
                hasInteraction = false;
                hasGraphic = false;
                break;
        }
        // Cleared after every step so Update waits for the new step's scene before opening its
        // dialog.
        seqStarted = false;
        if(sceneChange)
        {
            // Loads only for steps that set sceneChange; other steps rely on the player
            // navigating, which CheckStep detects.
            MasterController.LoadScene(loadScene);
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Per-frame driver; does nothing while the tutorial is inactive. Each frame performs at most
    /// one setup action and returns, so NextStep runs on a later frame.
    /// </summary>
    public void Update()
    {
        if(globalTutorialState)
        {
            if(!seqStarted){
                // Waits for the step's scene so the dialog opens in the right place; gameplay
                // steps never enter this branch.
                if((int)loadScene == SceneManager.GetActiveScene().buildIndex && ingameStep == false)
                {
                    seqStarted = true;
                    if(useDialoge){
                        // OpenDialog's returned object becomes elementObject, so later stages wait
                        // until that dialog is closed or inactive.
                        elementObject = DialogManager.OpenDialog(textID);
                    }
                }
            }

            // Gameplay steps reach this block without seqStarted, so their NextStep checks still
            // run each frame.
            if((seqStarted == true || ingameStep == true))
            {
                if(hasGraphic == true){
                    // The graphic appears only after the dialog is gone, so the two are never
                    // shown together.
                    if(elementObject == null || !elementObject.activeInHierarchy)
                    {
                        if(SceneManager.GetActiveScene().buildIndex == (int)loadScene){
                            
                            // Transform.Find also returns inactive children, which lets a hidden
                            // highlight be found and shown; a root object named Canvas must be
                            // active, since its result is dereferenced without a check.
                            Transform tmp = GameObject.Find("/Canvas").transform.Find(graphicID);
                            if(tmp != null)
                            {
                                graphic = tmp.gameObject;
                                graphic.SetActive(true);
                                // Cleared both on success and when missing, so a missing highlight
                                // is logged once and the step still goes on.
                                hasGraphic = false;
                            }
                            else
                            {
                                Debug.LogWarning("Missing: " + graphicID);
                                hasGraphic = false;
                            }
                            // Returns early so the interaction lookup and NextStep run on a
                            // following frame.
                            return;
                        }
                    }
                }
                if(hasInteraction)
                {
                    if(elementObject == null || !elementObject.activeInHierarchy)
                    {
                        if(SceneManager.GetActiveScene().buildIndex == (int)loadScene)
                        {
                            
                            // GameObject.Find only returns active objects, so a null result leaves
                            // elementObject null and checks that need it keep failing.
                            elementObject = GameObject.Find(interactionID);
                            hasInteraction = false;
                            return;
                        }
                    }
                }
                // Reached every frame once setup is done or while the dialog is still open;
                // CheckStep decides whether to advance.
                NextStep();
            }
        }
    }
}
