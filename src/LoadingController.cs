/*
 * Singleton loading mask controlled through two static calls. triggerLoadingMask, when an instance
 * exists and the mask is not active, activates loadingObject and starts its in-effect. loadingDone
 * resets the in-effect and clears loadingActive. Start reads both effect components from
 * loadingObject, replacing any set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class LoadingController : SingletonMonoBehavior<LoadingController> {
	protected override void Awake() {
		base.Awake ();
	}

	public GameObject loadingObject;
	public InEffect loadingEffectIn;
	public OutEffect loadingEffectOut;

	public int increment;
	public int frameThreshold = 32;

	/// <summary>
	/// Starts true, so the first loadingDone resets the effect even if no trigger came before it.
	/// </summary>
	public bool loadingActive = true;

	void Start(){
		loadingEffectIn = loadingObject.GetComponent<InEffect>();
		loadingEffectOut = loadingObject.GetComponent<OutEffect>();
	}

	public static void loadingDone(){
		// The flag makes repeat calls do nothing until the mask is triggered again.
		if(instance.loadingActive){
			instance.loadingEffectIn.ResetEffect(true);
			instance.loadingActive = false;
		}
	}

	public static void triggerLoadingMask(){
		if(!HasInstance()){
			return;
		}

		if(!instance.loadingActive){
			instance.loadingActive = true;
			instance.loadingObject.SetActive(true);
			instance.loadingEffectIn.forceStart();
		}
	}
}
