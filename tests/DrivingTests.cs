/*
 * Covers getting into and out of the car, the extras used while driving, and groups of wheel
 * contacts. EnterOrExitCar opens a confirm panel that stops time, and CarPanYes or CarPanNo
 * answers it. The asserts then check the player, the car camera, the on-screen controls and the
 * vehicle kit parts switched for each state.
 */
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
    [Fact]
    public void EnterTheCarAndLeaveIt()
    {
        Game.EnterOrExitCar();
        // The confirm panel freezes time with a timeScale of 0, and answering No restores 1 and
        // leaves the player on foot.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.CarPan.activeSelf);
        Game.CarPanNo();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.CarPan.activeSelf);
        Assert.False(Game.InTheCar);

        // The field of view is set to 30 first, so the 60 seen after entering shows that getting
        // in resets it.
        Game.player.GetComponent<PlayerController>().cam.fieldOfView = 30;
        Game.EnterOrExitCar();
        Game.CarPanYes();
        Assert.True(Game.InTheCar);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(60, Game.player.cam.fieldOfView);
        // The Android bridge call shows up in the log that GameTest captures from the console.
        Assert.Contains("currentActivity.EnterCar()", log.ToString());
        Assert.True(Find("Driver").activeSelf);
        Assert.False(Game.player.gameObject.activeSelf);
        Assert.True(Game.carCam.gameObject.activeSelf);
        Assert.Equal(Game.carToDrive.transform, Game.carCam.target);
        Assert.Equal(Game.carToDrive.firstPresonViewTarget, Game.carCam.firstPersonTarget);
        Assert.True(Game.carToDrive.GetComponent<VehicleAssist>().enabled);
        Assert.True(UIManager.Instance.CarControls.activeSelf);
        Assert.False(UIManager.Instance.FPSControls.activeSelf);
        Assert.True(UIManager.Instance.nosButton.activeSelf);
        Assert.True(UIManager.Instance.driftBtn.activeSelf);
        Assert.False(UIManager.Instance.carJumpBtn.activeSelf);

        Game.carToDrive.transform.position = new Vector3(10, 0, 10);
        // After three frames the hidden player is expected at the car's new position, so it
        // follows the car.
        Wait(0.1f);
        Assert.Equal(new Vector3(10, 0, 10), Game.player.transform.position);

        // The throttle is set first to show that getting out clears drive input. The player then
        // appears 2 units along -x and 1.5 units above the car at (10, 0, 10).
        Game.carToDrive.accelInput = 1;
        Game.EnterOrExitCar();
        Assert.False(Game.InTheCar);
        Assert.Equal(0, Game.carToDrive.accelInput);
        Assert.False(Find("Driver").activeSelf);
        Assert.False(Game.carToDrive.GetComponent<VehicleAssist>().enabled);
        Assert.True(Game.player.gameObject.activeSelf);
        Assert.Equal(new Vector3(8, 1.5f, 10), Game.player.transform.position);
        Assert.True(UIManager.Instance.FPSControls.activeSelf);
    }

    [Fact]
    public void DrivingExtrasLookBackStuntsAndBlur()
    {
        // Before entering the car, the blur goes to the player camera; once driving, it goes to
        // the car camera.
        Game.BlurCams(true);
        Assert.True(Game.player.cam.GetComponent<Animator>().GetBool("ShowFx"));
        Game.EnterOrExitCar();
        Game.CarPanYes();
        Game.Lookback(true);
        Assert.True(Game.carCamInput.lookBack);
        Game.BlurCams(true);
        Assert.True(Game.carCam.GetComponent<Animator>().GetBool("ShowFx"));

        StuntDetect stunts = Game.carToDrive.GetComponent<StuntDetect>();
        // The first call switches stunts on: it returns true, enables StuntDetect and turns off
        // flip control's RC, and within 0.1 s the score shows in stuntTxt.
        Assert.True(Game.ActivateStunts());
        Assert.True(stunts.enabled);
        Assert.False(Game.carToDrive.GetComponent<FlipControl>().rcEnabled);
        stunts.score = 250;
        Wait(0.1f);
        Assert.Equal("250", UIManager.Instance.stuntTxt.text);

        Game.carToDrive.accelerometerSteer = 0.5f;
        // The second call switches stunts off: it returns false, clears accelerometer steering,
        // restores RC and empties the stunt text.
        Assert.False(Game.ActivateStunts());
        Assert.Equal(0, Game.carToDrive.accelerometerSteer);
        Assert.False(stunts.enabled);
        Assert.True(Game.carToDrive.GetComponent<FlipControl>().rcEnabled);
        Assert.Equal("", UIManager.Instance.stuntTxt.text);
    }

    [Fact]
    public void WheelGroupContactGoesOnAndOff()
    {
        var group = new WheelCheckGroup
        {
            wheels = Find("DriveCar").GetComponentsInChildren<Wheel>(),
            hoverWheels = Find("DriveCar").GetComponentsInChildren<HoverWheel>()
        };
        // EnableContact and Deactivate set or clear contact on every wheel. Activate sets it again
        // on the hover wheel, and DisableContact clears it on the plain wheels.
        group.EnableContact();
        Assert.All(group.wheels, w => Assert.True(w.getContact));
        Assert.True(group.hoverWheels[0].getContact);
        group.Deactivate();
        Assert.All(group.wheels, w => Assert.False(w.getContact));
        Assert.False(group.hoverWheels[0].getContact);
        group.Activate();
        Assert.True(group.hoverWheels[0].getContact);
        group.DisableContact();
        Assert.All(group.wheels, w => Assert.False(w.getContact));
    }
}
