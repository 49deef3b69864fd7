using System;
using System.IO;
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

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
    }
}
