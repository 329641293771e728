using UnityEngine;

public class VideoOption
{
	public int quality;
	public Resolution resolution;
	public float brightness;
	public bool fullscreen;
}

public class VideoOptionController : SingletonMonoBehavior<VideoOptionController>
{
	/// <summary>
	/// Video options state
	/// </summary>
	private VideoOption options;

	private string prefix = "video-options";

	protected override void Awake()
	{
		base.Awake();
		options = new VideoOption();
		Load();
	}

	/// <summary>
	/// Set the quality level
	/// </summary>
	/// <param name="level"></param>
	public static void SetQuality(int level, bool apply = true)
	{
		instance.options.quality = level;
		if(apply)
		{
			QualitySettings.SetQualityLevel(level);
		}
	}

	public static int GetQualityLevel()
	{
		return instance.options.quality;
	}

	/// <summary>
	/// Set the screen resolution and save in the options state
	/// </summary>
	/// <param name="res"></param>
	public static void SetResolution(Resolution res)
	{
		SetResolution(res.width, res.height);
	}

	public static void SetResolution(int w, int h)
	{
		Screen.SetResolution(w, h, Screen.fullScreen);

		Resolution newRes = new Resolution();
		newRes.width = w;
		newRes.height = h;
		newRes.refreshRate = Screen.currentResolution.refreshRate;

		instance.options.resolution = newRes;
	}

	public static Resolution GetResolution()
	{
		return instance.options.resolution;
	}

	/// <summary>
	/// Get the brightness of the game
	/// </summary>
	public static float GetBrightness()
	{
		return instance.options.brightness;
	}

	public static void SetBrightness(float n, bool apply = true)
	{
		instance.options.brightness = n;
		if(apply)
		{
			RenderSettings.ambientLight = new Color(n, n, n, 1f);
		}
	}

	/// <summary>
	/// Set the game window fullscreen mode
	/// </summary>
	/// <param name="isFullscreen"></param>
	public static void SetFullscreen(bool isFullscreen, bool apply = true)
	{
		instance.options.fullscreen = isFullscreen;
		if(apply)
		{
			Screen.fullScreen = isFullscreen;
		}
	}

	public static bool GetFullscreen()
	{
		return instance.options.fullscreen;
	}

	/// <summary>
	/// Load player pref and put them in the option state
	/// </summary>
	public static void Load()
	{
		instance.options.quality = PlayerPrefs.GetInt( Prefix("quality"), QualitySettings.GetQualityLevel() );
		instance.options.brightness = PlayerPrefs.GetFloat( Prefix("brightness"), RenderSettings.ambientLight.r );
		instance.options.fullscreen = 0 != PlayerPrefs.GetInt( Prefix("fullscreen"), (Screen.fullScreen ? 1 : 0) );
		
		LoadResolution();
	}

	/// <summary>
	/// save the option state in the player prefs
	/// </summary>
	public static void Save()
	{
		Debug.Log("SAVING RESOLUTION : " + instance.options.resolution.width + ", " + instance.options.resolution.height);
		PlayerPrefs.SetInt( Prefix("quality"), instance.options.quality );
		PlayerPrefs.SetInt( Prefix("resolution_w"), instance.options.resolution.width );
		PlayerPrefs.SetInt( Prefix("resolution_h"), instance.options.resolution.height );
		PlayerPrefs.SetFloat( Prefix("brightness"), instance.options.brightness );
		PlayerPrefs.SetInt( Prefix("fullscreen"), instance.options.fullscreen ? 1 : 0 );
	}

	/// <summary>
	/// Compute an eventual prefix to return the key
	/// </summary>
	/// <param name="key">The string key</param>
	static string Prefix(string key)
	{
		return string.Format("{0}-{1}", instance.prefix, key);
	}

	/// <summary>
	/// Load the current or the saved resolution and adapt the screen to it
	/// </summary>
	private static void LoadResolution()
	{
		Resolution currentRes = Screen.currentResolution;
		int w = PlayerPrefs.GetInt(Prefix("resolution_w"), currentRes.width);
		int h = PlayerPrefs.GetInt(Prefix("resolution_h"), currentRes.height);
		
		if(currentRes.width == w && currentRes.height == h)
		{
			instance.options.resolution = currentRes;
			return;
		} 
		Debug.Log("Setting resolution");
		Screen.SetResolution(w, h, Screen.fullScreen);
		
		Resolution storedRes = new Resolution();
		storedRes.width = w;
		storedRes.height = h;
		storedRes.refreshRate = Screen.currentResolution.refreshRate;
		
		instance.options.resolution = storedRes;
	}
}
