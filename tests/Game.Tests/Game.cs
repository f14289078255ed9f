/*
 * Plays the game as a user would: through the example host's start (Program.Run) and its commands,
 * then looks at what they left in the stand-in's scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static StringWriter output;
    static Commands commands;

    public static readonly string[] ToLevelSelect = { "click MainMenuController.LoadLevelSelect", "click SingleOrMultiSelect.SinglePlayerSelected" };
    public static readonly string[] Hedge = ToLevelSelect.Concat(new[] { "click LevelSelect.SelectedHedge", "click GameModeSelect.EasySelect" }).ToArray();
    /// <summary>Connected, in a quick-match room as master (the monkey) with Bob, the bloon.</summary>
    public static readonly string[] MonkeyMatch = { "click MainMenuController.LoadLevelSelect", "click ConnectToServer.OnClickConnect",
        "click MatchmakingLobbyManager.FindMatch", "remote join Bob", "wait 0.1" };
    /// <summary>Joined Ann's hidden room "r1" as the bloon, and followed her into Level2.</summary>
    public static readonly string[] BloonMatch = { "click MainMenuController.LoadLevelSelect", "click ConnectToServer.OnClickConnect",
        "remote room r1 hidden", "type RoomNameInput r1", "click MatchmakingLobbyManager.CreateOrJoinPrivateRoom", "wait 0.1",
        "remote level Level2", "wait 0.1" };

    /// <summary>The game's static fields as the program starts, before any test changed them.</summary>
    static readonly List<(FieldInfo field, object value)> startStatics = typeof(PlayerMove).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

    /// <summary>Starts the host afresh, as a new program, and runs the commands; returns what it printed.</summary>
    public static string Start(params string[] lines)
    {
        foreach (var (field, value) in startStatics) field.SetValue(null, value);
        Engine.Reset();
        PhotonRemote.Reset();
        output = new StringWriter();
        Program.Run(new StringReader(string.Join("\n", lines)), output);
        commands = new Commands(output);
        return output.ToString();
    }

    public static string Start(string[] prefix, params string[] lines) => Start(prefix.Concat(lines).ToArray());

    /// <summary>More commands in the same run; returns what they printed.</summary>
    public static string Then(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var line in lines) commands.Execute(line);
        return output.ToString().Substring(from);
    }

    public static GameObject Find(string name) => Commands.Find(name);

    /// <summary>A clone of the host's prefab, as the game's own Instantiate makes one.</summary>
    public static GameObject Place(string prefab, Vector3 at) => Object.Instantiate(Engine.Prefabs[prefab], at, Quaternion.identity);
}
