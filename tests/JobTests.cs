using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game from scene 0 with its own empty save folder.</summary>
public class JobTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("mao").FullName;

    public JobTests()
    {
        Application.persistentDataPath = folder;
        Host.Boot();
    }

    public void Dispose() => Directory.Delete(folder, true);

    static GameManager Game => GameManager.gameManager;

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Assert.Equal("", Host.Run(line));
    }

    [Fact]
    public void J7_SavedProgressComesBackInTheNextScene()
    {
        Game.jinbi = 250;
        Game.UnlockedLevel = 3;
        Game.OwnedHeads[1] = 2;
        Game.HeadIndex = 2;
        Run("tap GameManager StartGame");
        Assert.Equal("gqxz", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal((250, 3, 2, 2), (Game.jinbi, Game.UnlockedLevel, Game.OwnedHeads[1], Game.HeadIndex));
    }
}
