/*
 * Drives one dialog tree loaded from a JSON asset. Awake parses the asset into a
 * DialogStateHandler, and that handler's current sequence supplies the current entry. Callers
 * advance with NextDialog or GotoNextDialog and show text either at once or letter by letter,
 * using a coroutine that calls a done callback when it finishes. PushState and PopState switch the
 * handler's state after resetting the sequence being left. Restart stops all coroutines and drops
 * the audio source, so SetAudioSource must be called again afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class DialogRunner : MonoBehaviour {
    public TextAsset jsonData;
    public DialogStateHandler dialogHandler;
    /// <summary>
    /// Seconds per visible character, before the speed modifier divides it.
    /// </summary>
    public float dialogSpeed = 0.02f;

    private AudioSource dialogAudioSource;
    private float speedModifier = 1.0f;
    private IEnumerator renderTextCoroutine;
    private IEnumerator dialogCoroutine;

    public DialogSequence currentSequence { get { return dialogHandler.CurrentSequence(); } }
    public Dialog currentDialog { get { return currentSequence.Current(); } }

    public void Awake() {
        LoadData();
    }

    private void Start () {

    }

    private void OnDestroy() {
        if (null != renderTextCoroutine) {
            StopCoroutine(renderTextCoroutine);
            renderTextCoroutine = null;
        }
        dialogAudioSource = null;
    }

    public void SetAudioSource(AudioSource src) {
        dialogAudioSource = src;
    }

    public void SetSpeedModifier(float factor) {
        // Clamped so the divisor in the typing delay is never zero. With dialogSpeed 0.02, a
        // factor of 2 gives 0.01 s per character, while a factor of 0 becomes 0.001 and gives 20
        // s.
        speedModifier = Mathf.Max(factor, 0.001f);
    }

    public void GotoNextDialog(bool render, bool timer, Text dialogTextDisplay) {
        GotoNextDialog(render, timer, dialogTextDisplay, (()=> { }));
    }

    public void GotoNextDialog(bool render, bool timer, Text dialogTextDisplay, Action done) {
        // Renders even when no next entry exists, in which case the current entry is shown again.
        // With render false it returns without calling done.
        NextDialog();
        if (!render) {
            return;
        }
        if (!timer) {
            RenderText(dialogTextDisplay);
            done();
        } else {
            RenderTextTimer(dialogTextDisplay, done);
        }
    }

    public void RenderText(Text dialogTextDisplay) {
        // Cancels any typing run in progress without calling that run's done callback.
        if (null != renderTextCoroutine) {
            StopCoroutine(renderTextCoroutine);
        }
        Dialog dialog = GetDialog();
        dialogTextDisplay.text = string.Empty;
        if (dialog == null) {
            return;
        }
        dialogTextDisplay.text = dialog.text;
    }

    public void RenderTextTimer(Text dialogTextDisplay) {
        RenderTextTimer(dialogTextDisplay, (() => { }));
    }

    public void RenderTextTimer(Text dialogTextDisplay, Action done) {
        if (null != renderTextCoroutine) {
            StopCoroutine(renderTextCoroutine);
        }
        renderTextCoroutine = RenderTextCoroutine(dialogTextDisplay, done);
        StartCoroutine(renderTextCoroutine);
    }

    private IEnumerator RenderTextCoroutine(Text dialogTextDisplay, Action done) {
        Dialog dialog = GetDialog();
        dialogTextDisplay.text = string.Empty;
        if (dialog == null) {
            done();
            renderTextCoroutine = null;
            yield break;
        }
        char[] text = dialog.text.ToCharArray();
        Debug.Log("[START DIALOG COROUTINE] dialog " + dialog.text + " with speed " + (dialogSpeed / speedModifier));
        for (int i = 0; i < text.Length; i++) {
            char c = text[i];
            dialogTextDisplay.text += c;
            // Whitespace is appended with no delay and no sound, so "a b" waits twice rather than
            // three times.
            if (char.IsWhiteSpace(c)) {
                continue;
            }

            if (dialogCoroutine != null) {
                StopCoroutine(dialogCoroutine);
            }
            // Audio only starts when the source is idle, so a long clip is not restarted on every
            // character.
            PlayDialogAudio();

            yield return new WaitForSeconds(dialogSpeed / speedModifier);
        }
        // Reached only when the loop finishes. A run stopped by RenderText, RenderTextTimer or
        // Restart never calls done.
        done();
        renderTextCoroutine = null;
        yield return null;
    }

    public Dialog GetDialog() {
        return currentSequence.Current();
    }

    public void LoadData() {
        if (null == jsonData) {
            // Without jsonData, dialogHandler keeps its existing value.
            Debug.Log("No Json Data. Cannot parse dialog tree");
            return;
        }
        DialogBuilder dialog = JsonDialogBuilder.Parse(jsonData.text);
        dialogHandler = new DialogStateHandler(dialog);
    }

    public bool NextDialog() {
        DialogSequence sequence = currentSequence;
        // Returns false on an empty sequence or at its last entry, leaving the position unchanged.
        if (sequence.IsEmpty() || null == sequence.PeekNext()) {
            return false;
        }
        sequence.Next();
        return true;
    }

    public bool HasNextDialog() {
        DialogSequence sequence = currentSequence;
        Debug.Log(sequence.IsEmpty() + " -- " + (null != sequence.PeekNext()));
        return !(sequence.IsEmpty() || null == sequence.PeekNext());
    }

    public void RandomizeSequence() {
        DialogSequence sequence = currentSequence;
        // The integer overload of Range excludes the upper bound, so with Count 3 the index is 0,
        // 1 or 2.
        int index = UnityEngine.Random.Range(0, sequence.Count());
        sequence.Seek(index);
    }

    public void RestartDialogSequence() {
        currentSequence.Reset();
    }

    public void Restart() {
        StopAllCoroutines();
        dialogHandler.Restart();
        dialogAudioSource = null;
    }

    public void PushState(string state) {
        // Resets the sequence being left, so returning to it starts at its first entry.
        RestartDialogSequence();
        dialogHandler.PushState(state);
    }

    public void PopState() {
        RestartDialogSequence();
        dialogHandler.PopState();
    }

    public void PlayDialogAudio() {
        if (null != dialogAudioSource) {
            if (dialogAudioSource.isPlaying) {
                return;
            }
            Debug.Log(dialogAudioSource.clip);
            dialogAudioSource.Play();
        }
    }
}
