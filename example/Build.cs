using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's small helpers for making scene objects, as the Unity editor would: UI objects carry
/// a RectTransform, buttons an Image and a child label.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    public static GameObject Panel(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Panel(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, GameObject parent)
    {
        return Add<Text>(name, parent);
    }

    public static Image Picture(string name, GameObject parent, string sprite = null)
    {
        Image image = Add<Image>(name, parent);
        if (sprite != null) image.sprite = new Sprite { name = sprite };
        return image;
    }

    /// <summary>A button with its Image (sprite) and a child label; onClick stands for the inspector's OnClick list.</summary>
    public static Button Btn(string name, GameObject parent, UnityAction onClick, string sprite = null)
    {
        Image image = Picture(name, parent, sprite);
        Label(name + "_label", image.gameObject);
        Button button = image.gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddPersistentListener(onClick);
        return button;
    }

    public static GameObject Prefab(string name)
    {
        return Host.MakePrefab(Panel(name));
    }
}
