/*
 * Builds the boot scene's UI objects while they are inactive, writes their private serialized
 * fields by reflection, then activates a Bootstrapper that holds the UI root and steps frames
 * until the tutorial handler is active. The exit code is 0 when that happens within the limit
 * passed to RunUntil, and 1 otherwise.
 */
using System.Reflection;
using SailShips;
using UnityEngine;
using UnityEngine.UI;

// Plays Unity's part for the boot scene: builds its objects, fills their serialized fields and steps frames.
EngineHost.Reset();

var uiRoot = Scene.Build<UIRoot>("UIRoot", null);
var window = Scene.Build<TutorialWindow>("TutorialWindow", uiRoot.transform);
var description = Scene.Build<Text>("Description", window.transform);
description.gameObject.SetActive(true);
Scene.Fill(window, "_descriptionTextMessage", description);
Scene.Fill(window, "_dialog", new GameObject("Dialog").transform);
Scene.Fill(window, "_mentorLeft", new GameObject("MentorLeft"));
Scene.Fill(window, "_mentorRight", new GameObject("MentorRight"));
Scene.Fill(window, "_arrow", new GameObject("Arrow").transform);
window.gameObject.SetActive(false);
uiRoot.TutorialWindow = window;
uiRoot.Bank = new GameObject("Bank");
uiRoot.Bank.SetActive(false);
uiRoot.gameObject.SetActive(true);

var boot = new GameObject("Bootstrapper");
// The Bootstrapper stays inactive while its component is added, so _uiRoot is filled before Unity
// runs its Awake and OnEnable on activation.
boot.SetActive(false);
Scene.Fill(boot.AddComponent<Bootstrapper>(), "_uiRoot", uiRoot);
boot.SetActive(true);

var started = EngineHost.RunUntil(() => App.TutorialHandler != null && App.TutorialHandler.IsActive, 20000);
Console.WriteLine(started
    ? $"Started: tutorial step {App.TutorialProgress.CurrentStep} shown, window active: {window.gameObject.activeSelf}"
    : "The start did not finish (is the server stand-in running at BACKEND_SERVER?)");
return started ? 0 : 1;

static class Scene
{
    public static T Build<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
            go.transform.SetParent(parent);
        var component = go.AddComponent<T>();
        return component;
    }

    public static void Fill(object target, string field, object value)
    {
        // Walks up the base types because GetField does not return private fields declared on a
        // base class; the first type that declares the name wins, and a name found nowhere throws
        // MissingFieldException.
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
