// The engine's part for the example and the tests: builds the game's scene in code as Unity would
// load it, passes typed pointer events to it and prints the visible texts that changed.
// No game rule lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scene
{
    /// <summary>
    /// Maps each object path to the value PrintChanges last printed for it: a Text's text, or an
    /// Image's sprite name in brackets. Build empties it, so the first print after a rebuild lists
    /// everything.
    /// </summary>
    static Dictionary<string, string> shown = new Dictionary<string, string>();

    public static void Build()
    {
        // Ends the previous scene first, so a second Build, which the tests use as a restart,
        // finds no old managers or clones.
        FrameLoop.Clear();
        shown.Clear();
        var prefabs = Make("Prefabs");
        // Inactive, so Find, PrintChanges and the frame loop all skip these templates. A clone
        // keeps its own active flag, so clones come out active under their new parents.
        prefabs.SetActive(false);
        // These are given to CardButton as its icons, and the tests read the sprite names back
        // through SpriteOf.
        var slots = new[] { Blank("empty"), Blank("owned"), Blank("used") };
        var cards = new[] { Card("Slime", "ぷるぷるした小さな魔物"), Card("Goblin", "群れで襲いかかる小鬼"), Card("Dragon", "炎を吐く伝説の竜") };
        // StarterPack costs 300 and holds three Slime and two Goblin, so buying it from the
        // starting 1000 leaves 700.
        var packs = new[] { Pack("StarterPack", 300, (cards[0], 3), (cards[1], 2)), Pack("DragonPack", 500, (cards[2], 1), (cards[1], 1)) };

        var pack = Make("Pack", prefabs);
        var packButton = Label("Button", pack);
        var packController = Add<PackController>(pack, ("icon", Add<Image>(Make("Icon", pack))), ("buttonText", packButton));
        // The button's target is the template's controller. Instantiate repoints it to each
        // clone's own controller, so each pack's button calls BuyButton on its own pack.
        Add<Button>(packButton.gameObject, ("target", packController), ("method", "BuyButton"));

        var deckButton = Make("DeckButton", prefabs);
        Add<DeckButton>(deckButton, ("nameText", Label("Name", deckButton)), ("select", Label("Select", deckButton, "選択中").gameObject),
            ("error", Label("Error", deckButton, "枚数エラー").gameObject));
        var cardLabel = Make("CardLabel", prefabs);
        Add<CardLabel>(cardLabel, ("nameText", Label("Name", cardLabel)), ("numText", Label("Num", cardLabel)));
        var cardButton = Make("CardButton", prefabs);
        // Each button gets four slot images. The shared slots array is copied for each clone, but
        // its sprites stay shared because they lie outside the cloned tree.
        Add<CardButton>(cardButton, ("view", Add<CardView>(cardButton, ("nameText", Label("Name", cardButton)), ("icon", Add<Image>(Make("Icon", cardButton))))),
            ("useIcons", Enumerable.Range(0, 4).Select(i => Add<Image>(Make("Slot" + i, cardButton))).ToArray()), ("icons", slots));

        var header = Make("Header");
        Add<HeaderUI>(header, ("moneyText", Label("Money", header)));
        var message = Make("Message");
        // Both messages start hidden at alpha zero. Find reaches the labels just made because
        // Message is active.
        var messagePanel = Add<MessagePanel>(message, ("headerText", Label("HeaderMessage", message)), ("footerText", Label("FooterMessage", message)),
            ("headerCanvas", Add<CanvasGroup>(Find("HeaderMessage"), ("alpha", 0f))), ("footerCanvas", Add<CanvasGroup>(Find("FooterMessage"), ("alpha", 0f))));
        var deckList = Make("DeckList");
        var deckEdit = Make("DeckEdit");
        Make("EditCardList", deckEdit);
        Make("EditUseCard", deckEdit);
        var parameter = Make("Parameter", deckEdit);
        var field = Make("Field");
        var hand = Label("Hand", field, "手札").gameObject;
        Add<DropPlace>(hand);
        Add<DropPlace>(Label("Board", field, "場").gameObject);
        Add<CardMovement>(Label("Card", hand, "カード").gameObject);
        Add<CanvasGroup>(Find("Card"));

        var managers = Make("Managers");
        var database = Add<DatabaseManager>(managers, ("packs", packs), ("cards", cards));
        Add<GameManager>(managers, ("database", database));
        Add<PackManager>(managers, ("packPrefab", packController), ("packList", Make("PackList", Make("Shop")).transform), ("messagePanel", messagePanel));
        Add<DeckListManager>(managers, ("deckButtonPrefab", deckButton.GetComponent<DeckButton>()), ("deckList", Make("Decks", deckList).transform),
            ("cardLabelPrefab", cardLabel.GetComponent<CardLabel>()), ("labelList", Make("Labels", deckList).transform));
        Add<DeckEditManager>(managers, ("cardButtonPrefab", cardButton.GetComponent<CardButton>()), ("parameterPanel", Add<ParameterPanel>(parameter,
            ("icon", Add<Image>(Make("Icon", parameter))), ("nameText", Label("Name", parameter)), ("textText", Label("Text", parameter)))));
        // The match runs on this machine only: loopback, on the port MATCH_PORT gives.
        var networkManager = Add<NetworkManager>(managers, ("ipAddress", "127.0.0.1"),
            ("port", int.Parse(Environment.GetEnvironmentVariable("MATCH_PORT") ?? "7777")), ("messagePanel", messagePanel));
        var network = Make("Network");
        Add<Button>(Label("HostButton", network, "ホスト").gameObject, ("target", networkManager), ("method", "HostButton"));
        Add<Button>(Label("JoinButton", network, "参加").gameObject, ("target", networkManager), ("method", "JoinButton"));
        // The first frame runs every Awake, then every Start. Clones that a Start makes are not in
        // that frame's list, so they wake and start on the second frame.
        FrameLoop.Run(2);
    }

    // Runs one typed line (see README.md), then frames pass.
    public static void Handle(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0] == "wait")
        {
            // A blank line, or wait without a count, runs 60 frames: one second at the fixed 1/60
            // s frame.
            FrameLoop.Run(words.Length > 1 ? int.Parse(words[1]) : 60);
            return;
        }
        if (words[0] == "send")
        {
            // Stands in for the match code that writes: the client is set only while this copy joins.
            var text = line.Trim().Substring(5);
            if (TcpClientNetwork.GetTcpClient() != null) TcpClientNetwork.WriteAsync(text); else TcpServerNetwork.WriteAsync(text);
            FrameLoop.Run(1);
            return;
        }
        var target = words.Length > 1 ? Find(words[1]) : null;
        var drop = words.Length > 2 ? Find(words[2]) : null;
        var data = new PointerEventData { button = words[0] == "rclick" ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left };
        // Usage is printed when the target is not found, when drag has no found drop target, or
        // when another command has a found third word.
        if (target == null || (words[0] == "drag") != (drop != null))
        {
            Console.WriteLine("? click PATH | rclick PATH | drag PATH TARGET | send TEXT | wait [FRAMES]");
        }
        else if (words[0] == "drag")
        {
            var dragged = Handler<IBeginDragHandler>(target);
            data.pointerDrag = (dragged as Component)?.gameObject;
            data.position = drop.transform.position;
            dragged?.OnBeginDrag(data);
            Handler<IDragHandler>(target)?.OnDrag(data);
            // Drop comes before end drag, as in the event system, so a drop place can set the
            // card's new parent before OnEndDrag applies it.
            Handler<IDropHandler>(drop)?.OnDrop(data);
            Handler<IEndDragHandler>(target)?.OnEndDrag(data);
        }
        else
        {
            // Because Handler walks up the parents, a click on a child label reaches a handler on
            // its parent.
            Handler<IPointerClickHandler>(target)?.OnPointerClick(data);
        }
        // One frame lets Update and any posted continuations react before PrintChanges runs.
        FrameLoop.Run(1);
    }

    // The live, active object whose path ends with the given one, such as EditUseCard/Slime.
    public static GameObject Find(string path)
        => Object.FindObjectsOfType<Transform>().FirstOrDefault(t => ("/" + PathOf(t)).EndsWith("/" + path))?.gameObject;

    public static void PrintChanges()
    {
        var now = new Dictionary<string, string>();
        // Entries are keyed by full path, so same-named siblings collapse into one. An Image on an
        // object that also has a Text overwrites the text's entry, and a missing sprite shows as
        // [].
        foreach (var text in Object.FindObjectsOfType<Text>()) now[PathOf(text.transform)] = text.text;
        foreach (var image in Object.FindObjectsOfType<Image>()) now[PathOf(image.transform)] = "[" + image.sprite?.name + "]";
        // New or changed entries print as "path: value". Paths that were destroyed or deactivated
        // since the last print show as hidden.
        foreach (var pair in now.Where(pair => !shown.TryGetValue(pair.Key, out var old) || old != pair.Value)) Console.WriteLine(pair.Key + ": " + pair.Value);
        foreach (var path in shown.Keys.Except(now.Keys)) Console.WriteLine(path + " (hidden)");
        shown = now;
    }

    // As the event system does, the event goes to the first handler on the object or its parents.
    static T Handler<T>(GameObject gameObject) where T : class
    {
        for (var t = gameObject.transform; t != null; t = t.parent)
            if (t.GetComponent<T>() is T handler) return handler;
        return null;
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static GameObject Make(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    // Sets serialized fields, as Unity does when it loads the scene.
    static T Add<T>(GameObject gameObject, params (string name, object value)[] fields) where T : Component
    {
        var component = gameObject.AddComponent<T>();
        foreach (var field in fields)
            typeof(T).GetField(field.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, field.value);
        return component;
    }

    static Text Label(string name, GameObject parent, string text = "") => Add<Text>(Make(name, parent), ("text", text));

    // Blank placeholder art.
    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// Here name is CardEntiy's own field, which hides Object.name; DatabaseManager keys its card
    /// dictionary on it.
    /// </summary>
    static CardEntiy Card(string name, string text)
    {
        var card = ScriptableObject.CreateInstance<CardEntiy>();
        card.name = name;
        card.icon = Blank(name);
        card.text = text;
        return card;
    }

    static PackEntiy Pack(string name, int price, params (CardEntiy card, int number)[] contents)
    {
        var pack = ScriptableObject.CreateInstance<PackEntiy>();
        pack.name = name;
        pack.icon = Blank(name);
        pack.price = price;
        pack.packContents = contents.Select(c => new PackContents { card = c.card, number = c.number }).ToArray();
        return pack;
    }
}
