/*
 * Tutorial tests that start from a fresh game with the tutorial flag unset and drive it with held
 * arrow keys and fixed frame steps. Each explain panel pauses time at a scale of 0.001 until its
 * button is pressed. A finished or ended tutorial must save the flag, return to the main screen
 * and destroy its manager, after which a normal game starts.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    static TutorialManager Tutorial { get { return TutorialManager.instance; } }

    static TutorialUI Screen { get { return Tutorial.GetComponent<TutorialUI>(); } }

    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Run(seconds);
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Steps at most seconds × 60 frames and stops early once done holds; the final assert fails
    /// the test if the condition never came true.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    static void OpenTutorial()
    {
        Assert.False(Data.tutorial);
        UIManager.instance.Btn_gameStart();
        Engine.Step();
        Assert.NotNull(Tutorial);
        Assert.True(Screen.m_ObjStartButton.activeSelf);
        Screen.tutorial_Start();
    }

    static void AssertBackInMainPlay()
    {
        RunUntil(() => UIManager.instance != null && UIManager.instance.m_Objstart.activeSelf, 10f);
        // Unity's overloaded equality treats the destroyed manager as null, so this checks that it
        // was torn down.
        Assert.True(Tutorial == null);
        Assert.True(Saved().tutorial);

        UIManager.instance.Btn_gameStart();
        Engine.Step();
        Assert.True(UIManager.instance.m_ObjInGame.activeSelf);
        Assert.False(GameManager.instance.playEnd());
        Assert.Empty(Engine.Errors);
    }

    static void Explained(int panel)
    {
        // Explain panels appear on their own schedule, so the test waits up to 6 seconds, then
        // checks that time is nearly frozen while the panel is shown.
        RunUntil(() => Tutorial.m_ObjExplain[panel].activeSelf, 6f);
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void The_tutorial_played_to_its_end_saves_its_flag_and_goes_back_to_Main_play()
    {
        OpenTutorial();

        Explained(0);
        Tutorial.explain_0_button();
        Hold(KeyCode.LeftArrow, 0.6f);
        Run(1.1f);
        Assert.False(Tutorial.m_ObjOK_LR[0].activeSelf);
        Assert.True(Tutorial.m_ObjOK_LR[1].activeSelf);
        Hold(KeyCode.RightArrow, 1.2f);
        Run(1.1f);
        Assert.False(Tutorial.m_ObjOK_LR[1].activeSelf);
        Hold(KeyCode.LeftArrow, 0.6f);

        Explained(1);
        Tutorial.explain_1_button();
        Hold(KeyCode.UpArrow, 1.5f);

        Explained(2);
        Tutorial.explain_2_button();
        Assert.True(Tutorial.m_ObjTilt.activeSelf);
        Hold(KeyCode.LeftArrow, 0.6f);
        RunUntil(() => Tutorial.mapX_L, 20f);
        Run(0.1f);
        Assert.False(Tutorial.m_ObjTilt.activeSelf);
        // The in-memory flag is still unset right after the tilt step; the saved flag is checked
        // only once back in Main play.
        Assert.False(Data.tutorial);

        AssertBackInMainPlay();
    }

    [Fact]
    public void A_centre_junction_is_reached_within_a_frames_sideways_step()
    {
        OpenTutorial();
        TutorialPlayer player = Find<TutorialPlayer>();
        player.transform.position = new Vector3(0.5f, player.transform.position.y, player.transform.position.z);

        Tutorial.m_mapSpeedx = -1.5f;
        // Moving at 1.5 per second, one frame of 1/60 s covers 0.025, so from x = 0.5 the reach
        // ends at 0.525: 0.52 is inside it and 0.53 is not.
        Assert.True(player.position_x_check(0.52f));
        Assert.False(player.position_x_check(0.53f));
    }

    [Fact]
    public void The_tutorials_end_button_in_its_pause_ends_it_too()
    {
        OpenTutorial();
        Run(1f);

        Screen.Btn_Pause(true);
        // Pausing stops time completely, unlike the 0.001 scale used by explain panels.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Screen.m_ObjEndButton.activeSelf);
        Screen.Btn_tutorial_End();

        AssertBackInMainPlay();
    }
}
