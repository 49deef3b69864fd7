using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new run and types its commands into the example, as a user would.
public abstract class HostTest
{
    protected readonly StringWriter Output = new StringWriter();

    protected HostTest()
    {
        StandIn.Reset();
        Console.SetOut(this.Output);
    }

    protected static GameManager Game => GameObject.Find("Game Manager").GetComponent<GameManager>();

    // The newest gem, the one that falls.
    protected static Block Falling => UnityEngine.Object.FindObjectsOfType<Block>().Last();

    // Gives the falling gem a value, as if it had come so, makes the moves and lets it rest.
    protected static void Land(char value, params string[] moves)
    {
        Block gem = Falling;
        gem.SetValue(value);
        Run(moves);
        while (!gem.Fallen)
        {
            Run("wait 0.1");
        }
        Run("wait 0.2");
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
    }
}
