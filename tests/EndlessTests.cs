/*
 * Plays the endless level with a controller added to its level object. It checks that the fleet
 * file's designs fill the first waves, that another wave arrives later, that one ship of each wave
 * type flies its pattern, and that the results report the time survived. A second test edits the
 * shipped fleet file to drop its largest design, then restores the file whatever the outcome.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class EndlessTests : PlayTest
{
    /// <summary>The ENDLESS level: its level object also runs the endless controller, and the results show survival time.</summary>
    static Level PlayEndless(out endlessController endless)
    {
        // Filled inside the setup callback, which runs while Play builds the level, and handed out
        // once Play returns.
        endlessController controller = null;
        NewGameInTheHangar();
        SelectShip(0);
        Level level = Play(SceneIndex.ENDLESS, l =>
        {
            controller = l.control.gameObject.AddComponent<endlessController>();
            // The prefab gets a Rigidbody2D, a shipFrame and drops before it becomes the
            // controller's BlankShip.
            controller.BlankShip = Engine.Prefab("BlankShip", go =>
            {
                go.AddComponent<Rigidbody2D>();
                go.AddComponent<shipFrame>();
                go.AddComponent<drops>();
            });
            controller.smallIndicator = Engine.Prefab("SmallIndicator", go => go.AddComponent<SpriteRenderer>());
            l.results.endlessmode = true;
        });
        endless = controller;
        return level;
    }

    /// <summary>The wave type a ship's pattern belongs to: Endless_1 (boss), _2_1 (bank), _2_2 (double), _3_1 (fan), _3_2 (suicide).</summary>
    static string WaveType(GameObject ship) { return Regex.Replace(ship.GetComponent<aiController>().filePath, @"_\d(_[ABC])?\.pattern$", ""); }

    [Fact]
    public void WithNoServerTheFleetFileFillsTheWavesMoreComeOverTimeAndTheResultsShowTheSurvivalTime()
    {
        Random.InitState(14);  // a fixed draw of waves, holding every type
        Level level = PlayEndless(out endlessController endless);
        // Each design is a JSON node whose gridString is what a spawned ship's frame holds, so
        // every spawned ship can be matched to one of the three designs.
        string[] fleet = endless.designs.Select(d => d["gridString"].Value).ToArray();
        Assert.Equal(3, fleet.Length);
        // The first fill holds 20 to 60 ships, and this count marks where later arrivals begin.
        int ships = endless.shipCollection.Count;
        Assert.InRange(ships, 20, 60);
        Assert.All(endless.shipCollection, s =>
        {
            Assert.Contains(s.GetComponent<shipFrame>().gridString, fleet);
            Assert.NotEmpty(s.GetComponent<aiController>().navSteps);
        });

        // Waits until the ship count grows past the first fill. The cap of 720 frames leaves a
        // margin beyond the 10 to 11 timer reading checked next.
        Assert.True(Engine.RunUntil(() => endless.shipCollection.Count > ships, 60 * 12));
        Assert.InRange(endless.endlessTimer, 10, 11);

        // One ship of each wave type, alone and apart, flies its pattern once it arrives.
        GameObject[] firsts = endless.shipCollection.Take(ships).GroupBy(WaveType).Select(w => w.First()).ToArray();
        Assert.Equal(new[] { "Endless_1", "Endless_2_1", "Endless_2_2", "Endless_3_1", "Endless_3_2" }, firsts.Select(WaveType).OrderBy(t => t));
        // Destroying the rest leaves the five chosen ships alone.
        foreach (GameObject ship in endless.shipCollection.Except(firsts)) Object.Destroy(ship);
        // The assignment inside Select both moves each ship and records its spot: x runs -90, -45,
        // 0, 45, 90 for i from 0 to 4, all at y 30, so the ships sit 45 units apart.
        Vector3[] arrivals = firsts.Select((ship, i) => ship.transform.position = new Vector3(-90 + 45 * i, 30, 0)).ToArray();
        float[] furthest = new float[firsts.Length];
        // The predicate never returns true, so the loop runs all 420 frames while keeping each
        // ship's greatest distance from its starting spot.
        Engine.RunUntil(() => { for (int i = 0; i < firsts.Length; i++) furthest[i] = Mathf.Max(furthest[i], Vector3.Distance(firsts[i].transform.position, arrivals[i])); return false; }, 60 * 7);
        // A ship that stayed within 2 units of its spot fails, with its wave type as the message.
        Assert.All(firsts.Zip(furthest), p => Assert.True(p.Second > 2, WaveType(p.First)));

        level.pause.quitGame();
        // The time text is read one frame after the results appear.
        Assert.True(Engine.RunUntil(() => level.results.gameObject.activeSelf));
        Engine.Frame();
        Assert.Equal("00 : 00 : 19", level.results.RankArea.transform.GetChild(14).GetComponent<UnityEngine.UI.Text>().text);
        NoExceptions();
    }

    [Fact]
    public void AFleetWithNoShipOfBossSizeStillFliesItsBossWaves()
    {
        string file = Path.Combine(Application.dataPath, "Content", "Ships", "manifest.fleet");
        string shipped = File.ReadAllText(file);
        JSONNode fleet = JSON.Parse(shipped);
        fleet.Remove("2");  // the 28-block boss: two 8-block ships are left
        File.WriteAllText(file, fleet.ToString());
        // The finally block writes the shipped text back even when an assertion throws, so later
        // tests read the original fleet.
        try
        {
            PlayEndless(out endlessController endless);
            Assert.InRange(endless.shipCollection.Count, 20, 60);
            // Even without a boss-sized design, boss-wave ships are among those spawned.
            Assert.Contains(endless.shipCollection, s => WaveType(s) == "Endless_1");
            NoExceptions();
        }
        finally { File.WriteAllText(file, shipped); }
    }
}
