/*
 * Plays a level with telemetry hooked up and checks each kind of posted form: a screenshot upload,
 * a tester's report typed into the pause menu's text box, and the ship blueprint sent on quitting.
 * Posted polls Telemetry.Forms, which is cleared first, for the first form of a given type.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TelemetryTests : PlayTest
{
    static TelemetryReceiver.Form Posted(string type)
    {
        Func<TelemetryReceiver.Form> form = () => Telemetry.Forms.FirstOrDefault(f => f.Fields["type"] == type);
        // Waits up to 60 × 60 = 3600 frames for a form of that type to arrive.
        Assert.True(Engine.RunUntil(() => form() != null, 60 * 60));
        return form();
    }

    [Fact]
    public void TheLevelPostsItsScreenshotATestersReportAndTheSharedBlueprintToItsUrl()
    {
        Telemetry.Clear();
        Level level = Play(l =>
        {
            tracking analytic = l.control.GetComponent<tracking>();
            // The screenshot frequency is set here, and the last assertion checks that only one
            // screenshot form was posted during the test.
            analytic.screenshotFrequency = 25;
            l.pause.textBlock.onEndEdit.AddListener(analytic.getTicketForm);
        });
        // shareShips is set to 1 before quitting, and the Blueprint form is expected after the
        // quit.
        PlayerPrefs.SetInt("shareShips", 1);

        TelemetryReceiver.Form screen = Posted("System_screen");
        Assert.Equal(("Beta 1.0", "Player"), (screen.Fields["build"], screen.Fields["Username"]));
        Assert.Equal(WWW.EscapeURL("{\"File_type\":\"png\" }"), screen.Fields["data"]);
        Assert.Equal("screenShot.png", screen.FileNames["fileUpload"]);
        // The upload must start with the PNG signature bytes.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, screen.Files["fileUpload"].Take(4));

        level.pause.textBlock.onEndEdit.Invoke("Shots pass through the wings");
        Assert.Equal(WWW.EscapeURL("{\"Tester_comment\":\"Shots pass through the wings\"}"), Posted("System_report").Fields["data"]);

        level.pause.quitGame();
        // Line breaks are stripped from the saved ship file, since the posted blueprint is
        // compared without them.
        string ship = File.ReadAllText(OSController.ShipSavePath() + PlayerPrefs.GetString("ShipFile")).Replace("\n", "").Replace("\r", "");
        Assert.Equal(WWW.EscapeURL(ship), Posted("Blueprint").Fields["data"]);
        Assert.Single(Telemetry.Forms.Where(f => f.Fields["type"] == "System_screen"));
        NoExceptions();
    }
}
