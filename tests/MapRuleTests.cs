/*
 * Drives MapManager's lane rules directly through its shared singleton state. Each test sets the
 * open lanes and the piece kinds, calls Road_lineCheck or Road_Create, and reads back
 * m_bLineOnOff, m_bLineOnlyC and m_roadC. Open has to run before every Road_Create, because it
 * both rewrites the open lanes and clears the forced straights. Flags turns a three-flag array
 * into a "101"-style string, so a whole lane set is compared in one assert.
 */
using System.Collections.Generic;
using Xunit;

public class MapRuleTests : GameTest
{
    /// <summary>
    /// The centre pieces that split into more than one lane; the dead-end test checks each pick
    /// against this list and against DeadEnds.
    /// </summary>
    static readonly mapRoad[] Branches = { mapRoad._CL, mapRoad._CR, mapRoad._CRL };
    static readonly mapRoad[] DeadEnds = { mapRoad._DeadCRL, mapRoad._DeadCL, mapRoad._DeadCR };

    static MapManager Map { get { return MapManager.instance; } }

    /// <summary>Sets the open lanes ("101": left and right) and clears the forced straights.</summary>
    static void Open(string lanes)
    {
        // lanes needs at least three characters: index 0 is left, 1 centre and 2 right, and any
        // character other than '1' closes that lane.
        for (int i = 0; i < 3; i++)
        {
            Map.m_bLineOnOff[i] = lanes[i] == '1';
        }
        Map.Reset_onlyC();
    }

    static string Flags(bool[] flags)
    {
        return (flags[0] ? "1" : "0") + (flags[1] ? "1" : "0") + (flags[2] ? "1" : "0");
    }

    [Theory]
    [InlineData(mapRoad._C, mapRoad._C, mapRoad._C, "111", "000")]
    [InlineData(mapRoad.none, mapRoad._CL, mapRoad._C, "111", "100")]
    [InlineData(mapRoad.none, mapRoad._R, mapRoad.none, "001", "001")]
    [InlineData(mapRoad._R, mapRoad._RL, mapRoad._L, "111", "010")]
    [InlineData(mapRoad._CR, mapRoad._DeadCRL, mapRoad._CL, "101", "111")]
    [InlineData(mapRoad._DeadCR, mapRoad._CL, mapRoad._L, "010", "110")]
    public void Road_lineCheck_opens_the_lanes_the_pieces_lead_into_and_forces_straights_after_branches(mapRoad left, mapRoad centre, mapRoad right, string open, string onlyStraight)
    {
        Map.m_roadL = left;
        Map.m_roadC = centre;
        Map.m_roadR = right;
        // A lane starts open exactly when it holds a piece. For example, none, _R, none gives
        // "010", and Road_lineCheck must turn that into "001", because _R leads right.
        Open((left == mapRoad.none ? "0" : "1") + (centre == mapRoad.none ? "0" : "1") + (right == mapRoad.none ? "0" : "1"));

        Map.Road_lineCheck();

        Assert.Equal(open, Flags(Map.m_bLineOnOff));
        Assert.Equal(onlyStraight, Flags(Map.m_bLineOnlyC));
    }

    [Fact]
    public void Past_m_deadMaxCount_a_branch_becomes_a_dead_end_only_with_more_than_one_lane_open()
    {
        int deadEnds = 0;
        // Forty tries, since Road_Create picks at random. Once m_deadCount reaches m_deadMaxCount
        // with all three lanes open, no pick may be a branch and at least one must be a dead end.
        for (int i = 0; i < 40; i++)
        {
            Open("111");
            Map.m_deadCount = Map.m_deadMaxCount;
            Map.Road_Create();
            Assert.DoesNotContain(Map.m_roadC, Branches);
            if (System.Array.IndexOf(DeadEnds, Map.m_roadC) >= 0)
            {
                deadEnds++;
            }
        }
        Assert.NotEqual(0, deadEnds);

        // With only the centre lane open, the same full counter must still give a branch every
        // time.
        for (int i = 0; i < 20; i++)
        {
            Open("010");
            Map.m_deadCount = Map.m_deadMaxCount;
            Map.Road_Create();
            Assert.Contains(Map.m_roadC, Branches);
        }
    }

    [Fact]
    public void Forced_straights_turn_to_a_log_every_third_and_to_a_wall_after_three_logs()
    {
        // Both counters start at 0 so the pattern is fixed: every third forced straight is a
        // _Wood, and the twelfth pick, after three logs, is a _Wall.
        Map.m_woodCount = 0;
        Map.m_wallCount = 0;
        List<mapRoad> picks = new List<mapRoad>();
        for (int i = 0; i < 12; i++)
        {
            Open("010");
            Map.m_bLineOnlyC[1] = true;
            Map.Road_Create();
            picks.Add(Map.m_roadC);
        }

        mapRoad c = mapRoad._C, wood = mapRoad._Wood;
        Assert.Equal(new[] { c, c, wood, c, c, wood, c, c, wood, c, c, mapRoad._Wall }, picks);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void A_side_lane_closed_more_than_five_steps_is_reopened_by_a_forced_CRL(int side)
    {
        // Raised to 100 so that no log breaks the run of seven straights.
        Map.m_woodMaxCount = 100;
        List<mapRoad> picks = new List<mapRoad>();
        for (int i = 0; i < 7; i++)
        {
            // Side 0 opens "011" and forces index 2; side 2 opens "110" and forces index 0. The
            // closed side stays closed for six _C picks, and the seventh is a _CRL that reopens
            // it.
            Open(side == 0 ? "011" : "110");
            Map.m_bLineOnlyC[1] = true;
            Map.m_bLineOnlyC[2 - side] = true;
            Map.Road_Create();
            picks.Add(Map.m_roadC);
        }

        mapRoad c = mapRoad._C;
        Assert.Equal(new[] { c, c, c, c, c, c, mapRoad._CRL }, picks);
        Assert.True(Map.m_bLineOnOff[side]);
    }
}
