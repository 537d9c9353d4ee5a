/*
 * Checks the race-end flow and the in-race effects. GuiManager.NotifyEndGame with a finishing
 * position hands out px, coins, hard coins, rank, glory points and the pack, which goes to a ready
 * slot or otherwise turns into coins. The end panel and duplicate-reward setters then show that
 * result and act on it. Other tests drive the bike's animation events, the two blur components and
 * auto acceleration with frames and direct calls.
 */
using System.Linq;
using RGSK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static CardInfo;
using static ItemInfo;

public class RaceTests : GameTest {
    [Fact]
    public void TheRaceEndRewardsByPositionAndPutsThePackIntoAReadySlot () {
        BoosterPackInfo pack = Pack (1, 1);
        Reward (pack);
        GloryRewardManager glory = Glory (10);
        SlotManager slot = Slot ("slot");
        // Second place in Championship gives 20 px, 100 coins, 2 hard coins and 20 rank, plus 2
        // glory points. The pack goes to the ready slot, which then waits on its clock.
        GuiManager.NotifyEndGame (2);
        Assert.Equal ((20, 100, 2, 20, 2), (GuiManager.playerPx, GuiManager.coins, GuiManager.hardCoins, GuiManager.rank, glory.gloryPoints));
        Assert.Equal (SlotManager.SlotStates.Waiting, slot.slotState);
    }

    [Fact]
    public void TheRewardFollowsTheModeAndAPackWithNoReadySlotTurnsIntoCoins () {
        Reward (Pack (1, 1));
        Glory (10);
        GuiManager.rank = 30;
        // Fifth place leaves px and hard coins at 0 and lowers rank from 30 to 25. The 40 coins
        // are the pack's value, since no slot exists.
        GuiManager.NotifyEndGame (5);
        Assert.Equal ((0, 40, 0, 25), (GuiManager.playerPx, GuiManager.coins, GuiManager.hardCoins, GuiManager.rank));

        GuiManager.currentGameMode = GuiManager.GameModes.QuickRace;
        // A QuickRace win adds 30 px and 150 coins but no hard coins or rank change, so rank stays
        // at 25.
        GuiManager.NotifyEndGame (1);
        Assert.Equal ((30, 190, 0, 25), (GuiManager.playerPx, GuiManager.coins, GuiManager.hardCoins, GuiManager.rank));
    }

    [Fact]
    public void GloryPointsAreKeptOnlyWhileAvailableAndNotOpenable () {
        Reward (Pack (1, 1));
        GloryRewardManager glory = Glory (4);
        GuiManager.NotifyEndGame (1);
        GuiManager.NotifyEndGame (1);
        GuiManager.NotifyEndGame (1);
        // Three wins against a threshold of 4 leave 6 glory points.
        Assert.Equal (6, glory.gloryPoints);

        glory.gloryPoints = 0;
        glory.clock.SetTotalTime (1);
        glory.clock.RestartTime ();
        Frames (1);
        // The clock restarted with a total time of 1 is working, and a win while it runs adds no
        // points.
        GuiManager.NotifyEndGame (1);
        Assert.Equal (0, glory.gloryPoints);
    }

    [Fact]
    public void EndPanelSetterShowsTheResultAndRewardAndContinues () {
        EndPanelSetter end = Activate (Wired<EndPanelSetter> ());
        Reward (Pack (1, 1));
        Glory (10);
        Frames (1);

        GuiManager.NotifyEndGame (5);
        Assert.True (end.popUp.activeSelf);
        // Fifth place shows a loss with ordinal th and rank -5. The rank row is shown and the px
        // row hidden, and continuing loads MainMenu.
        Assert.Equal (("YOU LOSE", "5", "th", "-5"), (end.result.text, end.posText.text, end.posOrdinal.text, end.rankText.text));
        Assert.Equal ((true, false), (end.resourceRank.activeSelf, end.resourcePx.activeSelf));
        end.button.onClick.Invoke ();
        Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);

