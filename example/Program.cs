// The start: plays the engine's part for the game's scripts. It loads the game's assets and objects
// as the menu and race scenes would, runs frames, hands each typed action to the game, and prints
// what changed on screen. Actions, one a line: NAME clicks the Button on object NAME;
// NAME.MEMBER [VALUE] calls, sets or reads a public member of object NAME, asset NAME or class NAME.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using RGSK;
using UnityEngine;
using UnityEngine.UI;

static class Program {
    /// <summary>
    /// Every asset made through Asset, keyed by name. Act looks here only after scene objects, so
    /// an asset that shares an object's name can't be reached.
    /// </summary>
    static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object> ();
    /// <summary>
    /// Shown roots in creation order, all switched on together at the end of LoadScene. Hidden
    /// roots are left out and stay inactive until game code shows them.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject> ();
    /// <summary>
    /// Every object made through Obj, children included, keyed by name; a later object of the same
    /// name replaces the entry.
    /// </summary>
    static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> ();
    /// <summary>
    /// What Frame printed last. A key without a space is an object name valued "shown"; a key with
    /// a space holds a widget's state, such as "Coins text".
    /// </summary>
    static readonly Dictionary<string, string> screen = new Dictionary<string, string> ();

    static void Main () {
        // The first frame runs every Start before any input, so listeners that scripts add in
        // Start, such as onClick handlers, exist before the first click.
        LoadScene ();
        Frame ();
        string line;
        while ((line = Console.ReadLine ()) != null) {
            if (line.Trim () != string.Empty) Act (line.Trim ());
            Frame ();
        }
    }

    static T Asset<T> (string name) where T : ScriptableObject, new () {
        // CreateInstance already sends OnEnable here, so an asset's OnEnable sees only default
        // fields; the name and the fields set by Item, Card and Pack come afterwards.
        T asset = ScriptableObject.CreateInstance<T> ();
        asset.name = name;
        assets[name] = asset;
        return asset;
    }

    static ItemInfo Item (string name, ItemInfo.itemTypes type, bool atStart, int speed, int brakes, int accel) {
        ItemInfo item = Asset<ItemInfo> (name);
        item.id = item.itemName = name;
        item.itemType = type;
        item.selectedAtStart = atStart;
        item.speed = speed;
        item.brakes = brakes;
        item.accel = accel;
        item.cards = new List<CardInfo> ();
        return item;
    }

    static void Card (string id, ItemInfo owner, CardInfo.Rarities rarity, CardInfo.cardTypes type, int price) {
        CardInfo card = Asset<CardInfo> (id);
        card.id = card.cardName = id;
        card.icon = Resources.Load<Sprite> ("Icons/" + id);
        card.itemOwner = owner;
        card.rarity = rarity;
        card.cardType = type;
        card.price = price;
        // Listing the card on its owner is what lets GuiManager.GetCardById find it, since that
        // search walks each item's cards.
        owner.cards.Add (card);
    }

    static BoosterPackInfo Pack (string id, int seconds, int minCoins, int maxCoins, int minHardCoins, int maxHardCoins, int valueInCoins, params (CardInfo.Rarities, int)[] content) {
        BoosterPackInfo pack = Asset<BoosterPackInfo> (id);
        pack.id = id;
        pack.packName = id + " pack";
        pack.icon = Resources.Load<Sprite> ("Icons/" + id);
        pack.seconds = seconds;
        pack.minCoins = minCoins;
        pack.maxCoins = maxCoins;
        pack.minHardCoins = minHardCoins;
        pack.maxHardCoins = maxHardCoins;
        pack.valueInCoins = valueInCoins;
        // Each (rarity, count) pair becomes one ContentSetup, in the given order; the rare pack
        // gets (Common, 4) and then (Rare, 2).
        pack.contentSetup = content.Select (c => new BoosterPackInfo.ContentSetup (c.Item1, c.Item2)).ToList ();
        return pack;
    }

    // A scene object. A root waits inactive until the whole scene is set, and a hidden one stays so.
    static GameObject Obj (string name, GameObject parent = null, bool shown = true) {
        GameObject obj = objects[name] = new GameObject (name);
        if (parent != null) {
            // Setting transform.parent also lists the child on the parent's Transform, which is
            // how activating the root later reaches it.
            obj.transform.parent = parent.transform;
        } else {
            // An inactive root keeps every component added below it from running Awake or OnEnable
            // until LoadScene ends. Fields assigned after Add, such as audioType or popUp, are
            // therefore already set when those messages run.
            obj.SetActive (false);
            if (shown) roots.Add (obj);
        }
        return obj;
    }

