/*
 * Loads UI panel prefabs from Resources on first request and keeps one instance per PanelType
 * under the Canvas/Panel object, reached through a lazily created singleton. The constructor maps
 * every enum value to a resource path; GetPanel builds the cache on first use and instantiates on
 * a miss. IsGetPanel only reports whether a type is cached, returning false before any GetPanel
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager {
    private static UIManager _instance;
    public static UIManager Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    private Transform canvasTransform;
    private Transform CanvasTransform
    {
        get
        {
            if (canvasTransform == null)
            {
                // The Find runs only until a transform is cached; if no Canvas/Panel object
                // exists, the .transform access throws.
                canvasTransform = GameObject.Find("Canvas/Panel").transform;
            }
            return canvasTransform;
        }
    }
    private Dictionary<PanelType, BasePanel> panelDic;
    private Dictionary<PanelType, string> panelPath;

    public UIManager()
    {
        panelPath = new Dictionary<PanelType, string>();
        foreach (PanelType panelType in System.Enum.GetValues(typeof(PanelType)))
        {
            // For example, a value named Main maps to the path UI/Main.
            panelPath.Add(panelType, "UI/" + panelType.ToString());
        }
    }

    public bool IsGetPanel(PanelType paneltype)
    {
        if (panelDic == null)
        {
            return false;
        }
        return panelDic.ContainsKey(paneltype);
    }

    public BasePanel GetPanel(PanelType paneltype)
    {
        if (this.panelDic == null)
        {
            this.panelDic = new Dictionary<PanelType, BasePanel>();
        }
        BasePanel panel = panelDic.TryGetValue(paneltype);
        if (panel == null)
        {
            GameObject go = GameObject.Instantiate(Resources.Load(panelPath.TryGetValue(paneltype))) as GameObject;
            // Passing false keeps the prefab's local layout rather than its world position, so
            // anchors stay as authored.
            go.transform.SetParent(this.CanvasTransform, false);
            panel = go.GetComponent<BasePanel>();
            // The instance is cached, so later calls reuse it rather than instantiating again.
            // A destroyed panel's entry is replaced.
            panelDic[paneltype] = panel;
            return panel;
        }
        else
        {
            return panel;
        }
    }
}
