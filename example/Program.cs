// The start: does the engine's part for the game's scripts. It loads the scene that they expect,
// starts the publisher SDK's ad plug-in, then follows the player's input a line at a time:
//   wait SECONDS | tap BUTTON | type INPUTFIELD TEXT | TYPE.METHOD [ARGS...]
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BelviNia.EvviTec.Ads;
using TJ.DevKit;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Loads the scene as the game saves it: Canvas/Panel, the ad manager with its pop-ups hidden,
    /// and the slot panel.
    /// </summary>
    public static MrAdManager LoadScene()
    {
        Engine.Reset();
        new GameObject("Panel").transform.SetParent(new GameObject("Canvas").transform, false);
        MrAdManager adManager = Engine.LoadScene<MrAdManager>("MrAdManager");
        adManager.isOpenAd = true;
        adManager.commitPanel.gameObject.SetActive(false);
        adManager.redeemPanel.gameObject.SetActive(false);
        adManager.tipsTxt.gameObject.SetActive(false);
        adManager.hutuiImg.gameObject.SetActive(false);
        Engine.LoadScene<SlotPanel>("SlotPanel");
        return adManager;
    }

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            TJApp.channel = args[0];
        }
        LoadScene();
        // What the game's other panels listen to.
        GameController.EventDispatcher.AddEventListener<double>("event_updatecoin", coin => Console.WriteLine("[event] event_updatecoin " + coin));
        GameController.EventDispatcher.AddEventListener<int>("event_updatemission", n => Console.WriteLine("[event] event_updatemission " + n));
        new WuganAds().Init();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Follow(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot follow \"" + line + "\": " + (e.InnerException ?? e).Message);
            }
        }
    }

    private static void Follow(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "wait")
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        if (words[0] == "tap")
        {
            Button button = UnityEngine.Object.FindObjectsOfType(typeof(Button)).Cast<Button>().FirstOrDefault(b => b.name == words[1]);
            if (button == null)
            {
                Console.WriteLine("no button " + words[1] + " on screen");
                return;
            }
            button.onClick.Invoke();
            return;
        }
        if (words[0] == "type")
        {
            InputField field = UnityEngine.Object.FindObjectsOfType(typeof(InputField)).Cast<InputField>().First(f => f.name == words[1]);
            field.text = string.Join(" ", words.Skip(2));
            return;
        }
        // TYPE.METHOD: a static method, or one of the scene's component of that type, or of the
        // panel that UIManager opens where TYPE names a PanelType.
        string[] call = words[0].Split('.');
        Type type = typeof(MrAdManager).Assembly.GetType(call[0]);
        if (type == null || call.Length != 2)
        {
            throw new ArgumentException("no command, script or panel " + words[0]);
        }
        MethodInfo method = type.GetMethod(call[1]);
        if (method == null)
        {
            throw new ArgumentException("no public method " + words[0]);
        }
        object target = null;
        PanelType panel;
        if (!method.IsStatic)
        {
            target = Enum.TryParse(call[0], out panel) ? UIManager.Instance.GetPanel(panel) : UnityEngine.Object.FindObjectOfType(type);
        }
        object[] values = method.GetParameters().Select((p, i) => i + 1 < words.Length ? Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture) : Type.Missing).ToArray();
        object result = method.Invoke(target, values);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(result);
        }
    }
}