    static T Add<T> (string name, GameObject parent = null) where T : Component, new () {
        return Obj (name, parent).AddComponent<T> ();
    }

    static void LoadScene () {
        ItemInfo bike1 = Item ("BikeInfo1.1", ItemInfo.itemTypes.BIKE, true, 3, 2, 2);
        ItemInfo bike2 = Item ("BikeInfo1.2", ItemInfo.itemTypes.BIKE, false, 4, 3, 3);
        ItemInfo rider = Item ("RiderInfo1.1", ItemInfo.itemTypes.RIDER, true, 1, 1, 1);
        Card ("bike1_speed", bike1, CardInfo.Rarities.Common, CardInfo.cardTypes.SPEED, 10);
        Card ("bike1_brakes", bike1, CardInfo.Rarities.Rare, CardInfo.cardTypes.BRAKES, 25);
        Card ("bike2_speed", bike2, CardInfo.Rarities.Common, CardInfo.cardTypes.SPEED, 10);
        Card ("bike2_accel", bike2, CardInfo.Rarities.Epic, CardInfo.cardTypes.ACCEL, 60);
        Card ("rider_control", rider, CardInfo.Rarities.Common, CardInfo.cardTypes.CONTROL, 10);
        Card ("rider_luck", rider, CardInfo.Rarities.Rare, CardInfo.cardTypes.LUCK, 25);
        Card ("rider_accel", rider, CardInfo.Rarities.Epic, CardInfo.cardTypes.ACCEL, 60);
        List<ItemInfo> items = new List<ItemInfo> { bike1, bike2, rider };
        StageInfo stage1 = Asset<StageInfo> ("Stage1");
        StageInfo stage2 = Asset<StageInfo> ("Stage2");
        stage2.rankRequired = 50;
        BoosterPackInfo common = Pack ("common", 3, 10, 20, 0, 1, 25, (CardInfo.Rarities.Common, 3));
        BoosterPackInfo rare = Pack ("rare", 5, 20, 40, 1, 3, 60, (CardInfo.Rarities.Common, 4), (CardInfo.Rarities.Rare, 2));
        BoosterPackInfo epic = Pack ("epic", 8, 50, 100, 3, 5, 150, (CardInfo.Rarities.Rare, 3), (CardInfo.Rarities.Epic, 1));

        // The menu scene.
        GuiManager gui = Add<GuiManager> ("GuiManager");
        // GuiManager is the first root, so its Awake copies these lists into the static
        // GuiManager.items and stages before later roots wake. StatsSetter's OnEnable, for one,
        // walks GuiManager.items and would meet null otherwise.
        gui.itemList = items;
        gui.stageList = new List<StageInfo> { stage1, stage2 };
        // A hidden root: MsgManager.SendMsg switches it on and writes the message into this Text,
        // so the next Frame prints it as shown along with its text.
        GameObject msgPopUp = Obj ("MsgPopUp", shown: false);
        msgPopUp.AddComponent<Text> ();
        Add<MsgManager> ("MsgManager").popUp = msgPopUp;
        Add<Text> ("Coins").gameObject.AddComponent<CoinsSetter> ();
        Add<AudioSource> ("Music").gameObject.AddComponent<AudioSetter> ().audioType = AudioSetter.AudioTypes.Music;
        Add<AudioSource> ("Sound").gameObject.AddComponent<AudioSetter> ().audioType = AudioSetter.AudioTypes.SFx;

        GameObject namesPopUp = Obj ("NamesPopUp", shown: false);
        FieldNamesSetter names = Add<FieldNamesSetter> ("FieldNames");
        names.popUp = namesPopUp;
        names.nameInput = Add<InputField> ("NameInput", namesPopUp);
        names.teamInput = Add<InputField> ("TeamInput", namesPopUp);
        names.button = Add<Button> ("NamesOk", namesPopUp);
        names.buttonPanel = Add<Button> ("NamesPanel", namesPopUp);

        CardSetter cardView = Add<CardSetter> ("Card");
        GameObject card = cardView.gameObject;
        // bike1.cards[0] is bike1_speed, the first card that Card added for bike1.
        cardView.card = bike1.cards[0];
        cardView.level = Add<Text> ("CardLevel", card);
        cardView.icon = Add<Image> ("CardIcon", card);
        cardView.cardName = Add<Text> ("CardName", card);
        cardView.bar = Add<Image> ("CardBar", Obj ("CardBarFrame", card));
        cardView.amount = Add<Text> ("CardAmount", card);
        cardView.upgradeButton = Add<Button> ("CardUpgrade", card);
        cardView.upgradeCost = Add<Text> ("CardUpgradeCost", card);

        // ShopItemManager.Start hooks this Button to OpenPopUp, so typing ShopItem after the first
        // frame passes the item to BuyPopUpSetter. Its card bike1_brakes costs 25, and with a
        // stock of 5, buying all costs 5 × 25 = 125.
        ShopItemManager shopItem = Add<Button> ("ShopItem").gameObject.AddComponent<ShopItemManager> ();
        shopItem.cardId = "bike1_brakes";
        shopItem.currentStock = 5;
        GameObject buyPopUp = Obj ("BuyPopUp", shown: false);
        BuyPopUpSetter buy = Add<BuyPopUpSetter> ("BuyPopUpSetter");
        buy.popUp = buyPopUp;
        buy.ownerName = Add<Text> ("BuyOwner", buyPopUp);
        buy.cardName = Add<Text> ("BuyCardName", buyPopUp);
        buy.level = Add<Text> ("BuyLevel", buyPopUp);
        buy.icons = new List<Image> { Add<Image> ("BuyIcon", buyPopUp) };
        buy.amount = Add<Text> ("BuyAmount", buyPopUp);
        buy.bar = Add<Image> ("BuyBar", buyPopUp);
        buy.cardLeft = Add<Text> ("BuyCardLeft", buyPopUp);
        buy.buyAllCardLeft = Add<Text> ("BuyAllCardLeft", buyPopUp);
        buy.buyAllPrice = Add<Text> ("BuyAllPrice", buyPopUp);
        buy.buyOnePrice = Add<Text> ("BuyOnePrice", buyPopUp);
        buy.buttonBuyAll = Add<Button> ("BuyAll", buyPopUp);
        buy.buttonBuyAll.gameObject.AddComponent<Image> ();
        buy.buttonBuyOne = Add<Button> ("BuyOne", buyPopUp);
        buy.buttonBuyOne.gameObject.AddComponent<Image> ();

        PurchaseItemShopSetter gold = Add<Button> ("Gold1").gameObject.AddComponent<PurchaseItemShopSetter> ();
        gold.amount = 200;
        gold.code = "gold1";
        gold.icon = Resources.Load<Sprite> ("Icons/gold1");
        gold.amountLab = Add<Text> ("Gold1Amount", gold.gameObject);
        gold.iconImg = Add<Image> ("Gold1Icon", gold.gameObject);
        gold.price = Add<Text> ("Gold1Price", gold.gameObject);
        Add<OnGetProduct> ("Store");
        Add<ContentSetter> ("Content");

        // SlotManager.Awake takes the ClockManager from its own object and OnEnable subscribes to
        // its OnFinishWait, so both components share each slot object; each clock takes the slot's
        // name.
        foreach (string slot in new[] { "Slot1", "Slot2" }) {
            GameObject slotObj = Add<Button> (slot).gameObject;
            slotObj.AddComponent<ClockManager> ().clockName = slot;
            slotObj.AddComponent<SlotManager> ();
        }
        ClockManager gloryClock = Add<ClockManager> ("Glory");
        gloryClock.clockName = "Glory";
        // GloryRewardManager reads this same ClockManager through its clock field to tell whether
        // the wait is over.
        GloryRewardManager glory = gloryClock.gameObject.AddComponent<GloryRewardManager> ();
        glory.clock = gloryClock;
        // CanOpen turns true once the saved gloryPoints reach 10.
        glory.pointsToOpen = 10;
        foreach (CardInfo.cardTypes stat in new[] { CardInfo.cardTypes.SPEED, CardInfo.cardTypes.BRAKES, CardInfo.cardTypes.ACCEL }) {
            // One Text per stat, named from the enum, such as StatSPEED; CONTROL and LUCK get
            // none.
            Add<Text> ("Stat" + stat).gameObject.AddComponent<StatsSetter> ().statType = stat;
        }
        Add<CheckUnlock> ("CheckUnlock");
        Add<ChangeName> ("ChangeName").items = items;

        // The race scene.
        RewardManager reward = Add<RewardManager> ("RewardManager");
        reward.commonPack = common;
        reward.rarePack = rare;
        reward.epicPack = epic;
        reward.commonRate = 60;
        reward.rareRate = 90;
        reward.epicRate = 100;
        reward.pxFactor = 10;
        reward.coinsFactor = 50;
        reward.hardCoinsFactor = 1;
        reward.rankFactor = 10;

        GameObject endPanel = Obj ("EndPanel", shown: false);
        GameObject doublePanel = Obj ("DoubleRewardPanel", shown: false);
        EndPanelSetter end = Add<EndPanelSetter> ("EndPanelSetter");
        end.popUp = endPanel;
        end.result = Add<Text> ("Result", endPanel);
        end.posText = Add<Text> ("Position", endPanel);
        end.posOrdinal = Add<Text> ("PositionOrdinal", endPanel);
        end.stars = new List<Toggle> { Add<Toggle> ("Star1", endPanel), Add<Toggle> ("Star2", endPanel), Add<Toggle> ("Star3", endPanel) };
        end.pxText = Add<Text> ("RewardPx", endPanel);
        end.rankText = Add<Text> ("RewardRank", endPanel);
        end.coinsText = Add<Text> ("RewardCoins", endPanel);
        end.hardCoinsText = Add<Text> ("RewardHardCoins", endPanel);
        end.packText = Add<Text> ("RewardPack", endPanel);
        // Each resource object is its own Text's object, so hiding a resource hides its text; the
        // pack's icon Image shares RewardPack's object.
        end.resourcePx = end.pxText.gameObject;
        end.resourceRank = end.rankText.gameObject;
        end.resourceCoins = end.coinsText.gameObject;
        end.resourceHardCoins = end.hardCoinsText.gameObject;
        end.resourcePack = end.packText.gameObject;
        end.packIcon = end.resourcePack.AddComponent<Image> ();
        end.button = Add<Button> ("Continue", endPanel);
        end.duplicateRewardPanel = doublePanel;
        // Both setters sit inside the hidden DoubleRewardPanel, each with a child Text for its
        // amount and a Button on its own object.
        DuplicateRewardSetter doubleCoins = Add<DuplicateRewardSetter> ("DoubleCoins", doublePanel);
        DuplicateRewardSetter doublePx = Add<DuplicateRewardSetter> ("DoublePx", doublePanel);
        foreach (DuplicateRewardSetter duplicate in new[] { doubleCoins, doublePx }) {
            duplicate.rewardType = duplicate == doubleCoins ? DuplicateRewardSetter.rewardTypes.coins : DuplicateRewardSetter.rewardTypes.px;
            duplicate.currentAmount = Add<Text> (duplicate.name + "Amount", duplicate.gameObject);
            duplicate.button = duplicate.gameObject.AddComponent<Button> ();
            // Each one's neighbour is the other: DoubleCoins points at DoublePx and DoublePx at
            // DoubleCoins, and both use the one RewardManager.
            duplicate.neighbour = duplicate == doubleCoins ? doublePx : doubleCoins;
            duplicate.rm = reward;
        }

        GameObject player = Obj ("Player");
        // The tag lets scripts reach this object through
        // GameObject.FindGameObjectWithTag("Player") once it is active.
        player.tag = "Player";
        player.AddComponent<Car_Controller> ();
        player.AddComponent<PlayerControl> ();
        player.AddComponent<Motorbike_Controller> ();
        player.AddComponent<AnimationManager> ().anim = player.AddComponent<Animator> ();
        player.AddComponent<AuxAutoAcceleration> ();
        player.AddComponent<PruebaAutoAceleracion> ();
        GameObject camera = Obj ("Camera");
        camera.AddComponent<CameraFilterPack_Blur_Radial_Fast> ();
        camera.AddComponent<BlurController> ();
        camera.AddComponent<BlurManager> ();

        // Roots wake in creation order: each SetActive(true) runs Awake and then OnEnable on the
        // root's behaviours and its active children. Start waits for the first Frame.
        foreach (GameObject root in roots) root.SetActive (true);
    }

