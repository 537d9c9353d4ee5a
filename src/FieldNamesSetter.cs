/*
 * Opens the name prompt when either the player or the team name still holds its default, and on
 * either button saves each non-empty field, leaving a name unchanged when its field is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class FieldNamesSetter : MonoBehaviour {

    [Header ("UI References")]
    public GameObject popUp;
    public InputField nameInput;
    public InputField teamInput;
    public Button button;
    public Button buttonPanel;

    void Start () {
        button.onClick.AddListener(SetValues);
        buttonPanel.onClick.AddListener(SetValues);
        if (PlayerManager.playerName == "New Player" || PlayerManager.teamName == "New Team") {
            popUp.SetActive(true);
        }
    }

    void SetValues () {

        if(nameInput.text != string.Empty) {
            PlayerManager.playerName = nameInput.text;
        }

        if(teamInput.text != string.Empty) {
            PlayerManager.teamName = teamInput.text;
        }
    }
}
