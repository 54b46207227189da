/*
 * Each press creates a new Line from the prefab and feeds it the pointer's world position every
 * frame until release, when that line stops growing.
 */
using UnityEngine;

public class LineDrawer : MonoBehaviour
{
    public GameObject linePrefab;
    private Line activeLine;

    void Update()
    {
        // 누를 때마다 새 선
        if (Input.GetMouseButtonDown(0))
        {
            activeLine = Instantiate(linePrefab).GetComponent<Line>();
        }

        if (Input.GetMouseButtonUp(0))
        {
            activeLine = null;
        }

        if (activeLine != null)
        {
            activeLine.UpdateLine(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }
}
