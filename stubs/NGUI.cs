// Stand-in for NGUI, the UI plug-in: only the members that the game's scripts call. Nothing is drawn;
// the widgets hold what they would show.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab, parent.transform);
        child.transform.position = parent.transform.position;
        return child;
    }

    public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }
}

public class UIWidget : MonoBehaviour
{
    public Color color;
    /// <summary>
    /// Kept apart from color.a, unlike NGUI.
    /// </summary>
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UI2DSprite : UIWidget { }

public class UIGrid : MonoBehaviour { }
