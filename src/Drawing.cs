/*
 * Draws straight lines in immediate-mode GUI by stretching and rotating a single 1x1 texture.
 * Every overload fills in the missing colour (GUI.contentColor) or width (1) and ends in the
 * Vector2, Color, width version. The Rect overloads draw from corner (x, y) to (x+width,
 * y+height).
 */
using UnityEngine;

public class Drawing
{
    public static Texture2D lineTex;

    public static void DrawLine(Rect rect)
    {
        DrawLine(rect, GUI.contentColor, 1.0f);
    }
    public static void DrawLine(Rect rect, Color color)
    {
        DrawLine(rect, color, 1.0f);
    }
    public static void DrawLine(Rect rect, float width)
    {
        DrawLine(rect, GUI.contentColor, width);
    }
    public static void DrawLine(Rect rect, Color color, float width)
    {
        DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width);
    }
    public static void DrawLine(Vector2 pointA, Vector2 pointB)
    {
        DrawLine(pointA, pointB, GUI.contentColor, 1.0f);
    }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color)
    {
        DrawLine(pointA, pointB, color, 1.0f);
    }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, float width)
    {
        DrawLine(pointA, pointB, GUI.contentColor, width);
    }
    /// <summary>
    /// Scales the unit texture to length by width around the start point, then rotates it about
    /// that point. GUI.matrix and GUI.color are restored afterwards so later GUI calls are
    /// unaffected.
    /// </summary>
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
    {
        Matrix4x4 savedMatrix = GUI.matrix;
        if (!lineTex)
        {
            lineTex = new Texture2D(1, 1);
        }
        Color savedColor = GUI.color;
        GUI.color = color;
        // Vector3.Angle returns only 0 to 180, so the sign comes from the y order. For A=(0,10)
        // and B=(10,0), the angle is 45; A.y > B.y makes it -45, tilting the line upward on
        // screen.
        float angle = Vector3.Angle((pointB - pointA), Vector2.right);
        if (pointA.y > pointB.y)
        {
            angle = -angle;
        }
        GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
        GUIUtility.RotateAroundPivot(angle, pointA);
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
        GUI.matrix = savedMatrix;
        GUI.color = savedColor;
    }
}
