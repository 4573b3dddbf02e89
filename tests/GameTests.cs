/*
 * Drives the whole game through Scene as a player would. Most tests delete the save and build a
 * new scene, type commands through Scene.Handle or run frames, then check texts, sprite names and
 * GameManager state. Until steps one frame at a time for effects that ease in or arrive over
 * sockets. A second Scene.Build stands for a restart that reloads the save.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and the managers are static, as in the engine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void NewGame()
    {
        // With no save, GameManager.Awake starts fresh: 1000 money, an empty deck named デッキ1 and
        // every count at zero.
        SaveManager.Delete();
        Scene.Build();
    }

    static string TextOf(string path) => Scene.Find(path).GetComponent<Text>().text;
    static string SpriteOf(string path) => Scene.Find(path).GetComponent<Image>().sprite.name;

    static void Until(Func<bool> done)
    {
        // Runs at most 600 frames, about ten seconds at 1/60 s each, and the assertion fails if
        // the condition never held.
        for (int frame = 0; frame < 600 && !done(); frame++) FrameLoop.Run(1);
        Assert.True(done());
    }

    [Fact]
    public void SaveLoadsBackWhatWasSavedAndReportsMissingOrDamagedFiles()
    {
        NewGame();
        var game = GameManager.instance;
        game.money = 1234;
        game.deckPreset[game.useDeckName].Add("Slime");
        SaveManager.Save();
        game.money = 0;
        // Clearing both fields first proves that Load, which returns 1 on success, restores them
        // from the file.
        game.deckPreset = null;
        Assert.Equal(1, SaveManager.Load());
        Assert.Equal(1234, game.money);
        Assert.Equal(new[] { "Slime" }, game.deckPreset["デッキ1"]);

        // Unreadable contents make Load return -1. Delete returns 1 when it removed a file and 0
        // when there was none, and Load then returns 0.
        File.WriteAllText(Application.dataPath + "/save/userData.sav", "damaged");
        Assert.Equal(-1, SaveManager.Load());
        Assert.Equal(1, SaveManager.Delete());
        Assert.Equal(0, SaveManager.Delete());
        Assert.Equal(0, SaveManager.Load());
    }

    [Fact]
    public void PivotAndAnchorChangesKeepTheRectOnScreen()
    {
        var parent = (RectTransform)new GameObject("Parent", typeof(RectTransform)).transform;
        parent.sizeDelta = new Vector2(400, 300);
        var rect = (RectTransform)new GameObject("Child", typeof(RectTransform)).transform;
        rect.SetParent(parent);
        rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0.5f, 0.5f);
        rect.sizeDelta = new Vector2(100, 50);
        rect.anchoredPosition = new Vector2(10, 20);
        // The parent is 400 by 300 and the centred child is 100 by 50, offset (10, 20). Its pivot
        // sits at (210, 170) and its rect starts at (-50, -25), so the corner is (160, 145).
        var before = OnScreen(rect);

        // For the corner to stay at (160, 145) with pivot (1, 0), the anchored position must
        // become (60, -5).
        rect.SetPivotWithKeepingPosition(1, 0);
        Assert.Equal(before, OnScreen(rect));
        rect.SetAnchorWithKeepingPosition(0, 1);
        Assert.Equal(before, OnScreen(rect));
        // These stretched anchors span 0.8 of each side, so keeping the size needs sizeDelta
        // (-220, -190): 320 - 220 = 100 and 240 - 190 = 50.
        rect.SetAnchorWithKeepingPosition(0.1f, 0.2f, 0.9f, 1);
        Assert.Equal(before, OnScreen(rect));
    }

    // Corner and size in the parent's space; the pivot sits at the anchors' point plus anchoredPosition.
    static (double, double, double, double) OnScreen(RectTransform r)
    {
        var parentRect = ((RectTransform)r.parent).rect;
        float pivotX = parentRect.width * (r.anchorMin.x + (r.anchorMax.x - r.anchorMin.x) * r.pivot.x) + r.anchoredPosition.x;
        float pivotY = parentRect.height * (r.anchorMin.y + (r.anchorMax.y - r.anchorMin.y) * r.pivot.y) + r.anchoredPosition.y;
        return (Math.Round(pivotX + r.rect.x, 3), Math.Round(pivotY + r.rect.y, 3), Math.Round(r.rect.width, 3), Math.Round(r.rect.height, 3));
    }

    [Fact]
    public void BuyingAPackSpendsMoneyAddsCardsAndStaysAfterARestart()
    {
        NewGame();
        Assert.Equal("購入 300", TextOf("StarterPack/Button"));
        Scene.Handle("click StarterPack/Button");
        var game = GameManager.instance;
        Assert.Equal(700, game.money);
        // StarterPack takes 300 of the 1000 and adds three Slime and two Goblin.
        Assert.Equal((3, 2, 0), (game.cardNumber["Slime"], game.cardNumber["Goblin"], game.cardNumber["Dragon"]));
        Assert.Equal("owned", SpriteOf("EditCardList/Goblin/Slot1"));
        // The header eases toward the new amount.
        Assert.InRange(double.Parse(TextOf("Header/Money")), 701, 999);
        Until(() => TextOf("Header/Money") == "700");

        // The rebuild reloads the save, so these checks prove the purchase was saved.
        Scene.Build();
        Assert.Equal(700, GameManager.instance.money);
        Assert.Equal(3, GameManager.instance.cardNumber["Slime"]);
    }

    [Fact]
    public void AnOwnedPackOpensBeforeMoneyIsSpentAndShortMoneyIsRefused()
    {
        NewGame();
        var game = GameManager.instance;
        game.packNumber["DragonPack"] = 1;
        // A frame passes so the pack button can show the count set directly above.
        Scene.Handle("wait 1");
        Assert.Equal("所持数 1", TextOf("DragonPack/Button"));
        Scene.Handle("click DragonPack/Button");
        // An owned pack is opened instead of bought: money stays 1000, the pack count drops to 0
        // and one Dragon is added.
        Assert.Equal((1000L, 0, 1), (game.money, game.packNumber["DragonPack"], game.cardNumber["Dragon"]));
        Assert.Equal("購入 500", TextOf("DragonPack/Button"));

        game.money = 499;
        Scene.Handle("click DragonPack/Button");
        // 499 is one short of the 500 price, so nothing is spent or added; Dragon and Goblin stay
        // at one each from the opened pack.
        Assert.Equal((499L, 1, 1), (game.money, game.cardNumber["Dragon"], game.cardNumber["Goblin"]));
        Assert.Equal("お金が足りません", TextOf("FooterMessage"));
        var footer = Scene.Find("FooterMessage").GetComponent<CanvasGroup>();
        Until(() => footer.alpha > 0.99f);
        // A later purchase clears the message and it fades out.
        Scene.Handle("click StarterPack/Button");
        Until(() => footer.alpha < 0.01f);
    }

    [Fact]
    public void DeckListSelectsADeckCountsItsCardsAndMarksTheWrongSize()
    {
        NewGame();
        var decks = GameManager.instance.deckPreset;
        // A has 39 cards, B has 40 and C has 61, and only B shows no error. Saving and then
        // rebuilding loads these decks as a restart would.
        decks["A"] = Enumerable.Repeat("Slime", 39).ToList();
        decks["B"] = Enumerable.Repeat("Slime", 37).Concat(new[] { "Goblin", "Dragon", "Goblin" }).ToList();
        decks["C"] = Enumerable.Repeat("Dragon", 61).ToList();
        SaveManager.Save();
        Scene.Build();
        Assert.NotNull(Scene.Find("Decks/A/Error"));
        Assert.Null(Scene.Find("Decks/B/Error"));
        Assert.NotNull(Scene.Find("Decks/C/Error"));

        // The click on the Name label reaches a handler on Name or one of its parents.
        Scene.Handle("click Decks/B/Name");
        Assert.Equal("B", GameManager.instance.useDeckName);
        Assert.NotNull(Scene.Find("Decks/B/Select"));
        Assert.Null(Scene.Find("Decks/デッキ1/Select"));
        Assert.Equal(("x37", "x2", "x1"), (TextOf("Labels/Slime/Num"), TextOf("Labels/Goblin/Num"), TextOf("Labels/Dragon/Num")));
        Scene.Handle("click Decks/A");
        Assert.Null(Scene.Find("Labels/Goblin"));
    }

    [Fact]
    public void DeckEditorAddsAndRemovesCopiesWithinThoseOwned()
    {
        NewGame();
        Scene.Handle("click StarterPack/Button");
        // Only two Goblin are owned, so the third right-click adds nothing.
        for (int i = 0; i < 3; i++) Scene.Handle("rclick EditCardList/Goblin");
        Scene.Handle("rclick EditCardList/Slime");
        var deck = GameManager.instance.deckPreset["デッキ1"];
        Assert.Equal(new[] { "Goblin", "Goblin", "Slime" }, deck);
        // Slime has three owned and one used, which gives one used slot, two owned slots and one
        // empty slot.
        Assert.Equal(new[] { "used", "owned", "owned", "empty" }, Enumerable.Range(0, 4).Select(i => SpriteOf("EditCardList/Slime/Slot" + i)));
        Assert.Equal(("Slime", "ぷるぷるした小さな魔物"), (TextOf("Parameter/Name"), TextOf("Parameter/Text")));
        Assert.Equal("x2", TextOf("Labels/Goblin/Num"));

        // A right-click on the copy under EditUseCard removes one Goblin; a left click only
        // selects Dragon.
        Scene.Handle("rclick EditUseCard/Goblin");
        Scene.Handle("click EditCardList/Dragon");
        Assert.Equal(new[] { "Goblin", "Slime" }, deck);
        Assert.Equal("owned", SpriteOf("EditUseCard/Goblin/Slot1"));
        Assert.Equal("Dragon", TextOf("Parameter/Name"));
        Scene.Build();
        Assert.Equal(new[] { "Goblin", "Slime" }, GameManager.instance.deckPreset["デッキ1"]);
    }

    [Fact]
    public void ADroppedCardMovesOnlyOntoADropPlace()
    {
        NewGame();
        Scene.Handle("drag Card Board");
        Assert.NotNull(Scene.Find("Board/Card"));
        // Header has no DropPlace, so the card returns to Board, the parent it had when this drag
        // began.
        Scene.Handle("drag Card Header");
        Assert.NotNull(Scene.Find("Board/Card"));
    }

    [Fact]
    public void HostAndJoinExchangeTextUntilDisconnect()
    {
        NewGame();
        // A second press while waiting is refused, and a reset by the joining side frees the port.
        Scene.Handle("click HostButton");
        Scene.Handle("click HostButton");
        Scene.Handle("click JoinButton");
        // Waits until the host holds the joined client and the manager reports a connection.
        Until(() => TcpServerNetwork.GetTcpClient() != null && NetworkManager.instance.isConnecting);
        // Close(0) closes with zero linger, which resets the connection at once.
        TcpClientNetwork.GetTcpClient().Client.Close(0);
        Until(() => !NetworkManager.instance.isConnecting);
        FrameLoop.Run(10);
        Scene.Handle("click HostButton");
        Scene.Handle("click JoinButton");
        Until(() => TcpServerNetwork.GetTcpClient().Connected && NetworkManager.instance.isConnecting);
        Assert.Equal("対戦相手と接続しました", TextOf("HeaderMessage"));
        TcpServerNetwork.WriteAsync("よろしく");
        Until(() => TextOf("FooterMessage") == "よろしく");
        TcpClientNetwork.WriteAsync("こちらこそ");
        Until(() => TextOf("FooterMessage") == "こちらこそ");
        // The text Disconnect ends the match: both ends close and the manager stops reporting a
        // connection.
        TcpClientNetwork.WriteAsync("Disconnect");
        Until(() => !TcpServerNetwork.GetTcpClient().Connected && TcpClientNetwork.GetTcpClient() == null && !NetworkManager.instance.isConnecting);
    }
}
