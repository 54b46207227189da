/*
 * Builds a drawn stroke from pointer positions: UpdateLine keeps a position only if it is more
 * than 0.1 units from the last kept one, and SetPoints copies the kept points into the line
 * renderer and edge collider.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Line : MonoBehaviour
{
    public LineRenderer currentLineRenderer;
    public EdgeCollider2D currentEdgeCollider2D;
    List<Vector2> currentPoints;
    public void UpdateLine(Vector2 mousePos)
    {
        if(currentPoints == null)
        {
            currentPoints = new List<Vector2>();
            SetPoints(mousePos);
        }
        else if(Vector2.Distance(currentPoints.Last(), mousePos) > 0.1f)
        {
             SetPoints(mousePos);
        }
    }
    private void SetPoints(Vector2 point)
    {
        currentPoints.Add(point);
        currentLineRenderer.positionCount = currentPoints.Count;
        currentLineRenderer.SetPosition(currentPoints.Count-1, point);
        
        // An edge collider needs at least two points, so a one-point stroke is drawn but has no
        // collider yet.
        if(currentPoints.Count > 1)
        {
            currentEdgeCollider2D.points = currentPoints.ToArray();
        }
    }
}
