using UnityEngine;
using UnityEngine.UI;

public abstract class VideoComponentAbstract : OptionComponentAbstract
{
	protected VideoComponentAbstract()
	{
	}
	
	/// <summary>
	/// Each video setting renders its own widget once, on its first frame.
	/// </summary>
	public void Start()
	{
		Render();
	}
}
