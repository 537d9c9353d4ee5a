/*
 * Moves each slot through Ready, Waiting and Open. FillSlot stores a pack and restarts the slot's
 * clock from the pack's hours, minutes and seconds. The clock's OnFinishWait turns Waiting into
 * Open, and a Button click on an Open slot opens the pack and frees the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster-pack slot: a pack fills it, waits on the slot's ClockManager, then a click opens it.
/// </summary>
public class SlotManager : MonoBehaviour {
    public enum SlotStates {
        Ready,
        Waiting,
        Open
    }

    public static List<SlotManager> slotList = new List<SlotManager> ();

    public SlotStates slotState = SlotStates.Ready;
    BoosterPackInfo pack;
    ClockManager clock;

    void Awake () {
        clock = GetComponent<ClockManager> ();
    }

    void Start () {
        GetComponent<Button> ().onClick.AddListener (OpenSlot);
    }

    void OnEnable () {
        // The shared list and the clock subscription follow the enabled state, so a disabled slot
        // neither appears in slotList nor reacts to its clock.
        slotList.Add (this);
        clock.OnFinishWait += FinishWait;
    }

    void OnDisable () {
        slotList.Remove (this);
        clock.OnFinishWait -= FinishWait;
    }

    public void FillSlot (BoosterPackInfo _pack) {
        pack = _pack;
        clock.SetTotalTime (pack.hours, pack.minutes, pack.seconds);
        clock.RestartTime ();
        slotState = SlotStates.Waiting;
    }

    void FinishWait () {
        if (slotState == SlotStates.Waiting) {
            slotState = SlotStates.Open;
        }
    }

    void OpenSlot () {
        if (slotState != SlotStates.Open) return;
        pack.OpenBoosterPack ();
        pack = null;
        slotState = SlotStates.Ready;
    }
}
