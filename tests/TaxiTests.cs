/*
 * Plays taxi rounds in the Taxi scene through triggers and held input: picking up, delivering, and
 * running over a passenger.
 */
using UnityEngine;
using Xunit;

public class TaxiTests : Game
{
    [Fact]
    public void RideStartsInTheZoneCompletesAtTheDestinationAndARunOverEndsTheRound()
    {
        Load("Taxi");
        // Stay triggers in the two zones pick up a passenger and show its destination.
        Run("frames 1", "call Select Load", "trigger PassZone1 TaxiCar1 Stay", "trigger PassZone2 TaxiCar1 Stay");
        Assert.True(Active("Destination1") && Active("Passenger2"));
        Assert.False(Active("Passenger1") || Active("PassZone1") || Active("Destination2"));
        // Holding forward for 300 frames drives the car to the destination, which completes the
        // order.
        Run("hold Vertical 1", "frames 300");
        Assert.False(Active("Order1"));
        Assert.Equal(3200, Shop.currency);
        Run("trigger Passenger2 TaxiCar1");
        Assert.True(Active("EndScreen"));
        Assert.False(Active("TaxiCar1"));
        // A time scale of 0 shows the round has been paused.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ARunOverDuringARidePutsTheOrderBack()
    {
        Load("Taxi");
        Run("frames 1", "call Select Load", "trigger PassZone1 TaxiCar1 Stay", "trigger Passenger2 TaxiCar1");
        // Running over a passenger mid-ride brings back the first passenger, their zone and the
        // end screen.
        Assert.True(Active("Passenger1") && Active("PassZone1") && Active("EndScreen"));
        Assert.False(Active("Destination1"));
    }
}