        GuiManager.NotifyEndGame (2);
        // Second place shows a win with ordinal nd, +20 px, +100 coins and the pack's name. Two of
        // the three stars are on, and continuing now shows the duplicate reward panel.
        Assert.Equal (("YOU WIN", "nd", "+20", "+100", "pack"), (end.result.text, end.posOrdinal.text, end.pxText.text, end.coinsText.text, end.packText.text));
        Assert.Equal (new[] { true, true, false }, end.stars.Select (s => s.isOn));
        end.button.onClick.Invoke ();
        Assert.True (end.duplicateRewardPanel.activeSelf);
    }

    [Fact]
    public void DuplicateRewardVideosDoubleThenAddTwiceTheRewardAndThenTheMenuLoads () {
        RewardManager reward = Reward (Pack (1, 1));
        RewardManager.currentStars = 2;
        DuplicateRewardSetter coins = Wired<DuplicateRewardSetter> (), px = Wired<DuplicateRewardSetter> ();
        coins.rewardType = DuplicateRewardSetter.rewardTypes.coins;
        px.rewardType = DuplicateRewardSetter.rewardTypes.px;
        coins.neighbour = px;
        px.neighbour = coins;
        coins.rm = px.rm = reward;
        Activate (coins);
        Activate (px);
        // With two stars, the coins reward shows 100 before any video.
        Assert.Equal ("100", coins.currentAmount.text);

        coins.button.onClick.Invoke ();
        // The first click brings total coins to 100 and shows the doubled 200 in green, with px
        // still 0. The second adds 200 more and hides this setter.
        Assert.Equal ((100, "200", Color.green, 0), (GuiManager.coins, coins.currentAmount.text, coins.currentAmount.color, GuiManager.playerPx));
        coins.button.onClick.Invoke ();
        Assert.Equal ((300, false), (GuiManager.coins, coins.gameObject.activeSelf));
        px.button.onClick.Invoke ();
        // The first px click does not leave the scene; the second brings px to 60 and loads Menu.
        Assert.NotEqual ("Menu", SceneManager.GetActiveScene ().name);
        px.button.onClick.Invoke ();
        Assert.Equal ((60, "Menu"), (GuiManager.playerPx, SceneManager.GetActiveScene ().name));
    }

    [Fact]
    public void ApplyStatsShowsTheSelectedItemsStatsWithTheirCardsLevels () {
        ItemInfo bike = Item ("b1", itemTypes.BIKE, true), other = Item ("b2", itemTypes.BIKE, false);
        bike.speed = 3;
        other.speed = 5;
        CardInfo card = Card ("c1", bike, Rarities.Common, cardTypes.SPEED);
        Card ("c2", bike, Rarities.Common, cardTypes.BRAKES);
        Card ("c3", other, Rarities.Common, cardTypes.SPEED);
        Gui (bike, other);
        StatsSetter speed = Add<UnityEngine.UI.Text> ().gameObject.AddComponent<StatsSetter> ();
        Activate (speed);
        // Base speed 3 plus its SPEED card at the starting level shows 4. The BRAKES card and the
        // other bike's SPEED card are not counted.
        Assert.Equal ("4", speed.GetComponent<UnityEngine.UI.Text> ().text);

        card.level = 3;
        // Raising the card to level 3 shows 6, one per level above the base. ApplyStats on a
        // never-activated end panel updates the active StatsSetter without a frame.
        Wired<EndPanelSetter> ().ApplyStats ();
        Assert.Equal ("6", speed.GetComponent<UnityEngine.UI.Text> ().text);
    }

    [Fact]
    public void AnimationManagerSetsTheAnimatorFromTheBikesEventsWhileEnabled () {
        GameObject bike = Obj ();
        Motorbike_Controller mc = bike.AddComponent<Motorbike_Controller> ();
        Animator anim = bike.AddComponent<Animator> ();
        bike.AddComponent<AnimationManager> ().anim = anim;
        bike.SetActive (true);

        mc.NotifyTiltLeft ();
        mc.NotifyHighSpeed ();
        // While the object is active, the bike's events set the animator booleans at once, and the
        // end event clears its flag.
        Assert.Equal ((true, true), (anim.GetBool ("TiltLeft"), anim.GetBool ("HighSpeed")));
        mc.NotifyEndTiltLeft ();
        Assert.False (anim.GetBool ("TiltLeft"));

        bike.SetActive (false);
        mc.NotifyTiltRight ();
        // Once the object is inactive, a tilt-right event leaves TiltRight false.
        Assert.False (anim.GetBool ("TiltRight"));
    }

    [Fact]
    public void BlurManagerFadesInAboveTheSpeedAndOutBelowIt () {
        GameObject player = Obj ();
        player.tag = "Player";
        Car_Controller car = player.AddComponent<Car_Controller> ();
        GameObject camera = Obj ();
        CameraFilterPack_Blur_Radial_Fast blur = camera.AddComponent<CameraFilterPack_Blur_Radial_Fast> ();
        camera.AddComponent<BlurManager> ();
        camera.SetActive (true);
        // The car is set to speed 125 while the tagged player object is still inactive.
        car.currentSpeed = 125;
        Frames (2);

        // Fired before the player is spawned, the fade waits for it.
        BlurManager.OnBlur ();
        Frames (2);
        player.SetActive (true);
        Frames (20);
        // Twenty frames after the player appears, the blur reaches 0.015.
        Assert.Equal (0.015f, blur.Intensity);
        BlurManager.OffBlur ();
        Frames (20);
        // OffBlur at speed 125 leaves the blur on. After the speed drops to 50, OffBlur fades it
        // to 0, and OnBlur at that speed keeps it at 0.
        Assert.Equal (0.015f, blur.Intensity);
        car.currentSpeed = 50;
        BlurManager.OffBlur ();
        Frames (20);
        Assert.Equal (0f, blur.Intensity);
        BlurManager.OnBlur ();
        Frames (20);
        Assert.Equal (0f, blur.Intensity);
    }

    [Fact]
    public void BlurControllerFadesInAndOut () {
        GameObject camera = Obj ();
        CameraFilterPack_Blur_Radial_Fast blur = camera.AddComponent<CameraFilterPack_Blur_Radial_Fast> ();
        BlurController controller = camera.AddComponent<BlurController> ();
        camera.SetActive (true);

        controller.BlurOn ();
        Frames (10);
        // Ten frames after BlurOn, the intensity is near 0.01. By 200 frames it reaches its top of
        // 0.125, and BlurOff fades it to 0 within 200 frames.
        Assert.InRange (blur.Intensity, 0.009f, 0.011f);
        Frames (200);
        Assert.Equal (0.125f, blur.Intensity);
        controller.BlurOff ();
        Frames (200);
        Assert.Equal (0f, blur.Intensity);
    }

    [Fact]
    public void AutoAccelerationIsTurnedOnAndVehicleSpawnedIsRaised () {
        GameObject bike = Obj (), test = Obj ();
        PlayerControl control = bike.AddComponent<PlayerControl> (), testControl = test.AddComponent<PlayerControl> ();
        bike.AddComponent<AuxAutoAcceleration> ();
        test.AddComponent<PruebaAutoAceleracion> ();
        bike.SetActive (true);
        test.SetActive (true);
        bool spawned = false;
        // The handler reads the flag when the event is raised, so spawned being true shows that
        // autoAcceleration was already on then. The handler is removed because the event is
        // static.
        AuxAutoAcceleration.RaceHandler onSpawned = () => spawned = control.autoAcceleration;
        AuxAutoAcceleration.VehicleSpawned += onSpawned;
        Frames (1);
        AuxAutoAcceleration.VehicleSpawned -= onSpawned;
        // Both components turn on autoAcceleration on their own PlayerControl within one frame.
        Assert.Equal ((true, true), (spawned, testControl.autoAcceleration));
    }
}
