/*
 * Static helpers for non-repeating random indices, sound loading and one-shot playback, eased
 * interpolation, string casing, time bucketing, distances and screen-to-world mapping.
 * getNoRepeatRandomInt and myLog keep static state between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Belsadex.Bravetor.Model;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.HUD;

public class Util
{
	public static GameObject currentController;
    private static List<int> list;
    private static float ping;

    /// <summary>
    /// Returns a value in [0, values) not yet handed out this cycle: up to values+1 random draws,
    /// then the following values one by one, at most 2*values+2 tries. The list clears once it
    /// holds values results, so with values 3 and 0 and 2 used, the result is 1 and a new cycle
    /// starts. Pass restart to forget earlier results.
    /// </summary>
    public static int getNoRepeatRandomInt(int values, bool restart = false)
    {
        if (list == null || restart)
        {
            list = new List<int>();
        }
        int result = 0;
        int count = -1;
        do {
            result = count < values ? UnityEngine.Random.Range(0, values) : result = ++result % values;
            count++;
        } while (list.IndexOf(result) != -1 && count <= (values*2));
        list.Add (result);
        if (list.Count == values)
            list.Clear ();
		return result;
    }

    /// <summary>
    /// Loads from the sounds bundle under a fixed asset folder; the extension defaults to .aif, and
    /// loadSongClip asks for .mp3.
    /// </summary>
    public static AudioClip loadClip(string clipName, string format=".aif")
	{
        AudioClip audio = ResourcesMgr.instance.LoadFromBundle<AudioClip>("Assets/Audio/Sounds/Resources/" + clipName + format, Bundle.Type.sounds);

        return audio;
	}

    public static AudioClip loadSongClip(string clipName)
    {
        return loadClip(clipName, ".mp3");
    }

	/// <summary>
	/// t below 0.5 accelerates on a 1.6 power curve, t between 0.5 and 1 decelerates as its mirror,
	/// and any other t, including exactly 0.5 and 1, is used linearly. With origin 0 and target 10,
	/// t 0.25 gives about 1.65 and t 0.75 about 8.35.
	/// </summary>
	public static float movementWithAcceleration(float origin, float target, float t)
	{
		float dist = target - origin;
		float ui = t;
		if (ui < 0.5f)
		{
			ui /= 0.5f;
			ui = Mathf.Pow(ui, 1.6f);
			ui *= 0.5f;
		}
		else if (ui > 0.5f && ui < 1f)
		{
			ui -= 0.5f;
			ui /= 0.5f;
			ui =  1f - Mathf.Pow(1f - ui, 1.6f);
			ui *= 0.5f;
			ui += 0.5f;
		}
		
		return origin + dist*ui;	
	}	
	
	public static string upperFirstLeter(string s)
	{
		// s must be non-empty; upperFirstChar below instead returns an empty string for null or
		// empty input.
		char[] a = s.ToCharArray();
		a[0] = char.ToUpperInvariant(a[0]);
		return new string(a);
	}
	
   
    public static void changeAllShaderType(GameObject gameObject, Shader shader)
    {
    }

    /// <summary>
    /// Creates a separate object that survives scene loads and whose DestroyAfterTime component
    /// gets the clip's length as its time.
    /// </summary>
    public static void playAutodestroySound(AudioClip clip, float volume = 1f)
    {
        if (clip == null)
        {
            DebugSystem.LogWarning("playAutodestroySound Null value");
            return;
        }

        GameObject autodestroySoundObject = new GameObject("Autodestroy Sound");
        autodestroySoundObject.AddComponent<AudioSource>();
        DestroyAfterTime time_DAT = autodestroySoundObject.AddComponent<DestroyAfterTime>();
        GameObject.DontDestroyOnLoad(autodestroySoundObject);
        autodestroySoundObject.GetComponent<AudioSource>().clip = clip;
        autodestroySoundObject.GetComponent<AudioSource>().volume = volume;
        autodestroySoundObject.GetComponent<AudioSource>().Play();
        time_DAT.time = clip.length;

    }

    public static AudioClip PlayGenderVoice(EGender gender, string maleCode, string femaleCode, int priority)
    {
        if (gender == EGender.Female)
        {
            return UtilSound.PlayVoice(femaleCode, priority, ".wav");
        }
        else
        {
            return UtilSound.PlayVoice(maleCode, priority, ".wav");
        }
    }

    /// <summary>
    /// A boundary value goes to the upper bucket: 15 gives 0:15-0:30 and 120 gives &gt;2:00.
    /// </summary>
    public static string getTimeRange(float time)
    {
        if (time < 30f)
        {
            if (time < 15f)
            {
                return "0:00-0:15";
            }
            else
            {
                return "0:15-0:30";
            }
        }
        else if (time < 90f)
        {
            if (time < 60f)
            {
                return "0:30-1:00";
            }
            else
            {
                return "1:00-1:30";
            }
        }
        else
        {
            if (time < 120f)
            {
                return "1:30-2:00";
            }
            else
            {
                return ">2:00";
            }
        }   
    }

	public static float distanceSqr(float x, float y, float x0, float y0)
	{
		float dx = x - x0;
		float dy = y - y0;
		
		return dx*dx+dy*dy;
	}
	
	public static int distanceSqr(int x, int y, int x0, int y0)
	{
		int dx = x - x0;
		int dy = y - y0;
		
		return dx*dx+dy*dy;
	}
	
    /// <summary>
    /// Maps a screen pixel to world X/Y around the main camera for an orthographic view: the screen
    /// centre gives the camera position, and the right edge adds orthographicSize*ASPECT_RATIO.
    /// Width uses Common.ASPECT_RATIO, not the camera's aspect.
    /// </summary>
    public static Vector3 getRaicastStartPosition(Vector2 pos)
    {
        Vector3 v = Camera.main.transform.position;

        v.x += (pos.x / Screen.width - 0.5f) * Camera.main.orthographicSize * 2 * Common.ASPECT_RATIO;
        v.y += (pos.y / Screen.height - 0.5f) * Camera.main.orthographicSize * 2;

        return v;
    }

    public static string upperFirstChar(string s)
    {
        if (string.IsNullOrEmpty(s))
            return string.Empty;
        return char.ToUpper(s[0]) + s.Substring(1);
    }

    public static void myLog(string message)
    {
        // Shows the seconds since the previous myLog call, or since startup on the first call.
        DebugSystem.Log("<color=#0ff0af> " + message + ": " + (Time.realtimeSinceStartup - ping) + "</color>");
        ping = Time.realtimeSinceStartup;
    }
}
