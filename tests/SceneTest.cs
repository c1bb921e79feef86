using System;
using System.IO;
using System.Linq;
using BelviNia.Data;
using BelviNia.SDKPlugin.DataAccess.AutoJson;
using TJ.DevKit;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh scene, as the start loads it, with PlayerPrefs cleared, the SDK's
/// settings at their defaults and what is printed captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    protected MrAdManager adManager;

    protected SceneTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        TJApp.channel = SDKData.ChannelId;
        TJCfg.adOpen = true;
        TJAds.rewardReady = true;
        GameData.Instance.diamondsNum = 0;
        GameData.Instance.coinNum = 0;
        adManager = Program.LoadScene();
    }

    protected string Output
    {
        get { return output.ToString(); }
    }

    protected int Count(string text)
    {
        return Output.Split(Environment.NewLine).Count(line => line.Contains(text));
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
