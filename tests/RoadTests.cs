using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RoadTests : GameTest
{
    readonly ITestOutputHelper o;
    public RoadTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        GameManager gm = GameManager.instance; gm.m_maxWind=0;
        StartRun();
        var seen = new HashSet<GameObject>();
        int placed = 0;
        var was = new Dictionary<GameObject, bool>();
        for (int f = 0; f < 60 * 40; f++)
        {
            Engine.Step();
            foreach (var l in MapManager.instance.m_roadList) foreach (var g in l.obj) { bool a = g.activeSelf; if (a && !(was.TryGetValue(g, out var w) && w)) placed++; was[g] = a; }
            if (f % 60 == 0) o.WriteLine($"t={f/60} dist={gm.m_StatsData.stats[2]:F2} hp={gm.m_playHeart:F1} money={gm.m_haveMoney} speed={gm.m_mapSpeed} state={gm.current_playState()} wind={gm.m_wind:F2} placed={placed} end={gm.playEnd()}  roads={MapManager.instance.m_roadL},{MapManager.instance.m_roadC},{MapManager.instance.m_roadR}");
        }
        foreach (var e in Engine.Errors) o.WriteLine(e.ToString());
    }
}
