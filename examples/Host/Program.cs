/*
 * The example host: registers the scenes, loads "MainMenu" and plays the game from commands, one a
 * line, read from standard input or from the file named as the first argument, until the input
 * ends or Application.Quit is called.
 *   dotnet run --project examples/Host [COMMAND-FILE]
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args) => Run(args.Length > 0 ? new StreamReader(args[0]) : Console.In, Console.Out);

    public static void Run(TextReader input, TextWriter output)
    {
        Engine.Output = output;
        Scenes.RegisterAll();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        var commands = new Commands(output);
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null) commands.Execute(line);
        output.WriteLine(Engine.QuitRequested ? "quit: Application.Quit was called" : "quit: end of input");
    }
}
