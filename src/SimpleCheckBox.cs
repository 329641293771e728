/*
 * A checkbox whose state is mirrored by a check mark object. toggle flips the state and raises
 * myEvent; setCheck sets it without raising the event.
 */
using UnityEngine;

public class SimpleCheckBox : MonoBehaviour {

    bool checkState = false;
    public GameObject checkMark;

	public bool StartChecked = false;

	public UnityEngine.Events.UnityEvent myEvent;

    void Start()
    {
		// Only a true StartChecked is applied; otherwise the mark keeps whatever state it had in
		// the scene.
		if( StartChecked == true ) {
			setCheck( StartChecked);
		}
    }

    /// <summary>
    /// The event fires after the state and mark have changed.
    /// </summary>
    public void toggle()
    {
        setCheck(!checkState);

		myEvent.Invoke ();
    }

    public void setCheck( bool _checkState)
    {
        checkState = _checkState;
        if(checkState){
            checkMark.SetActive(true);
        }
        else
        {
            checkMark.SetActive(false);
        }
    }

    public bool getCheck()
    {
        return checkState;
    }

}
