/*
 * Checks the menu-side behaviours against the game's static counters: card upgrades, the coins,
 * audio and name setters, item selection, booster packs, the shop, in-app purchase grants, unlock
 * achievements, slots, clocks and item renaming. Each test builds its objects with the GameTest
 * helpers, activates them and runs frames where a behaviour needs them. It then invokes buttons or
 * calls methods and compares the results as tuples. The numbers follow from the fixtures: every
 * card costs 25 coins, and packs give 2 hard coins and wait 5 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CardInfo;
using static ItemInfo;

public class MenuTests : GameTest {
    [Fact]
    public void CardSetterUpgradeButtonSpendsCoinsAndCardsAndTheViewFollows () {
        CardInfo card = Card ("c1", Item ("b1", itemTypes.BIKE, true), Rarities.Common);
        Gui (card.itemOwner);
        GuiManager.coins = 100;
        card.amount = 3;
        CardSetter view = Wired<CardSetter> ();
        view.card = card;
        // Wired may have filled this field; nulling it makes the view run without that widget.
        view.amountOfCards = null;
        Activate (view);
        // One frame lets the view fill its widgets. With 3 cards, the level-1 upgrade is
        // affordable, so the button shows.
        Frames (1);
        Assert.True (view.upgradeButton.gameObject.activeSelf);

        view.upgradeButton.onClick.Invoke ();

        // Level 1 to 2 took 5 coins and 2 cards: coins go from 100 to 95 and cards from 3 to 1.
        // The view then shows the next step, 1 of 4 cards at a cost of 20, and hides the button
        // because 1 card is short of 4.
        Assert.Equal ((95, 1, 2), (GuiManager.coins, card.amount, card.level));
        Assert.Equal (("2", "1/4", "20"), (view.level.text, view.amount.text, view.upgradeCost.text));
        Assert.False (view.upgradeButton.gameObject.activeSelf);
        Assert.True (view.bar.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeIsRefusedForWantOfCardsOrCoinsAndStopsAtTheTopLevel () {
        CardInfo card = Card ("c1", Item ("b1", itemTypes.BIKE, true), Rarities.Common);
        Gui (card.itemOwner);
        Text msg = Msg ();
        GuiManager.coins = 100;
        // The card's starting amount falls short of the 2 cards needed, so the cards check refuses
        // first and nothing is spent.
        card.Upgrade ();
        Assert.Equal (("You don´t have enought cards.", 100, 1), (msg.text, GuiManager.coins, card.level));

        card.amount = 2;
        // Two cards meet the need, but 4 coins are one short of the 5-coin cost, so cards, coins
        // and level all stay put.
        GuiManager.coins = 4;
        card.Upgrade ();
        Assert.Equal (("You don´t have enought coins.", 4, 2, 1), (msg.text, GuiManager.coins, card.amount, card.level));

        // At level 13, even 1000 coins buy nothing, and the level stays at 13.
        card.level = 13;
        GuiManager.coins = 1000;
        card.Upgrade ();
        Assert.Equal ((1000, 13), (GuiManager.coins, card.level));
    }

    [Fact]
    public void CoinsSetterShowsCoinsAndFollowsAChange () {
        GuiManager.coins = 7;
        Text text = Add<Text> ();
        text.gameObject.AddComponent<CoinsSetter> ();
        Activate (text);
        // The setter fills the text on activation and, with no frame run, follows the static coins
        // as soon as they change.
        Assert.Equal ("7", text.text);
        GuiManager.coins = 9;
        Assert.Equal ("9", text.text);
    }

    [Fact]
    public void AudioSetterMutesItsChannelAsTheSettingsChange () {
        AudioSource music = Add<AudioSource> ();
        music.gameObject.AddComponent<AudioSetter> ().audioType = AudioSetter.AudioTypes.Music;
        AudioSource sound = Add<AudioSource> ();
        sound.gameObject.AddComponent<AudioSetter> ().audioType = AudioSetter.AudioTypes.SFx;
        Activate (music);
        Activate (sound);
        Assert.False (music.mute);

        // The static settings take effect without a frame. Turning music off mutes only the Music
        // source, leaving SFx until its own setting changes.
        SettingsManager.music = false;
        Assert.Equal ((true, false), (music.mute, sound.mute));
        SettingsManager.soundFx = false;
        Assert.True (sound.mute);
    }

    [Fact]
    public void FieldNamesSetterShowsThePopUpWithDefaultNamesAndSavesWhatWasTyped () {
        FieldNamesSetter names = Activate (Wired<FieldNamesSetter> ());
        // After one frame the pop-up shows, since the constructor cleared any saved names.
        Frames (1);
        Assert.True (names.popUp.activeSelf);

        names.nameInput.text = "Ana";
        // Either button saves both inputs. A team input left untouched gives New Team, and the
        // panel button later saves Reds while keeping Ana.
        names.button.onClick.Invoke ();
        Assert.Equal (("Ana", "New Team"), (PlayerManager.playerName, PlayerManager.teamName));
        names.teamInput.text = "Reds";
        names.buttonPanel.onClick.Invoke ();
        Assert.Equal (("Ana", "Reds"), (PlayerManager.playerName, PlayerManager.teamName));
    }

    [Fact]
    public void SelectItemDeselectsTheOthersOfItsTypeOnly () {
        ItemInfo bike1 = Item ("b1", itemTypes.BIKE, true), bike2 = Item ("b2", itemTypes.BIKE, false), rider = Item ("r1", itemTypes.RIDER, true);
        Gui (bike1, bike2, rider);
        // Selecting bike2 clears bike1, which started selected, while the rider, being of another
        // type, stays selected.
        bike2.SelectItem ();
        Assert.Equal ((false, true, true), (bike1.selected, bike2.selected, rider.selected));
    }

    [Fact]
    public void OpeningAPackAddsTheRolledCoinsAndCardsOfUnlockedItems () {
        CardInfo card = Card ("c1", Item ("b1", itemTypes.BIKE, true), Rarities.Rare);
        CardInfo lockedCard = Card ("c2", Item ("b2", itemTypes.BIKE, false), Rarities.Rare);
        Card ("c3", card.itemOwner, Rarities.Epic);
        Gui (card.itemOwner, lockedCard.itemOwner);
        Activate (Add<ContentSetter> ());

        Pack (5, 5, (Rarities.Rare, 3)).OpenBoosterPack ();

        // Pack (5, 5) can only roll 5 coins, and hard coins are the pack's fixed 2. The unlocked
        // c1 ends at 4 after the 3 Rare cards, the locked item's c2 stays at 0, and the Epic c3 is
        // not a Rare target.
        Assert.Equal ((5, 2, 4, 0), (GuiManager.coins, GuiManager.hardCoins, card.amount, lockedCard.amount));
    }

    [Fact]
    public void APackRollsItsCoinsWithinMinAndMaxBothIncluded () {
        ItemInfo bike = Item ("b1", itemTypes.BIKE, true);
        Gui (bike);
        HashSet<int> rolls = new HashSet<int> ();
        // The handler on the static event collects each rolled coin value and is removed before
        // the assertion, so later tests are unaffected. Sixty rolls of Pack (1, 2) are expected to
        // hit both 1 and 2, showing both bounds are included.
        BoosterPackInfo.EventHandlerContent roll = content => rolls.Add (content.coins);
        BoosterPackInfo.OnOpenBoosterPack += roll;
        for (int i = 0; i < 60; i++) Pack (1, 2).OpenBoosterPack ();
        BoosterPackInfo.OnOpenBoosterPack -= roll;
        Assert.Equal (new[] { 1, 2 }, rolls.OrderBy (r => r));
    }

    [Fact]
    public void TheShopPopUpFillsFromTheClickedItemAndBuysOneOrAll () {
        CardInfo card = Card ("c1", Item ("b1", itemTypes.BIKE, true), Rarities.Rare);
        Gui (card.itemOwner);
        // The shop item shares a Button's object, so invoking that button's click below reaches
        // it.
        ShopItemManager shopItem = Add<Button> ().gameObject.AddComponent<ShopItemManager> ();
        shopItem.cardId = "c1";
        shopItem.currentStock = 3;
        Activate (shopItem);
        BuyPopUpSetter buy = Activate (Wired<BuyPopUpSetter> ());
        Frames (1);
        GuiManager.coins = 100;

        shopItem.GetComponent<Button> ().onClick.Invoke ();
        Assert.True (buy.popUp.activeSelf);
        // Three in stock at 25 each makes a buy-all price of 75. Here x3 is the stock, and 1/2 is
        // the card's amount over its next upgrade need.
        Assert.Equal (("x3", "75", "25", "1/2"), (buy.cardLeft.text, buy.buyAllPrice.text, buy.buyOnePrice.text, buy.amount.text));

        buy.buttonBuyOne.onClick.Invoke ();
        // Buying one takes 25 coins (100 to 75), adds a card and drops stock to 2, with the pop-up
        // label following. Buy-all then charges 50 for the 2 left (75 to 25) and empties the
        // stock.
        Assert.Equal ((75, 2, 2, "x2"), (GuiManager.coins, card.amount, shopItem.currentStock, buy.cardLeft.text));
        buy.buttonBuyAll.onClick.Invoke ();
        Assert.Equal ((25, 4, 0), (GuiManager.coins, card.amount, shopItem.currentStock));
    }

    [Fact]
    public void AShopPurchaseIsRefusedForWantOfCoinsOrStock () {
        CardInfo card = Card ("c1", Item ("b1", itemTypes.BIKE, true), Rarities.Rare);
        Gui (card.itemOwner);
        Text msg = Msg ();
        // The shop item is never activated; the purchase methods are called directly.
        ShopItemManager shopItem = Add<ShopItemManager> ();
        shopItem.cardId = "c1";
        shopItem.currentStock = 2;
        GuiManager.coins = 30;

        // Two cards at 25 cost 50, more than the 30 coins held, so nothing changes. With stock at
        // 0, buying one is refused even though 30 would cover a single card.
        shopItem.BuyAllStock ();
        Assert.Equal (("You don´t have enought coins.", 30, 1, 2), (msg.text, GuiManager.coins, card.amount, shopItem.currentStock));
        shopItem.currentStock = 0;
        shopItem.BuyOneCard ();
        Assert.Equal (("There are no cards left.", 30, 1), (msg.text, GuiManager.coins, card.amount));
    }

    [Fact]
    public void PurchaseItemShopSetterBuysThroughTheStoreWhichAnswersUnpaid () {
        Activate (Add<OnGetProduct> ());
        PurchaseItemShopSetter gold = Wired<PurchaseItemShopSetter> ();
        gold.gameObject.AddComponent<Button> ();
        gold.amount = 200;
        gold.code = "gold1";
        Activate (gold);
        Frames (1);
        // After one frame, the label shows the amount with a leading plus sign.
        Assert.Equal ("+200", gold.amountLab.text);

        gold.GetComponent<Button> ().onClick.Invoke ();
        // The store answers the click without a payment, so the active OnGetProduct grants no
        // coins or hard coins.
        Assert.Equal ((0, 0), (GuiManager.coins, GuiManager.hardCoins));
    }

    [Fact]
    public void OnGetProductGrantsAPaidProductAndNothingForAFailedOrUnknownOne () {
        Activate (Add<OnGetProduct> ());
        Frames (1);
        int carsPurchased = 0;
        // OnCarPurchased is a static delegate, so this test sets the counter and clears the
        // delegate again at the end.
        OnGetProduct.OnCarPurchased = () => carsPurchased++;

        // A paid no_ads grants 6000 coins and 50 hard coins and saves true under the topsecret
        // key, without counting a car. A paid xmas then adds 2000 coins and 500 hard coins and
        // counts one car.
        InAppPurchaseManager.NotifyFinishedPurchase (true, "no_ads");
        Assert.Equal ((6000, 50, true, 0), (GuiManager.coins, GuiManager.hardCoins, SerializationManager.ReadFileBool ("topsecret", false), carsPurchased));
        InAppPurchaseManager.NotifyFinishedPurchase (true, "xmas");
        Assert.Equal ((8000, 550, 1), (GuiManager.coins, GuiManager.hardCoins, carsPurchased));

        // A failed purchase and an unknown code both leave the totals at 8000 and 550.
        InAppPurchaseManager.NotifyFinishedPurchase (false, "gold1");
        InAppPurchaseManager.NotifyFinishedPurchase (true, "gold9");
        Assert.Equal ((8000, 550), (GuiManager.coins, GuiManager.hardCoins));
        OnGetProduct.OnCarPurchased = null;
    }

    [Fact]
    public void CheckUnlockReportsItsAchievements () {
        ItemInfo bike = Item ("b1", itemTypes.BIKE, true), lockedBike = Item ("b2", itemTypes.BIKE, false);
        Gui (bike);
        // With rank 200 and only the unlocked bike listed, all three achievements are printed
        // during activation.
        GuiManager.rank = 200;
        string printed = Printed (() => Activate (Add<CheckUnlock> ()));
        Assert.Contains ("Achievement reported: cars", printed);
        Assert.Contains ("Achievement reported: driver", printed);
        Assert.Contains ("Achievement reported: top", printed);

        // Listing the locked bike as well and setting rank to 50, the second stage's requirement,
        // prints no achievement at all.
        Gui (bike, lockedBike);
        GuiManager.rank = 50;
        Assert.DoesNotContain ("Achievement", Printed (() => Activate (Add<CheckUnlock> ())));
    }

    [Fact]
    public void ASlotWaitsOnItsClockThenAClickOpensThePack () {
        CardInfo card = Card ("c1", Item ("b1", itemTypes.BIKE, true), Rarities.Common);
        Gui (card.itemOwner);
        Activate (Add<ContentSetter> ());
        SlotManager slot = Slot ("slot");
        // The frame lets the slot and its clock start up before a pack is put in.
        Frames (1);

        slot.FillSlot (Pack (3, 3, (Rarities.Common, 1)));
        Frames (1);
        Assert.Equal (SlotManager.SlotStates.Waiting, slot.slotState);
        // The pack waits 5 seconds, so moving the start 10 seconds back ends the wait, and a frame
        // later the slot is Open.
        slot.GetComponent<ClockManager> ().startedTime = DateTime.Now.AddSeconds (-10);
        Frames (1);
        Assert.Equal (SlotManager.SlotStates.Open, slot.slotState);

        slot.GetComponent<Button> ().onClick.Invoke ();
        // The click opens the pack: 3 coins and one Common card leave c1 at 2, and the slot is
        // Ready again.
        Assert.Equal ((SlotManager.SlotStates.Ready, 3, 2), (slot.slotState, GuiManager.coins, card.amount));
    }

    [Fact]
    public void ClockManagerCountsDownFormatsTheTimeLeftAndNotifies () {
        ClockManager clock = Add<ClockManager> ();
        clock.clockName = "clock";
        clock.mins = 2;
        Activate (clock);
        int finished = 0, restarted = 0;
        clock.OnFinishWait += () => finished++;
        clock.OnRestart += () => restarted++;

        // RestartTime fires OnRestart at once, and after a frame the 2-minute clock is still
        // working. Moving the start 3 minutes back passes the 2 minutes, and within two frames the
        // clock stops and OnFinishWait fires once.
        clock.RestartTime ();
        Frames (1);
        Assert.Equal ((true, 0, 1), (clock.IsWorking (), finished, restarted));
        clock.startedTime = DateTime.Now.AddMinutes (-3);
        Frames (2);
        Assert.Equal ((false, 1), (clock.IsWorking (), finished));

        // One hour, 2 minutes and 5 seconds formats as minutes and seconds only by default.
        // Passing true spells out every part, with a trailing space.
        clock.timeLeft = new TimeSpan (1, 2, 5);
        Assert.Equal (("02:05", "1h 2mins 5secs "), (clock.GetCurrentTime (), clock.GetCurrentTime (true)));
    }

    [Fact]
    public void ChangeNameSetsTheItemsIdsAndSkins () {
        ItemInfo bike = Item ("b", itemTypes.BIKE, true), rider = Item ("r", itemTypes.RIDER, true);
        // The asset name carries the numbers used for the skin path: BikeInfo3.2 leads to
        // superbikes_T3_2 and RiderInfo1.4 to Piloto_T1_4. The bike's id becomes the full name.
        bike.name = "BikeInfo3.2";
        rider.name = "RiderInfo1.4";
        ChangeName change = Add<ChangeName> ();
        change.items = new List<ItemInfo> { bike, rider };
        change.work = true;
        Activate (change);
        // One frame with work set does the renaming and clears the flag, so the renaming runs only
        // once.
        Frames (1);
        Assert.Equal (("BikeInfo3.2", "TexSkins/superbikes_T3_2", "TexSkins/Piloto_T1_4"), (bike.id, bike.skinF1.name, rider.skinF1.name));
        Assert.False (change.work);
    }
}
