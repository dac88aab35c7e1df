using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine and an empty preferences folder of its own.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Directory.CreateDirectory(dataFolder);
        Engine.Reset(dataFolder);
    }

    public virtual void Dispose()
    {
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }

    // ---- building a scene's objects, as Host does
    protected static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    protected static GameObject Rendered(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    protected static TextMesh Text(string name, GameObject parent) { return Rendered(name, parent).AddComponent<TextMesh>(); }

    /// <summary>The space scene's map (one object tagged "Location" per id, a star) and its LocationsManager, inactive for the caller to finish.</summary>
    protected static LocationsManager LocationsMap(params (int id, Vector3 position)[] locations)
    {
        foreach (var (id, position) in locations)
        {
            GameObject location = Obj("Location_" + id);
            location.tag = "Location";
            location.transform.position = position;
        }
        GameObject star = Obj("Star");
        star.tag = "Star";
        star.AddComponent<Star>();
        GameObject m = Obj("LocationsManager", null, false);
        var manager = m.AddComponent<LocationsManager>();
        manager.starlightS = Obj("S", m);
        manager.starlightS.AddComponent<Light>();
        manager.starlightN = Obj("N", m);
        manager.starlightN.AddComponent<Light>();
        manager.spaceBox = Obj("SpaceBox", m);
        manager.bkgStars = Obj("Stars", m);
        manager.cubeCamera = Obj("CubeCamera", m).transform;
        manager.nebulaPrefab = Rendered("Nebula", m);
        return manager;
    }

    /// <summary>The cockpit's console as Host builds it (Host/SpaceScenes.cs, ConsoleScreen).</summary>
    protected static ShipConsole ShipConsoleScreen()
    {
        GameObject c = Obj("ShipConsole", null, false);
        c.AddComponent<AudioSource>();
        var console = c.AddComponent<ShipConsole>();
        console.picture = new Material("Head");
        console.bkg = Obj("Background", c);
        console.bkg.AddComponent<MUI_Background>();
        console.text = Text("Text", c);
        console.text.gameObject.AddComponent<MUI_LineBreak>();
        console.textName = Text("Name", c);
        console.buttonsPivot = Obj("Buttons", c).transform;
        console.buttonClose = Obj("Close", c);
        console.buttonNext = new[] { Obj("Next1", c), Obj("Next2", c) };
        console.buttonYes = Obj("Yes", c);
        console.buttonNo = Obj("No", c);
        c.SetActive(true);
        return console;
    }

    /// <summary>The cockpit's message line (Message).</summary>
    protected static Message MessageLine()
    {
        GameObject message = Text("Message", null).gameObject;
        message.AddComponent<MUI_OpenClose>();
        var line = message.AddComponent<Message>();
        line.background = Obj("Background", message);
        line.background.AddComponent<MUI_Background>();
        return line;
    }

    /// <summary>The flight's player side: the main camera, the radar, the player's ship and the
    /// friends' party (returned).</summary>
    protected static GameObject PlayersSide()
    {
        Obj("Main Camera", null).AddComponent<Camera>().tag = "MainCamera";
        GameObject radar = Rendered("Radar", null);
        radar.AddComponent<MeshFilter>().mesh = new Mesh();
        var contacts = radar.AddComponent<Radar>();
        contacts.eye = radar.transform;
        contacts.colorTable = new[] { Color.white, Color.green, Color.red, Color.yellow };
        GameObject player = Obj("Player", null, false);
        var p = player.AddComponent<Player>();
        p.cannonComponent = new Cannon[0];
        p.shipPivot = Obj("shipPivot", player).transform;
        player.SetActive(true);
        GameObject party = Obj("Friends", null);
        party.AddComponent<Party>().party = eParty.friend;
        return party;
    }
}
