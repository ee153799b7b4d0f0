using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

// The start screen's clear button: the clear menu behind the gate, and clearing the saved paintings.
public class ClearDrawingsTests : GameTest
{
    int _loads;
    GameObject _menu, _clearBtn;
    ContourDrawable _body;
    readonly List<string> _messages = new List<string>();

    string Saved => Path.Combine(dataPath, "SavedTextures");
    static AppState App => GlobalSingletonBehaviour<AppState>.instance;

    // The main scene (build index 2, the one LoadStartScreen reloads) as far as this needs it: a character of
    // the grid (a painted part is saved and loaded back), the clear button and its menu with "Yes" and "No".
    void Load(bool gate)
    {
        EngineHost.RegisterScene(2, () =>
        {
            _loads++;
            var pers = new GameObject("Pers_A");
            _body = new GameObject("body").AddComponent<ContourDrawable>();
            _body.transform.SetParent(pers.transform, false);
            _menu = new GameObject("ClearMenu");
            _menu.SetActive(false);
            var yes = new GameObject("Yes", typeof(BoxCollider));
            yes.transform.SetParent(_menu.transform, false);
            yes.AddComponent<ClearDrawing>().modeUIView = MageAppUIViewMode.SceneObjectView;
            _clearBtn = new GameObject("ClearBtn", typeof(BoxCollider));
            var open = _clearBtn.AddComponent<OpenClearMenu>();
            open.uiView = _menu;
            open.modeUIView = MageAppUIViewMode.SceneObjectView;
            open.widgetSettings.parentalGate = gate;
        });
        foreach (var m in new[] { "BeforeCreateUIView", "CancelCreateUIView", "CreateUIView", "CloseUIView" })
            Messenger.AddListener<MageAppUIViewMode>("MageAppUIViewEvent." + m, mode => _messages.Add(m + " " + mode));
        SceneManager.LoadScene(2);
        EngineHost.Frame();
    }

    void Tap(GameObject obj)
    {
        Assert.True(MouseEmulator.TapCollider(obj));
        EngineHost.Frame();
    }

    GameObject Yes => _menu.transform.Find("Yes").gameObject;

    [Fact]
    public void ClearingSavedPaintingsBehindTheGateEmptiesTheGrid()
    {
        Load(gate: true);
        _body.Paint(new Color32(255, 0, 0, 255), 1f);
        Assert.True(Directory.Exists(Saved));

        // A failed or closed gate takes the menu's bit back.
        Tap(_clearBtn);
        Assert.Equal(MageAppUIViewMode.SceneObjectView, App.uiViewMode);
        Assert.False(_menu.activeSelf);
        App.parentalGateSvc.AnswerGate(false);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        Tap(_clearBtn);
        App.parentalGateSvc.CloseGate();
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        Assert.False(_menu.activeSelf);
        Assert.Equal(new[] { "BeforeCreateUIView SceneObjectView", "CancelCreateUIView SceneObjectView",
            "BeforeCreateUIView SceneObjectView", "CancelCreateUIView SceneObjectView" }, _messages);

        Tap(_clearBtn);
        App.parentalGateSvc.AnswerGate(true);
        Assert.True(_menu.activeSelf);
        Assert.Equal(MageAppUIViewMode.SceneObjectView, App.uiViewMode);

        // "Yes": the paintings go and the start screen comes back with none.
        Tap(Yes);
        Assert.False(Directory.Exists(Saved));
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        EngineHost.Run(1f);
        Assert.Equal(2, _loads);
        Assert.False(_body.UserPaintingExists);
        Assert.Equal(0, _body.AverageColor.a);
        Assert.Equal(new[] { "touch", "destroy", "touch", "destroy", "touch", "open", "clear" },
            Analytics.events.ConvertAll(e => e.Substring(e.LastIndexOf('=') + 1)));
    }

    [Fact]
    public void ClearingWithNothingSavedOnlyClosesTheMenu()
    {
        Load(gate: false);
        App.lockWidgets = true;         // locked widgets: the button does nothing
        Tap(_clearBtn);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        App.lockWidgets = false;

        Tap(_clearBtn);                 // no gate: the menu opens at once
        Assert.True(_menu.activeSelf);
        Tap(Yes);
        Assert.False(_menu.activeSelf);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        EngineHost.Run(1f);
        Assert.Equal(1, _loads);
        Assert.Equal(new[] { "BeforeCreateUIView SceneObjectView", "CreateUIView SceneObjectView", "CloseUIView SceneObjectView" }, _messages);
    }
}