    // Runs a frame, then prints what changed on screen.
    static void Frame () {
        // RunFrame runs Start on behaviours new to it, then every Update, then resumes only the
        // coroutines that were running before this frame.
        EngineLoop.RunFrame ();
        Dictionary<string, string> now = new Dictionary<string, string> ();
        // Only objects active in the hierarchy are found, so an object missing from this map has
        // been hidden; objects that share a name share one key.
        foreach (Transform shown in UnityEngine.Object.FindObjectsOfType<Transform> ()) now[shown.name] = "shown";
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ()) now[text.name + " text"] = text.text;
        // A sprite loaded from Icons/common at fill 0.333 prints "Icons/common 0.33"; a full fill
        // prints just "1".
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image> ()) now[image.name + " image"] = (image.sprite?.name ?? "no sprite") + " " + image.fillAmount.ToString ("0.##", CultureInfo.InvariantCulture);
        foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle> ()) now[toggle.name + " toggle"] = toggle.isOn ? "on" : "off";
        // Only object keys report "hidden"; a hidden object's widget keys drop out without a line,
        // since the object's own line covers them.
        foreach (string key in screen.Keys.Where (k => !k.Contains (' ') && !now.ContainsKey (k))) Console.WriteLine (key + ": hidden");
        // Prints the entries that are new or changed since the last frame, so the first frame
        // prints the whole screen.
        foreach (KeyValuePair<string, string> entry in now.Where (e => !screen.TryGetValue (e.Key, out string was) || was != e.Value)) {
            Console.WriteLine (entry.Key + ": " + entry.Value);
        }
        screen.Clear ();
        foreach (KeyValuePair<string, string> entry in now) screen.Add (entry.Key, entry.Value);
    }

    static void Act (string line) {
        // Splits at the first space only: "Coins.text 5 coins" gives "Coins.text" and the value "5
        // coins" with its spaces. Without a space the value is null.
        string[] words = line.Split (' ', 2);
        string value = words.Length > 1 ? words[1] : null;
        // The last dot splits, so "BikeInfo1.1.speed" gives the asset BikeInfo1.1 and the member
        // speed.
        int dot = words[0].LastIndexOf ('.');
        if (dot < 0) {
            // GameObject.Find sees only active objects, so a button inside a hidden pop-up is
            // reported as not found.
            Button button = GameObject.Find (words[0])?.GetComponent<Button> ();
            if (button == null) Console.WriteLine ("No button named " + words[0]);
            else button.onClick.Invoke ();
            return;
        }

        string name = words[0].Substring (0, dot), memberName = words[0].Substring (dot + 1);
        List<object> owners = new List<object> ();
        // Candidates go in this order: the GameObject itself, then its components in the order
        // they were added, Transform first. The first candidate that has the member handles the
        // action.
        if (objects.TryGetValue (name, out GameObject obj)) owners.AddRange (obj.GetComponents<Component> ().Prepend<object> (obj));
        else if (assets.TryGetValue (name, out UnityEngine.Object asset)) owners.Add (asset);
        else owners.Add (typeof (GuiManager).Assembly.GetTypes ().FirstOrDefault (t => t.Name == name));

        foreach (object owner in owners.Where (o => o != null)) {
            Type type = owner as Type ?? owner.GetType ();
            // A class gives static members only: no target and no Instance flag.
            object target = owner is Type ? null : owner;
            BindingFlags flags = BindingFlags.Public | BindingFlags.Static | (target != null ? BindingFlags.Instance : 0);
            MemberInfo member = type.GetMember (memberName, flags).FirstOrDefault ();
            if (member == null) continue;
            try {
                Use (member, target, value, words[0]);
            } catch (Exception e) {
                // Reflection wraps what a script throws; the inner exception carries the script's
                // own message.
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine (words[0] + ": " + e.Message);
            }
            // The first owner with the member ends the search, even when using it threw.
            return;
        }
        Console.WriteLine ("Nothing named " + words[0]);
    }

    // Calls a method (one argument at most), invokes a delegate field, sets a field or property to
    // the value, or prints it when no value is given.
    static void Use (MemberInfo member, object target, string value, string shownName) {
        if (member is MethodInfo method) {
            // Only the first parameter takes the parsed value. Every other parameter, and the
            // first when no value is typed, gets Type.Missing, which Invoke accepts only for
            // parameters that have defaults.
            object[] args = method.GetParameters ().Select ((p, i) => i == 0 && value != null ? Parse (value, p.ParameterType) : Type.Missing).ToArray ();
            object result = method.Invoke (target, args);
            if (method.ReturnType != typeof (void)) Console.WriteLine (shownName + " = " + result);
            return;
        }
        FieldInfo field = member as FieldInfo;
        PropertyInfo property = member as PropertyInfo;
        Type memberType = field?.FieldType ?? property.PropertyType;
        object current = field != null ? field.GetValue (target) : property.GetValue (target);
        // A member holding a delegate is called with no arguments, and any typed value is ignored.
        if (current is Delegate call) call.DynamicInvoke ();
        else if (value == null) Console.WriteLine (shownName + " = " + current);
        else if (field != null) field.SetValue (target, Parse (value, memberType));
        else property.SetValue (target, Parse (value, memberType));
    }

    static object Parse (string value, Type type) {
        // Enums parse by member name, such as Rare. Anything else goes through Convert with the
        // invariant culture, so 0.5 reads the same under any locale.
        return type.IsEnum ? Enum.Parse (type, value) : Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
    }
}
