/*
 * Shows the current coin total in this object's Text, refreshing on enable and each time
 * GuiManager reports a coin change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsSetter : MonoBehaviour {
    Text myText;

    void Awake () {
        myText = GetComponent<Text> ();
    }

    void OnEnable () {
        SetValue ();
        GuiManager.OnChangeCoins += SetValue;
    }

    void OnDisable () {
        GuiManager.OnChangeCoins -= SetValue;
    }

    void SetValue () {
        myText.text = GuiManager.coins.ToString ();
    }
}
