/*
 * Provides the xUnit tests with a shared base that resets the game's static state and builds
 * components off-screen. Each fixture object starts inactive from Obj. Its fields are set through
 * helpers such as Item, Card, Pack, Gui or Wired, and only then does Activate switch it on, so the
 * component's activation-time code sees the finished setup. Frames drives EngineLoop one frame at
 * a time, and Printed captures console output around an action. xUnit makes a new instance for
 * each test, so the constructor runs before every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from an empty scene and no saved values, and sets up the objects it needs as
// the example's scene does: made inactive, fields set, then activated.
public abstract class GameTest {
    /// <summary>
    /// The constructor clears the previous test's scene and saved preferences and loads the scene
    /// named by string.Empty. It then puts the static mode back to Championship and the star count
    /// to 0, so no test inherits another's rewards or mode.
    /// </summary>
    protected GameTest () {
        EngineLoop.UnloadScene ();
        PlayerPrefs.DeleteAll ();
        SceneManager.LoadScene (string.Empty);
        GuiManager.currentGameMode = GuiManager.GameModes.Championship;
        RewardManager.currentStars = 0;
    }

    /// <summary>
    /// A root object is made inactive, so the components added to it wait for Activate. A child is
    /// left active, since showing or hiding it goes through its parent.
    /// </summary>
    protected static GameObject Obj (GameObject parent = null) {
        GameObject obj = new GameObject ("obj");
        if (parent != null) obj.transform.parent = parent.transform; else obj.SetActive (false);
        return obj;
    }

    /// <summary>
    /// The component lands on a fresh inactive root, so its setup code runs only once the test
    /// calls Activate.
    /// </summary>
    protected static T Add<T> () where T : Component, new () {
        return Obj ().AddComponent<T> ();
    }

    /// <summary>
    /// Returns the same component, so building and switching on can be chained, as in Activate
    /// (Wired&lt;FieldNamesSetter&gt; ()).
    /// </summary>
    protected static T Activate<T> (T component) where T : Component {
        component.gameObject.SetActive (true);
        return component;
    }

    /// <summary>
    /// Each unit of count is one EngineLoop.RunFrame. A count of zero or less runs nothing.
    /// </summary>
    protected static void Frames (int count) {
        for (int i = 0; i < count; i++) EngineLoop.RunFrame ();
    }

    // A behaviour whose UI fields are set: each widget on an object of its own, a GameObject
    // field a hidden pop-up.
    protected static T Wired<T> () where T : MonoBehaviour, new () {
        T behaviour = Add<T> ();
        // GetFields() visits only public fields, and types not matched below keep the behaviour's
        // defaults. Each toggle list gets three toggles, which is the length the end panel's stars
        // assertion compares against. A Button is added onto an Image's object, so the button has
        // a graphic beside it.
        foreach (FieldInfo field in typeof (T).GetFields ()) {
            // A GameObject field gets an inactive root, so a pop-up starts hidden and a test can
            // assert that the behaviour showed it.
            if (field.FieldType == typeof (GameObject)) field.SetValue (behaviour, Obj ());
            else if (field.FieldType == typeof (List<Toggle>)) field.SetValue (behaviour, new List<Toggle> { Widget<Toggle> (), Widget<Toggle> (), Widget<Toggle> () });
            else if (field.FieldType == typeof (List<Image>)) field.SetValue (behaviour, new List<Image> { Widget<Image> () });
            else if (field.FieldType == typeof (Text)) field.SetValue (behaviour, Widget<Text> ());
            else if (field.FieldType == typeof (Image)) field.SetValue (behaviour, Widget<Image> ());
            else if (field.FieldType == typeof (InputField)) field.SetValue (behaviour, Widget<InputField> ());
            else if (field.FieldType == typeof (Button)) field.SetValue (behaviour, Widget<Image> ().gameObject.AddComponent<Button> ());
        }
        return behaviour;
    }

    /// <summary>
    /// Each widget gets its own active parent, so code that toggles a widget's parent affects that
    /// widget alone. The widget itself is live at once, because Obj leaves children active.
    /// </summary>
    static T Widget<T> () where T : Component, new () {
        return Obj (new GameObject ("frame")).AddComponent<T> ();
    }

    /// <summary>
    /// The card list starts empty and is filled by Card. Tests use atStart false for a locked item,
    /// whose cards, for example, get nothing from an opened pack.
    /// </summary>
    protected static ItemInfo Item (string id, ItemInfo.itemTypes type, bool atStart) {
        ItemInfo item = ScriptableObject.CreateInstance<ItemInfo> ();
        item.id = id;
        item.itemType = type;
        item.selectedAtStart = atStart;
        item.cards = new List<CardInfo> ();
        return item;
    }

    /// <summary>
    /// Adding the card to its owner's list is a side effect the item tests rely on. Every card
    /// costs 25 coins, which is the buy-one price the shop test expects, and the type defaults to
    /// SPEED.
    /// </summary>
    protected static CardInfo Card (string id, ItemInfo owner, CardInfo.Rarities rarity, CardInfo.cardTypes type = CardInfo.cardTypes.SPEED) {
        CardInfo card = ScriptableObject.CreateInstance<CardInfo> ();
        card.id = id;
        card.itemOwner = owner;
        card.rarity = rarity;
        card.cardType = type;
        card.price = 25;
        owner.cards.Add (card);
        return card;
    }

    /// <summary>
    /// Two stages are set up, the second needing rank 50. The achievement test sets the rank above
    /// that figure and then at it.
    /// </summary>
    protected static void Gui (params ItemInfo[] items) {
        GuiManager gui = Add<GuiManager> ();
        gui.itemList = new List<ItemInfo> (items);
        StageInfo last = ScriptableObject.CreateInstance<StageInfo> ();
        last.rankRequired = 50;
        gui.stageList = new List<StageInfo> { ScriptableObject.CreateInstance<StageInfo> (), last };
        Activate (gui);
    }

    /// <summary>
    /// Hard coins are fixed at 2, which is why an opened pack adds 2 hard coins. The 5 seconds are
    /// what a filled slot waits. The 40 valueInCoins is what a race pays when no slot is ready.
    /// Each (rarity, amount) pair becomes one content entry.
    /// </summary>
    protected static BoosterPackInfo Pack (int minCoins, int maxCoins, params (CardInfo.Rarities, int)[] content) {
        BoosterPackInfo pack = ScriptableObject.CreateInstance<BoosterPackInfo> ();
        pack.packName = "pack";
        pack.minCoins = minCoins;
        pack.maxCoins = maxCoins;
        pack.minHardCoins = pack.maxHardCoins = 2;
        pack.seconds = 5;
        pack.valueInCoins = 40;
        pack.contentSetup = new List<BoosterPackInfo.ContentSetup> ();
        foreach ((CardInfo.Rarities rarity, int amount) in content) pack.contentSetup.Add (new BoosterPackInfo.ContentSetup (rarity, amount));
        return pack;
    }

    // The message pop-up's Text.
    protected static Text Msg () {
        MsgManager msg = Add<MsgManager> ();
        msg.popUp = Obj ();
        Activate (msg);
        // The Text sits on the pop-up object itself and is added after activation; message tests
        // read its text for the refusal strings.
        return msg.popUp.AddComponent<Text> ();
    }

    /// <summary>
    /// The button, the named clock and the slot share one object, and the clock is named before the
    /// object is switched on. The slot test later moves this clock's startedTime to advance the
    /// slot.
    /// </summary>
    protected static SlotManager Slot (string name) {
        GameObject slot = Obj ();
        slot.AddComponent<Button> ();
        slot.AddComponent<ClockManager> ().clockName = name;
        slot.AddComponent<SlotManager> ();
        slot.SetActive (true);
        return slot.GetComponent<SlotManager> ();
    }

    /// <summary>
    /// The clock is added to the same object and named before Activate. The glory test later calls
    /// SetTotalTime and RestartTime on it.
    /// </summary>
    protected static GloryRewardManager Glory (int pointsToOpen) {
        GloryRewardManager glory = Add<GloryRewardManager> ();
        glory.clock = glory.gameObject.AddComponent<ClockManager> ();
        glory.clock.clockName = "glory";
        glory.pointsToOpen = pointsToOpen;
        return Activate (glory);
    }

    // The race's reward: every roll gives the pack.
    protected static RewardManager Reward (BoosterPackInfo pack) {
        RewardManager reward = Add<RewardManager> ();
        reward.commonPack = reward.rarePack = reward.epicPack = pack;
        reward.commonRate = reward.rareRate = reward.epicRate = 100;
        // With these factors, second place is expected to give 20 px, 100 coins, 2 hard coins and
        // 20 rank, each twice its factor.
        reward.pxFactor = 10;
        reward.coinsFactor = 50;
        reward.hardCoinsFactor = 1;
        reward.rankFactor = 10;
        return Activate (reward);
    }

    // What the action printed, as Debug.Log lines.
    protected static string Printed (Action action) {
        // Console.Out is global, so this capture depends on the tests running one at a time. The
        // finally block restores the writer even when the action throws.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter ();
        Console.SetOut (printed);
        try {
            action ();
        } finally {
            Console.SetOut (console);
        }
        return printed.ToString ();
    }
}
