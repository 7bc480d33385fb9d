using UnityEngine;

/// <summary>
/// Line shapes drawn with a LineRenderer.
/// </summary>
public static class Lines
{
    /// <summary>
    /// Draws an arrow from start with its head at end. A null arrow is made and handed back through
    /// ref, and later calls redraw the same one; start equal to end draws it with zero length.
    /// </summary>
    public static void MakeArrow(ref GameObject arrow, Vector3 start, Vector3 end, float width, Color color)
    {
        if (arrow == null)
        {
            arrow = new GameObject("Arrow");
            arrow.AddComponent<LineRenderer>();
        }

        LineRenderer line = arrow.GetComponent<LineRenderer>();
        line.widthMultiplier = width;
        line.startColor = color;
        line.endColor = color;

        // The head's two strokes run back from end by a fifth of the arrow's length, one to each
        // side.
        Vector3 back = (start - end) * 0.2f;
        Vector3 side = Vector3.Cross(back, Vector3.forward) * 0.5f;
        line.positionCount = 5;
        line.SetPositions(new Vector3[] { start, end, end + back + side, end, end + back - side });
    }
}
