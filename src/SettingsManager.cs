/// <summary>
/// Keeps the music and sound-effect switches as saved bools that read true until written. It raises
/// OnChangeSetting after every write, even an unchanged one, so listeners reread both.
/// </summary>
public static class SettingsManager {
    public delegate void EventHandler ();
    public static event EventHandler OnChangeSetting;
    public static void NotifyChangeSetting () {
        if (OnChangeSetting != null) {
            OnChangeSetting ();
        }
    }

    public static bool music {
        get { return SerializationManager.ReadFileBool ("music", true); }
        set { SerializationManager.SaveFile ("music", value); NotifyChangeSetting (); }
    }
    public static bool soundFx {
        get { return SerializationManager.ReadFileBool ("soundFx", true); }
        set { SerializationManager.SaveFile ("soundFx", value); NotifyChangeSetting (); }
    }
}
