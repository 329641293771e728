using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests : PlayTest
{
    /// <summary>The ENDLESS level: its level object also runs the endless controller, and the results show survival time.</summary>
    static Level PlayEndless(out endlessController endless)
    {
        endlessController controller = null;
        NewGameInTheHangar();
        SelectShip(0);
        Level level = Play(SceneIndex.ENDLESS, l =>
        {
            controller = l.control.gameObject.AddComponent<endlessController>();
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

    [Fact]
    public void J14_WithNoServerTheFleetFileFillsTheWavesMoreComeOverTimeAndTheResultsShowTheSurvivalTime()
    {
        Level level = PlayEndless(out endlessController endless);
        string[] fleet = endless.designs.Select(d => d["gridString"].Value).ToArray();
        Assert.Equal(3, fleet.Length);
        int ships = endless.shipCollection.Count;
        Assert.InRange(ships, 20, 60);
        Assert.All(endless.shipCollection, s =>
        {
            Assert.Contains(s.GetComponent<shipFrame>().gridString, fleet);
            Assert.NotEmpty(s.GetComponent<aiController>().navSteps);
        });

        Assert.True(Engine.RunUntil(() => endless.shipCollection.Count > ships, 60 * 12));
        Assert.InRange(endless.endlessTimer, 10, 11);
        level.pause.quitGame();
        Assert.True(Engine.RunUntil(() => level.results.gameObject.activeSelf));
        Engine.Frame();
        Assert.Equal("00 : 00 : 12", level.results.RankArea.transform.GetChild(14).GetComponent<UnityEngine.UI.Text>().text);
        NoExceptions();
    }
}
