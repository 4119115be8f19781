/*
 * Plays rounds of the game modes: choosing and unlocking a car, starting the engine, the
 * countdown, fuel, pickups and timers, checkpoints, and the end of a round with its record and
 * currency. The payout checks show that each fresh level begins with 3000 in the shop.
 */
using UnityEngine;
using Xunit;

public class RoundTests : Game
{
    [Fact]
    public void SelectShowsAtStartAndSwitchingWraps()
    {
        Load("Checkpoints");
        // From Car1, SwitchLeft wraps round to Car4 and SwitchRight back to Car1.
        Run("frames 1", "call Select SwitchLeft");
        Assert.True(Active("SelectScreen") && Active("Car4"));
        Assert.False(Active("GameScreen") || Active("Car1"));
        Run("call Select SwitchRight");
        Assert.True(Active("Car1"));
    }

    [Fact]
    public void LoadOpensTheRoundWithTheChosenCarOnceItIsUnlocked()
    {
        Load("Checkpoints");
        // The second car is locked, so Load is refused while VideoLockScreen covers it; saying yes
        // to the lock dialog unlocks it.
        Assert.Contains("refused: VideoLockScreen covers it", Output("frames 1", "call Select SwitchRight", "call Select Load"));
        Assert.True(Active("SelectScreen"));
        var output = Output("call RewardedVideo SimpleLockDialogYes", "call Select Load");
        Assert.False(Active("SelectScreen") || Active("InsideCamera"));
        Assert.True(Active("GameScreen") && Active("Scene3D") && Active("Checkpoint1") && Active("VehicleCamera") && Active("TutorialScreen"));
        // The chosen second car's body and inside view are entries 1 of their arrays.
        Assert.True(Round.bodies[1].activeSelf);
        Assert.False(Round.bodies[0].activeSelf);
        Assert.Same(Round.viewsCarInside[1], Round.carInside);
        Assert.Contains("sound: CityNoise (loop)", output);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EngineTurnsTheLeverAndTheCarComesOnAfterItsSound()
    {
        Load("LimitedFuel");
        Run("frames 1", "call Select Load");
        Assert.Same(Get<UI2DSprite>("Lever"), Round.keySprite);
        // StartEngine plays and the lever shows LeverOn by frame 45, but the car is switched on
        // only between frames 45 and 50.
        Assert.Contains("sound: StartEngine", Output("call VRGame Engine", "frames 45"));
        Assert.Equal("LeverOn", Round.keySprite.sprite2D.name);
        Assert.False(Round.carDummy.activeSelf || Round.carController.enabled);
        Run("frames 5");
        Assert.True(Round.carDummy.activeSelf && Round.carController.enabled);
    }

    [Fact]
    public void CountdownShowsThreeTwoOneGoThenHandsOverTheCar()
    {
        Load("Checkpoints");
        // After the engine and 60 frames, each further 50 frames shows the next countdown sprite,
        // scaled up to between 1.2 and 1.9.
        Run("frames 1", "call Select Load", "call VRGame Engine", "frames 60");
        string seen = "", sounds = "";
        for (int i = 0; i < 4; i++)
        {
            sounds += Output("frames 50");
            seen += Round.countdownSprite.sprite2D.name;
            Assert.InRange(Round.countdownSprite.transform.localScale.x, 1.2f, 1.9f);
        }
        Assert.Equal("321Go", seen);
        // "sound: CountdownGo" also contains "sound: Countdown", so 5 pieces mean four sounds:
        // three Countdown and a final CountdownGo.
        Assert.Equal(5, sounds.Split("sound: Countdown").Length);
        Assert.EndsWith("sound: CountdownGo\n", sounds);
        // Only at Go does the car take player input and the reset button appear; 50 frames later
        // the countdown is hidden.
        Assert.True(Round.carController.GetComponent<EVP.VehicleStandardInput>().enabled && Active("ResetButton"));
        Run("frames 50");
        Assert.False(Active("Countdown"));
    }

    [Fact]
    public void FuelFallsWithDistanceAndAJerrycanRefillsItUpToOne()
    {
        Play("LimitedFuel");
        Run("hold Vertical 1", "frames 100");
        float distance = Round.currentDistance, fuel = Round.fuelValue;
        Assert.True(distance > 10);
        Assert.Equal(((int)distance).ToString(), Text("Distance"));
        // Fuel falls by about 0.01 per metre from 1, e.g. 0.8 after 20 m; the slider shows 0.9
        // times fuel plus 0.05, here 0.77.
        Assert.InRange(fuel, 0.98f - distance * 0.01f, 1.001f - distance * 0.01f);
        Assert.Equal(fuel * 0.9f + 0.05f, Get<UISlider>("Fuel").value, 3);
        Round.fuelValue = 0.5f;
        Run("trigger Item Car");
        // A jerrycan lifts fuel from 0.5 into 0.74 to 0.85, and any value above 1 is brought back
        // to 1 within a frame.
        Assert.InRange(Round.fuelValue, 0.74f, 0.85f);
        Round.fuelValue = 1.5f;
        Run("frames 1");
        Assert.Equal(1, Round.fuelValue);
    }

    [Fact]
    public void PickupsCountWhileTheTimerRunsDown()
    {
        Play("CollectedItem");
        Run("trigger Item Car", "trigger Item Car");
        Assert.Equal("2", Text("Score"));
        // Right after the countdown the timer reads 00:58 or 00:59; the round holds through 2900
        // more frames and ends within the next 100.
        Assert.Matches("00:5[89]", Text("TimeLeft"));
        Run("frames 2900");
        Assert.True(Active("GameScreen"));
        Run("frames 100");
        Assert.True(Active("EndScreen"));
    }

    [Fact]
    public void TimerCountsUpWithIsIncraseTimerAndDownFromTimeToGameOverWithout()
    {
        Load("CollectedItem", () => Get<VRGame>("VRGame").isIncraseTimer = true);
        Run("frames 1", "call Select Load", "call VRGame Engine", "frames 3500");
        // It counts up from timeToGameOver.
        Assert.Matches("02:0[34]", Round.timerIncreaseLabel.text);
        Assert.True(Active("GameScreen"));
        // With isIncraseTimer off, a Checkpoints round counts down and reads 00:58 as play starts.
        Play("Checkpoints", () => Get<VRGame>("VRGame").isIncraseTimer = false);
        Assert.Equal("00:58", Round.timerDecreaseLabel.text);
        Assert.True(Active("GameScreen"));
    }

    [Fact]
    public void CheckpointsPayLeadToTheNextAndTheLastEndsTheRound()
    {
        Play("Checkpoints");
        // The first board is 40 m away; passing Checkpoint1 pays 100 and hides it.
        Assert.Equal("40 m", Text("CheckpointDistance"));
        Run("hold Vertical 1", "frames 60", "trigger Checkpoint1 Car");
        Assert.Equal(3100, Shop.currency);
        Assert.False(Active("Checkpoint1"));
        var (car, board) = (Round.carDummy.transform.position, GameObject.Find("Board2").transform);
        Assert.Equal(Vector3.Distance(car, board.position).ToString("0 m"), Text("CheckpointDistance"));
        // The arrow's yaw is Atan2 of the x and z offsets from the car to Board2 at x 30, z 80, so
        // a board straight ahead along z gives 0 and one straight along x gives 90; the board
        // itself turns to face the camera.
        Assert.Equal(System.MathF.Atan2(30 - car.x, 80 - car.z) * Mathf.Rad2Deg, GameObject.Find("Arrow").transform.localEulerAngles.y, 0);
        Assert.Equal((Camera.main.transform.position - board.position).normalized.ToString(), (board.rotation * Vector3.forward).ToString());
        Run("trigger Checkpoint2 Car", "trigger Checkpoint3 Car");
        // Each of the three checkpoints pays 100, and the last opens the end screen.
        Assert.Equal(3300, Shop.currency);
        Assert.True(Active("EndScreen"));
    }

    [Fact]
    public void ACheckpointOutOfTurnOrTouchedByAnotherChangesNothing()
    {
        Play("Checkpoints");
        // Naming the third checkpoint as next leaves the index at 0, and Ground touching
        // Checkpoint1 pays nothing and leaves it shown.
        Round.NextCheckpoint(Round.checkpoints[2]);
        Run("trigger Checkpoint1 Ground");
        Assert.Equal(3000, Shop.currency);
        Assert.Equal(0, Round.nextCheckpointIndex);
        Assert.True(Active("Checkpoint1"));
    }

    [Fact]
    public void RoundEndKeepsTheRecordAddsCurrencyAndStopsTime()
    {
        Play("LimitedFuel");
        // Holding gas for 1000 frames runs the fuel out and ends the round: the whole metres
        // become the record, saved under bestscore_LimitedFuel and added to the currency, and time
        // stops.
        Run("hold Vertical 1", "frames 1000");
        int distance = (int)Round.currentDistance;
        Assert.True(Active("EndScreen"));
        Assert.False(Active("GameScreen") || Active("Car"));
        Assert.Equal(distance.ToString(), Text("Record"));
        Assert.Equal(distance, PlayerPrefs.GetInt("bestscore_LimitedFuel"));
        Assert.Equal(3000 + distance, Shop.currency);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BestScoreIsTheLowestTimeForCheckpointsAndTheHighestElsewhere()
    {
        Load("Checkpoints");
        // In Checkpoints the score is a time, so the lowest of 50, 60 and 40 is kept.
        foreach (int score in new[] { 50, 60, 40 })
            BestScore.Instance.SaveRecords(score);
        Assert.Equal("40", BestScore.Instance.recordLabel.text);
        // Switching gameType on the same BestScore makes it keep the highest instead, 5 over 3.
        Round.gameType = GameType.CollectedItem;
        foreach (int score in new[] { 5, 3 })
            BestScore.Instance.SaveRecords(score);
        Assert.Equal("5", BestScore.Instance.recordLabel.text);
    }
}
