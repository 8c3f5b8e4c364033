// Stand-in for the Unity engine (not Unity): the UI components that the game's scripts use.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
    /// <summary>
    /// In this stub the colour starts clear, unlike Unity's Graphic, which starts white.
    /// </summary>
    public Color color;
}

public class Image : Behaviour { }

public class Button : Behaviour { }

public class InputField : Behaviour
{
    public string text = "";
}
