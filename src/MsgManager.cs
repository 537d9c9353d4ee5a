using UnityEngine;
using UnityEngine.UI;

public class MsgManager : MonoBehaviour {
    [Header ("UI References")]
    public GameObject popUp;

    static MsgManager instance;

    void Awake () {
        instance = this;
    }

    /// <summary>
    /// Shows the message in the pop-up's Text.
    /// </summary>
    public static void SendMsg (string msg) {
        instance.popUp.SetActive (true);
        instance.popUp.GetComponent<Text> ().text = msg;
    }
}
