/*
 * Plays the scene's opening and first quest. The titles hand control to the player at 55 seconds,
 * the conversation gives quest 1 once, and its effects apply when the door transition ends. The
 * item manager shows one item at a time. Time is simulated through EngineHost, so every moment is
 * counted from scene start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class QuestTests : SceneTest
{
    [Fact]
    public void TitlesEndAfter55SecondsAndHandOverToThePlayer()
    {
        Start();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // 54.9 seconds is just short of the 55-second mark. The following 0.2 seconds crosses it,
        // so movement is locked before and granted after.
        EngineHost.Run(54.9f);
        Assert.False(Find<PlayerController>("Player").EnableMoving);

        EngineHost.Run(0.2f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.True(Find<PlayerController>("Player").EnableMoving);
        Assert.True(Active("Double Page 1"));
        Assert.False(Active("Double Page 0"));
        Assert.Equal(1, Played("Ambient Music"));
        Assert.True(Active("History Panel"));
        // One frame of horizontal mouse input must turn the player, which shows that looking is
        // handed over along with moving.
        Mouse(30f, 0f);
        Assert.True(Player.forward.x > 0.4f);

        // The history panel is still shown at 55.1 seconds and is gone by 56.1.
        EngineHost.Run(1f);
        Assert.False(Active("History Panel"));
    }

    [Fact]
    public void QuestIsGivenOnceAfterItsConversationTypesOut()
    {
        Start();
        EngineHost.Run(56.2f);
        Quest quest = Find<Quest>("Quest 1");
        TMP_Text line = Find<TMP_Text>("Conversation Panel");
        Assert.NotNull(line);
        Assert.False(quest.IsActive);

        // The quest stays inactive until the conversation's last line has typed out, and it is
        // given within two seconds after that.
        RunUntil(() => line.text == "Somebody knocks at the door.", 12f);
        Assert.False(quest.IsActive);
        RunUntil(() => quest.IsActive, 2f);
        Assert.False(Active("Conversation Panel"));
        // The quest text is still empty when the quest activates and is filled 0.52 seconds later.
        Assert.Equal("", Find<TMP_Text>("Quest Text").text);
        EngineHost.Run(0.52f);
        Assert.Equal("Check the door", Find<TMP_Text>("Quest Text").text);

        // A replayed conversation does not hand the quest out again.
        int given = 0;
        void Count(Quest q) => given++;
        // The bus event is static, so the counter is detached before asserting and cannot reach
        // later tests.
        QuestionsTextEventBus.OnQuestUpdated += Count;
        quest.RequestToGiveQuest();
        EngineHost.Run(15f);
        QuestionsTextEventBus.OnQuestUpdated -= Count;
        Assert.Equal(0, given);

        // After a reset the conversation hands the quest out again.
        quest.ResetComplete();
        quest.RequestToGiveQuest();
        RunUntil(() => quest.IsActive, 15f);
    }

    [Fact]
    public void CompletingQuestOneAppliesEveryEffectAfterTheTransition()
    {
        Quest quest = GetFirstQuest();
        // Turning 90 degrees faces the door before E is pressed.
        Mouse(90f, 0f);
        EngineHost.Press(0, KeyCode.E);
        Assert.Contains("Middle", Find<Animator>("Transition").setTriggers);
        Assert.False(Find<PlayerController>("Player").EnableMoving);
        // After 1.9 seconds nothing is applied yet. The remaining 0.1 seconds completes the quest
        // at 2 seconds.
        EngineHost.Run(1.9f);
        Assert.False(quest.IsCompleted);

        EngineHost.Run(0.1f);
        Assert.True(quest.IsCompleted);
        Assert.True(Near(new Vector3(0, 1, 25), Player.position));
        Assert.True(Active("Gun"));
        Assert.True(Near(Vector3.right, GameObject.Find("Camera").transform.forward));
        Assert.Equal("Night Sky", RenderSettings.skybox.name);
        Assert.True(Active("Night Lights"));
        Assert.False(Active("Day Sun"));
        Assert.True(Active("Record 1-0"));
        Assert.False(Active("Record 1-1"));
        Assert.True(Find<PlayerController>("Player").EnableMoving);
        Assert.False(Find<QuestInteractable>("Door").IsInteracting);
        Assert.Equal("Nightmare", Find<Volume>("Post Processing").profile.name);
        EngineHost.Run(0.52f);
        Assert.Equal("Shoot the birds", Find<TMP_Text>("Quest Text").text);
    }

    [Fact]
    public void ItemsShowOneAtATimeAndABadIndexIsLogged()
    {
        Start();
        var items = Find<PlayerItemsManager>("Player");
        items.ChooseItem(0);
        items.ChooseItem(1);
        Assert.True(Active("Gun"));
        Assert.False(Active("Flashlight"));

        // Index 2 is past the two items, so an error is logged and the gun stays shown.
        items.ChooseItem(2);
        Assert.Contains("Error: Ошибка массива при выдаче предметов", log);
        Assert.True(Active("Gun"));

        items.RemoveAllItems();
        Assert.False(Active("Gun"));
    }
}
