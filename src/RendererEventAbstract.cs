/*
 * Base for renderers: subclasses implement Render and call TriggerRenderStart and
 * TriggerRenderComplete. These pass this component's GameObject to every listener registered
 * through OnRenderStart or OnRenderComplete.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class RendererEventAbstract : MonoBehaviour {
	public class RenderEvent: UnityEvent<GameObject> {}
	private RenderEvent onRenderStart = new RenderEvent(), 
		onRenderComplete = new RenderEvent();

	public abstract void Render();

	public void OnRenderStart(UnityAction<GameObject> fn) {
		onRenderStart.AddListener (fn);
	}

	public void OnRenderComplete(UnityAction<GameObject> fn) {
		onRenderComplete.AddListener (fn);
	}

	protected void TriggerRenderStart() {
		onRenderStart.Invoke (gameObject);
	}

	protected void TriggerRenderComplete() {
		onRenderComplete.Invoke (gameObject);
	}
}
