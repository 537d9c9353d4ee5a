/*
 * Runs a countdown that survives app restarts. The start moment and a finished flag are kept in
 * PlayerPrefs under keys built from clockName. Each frame, Update compares elapsed real time with
 * totalTime to derive timeLeft. It raises OnFinishWait once when the wait ends, or OnRestart when
 * the clock is running again, and flips the stored flag so each event fires only on a change. The
 * inspector booleans act as one-shot debug triggers.
 */
using System;
using UnityEngine;

public class ClockManager : MonoBehaviour
{
    public delegate void EventHandler();
    public event EventHandler OnFinishWait;
    public event EventHandler OnRestart;
    public string clockName;
    public int hours, mins, secs;
    public bool getCurrentTime;
    public bool getStartedTime;
    public bool getNotifiedState;
    public bool restartTime;
    public TimeSpan totalTime;
    public TimeSpan timeLeft;

    /// <summary>
    /// On first read with no stored value, the current time is saved, so the countdown begins the
    /// first time anything reads it. The value round-trips through DateTime.ToString and
    /// DateTime.Parse.
    /// </summary>
    public DateTime startedTime { 
        get {
            if (PlayerPrefs.GetString(clockName, "nodate") == "nodate")
            {
                PlayerPrefs.SetString(clockName, DateTime.Now.ToString());
            }  
            return DateTime.Parse(PlayerPrefs.GetString(clockName, "nodate")); 
        } 
        set {
            PlayerPrefs.SetString(clockName, value.ToString());
        } 
    }    

    public bool notified
    { 
        get { 
            return PlayerPrefs.GetInt("notified" + clockName, 0) != 0;
        } 
        set {
            PlayerPrefs.SetInt("notified"+clockName, value ? 1 : 0);
        } 
    }

    void NotifyRestart()
    {
        if (OnRestart != null)
            OnRestart();
    }

    void NotifyFinishWait()
    {
        if (OnFinishWait != null)
            OnFinishWait();
    }

	// Use this for initialization
	void Start () 
    {
        // A totalTime set before Start, such as by SetTotalTime, is kept; otherwise it is built
        // from the hours, mins and secs fields.
        if (totalTime > TimeSpan.Zero) return;
        totalTime = new TimeSpan(hours, mins, secs);
	}

	// Update is called once per frame
	void Update () 
    {
        //Debug

        if (getCurrentTime)
        {
            getCurrentTime = false;
            Debug.Log(GetCurrentTime(true));
        }

        if (getStartedTime)
        {
            getStartedTime = false;
            Debug.Log(startedTime.ToString());
        }

        if (getNotifiedState)
        {
            getNotifiedState = false;
            Debug.Log(notified.ToString());
        }

        if (restartTime)
        {
            restartTime = false;
            RestartTime();
        }   

        //Update

        TimeSpan passedTime = DateTime.Now.Subtract(startedTime); //restar horario actual menos horario almacenado

        // When elapsed time exactly equals totalTime, the else branch runs and timeLeft becomes
        // zero, but OnFinishWait waits until time passes strictly beyond totalTime.
        if (passedTime > totalTime)
        {
            timeLeft = TimeSpan.Zero;

            if (!notified)
            {
                NotifyFinishWait();
                notified = true;
            }            
        }
        else
        {
            timeLeft = totalTime.Subtract(passedTime);

            if (notified)
            {
                NotifyRestart();
                notified = false;
            }            
        }
    }

    public string GetCurrentTime(bool textResult = false)
    {
        string currentTime = string.Empty;

        // Fractions of a second are dropped. Text mode skips zero hours and minutes: 1h 0m 5s
        // gives "1h 5secs ", and 2m 0s gives "2mins 0 secs". Otherwise only minutes and seconds
        // are shown, so 1h 2m 3s gives "02:03".
        TimeSpan newtime = new TimeSpan(timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);

        if (textResult)
        {            
            currentTime += newtime.Hours > 0 ? newtime.Hours + "h " : string.Empty;
            currentTime += newtime.Minutes > 0 ? newtime.Minutes + "mins " : string.Empty;
            currentTime += newtime.Seconds > 0 ? newtime.Seconds + "secs " : "0 secs";
        }
        else
        {
            string mi = newtime.Minutes.ToString().Length < 2 ? "0" + newtime.Minutes.ToString() : newtime.Minutes.ToString();
            string s = newtime.Seconds.ToString().Length < 2 ? "0" + newtime.Seconds.ToString() : newtime.Seconds.ToString();

            currentTime = mi + ":" + s;
        }
        
        return currentTime;
    }

    public void RestartTime()
    {
        SetTotalTime(hours, mins, secs);        
        startedTime = DateTime.Now;
        // Clearing the flag before raising OnRestart keeps the next Update from raising it again.
        notified = false;
        NotifyRestart();
    }

    public void SetTotalTime(int _hours = 0, int _mins = 0, int _secs = 0)
    {
        hours = _hours;
        mins = _mins;
        secs = _secs;
        totalTime = new TimeSpan(hours, mins, secs);
    }

    public bool IsWorking()
    {
        return timeLeft > TimeSpan.Zero;
    }
}
